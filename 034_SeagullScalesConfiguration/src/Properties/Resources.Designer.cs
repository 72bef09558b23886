namespace Seagull.Scales.Configuration.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Seagull.Scales.Configuration.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Scale.
        /// </summary>
        internal static string ConfirmCancelAddScaleCaption {
            get {
                return ResourceManager.GetString("ConfirmCancelAddScaleCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to cancel adding the scale?.
        /// </summary>
        internal static string ConfirmCancelAddScaleMessage {
            get {
                return ResourceManager.GetString("ConfirmCancelAddScaleMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Scale.
        /// </summary>
        internal static string ConfirmDeleteScaleCaption {
            get {
                return ResourceManager.GetString("ConfirmDeleteScaleCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to delete the selected scale?.
        /// </summary>
        internal static string ConfirmDeleteScaleMessage {
            get {
                return ResourceManager.GetString("ConfirmDeleteScaleMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy of {0}.
        /// </summary>
        internal static string DefaultScaleCopyName {
            get {
                return ResourceManager.GetString("DefaultScaleCopyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy ({0}) of {1}.
        /// </summary>
        internal static string DefaultScaleCopyName2 {
            get {
                return ResourceManager.GetString("DefaultScaleCopyName2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} ({1}).
        /// </summary>
        internal static string DefaultScaleDuplicateName {
            get {
                return ResourceManager.GetString("DefaultScaleDuplicateName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate Protocol Name.
        /// </summary>
        internal static string DuplicateProtocolNameCaption {
            get {
                return ResourceManager.GetString("DuplicateProtocolNameCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A protocol with this name already exists. Enter a different name..
        /// </summary>
        internal static string DuplicateProtocolNameMessage {
            get {
                return ResourceManager.GetString("DuplicateProtocolNameMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate Scale Name.
        /// </summary>
        internal static string DuplicateScaleNameErrorCaption {
            get {
                return ResourceManager.GetString("DuplicateScaleNameErrorCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A scale with this name already exists. Enter a different name..
        /// </summary>
        internal static string DuplicateScaleNameErrorMessage {
            get {
                return ResourceManager.GetString("DuplicateScaleNameErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale Name.
        /// </summary>
        internal static string EmptyScaleNameErrorCaption {
            get {
                return ResourceManager.GetString("EmptyScaleNameErrorCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a name for the scale..
        /// </summary>
        internal static string EmptyScaleNameErrorMessage {
            get {
                return ResourceManager.GetString("EmptyScaleNameErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt; Back.
        /// </summary>
        internal static string IdsBackText {
            get {
                return ResourceManager.GetString("IdsBackText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Both.
        /// </summary>
        internal static string IdsBoth {
            get {
                return ResourceManager.GetString("IdsBoth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial Port Setup.
        /// </summary>
        internal static string IdsCOMPortSetup {
            get {
                return ResourceManager.GetString("IdsCOMPortSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string IdsCancelText {
            get {
                return ResourceManager.GetString("IdsCancelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        internal static string IdsClose {
            get {
                return ResourceManager.GetString("IdsClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection Options.
        /// </summary>
        internal static string IdsConnectionOptions {
            get {
                return ResourceManager.GetString("IdsConnectionOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        internal static string IdsDefault {
            get {
                return ResourceManager.GetString("IdsDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default connection:.
        /// </summary>
        internal static string IdsDefaultConnectionLabel {
            get {
                return ResourceManager.GetString("IdsDefaultConnectionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A scale model named '{0}' already exists. Enter a different name..
        /// </summary>
        internal static string IdsDuplicateModelName {
            get {
                return ResourceManager.GetString("IdsDuplicateModelName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter the response pattern of the get tare weight command..
        /// </summary>
        internal static string IdsEmptyGetTareResponse {
            get {
                return ResourceManager.GetString("IdsEmptyGetTareResponse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter the response pattern of the immediate weight command..
        /// </summary>
        internal static string IdsEmptyImmediateResponse {
            get {
                return ResourceManager.GetString("IdsEmptyImmediateResponse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter the response pattern of the stable weight command..
        /// </summary>
        internal static string IdsEmptyStableResponse {
            get {
                return ResourceManager.GetString("IdsEmptyStableResponse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter the name of the manufacturer..
        /// </summary>
        internal static string IdsEnterManufacturerName {
            get {
                return ResourceManager.GetString("IdsEnterManufacturerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a name for the scale model..
        /// </summary>
        internal static string IdsEnterModelName {
            get {
                return ResourceManager.GetString("IdsEnterModelName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a name for the protocol..
        /// </summary>
        internal static string IdsEnterProtocolName {
            get {
                return ResourceManager.GetString("IdsEnterProtocolName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a valid host name or IP address..
        /// </summary>
        internal static string IdsEnterValidHostName {
            get {
                return ResourceManager.GetString("IdsEnterValidHostName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a valid port number..
        /// </summary>
        internal static string IdsEnterValidPort {
            get {
                return ResourceManager.GetString("IdsEnterValidPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Even.
        /// </summary>
        internal static string IdsEven {
            get {
                return ResourceManager.GetString("IdsEven", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finish.
        /// </summary>
        internal static string IdsFinishText {
            get {
                return ResourceManager.GetString("IdsFinishText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hardware.
        /// </summary>
        internal static string IdsHardware {
            get {
                return ResourceManager.GetString("IdsHardware", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manufacturer:.
        /// </summary>
        internal static string IdsManufacturerLabel {
            get {
                return ResourceManager.GetString("IdsManufacturerLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mark.
        /// </summary>
        internal static string IdsMark {
            get {
                return ResourceManager.GetString("IdsMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale Model in Use.
        /// </summary>
        internal static string IdsModelInUseErrorCaption {
            get {
                return ResourceManager.GetString("IdsModelInUseErrorCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The scale model '{0}' is used by an installed scale and cannot be deleted..
        /// </summary>
        internal static string IdsModelInUseErrorMessage {
            get {
                return ResourceManager.GetString("IdsModelInUseErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model name:.
        /// </summary>
        internal static string IdsModelNameLabel {
            get {
                return ResourceManager.GetString("IdsModelNameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next &gt;.
        /// </summary>
        internal static string IdsNextText {
            get {
                return ResourceManager.GetString("IdsNextText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string IdsNone {
            get {
                return ResourceManager.GetString("IdsNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        internal static string IdsOK {
            get {
                return ResourceManager.GetString("IdsOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Odd.
        /// </summary>
        internal static string IdsOdd {
            get {
                return ResourceManager.GetString("IdsOdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1.
        /// </summary>
        internal static string IdsOne {
            get {
                return ResourceManager.GetString("IdsOne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1.5.
        /// </summary>
        internal static string IdsOnePointFive {
            get {
                return ResourceManager.GetString("IdsOnePointFive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port number:.
        /// </summary>
        internal static string IdsPortNumberLabel {
            get {
                return ResourceManager.GetString("IdsPortNumberLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To add the scale, click Finish..
        /// </summary>
        internal static string IdsProceedText {
            get {
                return ResourceManager.GetString("IdsProceedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Properties.
        /// </summary>
        internal static string IdsProperties {
            get {
                return ResourceManager.GetString("IdsProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Protocol in Use.
        /// </summary>
        internal static string IdsProtocolInUseErrorCaption {
            get {
                return ResourceManager.GetString("IdsProtocolInUseErrorCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The protocol '{0}' is used by a scale or scale model and cannot be deleted..
        /// </summary>
        internal static string IdsProtocolInUseErrorMessage {
            get {
                return ResourceManager.GetString("IdsProtocolInUseErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale.
        /// </summary>
        internal static string IdsScale {
            get {
                return ResourceManager.GetString("IdsScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale Model Properties.
        /// </summary>
        internal static string IdsScaleModelProperties {
            get {
                return ResourceManager.GetString("IdsScaleModelProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot talk to the scale: {0}.
        /// </summary>
        internal static string IdsScaleTestConnectionError {
            get {
                return ResourceManager.GetString("IdsScaleTestConnectionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The protocol has no weight command..
        /// </summary>
        internal static string IdsScaleTestNoProtocol {
            get {
                return ResourceManager.GetString("IdsScaleTestNoProtocol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The scale did not reply..
        /// </summary>
        internal static string IdsScaleTestNoReply {
            get {
                return ResourceManager.GetString("IdsScaleTestNoReply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The reply holds no weight the protocol can read..
        /// </summary>
        internal static string IdsScaleTestNoWeight {
            get {
                return ResourceManager.GetString("IdsScaleTestNoWeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test Scale {0}.
        /// </summary>
        internal static string IdsScaleTestTitle {
            get {
                return ResourceManager.GetString("IdsScaleTestTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a serial port..
        /// </summary>
        internal static string IdsSelectCOMPort {
            get {
                return ResourceManager.GetString("IdsSelectCOMPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a connection type..
        /// </summary>
        internal static string IdsSelectConnectionType {
            get {
                return ResourceManager.GetString("IdsSelectConnectionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the default protocol..
        /// </summary>
        internal static string IdsSelectDefaultProtocol {
            get {
                return ResourceManager.GetString("IdsSelectDefaultProtocol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select at least one protocol..
        /// </summary>
        internal static string IdsSelectProtocol {
            get {
                return ResourceManager.GetString("IdsSelectProtocol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Protocol.
        /// </summary>
        internal static string IdsSelectProtocolTitle {
            get {
                return ResourceManager.GetString("IdsSelectProtocolTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial port.
        /// </summary>
        internal static string IdsSerialConnection {
            get {
                return ResourceManager.GetString("IdsSerialConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Space.
        /// </summary>
        internal static string IdsSpace {
            get {
                return ResourceManager.GetString("IdsSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a stable weight command or an immediate weight command..
        /// </summary>
        internal static string IdsStableWeightOrImmediateWeightCommandRequired {
            get {
                return ResourceManager.GetString("IdsStableWeightOrImmediateWeightCommandRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TCP/IP port {0} on {1}.
        /// </summary>
        internal static string IdsTcpConnection {
            get {
                return ResourceManager.GetString("IdsTcpConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TCP/IP.
        /// </summary>
        internal static string IdsTcpIpConnection {
            get {
                return ResourceManager.GetString("IdsTcpIpConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TCP/IP Setup.
        /// </summary>
        internal static string IdsTcpPortSetup {
            get {
                return ResourceManager.GetString("IdsTcpPortSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2.
        /// </summary>
        internal static string IdsTwo {
            get {
                return ResourceManager.GetString("IdsTwo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale name: {0} Scale model: {1} Connection: {2}.
        /// </summary>
        internal static string IdsWizardSummary {
            get {
                return ResourceManager.GetString("IdsWizardSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Xon/Xoff.
        /// </summary>
        internal static string IdsXOnXOff {
            get {
                return ResourceManager.GetString("IdsXOnXOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Response Pattern.
        /// </summary>
        internal static string InvalidResponsePatternCaption {
            get {
                return ResourceManager.GetString("InvalidResponsePatternCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Scale Protocol.
        /// </summary>
        internal static string InvalidScaleProtocolCaption {
            get {
                return ResourceManager.GetString("InvalidScaleProtocolCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Value.
        /// </summary>
        internal static string InvalidValueCaption {
            get {
                return ResourceManager.GetString("InvalidValueCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value of '{0}' is not valid..
        /// </summary>
        internal static string InvalidValueMessage {
            get {
                return ResourceManager.GetString("InvalidValueMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Scale Model.
        /// </summary>
        internal static string RemoveScaleModelWarningCaption {
            get {
                return ResourceManager.GetString("RemoveScaleModelWarningCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to delete the scale model '{0}'?.
        /// </summary>
        internal static string RemoveScaleModelWarningMessage {
            get {
                return ResourceManager.GetString("RemoveScaleModelWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Protocol.
        /// </summary>
        internal static string RemoveScaleProtocolWarningCaption {
            get {
                return ResourceManager.GetString("RemoveScaleProtocolWarningCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to delete the protocol '{0}'?.
        /// </summary>
        internal static string RemoveScaleProtocolWarningMessage {
            get {
                return ResourceManager.GetString("RemoveScaleProtocolWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Properties.
        /// </summary>
        internal static string ScalePropertiesErrorCaption {
            get {
                return ResourceManager.GetString("ScalePropertiesErrorCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The scale model '{0}' of this scale is not installed..
        /// </summary>
        internal static string ScalePropertiesMissingModelErrorMessage {
            get {
                return ResourceManager.GetString("ScalePropertiesMissingModelErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The scale is not installed..
        /// </summary>
        internal static string ScalePropertiesMissingScaleErrorMessage {
            get {
                return ResourceManager.GetString("ScalePropertiesMissingScaleErrorMessage", resourceCulture);
            }
        }
    }
}
