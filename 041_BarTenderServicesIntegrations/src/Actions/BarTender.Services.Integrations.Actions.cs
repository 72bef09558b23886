namespace BarTender.Services.Integrations.Actions {
    using Seagull.Framework.Extensions;
    using System;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Specifies the per message content type override in email header.
    /// </summary>
    [System.Serializable()]
    public enum MailContentType {
        
        /// <summary>
        /// The default content type of the <see cref="AttachmentMailContent"/>. Set the Content-Type to specific values in a custom Integration or BarTender Mail Action.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("Auto")]
        Auto,
        
        /// <summary>
        /// application/octet-stream
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("application/octet-stream")]
        ApplicationOctet,
        
        /// <summary>
        /// application/pdf
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("application/pdf")]
        ApplicationPdf,
        
        /// <summary>
        /// application/rtf
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("application/rtf")]
        ApplicationRtf,
        
        /// <summary>
        /// application/soap+xml
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("application/soap+xml")]
        ApplicationSoap,
        
        /// <summary>
        /// application/zip
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("application/zip")]
        ApplicationZip,
        
        /// <summary>
        /// text/html
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("text/html")]
        TextHtml,
        
        /// <summary>
        /// text/plain
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("text/plain")]
        TextPlain,
        
        /// <summary>
        /// text/richtext
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("text/richtext")]
        TextRichText,
        
        /// <summary>
        /// text/xml
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("text/xml")]
        TextXml,
        
        /// <summary>
        /// image/gif
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("image/gif")]
        ImageGif,
        
        /// <summary>
        /// image/jpeg
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("image/jpeg")]
        ImageJpeg,
        
        /// <summary>
        /// image/tiff
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("image/tiff")]
        ImageTiff,
        /// <summary>The Integration Builder's name for <see cref="TextPlain"/>; XML keeps that one.</summary>
        PlainText = TextPlain,
        /// <summary>The Integration Builder's name for <see cref="TextHtml"/>; XML keeps that one.</summary>
        Html = TextHtml,
        /// <summary>The Integration Builder's name for <see cref="TextRichText"/>; XML keeps that one.</summary>
        RichText = TextRichText,
        /// <summary>The Integration Builder's name for <see cref="TextXml"/>; XML keeps that one.</summary>
        Xml = TextXml,
        /// <summary>The Integration Builder's name for <see cref="ApplicationOctet"/>; XML keeps that one.</summary>
        OctetStream = ApplicationOctet,
        /// <summary>The Integration Builder's name for <see cref="ApplicationPdf"/>; XML keeps that one.</summary>
        Pdf = ApplicationPdf,
        /// <summary>The Integration Builder's name for <see cref="ApplicationRtf"/>; XML keeps that one.</summary>
        Rtf = ApplicationRtf,
        /// <summary>The Integration Builder's name for <see cref="ApplicationSoap"/>; XML keeps that one.</summary>
        SoapXml = ApplicationSoap,
        /// <summary>The Integration Builder's name for <see cref="ApplicationZip"/>; XML keeps that one.</summary>
        Zip = ApplicationZip,
        /// <summary>The Integration Builder's name for <see cref="ImageGif"/>; XML keeps that one.</summary>
        Gif = ImageGif,
        /// <summary>The Integration Builder's name for <see cref="ImageJpeg"/>; XML keeps that one.</summary>
        Jpeg = ImageJpeg,
        /// <summary>The Integration Builder's name for <see cref="ImageTiff"/>; XML keeps that one.</summary>
        Tiff = ImageTiff,
    }
    
    /// <summary>
    /// The options of delivery notifications requesting.
    /// </summary>
    /// <remarks>
    /// <para>
    /// If none of flags are set then SMTP client requests delivery notifications on failure. 
    /// You can specify one or more flags. For Unix and Linux servers, if you specify <see cref="Never"/>, 
    /// then you cannot specify any other flags.
    /// </para>
    /// </remarks>
    [System.Serializable()]
    public enum MailDeliveryNotificationOptions {
        
        /// <summary>
        /// Do not specify delivery notification.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        None = 0,
        
        /// <summary>
        /// SMTP client requests delivery notifications if the delivery was successful.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Success = 1,
        
        /// <summary>
        /// SMTP client requests delivery notifications if the delivery failed.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Failure = 2,
        
        /// <summary>
        /// SMTP client requests notification if the delivery is delayed by the transport server. If notifications based
        /// on <see cref="Delay"/> are not supported by the SMTP server then this option is ignored.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Delay = 4,
        
        /// <summary>
        /// SMTP client should not send any delivery notifications messages.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Never = 134217728,
    }
    
    /// <summary>
    /// Specifies the message format.
    /// </summary>
    /// <seealso cref="P:BarTender.Services.Integrations.Actions.MailMessage.Format"/>
    [System.Serializable()]
    public enum MailMessageFormat {
        
        /// <summary>
        /// Uses the file extension of the <see cref="P:BarTender.Services.Integrations.Actions.MailMessage.Body"/> or <see cref="P:BarTender.Services.Integrations.Actions.MailMessage.IsBodyHtml"/> properties
        /// to determine the message format. If the extension is .txt, the message format will be <see cref="Text"/>. 
        /// Otherwise, the message format will be <see cref="Html"/>.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Auto = 0,
        
        /// <summary>
        /// The plain text format.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Text = 1,
        
        /// <summary>
        /// The HTML+CSS format.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Html = 2,
    }
    
    /// <summary>
    /// Specifies the <see cref="P:BarTender.Services.Integrations.Actions.MailMessage.Priority"/> setting of the <see cref="BarTender.Services.Integrations.Actions.MailMessage"/>.
    /// </summary>
    [System.Serializable()]
    public enum MailPriority {
        
        /// <summary>
        /// Normal priority [NonUrgent].
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Normal,
        
        /// <summary>
        /// Low priority [LessUrgent].
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Low,
        
        /// <summary>
        /// High priority [MostUrgent].
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        High,
    }
    
    /// <summary>
    /// Specifies the type of the media handling action.
    /// </summary>
    [System.Serializable()]
    public enum MediaHandlingAction {
        
        /// <summary>
        /// Use the label format's driver settings.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btMHDriverSettings")]
        DriverSettings,
        
        /// <summary>
        /// The printer advances to the beginning of the next label. Not available for continuous or RFID media.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btMHPageBreak")]
        PageBreak,
        
        /// <summary>
        /// The printer pauses to allow you to change media or make other adjustments.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btMHPause")]
        Pause,
        
        /// <summary>
        /// The printer pauses until the label has been pulled off of the printer.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btMHWaitForLabelTakenSensor")]
        WaitForLabelTakenSensor,
        
        /// <summary>
        /// The printer uses its cutter to cut the media. The number of copies printed before the next cut is determined by the Cutter Interval.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btMHCut")]
        Cut,
        
        /// <summary>
        /// The printer uses its cutter to cut the media and then pauses.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btMHCutAndPause")]
        CutAndPause,
        
        /// <summary>
        /// The printer uses its cutter to cut the media but does not separate it.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btMHPartialCut")]
        PartialCut,
        
        /// <summary>
        /// The printer uses its cutter to cut the media but does not separate it, then pauses.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btMHPartialCutAndPause")]
        PartialCutAndPause,
    }
    
    /// <summary>
    /// Specifies the type of the item being added to the media handling collection.
    /// </summary>
    [System.Serializable()]
    public enum MediaHandlingItemType {
        
        /// <summary>
        /// A database field to use for the first data value.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btMHDatabaseField")]
        DatabaseField,
        
        /// <summary>
        /// An option in a named dataSource to use for the first data value.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btMHNamedSubString")]
        NamedDataSource,
        
        /// <summary>
        /// A property of an object in script where the object implements interface IMHNamedProperties.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btMHNamedObject")]
        ObjectValue,
    }
    
    /// <summary>
    /// Specifies when the media handling option should be performed.
    /// </summary>
    [System.Serializable()]
    public enum MediaHandlingOccurrence {
        
        /// <summary>
        /// The action is performed at the end of the print job.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btMHAtEndOfPrintJob")]
        AtEndOfPrintJob,
        
        /// <summary>
        /// The action is performed after every page.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btMHAfterEveryPage")]
        AfterEveryPage,
        
        /// <summary>
        /// The action is performed after every record.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btMHAfterEveryRecord")]
        AfterEveryRecord,
        
        /// <summary>
        /// The action is performed after a group of identical copies.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btMHAfterIdenticalCopies")]
        AfterAllIdenticalCopies,
        
        /// <summary>
        /// The action is performed after the value of the specified data source changes.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btMHAfterDataChange")]
        AfterDataChange,
        
        /// <summary>
        /// The action is performed after the specified number of labels are printed.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btMHAfterNumberOfLabels")]
        AfterNumberOfLabels,
    }
    
    /// <summary>
    /// Specifies how to handle a file if its name is already present in the target folder.
    /// </summary>
    [System.Serializable()]
    public enum OverwriteFileOperation {
        
        /// <summary>
        /// Replace the duplicate file with the new file.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Replace,
        
        /// <summary>
        /// Rename the duplicate file by appending a sequential number to the filename.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Serialize,
        
        /// <summary>
        /// Rename the duplicate file by appending a timestamp to the filename.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Timestamp,
        
        /// <summary>
        /// Fail the print action.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Failed,

        /// <summary>
        /// E-mail attachments only: the duplicate file is renamed with an incremental number.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Incremental,

        /// <summary>
        /// E-mail attachments only: incremental renaming without an index.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        IncrementalNoIndex,
    }
    
    /// <summary>
    /// The result status returned by a <see cref="BarTender.Services.Integrations.Actions.PrintAction"/>.
    /// </summary>
    [System.Serializable()]
    public enum PrintActionResult {
        
        /// <summary>
        /// The base value.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Created = 0,
        
        /// <summary>
        /// The label format was successfully submitted to the spooler.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Submitted = 1,
        
        /// <summary>
        /// The label format was successfully submitted to the printer.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Printing = 2,
        
        /// <summary>
        /// The label format finished printing successfully.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Success = 3,
        
        /// <summary>
        /// The action failed.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Failure = 4,
        
        /// <summary>
        /// The label format printing timed out.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Timeout = 5,
        
        /// <summary>
        /// The label format printing was canceled.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Canceled = 6,
    }
    
    /// <summary>
    /// Specifies the type of the item added in the queue.
    /// </summary>
    [System.Serializable()]
    public enum QueueMessageFormat {
        
        /// <summary>
        /// The XML format.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        XML,
        
        /// <summary>
        /// The text.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Text,
    }
    
    /// <summary>
    /// Specifies the type of data source used in the record set.
    /// </summary>
    [System.Serializable()]
    public enum RecordSetType {
        
        /// <summary>
        /// Text File.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btTextFile")]
        TextFile,
        
        /// <summary>
        /// ODBC.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btODBC")]
        ODBC,
        
        /// <summary>
        /// SAP IDoc.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btSAPIDoc")]
        SAPIDoc,
        
        /// <summary>
        /// OLE DB.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btOLEDB")]
        OLEDB,
        
        /// <summary>
        /// Variable name specified in a format
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("btVariableName")]
        VariableName,
        /// <summary>The Integration Builder's name for <see cref="VariableName"/>; XML keeps that one.</summary>
        DataSource = VariableName,
    }
    
    /// <summary>
    /// Specifies how to handle label format changes during a print action.
    /// </summary>
    [System.Serializable()]
    public enum SaveChangesPrintOption {
        
        /// <summary>
        /// Save all changes.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        All,
        
        /// <summary>
        /// Only the values of data sources are changed.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        DataSourceValues,
    }
    
    /// <summary>
    /// Specifies when to save the label format during a print action.
    /// </summary>
    [System.Serializable()]
    public enum SaveWhenPrintOption {
        
        /// <summary>
        /// Save the label format always after the print action.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Always,
        
        /// <summary>
        /// Save the label format only if it is serialized.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        IfSerialized,
        
        /// <summary>
        /// Save the label format only if the label format was modified.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        IfModified,
    }
    
    /// <summary>
    /// Specifies the protocol used by the <see cref="T:BarTender.Services.Integrations.Actions.SocketRequestAction"/>.
    /// </summary>
    [System.Serializable()]
    public enum SocketProtocol {
        
        /// <summary>
        /// Transmission Control Protocol (TCP). Determines whether or not packets are delivered and sends again if it 
        /// receives no response from the other machine.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Tcp = 6,
        
        /// <summary>
        /// User Datagram Protocol (UDP). Helps determine whether or not the information reached its 
        /// destination, but is the faster of the two protocols.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Udp = 17,

        /// <summary>
        /// HTTP server: the integration answers HTTP requests on the port.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        HttpServer,
        /// <summary>The Integration Builder's name for <see cref="Tcp"/>; XML keeps that one.</summary>
        TCPListener = Tcp,
        /// <summary>The Integration Builder's name for <see cref="Udp"/>; XML keeps that one.</summary>
        UDP = Udp,
    }
    
    /// <summary>
    /// Specifies from where to read the output of a job.
    /// </summary>
    /// <seealso cref="P:BarTender.Services.Integrations.Actions.PrintToBytesAction.Source"/>
    [System.Serializable()]
    public enum SourceType {
        
        /// <summary>
        /// The byte array output is intercepted from a print spooler.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Embedded,
        
        /// <summary>
        /// The result of the job is available in the specifed file.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Linked,
    }
    
    /// <summary>
    /// Specifies which method to use while searching for strings.
    /// </summary>
    [System.Serializable()]
    public enum StringTransformSearchSyntax {
        
        /// <summary>
        /// Treats the search strings as a literal string.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Literal,
        
        /// <summary>
        /// Uses wildcards in the search strings (*.txt, File1?.*).
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Wildcards,
        
        /// <summary>
        /// Treats search strings as regular expressions.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        RegularExpression,
    }
    
    /// <summary>
    /// Specifies the type of the <see cref="BarTender.Services.Integrations.Actions.StringTransformAction"/>.
    /// </summary>
    [System.Serializable()]
    public enum StringTransformType {
        
        /// <summary>
        /// Replace at least one occurrence of a string with another string..
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Replace,
        
        /// <summary>
        /// Insert a string before the string given as a parameter value.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        InsertBefore,
        
        /// <summary>
        /// Insert a string after the string given as a parameter value.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        InsertAfter,
        
        /// <summary>
        /// Delete at least one occrrence of a string.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Delete,
        
        /// <summary>
        /// Delete everything before either the first occurrence or the last occurrence of the string given as a parameter value..
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        DeleteEverythingBefore,
        
        /// <summary>
        /// Delete everything after either the first occurrence or the last occurrence of the string given as a parameter value..
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        DeleteEverythingAfter,
        
        /// <summary>
        /// Place a string before the beginning of the content.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Prepend,
        
        /// <summary>
        /// Place a string after the end of the content.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Append,
        /// <summary>The Integration Builder's name for <see cref="DeleteEverythingBefore"/>; XML keeps that one.</summary>
        DeleteBefore = DeleteEverythingBefore,
        /// <summary>The Integration Builder's name for <see cref="DeleteEverythingAfter"/>; XML keeps that one.</summary>
        DeleteAfter = DeleteEverythingAfter,
        /// <summary>The Integration Builder's name for <see cref="Prepend"/>; XML keeps that one.</summary>
        InsertPrefix = Prepend,
        /// <summary>The Integration Builder's name for <see cref="Append"/>; XML keeps that one.</summary>
        InsertSuffix = Append,
        /// <summary>The Integration Builder's name for <see cref="Prepend"/>; XML keeps that one.</summary>
        InsertBeforeStartOfSourceText = Prepend,
        /// <summary>The Integration Builder's name for <see cref="Append"/>; XML keeps that one.</summary>
        InsertAfterEndOfSourceText = Append,
    }
    
    /// <summary>
    /// Specifies the type of the web request method used by the <see cref="BarTender.Services.Integrations.Actions.WebRequestAction"/>. 
    /// In the case of HTTP web requests, the method corresponds to the HTTP request method. 
    /// </summary>
    [System.Serializable()]
    public enum WebRequestMethod {
        
        /// <summary>
        /// GET method.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        GET,
        
        /// <summary>
        /// HEAD method.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        HEAD,
        
        /// <summary>
        /// POST method.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        POST,
        
        /// <summary>
        /// PUT method.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        PUT,
        
        /// <summary>
        /// DELETE method.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        DELETE,
    }
    
    /// <summary>
    /// Type of the transform used to convert data sent to BarTender to XML before printing a label.
    /// </summary>
    [System.Serializable()]
    public enum XslTransformType {
        
        /// <summary>
        /// Custom XSL transformation implemnted by the user.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Custom,
        
        /// <summary>
        /// This XSL transform converts XML-formatted BarTender print data to IBM WebSphere XML-formatted print data.
        /// See the IBM WebSphere documentation for more information on the structure of the output.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        BTXML_To_IBMWebSphere,
        
        /// <summary>
        /// This XSL transform converts IBM WebSphere XML-formatted print data to XML-formatted BarTender print data.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        IBMWebSphere_To_BTXML,
        
        /// <summary>
        /// This XSL transform converts IBM WebSphere XML-formatted print data to XML-formatted BarTender print data.
        /// The print status of labels is submitted back to the calling application through the Message Broker.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        IBMWebSphere_To_BTXMLWithPrintStatus,
        
        /// <summary>
        /// This XSL transform converts Oracle WMS ALC LabelRequest application programming interface (API) XML-formatted print data to XML-formatted BarTender print data.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        OracleWMS_To_BTXML,
        
        /// <summary>
        /// This XSL transform converts SAP XML-formatted print data to XML-formatted BarTender print data.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        SAP_To_BTXML,
        /// <summary>The Integration Builder's name for <see cref="Custom"/>; XML keeps that one.</summary>
        Generic = Custom,
        /// <summary>The Integration Builder's name for <see cref="BTXML_To_IBMWebSphere"/>; XML keeps that one.</summary>
        ResponseToSensorEvents = BTXML_To_IBMWebSphere,
        /// <summary>The Integration Builder's name for <see cref="BTXML_To_IBMWebSphere"/>; XML keeps that one.</summary>
        BTXMLPrintResult_To_Websphere = BTXML_To_IBMWebSphere,
        /// <summary>The Integration Builder's name for <see cref="IBMWebSphere_To_BTXML"/>; XML keeps that one.</summary>
        SensorEventsToBarTender = IBMWebSphere_To_BTXML,
        /// <summary>The Integration Builder's name for <see cref="IBMWebSphere_To_BTXML"/>; XML keeps that one.</summary>
        Websphere_To_BTXML = IBMWebSphere_To_BTXML,
        /// <summary>The Integration Builder's name for <see cref="IBMWebSphere_To_BTXMLWithPrintStatus"/>; XML keeps that one.</summary>
        SensorEventsToBarTenderWithPrintStatus = IBMWebSphere_To_BTXMLWithPrintStatus,
        /// <summary>The Integration Builder's name for <see cref="IBMWebSphere_To_BTXMLWithPrintStatus"/>; XML keeps that one.</summary>
        Websphere_To_BTXMLPrintResult = IBMWebSphere_To_BTXMLWithPrintStatus,
        /// <summary>The Integration Builder's name for <see cref="OracleWMS_To_BTXML"/>; XML keeps that one.</summary>
        GenericSensorEventsToBarTender = OracleWMS_To_BTXML,
        /// <summary>The Integration Builder's name for <see cref="OracleWMS_To_BTXML"/>; XML keeps that one.</summary>
        MSCAToOracleWarehouseManagementSystem = OracleWMS_To_BTXML,
        /// <summary>The Integration Builder's name for <see cref="SAP_To_BTXML"/>; XML keeps that one.</summary>
        SapAiiToBarTender = SAP_To_BTXML,
        /// <summary>The Integration Builder's name for <see cref="SAP_To_BTXML"/>; XML keeps that one.</summary>
        SAP_AII_To_BTXML = SAP_To_BTXML,
    }
}
