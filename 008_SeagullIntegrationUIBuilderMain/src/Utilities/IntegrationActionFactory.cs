/*
 * Builds a new, preset IntegrationAction for each ActionTypeId. Each action gets a display name
 * from the Resources strings and, for many ids, a starting Source, Message, Body, Script or
 * Command. The public CreateIntegrationAction first records the id in DocumentModel's
 * recently-used list and then builds the action through the private overload.
 * GetIntegrationActionType goes through the same private overload without recording the id, and
 * keeps only the runtime type of the object it gets back. Several ids build the same class and
 * differ only in a mode property, so the id-to-type mapping is many-to-one. An id that reaches no
 * returning case gives null through both public methods.
 */
namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    using global::BarTender.Services.Integrations;
    using global::BarTender.Services.Integrations.Actions;
    using Seagull.IntegrationUI.Builder.Main.Properties;
    using Seagull.IntegrationUI.Builder.Main.Models.Core;

    /// <summary>
    /// Factory class for <see cref="IntegrationAction">IntegrationActions</see>.
    /// </summary>
    public class IntegrationActionFactory
    {
        /// <summary>
        /// Enumeration of <see cref="IntegrationAction">IntegrationActions</see>.
        /// </summary>
        public enum ActionTypeId
        {
            /// <summary>
            /// Members take implicit values in declaration order, from Print as 0 to GotoAction as
            /// 53 across the 54 entries. Inserting or reordering a member therefore renumbers every
            /// member after it. The switch in the private CreateIntegrationAction decides what each
            /// member builds.
            /// </summary>
            Print,
            PrintBatch,
            CommandLinePrint,
            IntegrationScript,
            SearchAndReplace,
            SearchAndInsertBefore,
            SearchAndInsertAfter,
            SearchAndDelete,
            SearchAndDeleteEverythingBefore,
            SearchAndDeleteEverythingAfter,
            InsertBeforeStartOfSourceText,
            InsertAfterEndOfSourceText,
            XSLStyleSheet,
            BTXMLPrintResponseToIBMWebSphereSensorEvents,
            IBMWebSphereSensorEventsToBTXML,
            IBMWebSphereSensorEventsToBTXMLWithPrintStatus,
            OracleWMSAndMSCAPrintReponseToBTXML,
            SAPAIIToBTXML,
            ReadSerialPort,
            ReadSocketData,
            ReadDatabaseData,
            LoadFileToVariables,
            SaveFile,
            WriteSerialPort,
            SendSocketData,
            SendWebRequest,
            SendEmail,
            SendMessageQueue,
            WriteMessage,
            SetVariables,
            SetOneVariable,
            IncrementVariable,
            DecrementVariable,
            ForEachDatabaseRecord,
            CopyFile,
            DeleteFile,
            MoveFile,
            RenameFile,
            CreateFolder,
            WaitForFile,
            CSNETScript,
            VBNETScript,
            ShellCommand,
            PowerShellCommand,
            Delay,
            TransformTextToRecordSet,
            BTXMLScript,
            ActionGroup,
            WhileActionGroup,
            ForLoopActionGroup,
            SelectCaseAction,
            CaseAction,
            StopAction,
            GotoAction,
        }

        /// <summary>
        /// Gets the appropriate <see cref="IntegrationAction"/> type for a given type id.
        /// </summary>
        /// <param name="typeId">The type id.</param>
        /// <returns>The <see cref="IntegrationAction"/> type.</returns>
        public static System.Type GetIntegrationActionType(ActionTypeId typeId)
        {
            // Passes false so that asking for a type does not add the id to the recently-used
            // list. A full action is built only so its runtime type can be read, and the instance
            // is not kept.
            IntegrationAction action = CreateIntegrationAction(typeId, false);

            // A null action becomes a null type rather than an exception. Several ids build the
            // same class: SearchAndReplace and SearchAndDelete, for example, both give
            // typeof(StringTransformAction). The returned type alone therefore cannot tell those
            // ids apart.
            if (action != null)
            {
                return action.GetType();
            }

            return null;
        }

        /// <summary>
        /// Creates the appropriate <see cref="IntegrationAction"/> for a given type id.
        /// </summary>
        /// <param name="typeId">The type id.</param>
        /// <returns>The new <see cref="IntegrationAction"/>.</returns>
        public static IntegrationAction CreateIntegrationAction(IntegrationActionFactory.ActionTypeId typeId)
        {
            // The public creation path always asks for the id to be recorded as recently used
            // before the action is built.
            return CreateIntegrationAction(typeId, true);
        }

        /// <summary>
        /// Creates the appropriate <see cref="IntegrationAction"/> for a given type id.
        /// </summary>
        /// <param name="typeId">The type id.</param>
        /// <param name="addToMruActionList">Indicates whether to add the action to the list of recently used actions.</param>
        /// <returns>The new <see cref="IntegrationAction"/>.</returns>
        private static IntegrationAction CreateIntegrationAction(IntegrationActionFactory.ActionTypeId typeId, bool addToMruActionList)
        {
            // One shared default value for the input fields of many actions. Each case that starts
            // from it passes this same constant to DataTarget.CreateDataTarget, so changing it
            // changes all of their defaults at once. Because it is a const local, it is fixed at
            // compile time and is not rebuilt on each call.
            const string internalDefaultInputVariable = "%__internal_RuntimeOnly_UseDefaultInputVariable_{A17CB4B3-E71D-44D4-B1AD-CE1DD0E9CEC1}__%";

            // Recording happens before the switch, so the id is added to the list even when the
            // switch ends up returning null. GetIntegrationActionType passes false to avoid this
            // side effect.
            if (addToMruActionList)
            {
                DocumentModel.AddMostRecentlyUsedAction(typeId, true);
            }

            // Each case creates a new object, so two calls never return the same instance. Names
            // come from Resources properties, not from the enum member names.
            switch (typeId)
            {
                case ActionTypeId.Print:
                    // Waiting for the print job is set to false and the timeout to 0 here. Both
                    // are set explicitly rather than left to the class's own initial values.
                    return new PrintAction
                               {
                                   Name = Resources.NewActionWizard_PrintAction_Name,
                                   WaitForPrintJobToComplete = false,
                                   PrintJobTimeout = 0
                               };

                // PrintBatch and BTXMLScript build the same BarTenderBatchAction class. This case
                // gives BatchXml a file data target, while BTXMLScript gives it inline text set to
                // the shared default constant.
                case ActionTypeId.PrintBatch:
                    return new BarTenderBatchAction
                               {
                                   Name = Resources.NewActionWizard_PrintBatchAction_Name,
                                   BatchXml = DataTarget.CreateFileDataTarget()
                               };

                // The command line starts as the literal text "/P" instead of the shared default
                // constant.
                case ActionTypeId.CommandLinePrint:
                    return new BarTenderCommandLineAction
                               {
                                   Name = Resources.NewActionWizard_CommandLinePrintAction_Name,
                                   CommandLine = DataTarget.CreateDataTarget("/P")
                               };

                // The script text starts as the shared default constant.
                case ActionTypeId.IntegrationScript:
                    return new IntegrationCommandScriptAction
                               {
                                   Name = Resources.NewActionWizard_IntegrationScriptAction_Name,
                                   Script = DataTarget.CreateDataTarget(internalDefaultInputVariable)
                               };

                // The eight string-transform ids from here through InsertAfterEndOfSourceText all
                // build StringTransformAction, each with the shared default constant as its
                // Source. Only Name and StringTransformType differ between them: SearchAndReplace
                // sets Replace, SearchAndDelete sets Delete, and so on.
                case ActionTypeId.SearchAndReplace:
                    return new StringTransformAction
                               {
                                   Name = Resources.NewActionWizard_SearchAndReplaceAction_Name,
                                   Source = DataTarget.CreateDataTarget(internalDefaultInputVariable),
                                   Type = StringTransformType.Replace
                               };

                case ActionTypeId.SearchAndInsertBefore:
                    return new StringTransformAction
                               {
                                   Name = Resources.NewActionWizard_SearchAndInsertBeforeAction_Name,
                                   Source = DataTarget.CreateDataTarget(internalDefaultInputVariable),
                                   Type = StringTransformType.InsertBefore
                               };

                case ActionTypeId.SearchAndInsertAfter:
                    return new StringTransformAction
                               {
                                   Name = Resources.NewActionWizard_SearchAndInsertAfterAction_Name,
                                   Source = DataTarget.CreateDataTarget(internalDefaultInputVariable),
                                   Type = StringTransformType.InsertAfter
                               };

                case ActionTypeId.SearchAndDelete:
                    return new StringTransformAction
                               {
                                   Name = Resources.NewActionWizard_SearchAndDeleteAction_Name,
                                   Source = DataTarget.CreateDataTarget(internalDefaultInputVariable),
                                   Type = StringTransformType.Delete
                               };

                case ActionTypeId.SearchAndDeleteEverythingBefore:
                    return new StringTransformAction
                               {
                                   Name = Resources.NewActionWizard_SearchAndDeleteEverythingBeforeAction_Name,
                                   Source = DataTarget.CreateDataTarget(internalDefaultInputVariable),
                                   Type = StringTransformType.DeleteBefore
                               };

                case ActionTypeId.SearchAndDeleteEverythingAfter:
                    return new StringTransformAction
                               {
                                   Name = Resources.NewActionWizard_SearchAndDeleteEverythingAfterAction_Name,
                                   Source = DataTarget.CreateDataTarget(internalDefaultInputVariable),
                                   Type = StringTransformType.DeleteAfter
                               };

                // These two ids map to InsertPrefix and InsertSuffix. The SearchAndInsert cases
                // above map to InsertBefore and InsertAfter instead.
                case ActionTypeId.InsertBeforeStartOfSourceText:
                    return new StringTransformAction
                               {
                                   Name = Resources.NewActionWizard_InsertBeforeStartOfSourceTextAction_Name,
                                   Source = DataTarget.CreateDataTarget(internalDefaultInputVariable),
                                   Type = StringTransformType.InsertPrefix
                               };

                case ActionTypeId.InsertAfterEndOfSourceText:
                    return new StringTransformAction
                               {
                                   Name = Resources.NewActionWizard_InsertAfterEndOfSourceTextAction_Name,
                                   Source = DataTarget.CreateDataTarget(internalDefaultInputVariable),
                                   Type = StringTransformType.InsertSuffix
                               };

                // The six ids from here through SAPAIIToBTXML all build XslTransformAction and
                // differ in TransformType. The plain style-sheet id uses Generic.
                case ActionTypeId.XSLStyleSheet:
                    return new XslTransformAction
                               {
                                   Name = Resources.NewActionWizard_XSLStyleSheetAction_Name,
                                   TransformType = XslTransformType.Generic,
                                   Source = DataTarget.CreateDataTarget(internalDefaultInputVariable),
                               };

                case ActionTypeId.BTXMLPrintResponseToIBMWebSphereSensorEvents:
                    // This is the only XSL case whose Source is not the shared default constant.
                    // Its Source is the variable named Response, formatted by
                    // VariableNames.GetVariableWithTags with true as the second argument.
                    return new XslTransformAction
                               {
                                   Name = Resources.NewActionWizard_BTXMLPrintResponseToIBMWebSphereSensorEventsAction_Name,
                                   TransformType = XslTransformType.ResponseToSensorEvents,
                                   Source = DataTarget.CreateDataTarget(VariableNames.GetVariableWithTags("Response", true))
                               };

                case ActionTypeId.IBMWebSphereSensorEventsToBTXML:
                    return new XslTransformAction
                               {
                                   Name = Resources.NewActionWizard_IBMWebSphereSensorEventsToBTXMLAction_Name,
                                   TransformType = XslTransformType.SensorEventsToBarTender,
                                   Source = DataTarget.CreateDataTarget(internalDefaultInputVariable)
                               };

                case ActionTypeId.IBMWebSphereSensorEventsToBTXMLWithPrintStatus:
                    return new XslTransformAction
                               {
                                   Name = Resources.NewActionWizard_IBMWebSphereSensorEventsToBTXMLWithPrintStatusAction_Name,
                                   TransformType = XslTransformType.SensorEventsToBarTenderWithPrintStatus,
                                   Source = DataTarget.CreateDataTarget(internalDefaultInputVariable)
                               };

                case ActionTypeId.OracleWMSAndMSCAPrintReponseToBTXML:
                    return new XslTransformAction
                               {
                                   Name = Resources.NewActionWizard_OracleWMSAndMSCAPrintRequestToBTXMLAction_Name,
                                   TransformType = XslTransformType.GenericSensorEventsToBarTender,
                                   Source = DataTarget.CreateDataTarget(internalDefaultInputVariable)
                               };

                case ActionTypeId.SAPAIIToBTXML:
                    return new XslTransformAction
                               {
                                   Name = Resources.NewActionWizard_SAPAIIToBTXML_Name,
                                   TransformType = XslTransformType.SapAiiToBarTender,
                                   Source = DataTarget.CreateDataTarget(internalDefaultInputVariable)
                               };

                // Only Name is set, so every other property of the read actions starts at the
                // value the class itself gives it.
                case ActionTypeId.ReadSerialPort:
                    return new ReadSerialPortAction
                               {
                                   Name = Resources.NewActionWizard_ReadSerialPortAction_Name
                               };

                case ActionTypeId.ReadSocketData:
                    return new ReadSocketAction
                               {
                                   Name = Resources.NewActionWizard_ReadSocketDataAction_Name
                               };

                case ActionTypeId.ReadDatabaseData:
                    break;

                case ActionTypeId.LoadFileToVariables:
                    return new LoadFileAction
                               {
                                   Name = Resources.NewActionWizard_LoadFileToVariablesAction_Name
                               };

                // SaveFile, WriteSerialPort, SendSocketData, SendWebRequest, SendEmail,
                // SendMessageQueue and WriteMessage all start from the shared default constant.
                // The property that receives it depends on the class: Source for save, socket and
                // web request, Message for serial write and WriteMessage, and Body for email and
                // message queue.
                case ActionTypeId.SaveFile:
                    return new SaveFileAction
                               {
                                   Name = Resources.NewActionWizard_SaveFileAction_Name,
                                   Source = DataTarget.CreateDataTarget(internalDefaultInputVariable)
                               };

                case ActionTypeId.WriteSerialPort:
                    return new WriteSerialPortAction
                               {
                                   Name = Resources.NewActionWizard_WriteSerialPortAction_Name,
                                   Message = DataTarget.CreateDataTarget(internalDefaultInputVariable)
                               };

                case ActionTypeId.SendSocketData:
                    return new SendSocketAction
                               {
                                   Name = Resources.NewActionWizard_SendSocketDataAction_Name,
                                   Source = DataTarget.CreateDataTarget(internalDefaultInputVariable)
                               };

                case ActionTypeId.SendWebRequest:
                    return new SendWebRequestAction
                               {
                                   Name = Resources.NewActionWizard_SendWebRequestAction_Name,
                                   Source = DataTarget.CreateDataTarget(internalDefaultInputVariable)
                               };

                case ActionTypeId.SendEmail:
                    return new SendEmailAction
                               {
                                   Name = Resources.NewActionWizard_SendEmailAction_Name,
                                   Body = DataTarget.CreateDataTarget(internalDefaultInputVariable)
                               };

                case ActionTypeId.SendMessageQueue:
                    return new SendMessageQueueAction
                               {
                                   Name = Resources.NewActionWizard_SendMessageQueueAction_Name,
                                   Body = DataTarget.CreateDataTarget(internalDefaultInputVariable)
                               };

                case ActionTypeId.WriteMessage:
                    return new MessageAction
                               {
                                   Name = Resources.NewActionWizard_WriteMessageAction_Name,
                                   Message = DataTarget.CreateDataTarget(internalDefaultInputVariable)
                               };

                // The eleven variable, database-record, file and folder ids from here through
                // WaitForFile set only Name. Every other setting of these actions starts at the
                // class's own value.
                case ActionTypeId.SetVariables:
                    return new SetVariablesAction
                               {
                                   Name = Resources.NewActionWizard_SetVariablesAction_Name
                               };

                case ActionTypeId.SetOneVariable:
                    return new SetOneVariableAction
                               {
                                   Name = Resources.NewActionWizard_SetOneVariableAction_Name
                               };

                case ActionTypeId.IncrementVariable:
                    return new IncrementVariableAction
                               {
                                   Name = Resources.NewActionWizard_IncrementVariableAction_Name
                               };

                case ActionTypeId.DecrementVariable:
                    return new DecrementVariableAction
                               {
                                   Name = Resources.NewActionWizard_DecrementVariableAction_Name
                               };

                case ActionTypeId.ForEachDatabaseRecord:
                    return new ForEachDatabaseRecordAction
                               {
                                   Name = Resources.NewActionWizard_ForEachDatabaseRecordAction_Name
                               };

                case ActionTypeId.CopyFile:
                    return new CopyFileAction
                               {
                                   Name = Resources.NewActionWizard_CopyFileAction_Name
                               };

                case ActionTypeId.DeleteFile:
                    return new DeleteFileAction
                               {
                                   Name = Resources.NewActionWizard_DeleteFileAction_Name
                               };

                case ActionTypeId.MoveFile:
                    return new MoveFileAction
                               {
                                   Name = Resources.NewActionWizard_MoveFileAction_Name
                               };

                case ActionTypeId.RenameFile:
                    return new RenameFileAction
                               {
                                   Name = Resources.NewActionWizard_RenameFileAction_Name
                               };

                case ActionTypeId.CreateFolder:
                    return new CreateFolderAction
                               {
                                   Name = Resources.NewActionWizard_CreateFolderAction_Name
                               };

                case ActionTypeId.WaitForFile:
                    return new WaitForFileAction
                               {
                                   Name = Resources.NewActionWizard_WaitForFileAction_Name
                               };

                case ActionTypeId.CSNETScript:
                    // Both .NET script ids build ScriptAction and differ only in DotNetScriptType.
                    // Neither case sets any script text here.
                    return new ScriptAction
                               {
                                   Name = Resources.NewActionWizard_CSNETScriptAction_Name,
                                   Type = DotNetScriptType.CSharp
                               };

                case ActionTypeId.VBNETScript:
                    return new ScriptAction
                               {
                                   Name = Resources.NewActionWizard_VBNETScriptAction_Name,
                                   Type = DotNetScriptType.VisualBasic
                               };

                case ActionTypeId.ShellCommand:
                    // Shell and PowerShell commands start with a file data target for Command.
                    // This is the same factory call PrintBatch uses for BatchXml.
                    return new ShellCommandAction
                               {
                                   Name = Resources.NewActionWizard_ShellCommandAction_Name,
                                   Command = DataTarget.CreateFileDataTarget()
                               };

                case ActionTypeId.PowerShellCommand:
                    return new PowerShellCommandAction
                               {
                                   Name = Resources.NewActionWizard_PowerShellCommandAction_Name,
                                   Command = DataTarget.CreateFileDataTarget()
                               };

                // Delay and TransformTextToRecordSet set only Name and keep every other class
                // default.
                case ActionTypeId.Delay:
                    return new DelayAction
                               {
                                   Name = Resources.NewActionWizard_DelayAction_Name
                               };

                case ActionTypeId.TransformTextToRecordSet:
                    return new TransformTextToRecordSetAction
                               {
                                   Name = Resources.NewActionWizard_TransformTextToRecordSetAction_Name
                               };

                case ActionTypeId.BTXMLScript:
                    // This is the same class as PrintBatch, but here BatchXml holds the shared
                    // default constant as text instead of a file target.
                    return new BarTenderBatchAction
                               {
                                   Name = Resources.NewActionWizard_BTXMLAction_Name,
                                   BatchXml = DataTarget.CreateDataTarget(internalDefaultInputVariable)
                               };

                // ActionGroup receives a Resources name. The While, ForLoop, SelectCase, Goto and
                // Case cases below use parameterless constructors and set no Name, so they keep
                // whatever Name their own classes give them, if any.
                case ActionTypeId.ActionGroup:
                    return new ActionGroup
                               {
                                   Name = Resources.NewActionWizard_ActionGroupAction_Name
                               };

                case ActionTypeId.WhileActionGroup:
                    return new WhileActionGroup();

                case ActionTypeId.ForLoopActionGroup:
                    return new ForLoopActionGroup();

                case ActionTypeId.SelectCaseAction:
                    return new SelectCaseAction();

                // GotoAction comes before CaseAction here although the enum declares it last.
                // Switch order has no effect, because each case label matches exactly one value.
                case ActionTypeId.GotoAction:
                    return new GotoAction();

                case ActionTypeId.CaseAction:
                    return new CaseAction();

                case ActionTypeId.StopAction:
                    // StopAction is the only flow-control action below ActionGroup that receives a
                    // Resources name.
                    return new StopAction
                               {
                                   Name = Resources.NewActionWizard_StopAction_Name
                               };

                // Any value with no matching case falls through to the null return. That includes
                // an integer cast to ActionTypeId that lies outside 0 to 53.
                default:
                    break;
            }

            // Null is the only result that carries no action. CreateIntegrationAction returns it
            // unchanged, and GetIntegrationActionType turns it into a null type.
            return null;
        }
    }
}
