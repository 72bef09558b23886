/*
 * Represents one integration log message as a single object with three roles: a LINQ to SQL row in
 * the IntegrationMessages table, an XML document rooted at Message, and a change-notifying model
 * for WPF binding through PropertyNotifierBase. Most properties are plain field wrappers whose
 * setters go through SetProperty. Two pairs of properties are linked. SeverityLevel is persisted
 * through its string twin SeverityLevelString, and the action state is persisted in compressed
 * form, with IntegrationActionState filled only as a side effect of setting
 * IntegrationActionStateCompressed. The Is... flags are derived from MessageType together with
 * whether that state holds any text.
 */
using System;
using System.Data.Linq.Mapping;
using System.Xml.Serialization;
using System.Xml;
using Seagull.Framework.Serialization;
using Seagull.Framework.Extensions;
using Seagull.IntegrationUI.Messaging.Models.Interfaces;
using Seagull.IntegrationUI.Messaging.Models;
using Seagull.Wpf.Mvvm;

namespace Seagull.IntegrationUI.Messaging
{
    [Serializable]
    [Table(Name = "IntegrationMessages")]
    [XmlRoot("Message")]
    public class IntegrationMessage : PropertyNotifierBase, IIntegrationMessage
    {
        /// <summary>
        /// Set by the database on insert, as described at the MessageID column mapping.
        /// </summary>
        private long _messageID;

        private int _messageNumber;
        /// <summary>
        /// Kept apart from _time and not derived from it, so the ticks and the DateTime timestamp
        /// can disagree.
        /// </summary>
        private long _messageTimestampTicks;
        private Guid _actionGUID;
        private Guid _parentGUID;
        private Guid _integrationGUID;
        private Guid _connectionGUID;
        private Guid _integrationEventGUID;
        private Guid _integrationFileGUID;

        private bool _ignoreFiltering;
        private IntegrationMessageType _messageType;
        /// <summary>
        /// Severity defaults to Error, so a message whose severity is never set reports as an
        /// error. The same holds when it is set only from an unrecognised string.
        /// </summary>
        private IntegrationMessageSeverityLevel _severityLevel = IntegrationMessageSeverityLevel.Error;
        /// <summary>
        /// Captured once, in local time, when the object is constructed. It backs MessageTimestamp.
        /// </summary>
        private DateTime _time = DateTime.Now;
        private string _message = string.Empty;
        private string _integrationName = string.Empty;
        private string _actionName = string.Empty;
        private string _user = string.Empty;
        private string _source = string.Empty;
        private string _integrationFileName = string.Empty;
        private string _serviceSource = string.Empty;
        private string _serviceInstanceName = string.Empty;
        private string _machineName = string.Empty;
        /// <summary>
        /// Holds the text exactly as it was given to IntegrationActionStateCompressed, which is the
        /// value stored in the database column.
        /// </summary>
        private string _integrationActionStateCompressed = string.Empty;
        /// <summary>
        /// Holds the UnZip result of the compressed text, or the raw text when UnZip failed.
        /// </summary>
        private string _integrationActionStateUncompressed = string.Empty;

        public IntegrationMessage()
        {
        }

        /// <summary>
        /// IsDbGenerated with AutoSync.OnInsert makes LINQ to SQL read the identity value back into
        /// this property after an insert. Before the row is submitted the value is still the
        /// default 0.
        /// </summary>
        [Column(Name = "MessageID", DbType = "BigInt", IsPrimaryKey = true, IsDbGenerated = true,
                             AutoSync = AutoSync.OnInsert)]
        public long MessageID
        {
            get
            {
                return _messageID;
            }
            set
            {
                SetProperty(ref _messageID, value);
                NotifyOfPropertyChange(() => MessageID);
            }
        }

        /// <summary>
        /// The severity column is mapped here because SeverityLevel itself has no Column attribute.
        /// Reading returns the enum name, for example "Warning".
        /// </summary>
        [Column(Name = "Severity", DbType = "NVarChar(Max)")]
        public string SeverityLevelString
        {
            get
            {
                return SeverityLevel.ToString();
            }
            set
            {
                // Matching is case-insensitive through ToLower, so "WARNING" maps to Warning. Any
                // other text leaves SeverityLevel unchanged. A null value throws
                // NullReferenceException at the ToLower call.
                switch (value.ToLower())
                {
                    case "trace":
                        SeverityLevel = IntegrationMessageSeverityLevel.Trace;
                        break;
                    case "information":
                        SeverityLevel = IntegrationMessageSeverityLevel.Information;
                        break;
                    case "warning":
                        SeverityLevel = IntegrationMessageSeverityLevel.Warning;
                        break;
                    case "error":
                        SeverityLevel = IntegrationMessageSeverityLevel.Error;
                        break;
                }
            }
        }

        [XmlElement]
        public IntegrationMessageSeverityLevel SeverityLevel
        {
            get
            {
                return _severityLevel;
            }
            set
            {
                SetProperty(ref _severityLevel, value, () => SeverityLevel);
                // SeverityLevelString is computed from this value, so it is announced as changed
                // too; without this, bindings to it would keep showing the old severity.
                NotifyOfPropertyChange(() => SeverityLevelString);
            }
        }

        [Column(Name = "MessageTimestamp", DbType = "DateTime")]
        [XmlElement]
        public DateTime MessageTimestamp
        {
            get
            {
                return _time;
            }
            set
            {
                SetProperty(ref _time, value);
            }
        }

        /// <summary>
        /// Mapped to the database but marked XmlIgnore, so it is left out of XML serialization.
        /// </summary>
        [Column(Name = "MessageNumber", DbType = "Int")]
        [XmlIgnore]
        public int MessageNumber
        {
            get
            {
                return _messageNumber;
            }
            set
            {
                SetProperty(ref _messageNumber, value);
            }
        }

        [Column(Name = "Message", DbType = "NVarChar(Max)")]
        [XmlElement]
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                SetProperty(ref _message, value);
            }
        }

        [Column(Name = "IntegrationName", DbType = "NVarChar(Max)")]
        public string IntegrationName
        {
            get
            {
                return _integrationName;
            }
            set
            {
                SetProperty(ref _integrationName, value);
            }
        }

        [Column(Name = "ActionName", DbType = "NVarChar(Max)")]
        [XmlElement]
        public string ActionName
        {
            get
            {
                return _actionName;
            }
            set
            {
                SetProperty(ref _actionName, value);
            }
        }

        [Column(Name = "User", DbType = "NVarChar(Max)")]
        [XmlElement]
        public string User
        {
            get
            {
                return _user;
            }
            set
            {
                SetProperty(ref _user, value);
            }
        }

        [Column(Name = "Source", DbType = "NVarChar(Max)")]
        [XmlElement]
        public string Source
        {
            get
            {
                return _source;
            }
            set
            {
                SetProperty(ref _source, value);
            }
        }

        /// <summary>
        /// Neither this setter nor the MessageTimestamp setter updates the other, so callers that
        /// need both values must set both.
        /// </summary>
        [Column(Name = "MessageTimestampTicks", DbType = "BigInt")]
        [XmlElement]
        public long MessageTimestampTicks
        {
            get
            {
                return _messageTimestampTicks;
            }
            set
            {
                SetProperty(ref _messageTimestampTicks, value);
            }
        }

        [Column(Name = "ActionGUID", DbType = "UniqueIdentifier")]
        [XmlElement]
        public Guid ActionGUID
        {
            get
            {
                return _actionGUID;
            }
            set
            {
                SetProperty(ref _actionGUID, value);
            }
        }

        [Column(Name = "ParentGUID", DbType = "UniqueIdentifier")]
        [XmlElement]
        public Guid ParentGUID
        {
            get
            {
                return _parentGUID;
            }
            set
            {
                SetProperty(ref _parentGUID, value);
            }
        }

        [Column(Name = "IntegrationGUID", DbType = "UniqueIdentifier")]
        [XmlElement]
        public Guid IntegrationGUID
        {
            get
            {
                return _integrationGUID;
            }
            set
            {
                SetProperty(ref _integrationGUID, value);
            }
        }

        [Column(Name = "ConnectionGUID", DbType = "UniqueIdentifier")]
        [XmlElement]
        public Guid ConnectionGUID
        {
            get
            {
                return _connectionGUID;
            }
            set
            {
                SetProperty(ref _connectionGUID, value);
            }
        }

        [Column(Name = "IntegrationEventGUID", DbType = "UniqueIdentifier")]
        [XmlElement]
        public Guid IntegrationEventGUID
        {
            get
            {
                return _integrationEventGUID;
            }
            set
            {
                SetProperty(ref _integrationEventGUID, value);
            }
        }

        [Column(Name = "IntegrationFileGUID", DbType = "UniqueIdentifier")]
        [XmlElement]
        public Guid IntegrationFileGUID
        {
            get
            {
                return _integrationFileGUID;
            }
            set
            {
                SetProperty(ref _integrationFileGUID, value);
            }
        }


        [Column(Name = "IntegrationFileName", DbType = "NVarChar(Max)")]
        [XmlElement]
        public string IntegrationFileName
        {
            get
            {
                return _integrationFileName;
            }
            set
            {
                SetProperty(ref _integrationFileName, value);
            }
        }

        /// <summary>
        /// This property has no Column attribute, so LINQ to SQL does not persist it, and a message
        /// loaded from the database starts with it false.
        /// </summary>
        [XmlElement]
        public bool IgnoreFiltering
        {
            get
            {
                return _ignoreFiltering;
            }
            set
            {
                SetProperty(ref _ignoreFiltering, value);
            }
        }

        [Column(Name = "ServiceSource", DbType = "NVarChar(Max)")]
        [XmlElement]
        public string ServiceSource
        {
            get
            {
                return _serviceSource;
            }
            set
            {
                SetProperty(ref _serviceSource, value);
            }
        }

        [Column(Name = "ServiceInstanceName", DbType = "NVarChar(Max)")]
        [XmlElement]
        public string ServiceInstanceName
        {
            get
            {
                return _serviceInstanceName;
            }
            set
            {
                SetProperty(ref _serviceInstanceName, value);
            }
        }

        /// <summary>
        /// The enum is stored in the database as its integer value.
        /// </summary>
        [Column(Name = "MessageType", DbType = "Int")]
        [XmlElement]
        public IntegrationMessageType MessageType
        {
            get
            {
                return _messageType;
            }
            set
            {
                SetProperty(ref _messageType, value);
            }
        }

        [Column(Name = "MachineName", DbType = "NVarChar(Max)")]
        [XmlElement]
        public string MachineName
        {
            get
            {
                return _machineName;
            }
            set
            {
                SetProperty(ref _machineName, value);
            }
        }

        /// <summary>
        /// The database column named IntegrationActionState maps to this compressed property, not
        /// to the property that carries that name.
        /// </summary>
        [Column(Name = "IntegrationActionState", DbType = "NVarChar(Max)")]
        [XmlElement]
        public string IntegrationActionStateCompressed
        {
            get
            {
                return _integrationActionStateCompressed;
            }
            set
            {
                // The raw value goes straight into the field without SetProperty, so this property
                // raises no change notification itself. Only IntegrationActionState notifies.
                _integrationActionStateCompressed = value;
                // Any exception from UnZip is swallowed, and the input is then used as the state
                // unchanged. This lets both compressed and plain text be loaded through this
                // setter.
                try
                {
                    IntegrationActionState = _integrationActionStateCompressed.UnZip();
                }
                catch
                {
                    IntegrationActionState = value;
                }
            }
        }

        /// <summary>
        /// Neither mapped to the database nor XML-serialized. Setting it directly does not update
        /// IntegrationActionStateCompressed, so the stored column keeps its old text.
        /// </summary>
        [XmlIgnore]
        public string IntegrationActionState
        {
            get
            {
                return _integrationActionStateUncompressed;
            }
            set
            {
                SetProperty(ref _integrationActionStateUncompressed, value);
            }
        }

        [XmlIgnore]
        public bool HasMessageState
        {
            get
            {
                // Null, empty or whitespace-only state counts as no state.
                return !string.IsNullOrWhiteSpace(IntegrationActionState);
            }
        }

        [XmlIgnore]
        public bool IsIntegrationEvent
        {
            get
            {
                // A message of type IntegrationEvent whose state is empty yields false here.
                // IsActionEvent applies the same rule to ActionEvent.
                return (MessageType == IntegrationMessageType.IntegrationEvent) && HasMessageState;
            }
        }

        [XmlIgnore]
        public bool IsActionEvent
        {
            get
            {
                return (MessageType == IntegrationMessageType.ActionEvent) && HasMessageState;
            }
        }

        [XmlIgnore]
        public bool IsIntegrationOrActionEvent
        {
            get
            {
                return IsIntegrationEvent || IsActionEvent;
            }
        }

        public IntegrationMessage ThisMessage
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Delegates the whole conversion to Serializer.ToString on this instance.
        /// </summary>
        public string ToXml()
        {
            return Serializer.ToString(this);
        }
    }
}
