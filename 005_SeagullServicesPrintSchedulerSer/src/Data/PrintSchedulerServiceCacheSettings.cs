using System;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Seagull.Framework.Logging;
using Seagull.Framework.Serialization;
using Seagull.Services.PrintScheduler.Server.Properties;

namespace Seagull.Services.PrintScheduler.Server.Data
{
    /// <summary>
    /// Represents a collection of settings that define the open document cache
    /// and dynamic engines in a running BarTender service.
    /// </summary>
    [Serializable]
    [XmlRoot("Cache")]
    public class PrintSchedulerServiceCacheSettings
    {
        private static Log _log = new Log();

        #region Default Values
        /// <summary>
        /// Initialized to the value specified in the seagullServices.config file's
        /// "OpenDocumentLimit" element.
        /// </summary>
        private int _defaultOpenDocumentLimit;
        /// <summary>
        /// Initialized to the value specified in the seagullServices.config file's
        /// "OpenDocumentIdleTime" element.
        /// </summary>
        private int _defaultOpenDocumentIdleTime;
        /// <summary>
        /// Initialized to the value specified in the seagullServices.config file's
        /// "OpenDocumentRefreshTime" element.
        /// </summary>
        private int _defaultOpenDocumentRefreshTime = -1; // -1 = Never refresh
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="PrintSchedulerServiceCacheSettings"/>
        /// class.
        /// </summary>
        public PrintSchedulerServiceCacheSettings()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintSchedulerServiceCacheSettings"/>
        /// class.
        /// </summary>
        /// <param name="configSettings">The config service cache settings.</param>
        public PrintSchedulerServiceCacheSettings(ConfigServiceCacheSettings configSettings)
        {
            //Overwrite the default with the configuration and output warnings where necessary.
            _defaultOpenDocumentLimit = configSettings.OpenDocumentLimit;
            // These assignments run only in this constructor. With the parameterless one, the
            // limit and idle-time fallbacks stay 0 and the refresh fallback stays -1.
            _defaultOpenDocumentIdleTime = configSettings.OpenDocumentIdleTime;
            _defaultOpenDocumentRefreshTime = configSettings.OpenDocumentRefreshTime;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the number of documents that can be left open and cached by
        /// the BarTender Print Server.
        /// </summary>
        /// <value>
        /// A 32-bit signed integer that specifies the number of open documents to
        /// cache. <b>Default = The number of cores the process is running on</b>.
        /// </value>
        /// <remarks>
        /// <see cref="CacheSettings.OpenDocumentLimit"/>
        /// </remarks>
        [XmlAttribute]
        public int OpenDocumentLimit
        {
            set
            {
                // The limit is stored without a range check. A negative limit is still written,
                // but the getter reads it back as the default.
                ServiceSettings.SetDbValue(e => e.CacheSetting_OpenDocumentLimit, value);
            }
            get
            {
                try
                {
                    object defaultValue = _defaultOpenDocumentLimit;
                    int value = (int)ServiceSettings.GetDbValue(e => e.CacheSetting_OpenDocumentLimit, defaultValue);
                    
                    // The entity starts this column at -1. A row that never had a limit written
                    // therefore returns the configured default.
                    return value < 0 
                        ? _defaultOpenDocumentLimit 
                        : value;
                }
                catch
                {
                    return _defaultOpenDocumentLimit;
                }
            }
        }

        /// <summary>
        /// Gets the amount of time, in milliseconds, that an unused document will
        /// be left open.
        /// </summary>
        /// <value>
        /// A 32-bit signed integer that specifies the amount of time, in
        /// milliseconds, that an unused document will be left open.
        /// <b>Default = 15</b>
        /// </value>
        /// <remarks>
        /// <see cref="CacheSettings.OpenDocumentIdleTime"/>
        /// </remarks>
        [XmlAttribute]
        public int OpenDocumentIdleTime
        {
            set
            {
                // Negative idle times are logged and replaced by the default before being stored.
                // 0 is accepted.
                if (value < 0)
                {
                    _log.Warning(PrintingResources.Msg_InvalidOpenDocumentIdleTime, value);
                    value = _defaultOpenDocumentIdleTime;
                }

                ServiceSettings.SetDbValue(e => e.CacheSetting_OpenDocumentIdleTime, value);
            }
            get
            {
                try
                {
                    object defaultValue = _defaultOpenDocumentIdleTime;
                    int value = (int)ServiceSettings.GetDbValue(e => e.CacheSetting_OpenDocumentIdleTime, defaultValue);
                    
                    // Negatives read back as the default. The entity's initial -1 makes an
                    // unwritten column count as unset.
                    return value < 0
                        ? _defaultOpenDocumentIdleTime
                        : value;
                }
                catch
                {
                    return _defaultOpenDocumentIdleTime;
                }
            }
        }

        /// <summary>
        /// Gets the amount of time, in milliseconds, between refreshes of the open
        /// document cache.
        /// </summary>
        /// <value>
        /// A 32-bit signed integer that specifies the amount of time, in
        /// milliseconds, between refreshes of the open
        /// document cache. If set to -1 then documents will not be automatically
        /// refreshed. <b>Default = -1</b>
        /// </value>
        /// <remarks>
        /// <see cref="CacheSettings.OpenDocumentRefreshTime"/>
        /// </remarks>
        [XmlAttribute]
        public int OpenDocumentRefreshTime
        {
            set
            {
                // -1 is a legal value meaning never refresh, so only values below it are logged
                // and replaced.
                if (value < -1)
                {
                    _log.Warning(PrintingResources.Msg_InvalidOpenDocumentRefreshTime, value);
                    value = _defaultOpenDocumentRefreshTime;
                }
                
                ServiceSettings.SetDbValue(e => e.CacheSetting_OpenDocumentRefreshTime, value);
            }
            get
            {
                try
                {
                    object defaultValue = _defaultOpenDocumentRefreshTime;
                    int value = (int)ServiceSettings.GetDbValue(e => e.CacheSetting_OpenDocumentRefreshTime, defaultValue);

                    // The entity starts this column at -2. A row that never had a refresh time
                    // written therefore reads back as the configured default, while a stored -1
                    // (never refresh) is kept.
                    return value < -1 
                        ? _defaultOpenDocumentRefreshTime 
                        : value;
                }
                catch
                {
                    return _defaultOpenDocumentRefreshTime;
                }
            }
        }
        #endregion

        #region Convenience Methods
        /// <summary>
        /// Gets the Xml represented of the current instance. Inverse of PrintSchedulerServiceCacheSettings.FromXml
        /// </summary>
        /// <returns>A Xml string.</returns>
        public string ToXml()
        {
            // The properties read straight from the database, so the XML holds the current stored
            // values.
            return Serializer.ToString(this);
        }

        /// <summary>
        /// Converts an Xml string into a PrintSchedulerServiceCacheSettings instance. Inverse of ToXml.
        /// </summary>
        /// <param name="xml">A string of tagged XML.</param>
        /// <returns>A instance of PrintSchedulerServiceCacheSettings.</returns>
        public static PrintSchedulerServiceCacheSettings FromXML(string xml)
        {
            // Null and empty input are rejected with ArgumentException before the serializer sees
            // them.
            if (string.IsNullOrEmpty(xml))
                throw new ArgumentException("The xml string must not be empty or null.");
            return Serializer.FromString<PrintSchedulerServiceCacheSettings>(xml);
        }
        #endregion
    }
}
