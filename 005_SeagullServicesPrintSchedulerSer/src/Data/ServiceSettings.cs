namespace Seagull.Services.PrintScheduler.Server.Data
{
    using System;
    using System.Configuration;
    using System.Data.Entity;
    using System.Xml.Serialization;

    using System.Linq;
    using System.Linq.Expressions;
    using System.Xml;
    using Seagull.Framework;
    using Seagull.Framework.Serialization;

    #region XML Serialization of ServiceSettings

    /// <summary>
    /// Represents the print scheduler settings.
    /// The settings are configurable via the standard application configuration file
    /// and are public members
    /// </summary>
    [Serializable, XmlRoot("PrintSchedulerServiceSettings")]
    public class ServiceSettings
    {
        #region Fields

        /// <summary>
        /// The print scheduler service configuration section read from the application configuration file.
        /// </summary>
        private ConfigServiceSettings _configSettings;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceSettings"/> class.
        /// </summary>
        public ServiceSettings()
        {
            // get the current settings
            _configSettings = (ConfigServiceSettings)ConfigurationManager.GetSection("PrintSchedulerServiceSettings");

            // GetSection returns null when the configuration file has no
            // PrintSchedulerServiceSettings section. In that case every group gets its default
            // values and ConfigurationSettings stays null.
            if (_configSettings != null)
            {
                // set configured
                this.Cache = new Data.PrintSchedulerServiceCacheSettings(_configSettings.Cache);
                this.Recovery = new Data.PrintSchedulerServiceRecoverySettings(_configSettings.Recovery);
                this.PrintEngine = new Data.PrintSchedulerServicePrintEngineSettings(_configSettings.PrintEngine);
                this.Scheduler = new Data.PrintSchedulerSchedulerSettings(_configSettings.Scheduler);
            }
            else
            {
                // set defaults
                this.Cache = new Data.PrintSchedulerServiceCacheSettings();
                this.Recovery = new Data.PrintSchedulerServiceRecoverySettings();
                this.PrintEngine = new Data.PrintSchedulerServicePrintEngineSettings();
                this.Scheduler = new Data.PrintSchedulerSchedulerSettings();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the cache.
        /// </summary>
        [XmlElement]
        public PrintSchedulerServiceCacheSettings Cache { get; set; }

        /// <summary>
        /// Gets or sets the recovery.
        /// </summary>
        /// <value>The recovery.</value>
        [XmlElement]
        public PrintSchedulerServiceRecoverySettings Recovery { get; set; }

        /// <summary>
        /// Gets or sets the print engine.
        /// </summary>
        /// <value>The print engine.</value>
        [XmlElement]
        public PrintSchedulerServicePrintEngineSettings PrintEngine { get; set; }

        /// <summary>
        /// Gets or sets the scheduler.
        /// </summary>
        /// <value>The scheduler.</value>
        [XmlElement]
        public PrintSchedulerSchedulerSettings Scheduler { get; set; }

        #endregion

        /// <summary>
        /// Backwards compatibility for developers we had to add this
        /// </summary>
        /// <value>
        /// The configuration settings.
        /// </value>
        public ConfigServiceSettings ConfigurationSettings
        {
            get
            {
                // This is null when the configuration section is missing, so callers must check
                // before reading from it.
                return _configSettings;
            }
        }

        #region Regions

        /// <summary>
        /// Gets the db value.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        public static object GetDbValue(Expression<Func<ServiceSettingsEntity, object>> property, object defaultValue)
        {
            using (var dbContext = new Data.PrintSchedulerDbContext())
            {
                // This creates the database on first use, so the query below does not fail against
                // a missing database.
                dbContext.Database.CreateIfNotExists();

                // The settings table is used as a single row. Only the row with ServiceSettingsID
                // 1 is read, and any other rows are ignored.
                var settings = dbContext.Settings.Where(table => table.ServiceSettingsID == 1).FirstOrDefault();

                if (settings == null)
                {
                    // With no settings row, nothing is created here; the caller's default is
                    // returned instead.
                    return defaultValue;
                }
                else
                {
                    dbContext.Settings.Attach(settings);
                }

                var entityContext = dbContext.Entry(settings);

                // The expression must select a mapped property of ServiceSettingsEntity. The
                // stored value is returned boxed as object.
                return entityContext.Property(property).CurrentValue;
            }
        }

        /// <summary>
        /// Writes one property of the single settings row and saves it at once. If no row exists
        /// yet, it creates one with only this property set.
        /// </summary>
        public static void SetDbValue(Expression<Func<ServiceSettingsEntity, object>> property, object value)
        {
            using (var dbContext = new Data.PrintSchedulerDbContext())
            {
                dbContext.Database.CreateIfNotExists();

                var settings = dbContext.Settings.Where(table => table.ServiceSettingsID == 1).FirstOrDefault();

                if (settings == null)
                {
                    // In a new row every other property keeps its default value.
                    settings = new ServiceSettingsEntity();

                    var entityContext = dbContext.Entry(settings);
                    entityContext.Property(property).CurrentValue = value;

                    dbContext.Settings.Add(settings);
                }
                else
                {
                    dbContext.Settings.Attach(settings);
                    // first set the updated value on the database context
                    var entityContext = dbContext.Entry(settings);
                    entityContext.Property(property).CurrentValue = value;
                    // This forces the column into the update even when the new value equals the
                    // stored one.
                    entityContext.Property(property).IsModified = true;
                }

                // Only the one property is marked modified, so the other columns of the row are
                // left as they are.
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// To the XML.
        /// </summary>
        /// <returns></returns>
        public string ToXml()
        {
            return Serializer.ToString(this);
        }

        #endregion

        #region Statics

        public static ServiceSettings FromXML(string xml)
        {
            // Null and empty input are rejected here, before deserializing.
            if (string.IsNullOrEmpty(xml))
            {
                throw new ArgumentException("The xml string must not be empty or null.");
            }

            return Serializer.FromString<ServiceSettings>(xml);
        }

        #endregion
    }

    #region ClientSettings

    /// <summary>
    /// Maps the cache element of the configuration section. OpenDocumentLimit and
    /// OpenDocumentIdleTime accept 0 or more and default to 0. OpenDocumentRefreshTime accepts -1
    /// or more and defaults to -1. The string defaults are converted to int by the configuration
    /// system.
    /// </summary>
    public class ConfigServiceCacheSettings : ConfigurationElement
    {
        #region Constants

        private const string OpenDocumentLimitString = "OpenDocumentLimit";
        private const string OpenDocumentIdleTimeString = "OpenDocumentIdleTime";
        private const string OpenDocumentRefreshTimeString = "OpenDocumentRefreshTime";

        #endregion

        /// <summary>
        /// Open document limit
        /// </summary>
        [ConfigurationProperty(OpenDocumentLimitString, DefaultValue = "0", IsRequired = false)]
        [IntegerValidator(MinValue = 0)]
        public int OpenDocumentLimit
        {
            // A value below the validator's minimum is rejected when the configuration is loaded,
            // so this cast sees only valid ints.
            get { return (int)base[OpenDocumentLimitString]; }
            set { base[OpenDocumentLimitString] = value; }
        }

        /// <summary>
        /// Open document idle time
        /// </summary>
        [ConfigurationProperty(OpenDocumentIdleTimeString, DefaultValue = "0", IsRequired = false)]
        [IntegerValidator(MinValue = 0)]
        public int OpenDocumentIdleTime
        {
            get { return (int)base[OpenDocumentIdleTimeString]; }
            set { base[OpenDocumentIdleTimeString] = value; }
        }

        /// <summary>
        /// Open document refresh time
        /// </summary>
        [ConfigurationProperty(OpenDocumentRefreshTimeString, DefaultValue = "-1", IsRequired = false)]
        [IntegerValidator(MinValue = -1)]
        public int OpenDocumentRefreshTime
        {
            get { return (int)base[OpenDocumentRefreshTimeString]; }
            set { base[OpenDocumentRefreshTimeString] = value; }
        }
    }

    #endregion

    #endregion
}
