namespace BarTender.Services.Integrations.Integrations {
    using Seagull.Framework.Extensions;
    using System;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Specifies when the database should be updated.
    /// </summary>
    [System.Serializable()]
    public enum DatabaseIntegrationUpdateWhen {
        
        /// <summary>
        /// Update the database as soon as the Integration begins running.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        IntegrationStart,
        
        /// <summary>
        /// Update the database once, before the first print action runs. 
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        BeforeRunActions,
        
        /// <summary>
        /// Update the database before running each Action.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        BeforeRunEachAction,
        
        /// <summary>
        /// Update the database after running each Action.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        AfterRunEachAction,
        
        /// <summary>
        /// Update the database once, after all Actions are run.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        AfterRunActions,
        
        /// <summary>
        /// Update the database as soon as the Integration stops running.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        IntegrationStop,
    }
    
    /// <summary>
    /// Specifies the days of the week.
    /// </summary>
    [System.Flags()]
    [System.Serializable()]
    public enum DaysOfTheWeek {
        
        /// <summary>
        /// Sunday is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Sunday = 1,
        
        /// <summary>
        /// Monday is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Monday = 2,
        
        /// <summary>
        /// Tuesday is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Tuesday = 4,
        
        /// <summary>
        /// Wednesday is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Wednesday = 8,
        
        /// <summary>
        /// Thursday is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Thursday = 16,
        
        /// <summary>
        /// Friday is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Friday = 32,
        
        /// <summary>
        /// Saturday is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Saturday = 64,
        
        /// <summary>
        /// All days are included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        All = 255,
    }
    
    /// <summary>
    /// Specifies the detection method of the <see cref="BarTender.Services.Integrations.Integrations.FileSystemIntegration"/>.
    /// </summary>
    [System.Serializable()]
    public enum DetectionMethod {
        
        /// <summary>
        /// Notified when the detection conditions were met.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Notification = 1,
        
        /// <summary>
        /// Polling interval is ignored, only polling is used.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Polling = 2,
        
        /// <summary>
        /// Detection conditions are checked first, and an update is received only when conditions changed.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        NotificationPolling = 3,
    }
    
    /// <summary>
    /// This type specifies what action
    /// should be taken when an incoming e-mail message is detected. When a message is detected the browsed folder either
    /// deletes it or forwards it to a specified e-mail address and then deletes it.
    /// </summary>
    [System.Serializable()]
    public enum EmailArrivalAction {
        
        /// <summary>
        /// A detected message should be deleted from the incoming e-mail folder.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Delete,
        
        /// <summary>
        /// A detected message should be forwarded to another e-mail address specified using the 
        /// <see cref="P:BarTender.Services.Integrations.Integrations.EmailIntegration.ForwardMessageToEmailAddress"/> property, and then deleted from the incoming e-mail folder.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        ForwardAndDelete,
    }
    
    /// <summary>
    /// Specifies the type of the action for primary and secondary file.
    /// </summary>
    [System.Serializable()]
    public enum FileAction {
        
        /// <summary>
        /// No further action required.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        None,
        
        /// <summary>
        /// Rename the file.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Rename,
        
        /// <summary>
        /// Delete the file.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Delete,
        
        /// <summary>
        /// Move the file.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Move,
    }
    
    /// <summary>
    /// Specifies how to handle a file if its name is already present in the target folder.
    /// </summary>
    [System.Serializable()]
    public enum FileOperation {
        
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
    }
    
    /// <summary>
    /// Determines which set of rules is used for filtering.
    /// </summary>
    [System.Serializable()]
    public enum FilterType {
        
        /// <summary>
        /// Use a wildcard expression in which the '*' and '?' characters stand for arbitrary subsequences and data
        /// of arbitrary characters in the file name.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Wildcard,
        
        /// <summary>
        /// Uses a regular expression to control which files are chosen for filtering.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        RegularExpression,
        /// <summary>The Integration Builder's name for <see cref="RegularExpression"/>; XML keeps that one.</summary>
        RegEx = RegularExpression,
        /// <summary>The Integration Builder's name for <see cref="Wildcard"/>; XML keeps that one.</summary>
        DosPattern = Wildcard,
        /// <summary>The Integration Builder's name for <see cref="Wildcard"/>; XML keeps that one.</summary>
        PlainText = Wildcard,
    }
    
    /// <summary>
    /// Specifies from where to retrieve e-mail data.
    /// </summary>
    [System.Serializable()]
    public enum MailContentSource {
        
        /// <summary>
        /// The message body is used the detection e-mail criteria.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Body,
        
        /// <summary>
        /// The attachments are used the detection e-mail criteria.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Attachments,
        /// <summary>The Integration Builder's name for <see cref="Attachments"/>; XML keeps that one.</summary>
        Attachment = Attachments,
    }
    
    /// <summary>
    /// Specifies the months of the year.
    /// </summary>
    [System.Flags()]
    [System.Serializable()]
    public enum Months {
        
        /// <summary>
        /// January is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        January = 1,
        
        /// <summary>
        /// February is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        February = 2,
        
        /// <summary>
        /// March is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        March = 4,
        
        /// <summary>
        /// April is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        April = 8,
        
        /// <summary>
        /// May is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        May = 16,
        
        /// <summary>
        /// June is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        June = 32,
        
        /// <summary>
        /// July is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        July = 64,
        
        /// <summary>
        /// August is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        August = 128,
        
        /// <summary>
        /// September is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        September = 256,
        
        /// <summary>
        /// October is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        October = 512,
        
        /// <summary>
        /// November is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        November = 1024,
        
        /// <summary>
        /// December is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        December = 2048,
        
        /// <summary>
        /// All months are included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        AllMonths = 4095,
    }
    
    /// <summary>
    /// Specifies the response format of the response stream.
    /// </summary>
    [System.Serializable()]
    public enum ResponseFormat {
        
        /// <summary>
        /// The JSON format.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("application/json")]
        Json,
        
        /// <summary>
        /// The XML format.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("text/xml")]
        Xml,
        
        /// <summary>
        /// The SOAP format.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("application/soap+xml")]
        Soap,
        
        /// <summary>
        /// Plain text.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("text/plain")]
        PlainText,

        /// <summary>
        /// application/octet-stream
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        [UserStringAttribute("application/octet-stream")]
        OctetStream,
        /// <summary>The Integration Builder's name for <see cref="Json"/>; XML keeps that one.</summary>
        JSON = Json,
        /// <summary>The Integration Builder's name for <see cref="Xml"/>; XML keeps that one.</summary>
        XML = Xml,
    }
    
    /// <summary>
    /// Specifies the schedule method.
    /// </summary>
    [System.Serializable()]
    public enum ScheduleMethod {
        
        /// <summary>
        /// Start the tasks for this schedule immediately.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Immediately,
        
        /// <summary>
        /// Start a task every day.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Daily,
        
        /// <summary>
        /// Start a task every month.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Monthly,
        
        /// <summary>
        /// Start a task every month on a particular week (for example, on every third Friday of the month).
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        MonthlyDayOfWeek,
        
        /// <summary>
        /// Start the task only once.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        OneTime,
        
        /// <summary>
        /// Start a task every week.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Weekly,
        /// <summary>The Integration Builder's name for <see cref="Immediately"/>; XML keeps that one.</summary>
        StartImmediately = Immediately,
        /// <summary>The Integration Builder's name for <see cref="OneTime"/>; XML keeps that one.</summary>
        StartOnDate = OneTime,
        /// <summary>The Integration Builder's name for <see cref="Daily"/>; XML keeps that one.</summary>
        EveryDay = Daily,
        /// <summary>The Integration Builder's name for <see cref="Weekly"/>; XML keeps that one.</summary>
        EveryWeek = Weekly,
        /// <summary>The Integration Builder's name for <see cref="Monthly"/>; XML keeps that one.</summary>
        EveryMonthOnDay = Monthly,
        /// <summary>The Integration Builder's name for <see cref="MonthlyDayOfWeek"/>; XML keeps that one.</summary>
        EveryMonthOnWeek = MonthlyDayOfWeek,
    }
    
    /// <summary>
    /// Specifies the sort order direction.
    /// </summary>
    [System.Serializable()]
    public enum SortOrderDirection {
        
        /// <summary>
        /// Smallest value to largest value.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Ascending,
        
        /// <summary>
        /// Largest value to smallest value.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Descending,
    }
    
    /// <summary>
    /// Specifies the sort order criteria.
    /// </summary>
    [System.Serializable()]
    public enum SortOrderField {
        
        /// <summary>
        /// Sorts by creation time.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        CreationTime,
        
        /// <summary>
        /// Sorts by the last modified time.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        LastModifiedTime,
        
        /// <summary>
        /// Sorts by the name.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Name,
        
        /// <summary>
        /// Sorts by the size.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Size,
    }
    
    /// <summary>
    /// Specifies how requests are authenticated.
    /// </summary>
    [System.Serializable()]
    public enum WebRequestAuthenticationType {
        
        /// <summary>
        /// Requests are not authenticated.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Anonymous,
        
        /// <summary>
        /// Basic authentication is used. Requires <see cref="BarTender.Services.Integrations.Integrations.WebRequestIntegration.UserName"/>
        /// and <see cref="BarTender.Services.Integrations.Integrations.WebRequestIntegration.Password"/>.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Basic,
        
        /// <summary>
        /// Windows authentication is used with the credentials of the current security context.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Windows,
    }
    
    /// <summary>
    /// Specifies the weeks of the month.
    /// </summary>
    [System.Flags()]
    [System.Serializable()]
    public enum WeeksOfTheMonth {
        
        /// <summary>
        /// First week of the month is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        First = 1,
        
        /// <summary>
        /// Second week of the month is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Second = 2,
        
        /// <summary>
        /// Third week of the month is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Third = 4,
        
        /// <summary>
        /// Fourth week of the month is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Fourth = 8,
        
        /// <summary>
        /// Fifth week of the month is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Fifth = 16,
        
        /// <summary>
        /// Sixth week of the month is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Sixth = 32,
        
        /// <summary>
        /// All weeks are included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        All = 63,
        
        /// <summary>
        /// Last week of the month is included.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute()]
        Last = 64,
    }
}
