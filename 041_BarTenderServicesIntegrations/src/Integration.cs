using Seagull.Framework.Serialization;
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// Serializable data object to store print events.
    /// Inherits from Action, allowing integrations to be nested.
    /// </summary>
    [Serializable()]
    [XmlRoot("Integration")]
    public class Integration : IntegrationAction
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public Integration()
        {
            // This runs after the IntegrationAction constructor, so values set here override
            // whatever the base assigned.
            this.InitializeProperties_Integration();
        }

        /// <summary>
        /// Called to initialize all none static constructors.
        /// </summary>
        public void InitializeProperties_Integration()
        {
            // Actions and ContentData start non-null. An absent element on read keeps these
            // instances.
            Actions = new ActionGroup();
            // Both -1 defaults equal their DefaultValue attributes, so they are left out of the
            // XML when unchanged.
            this.MaxTriggerCount = -1;
            this.StartupType = IntegrationStartupType.Automatic;
            this.ContentData = new ContentData();
            // IgnoreErrors has no DefaultValue attribute in this class, so the value set here is
            // written as the base declares it.
            this.IgnoreErrors = true;
            this.MaxFailedTriggerCount = -1;
        }

        /// <summary>
        /// Container for a set of actions to run
        /// </summary>
        [XmlElement("ActionGroup")]
        public ActionGroup Actions
        {
            get;
            set;
        }

        /// <summary>
        /// How many trigger events can a single service inform us of.
        /// We may use this to control the service events from logging more than once.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(-1)]
        public int MaxTriggerCount
        {
            get;
            set;
        }

        /// <summary>
        /// How many trigger events failed to process cannot a single service inform us of.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(-1)]
        public int MaxFailedTriggerCount
        {
            get;
            set;
        }

        /// <summary>
        /// How should the integration be started.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(IntegrationStartupType.Automatic)]
        public IntegrationStartupType StartupType
        {
            get;
            set;
        }

        /// <summary>
        /// Content Data
        /// </summary>
        [XmlElement]
        public ContentData ContentData
        {
            get;
            set;
        }

        /// <summary>
        /// For Serialization
        /// </summary>
        /// <returns></returns>
        public Boolean ShouldSerializeContentData()
        {
            // ContentData is omitted when it is null or when it reports nothing to store. On read
            // it then stays as the constructor's empty instance.
            return ((ContentData != null) && (ContentData.ShouldSerialize()));
        }
    }
}
