using System;
using System.ComponentModel;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// Defines an action that causes a sibling action to be the next action run.
    /// </summary>
    [Serializable, XmlRoot("GotoAction")]
    public class GotoAction : IntegrationAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GotoAction"/> class.
        /// </summary>
        public GotoAction()
        {
            InitializeProperties_GotoAction();
        }

        /// <summary>
        /// Initializes the properties of the <see cref="GotoAction"/> class.
        /// </summary>
        public void InitializeProperties_GotoAction()
        {
            // TypeName is derived from this literal name, so Name must be set first.
            Name = "Go To";
            TypeName = MakeActionTypeName(Name);
            // Mode decides which of the two target properties is written to XML.
            Mode = GotoActionMode.SpecifyTargetAction;
            TargetActionName = string.Empty;
            TargetSelectCaseCondition = string.Empty;
        }

        #region Attributes

        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        /// <value>The mode.</value>
        [XmlAttribute, DefaultValue(GotoActionMode.SpecifyTargetAction)]
        public GotoActionMode Mode { get; set; }

        /// <summary>
        /// Gets or sets the name of the target action.
        /// </summary>
        /// <value>The name of the target action.</value>
        [XmlAttribute, DefaultValue("")]
        public string TargetActionName { get; set; }

        /// <summary>
        /// Gets or sets the target select condition.
        /// </summary>
        /// <value>The target select condition.</value>
        [XmlAttribute, DefaultValue("")]
        public string TargetSelectCaseCondition { get; set; }

        #endregion

        /// <summary>
        /// Determines whether the <see cref="TargetActionName"/>
        /// should be serialized.
        /// </summary>
        /// <returns>
        /// True the <see cref="TargetActionName"/> should be serialized.
        /// False if it should not be serialized.
        /// </returns>
        public bool ShouldSerializeTargetActionName()
        {
            // XmlSerializer calls ShouldSerializeTargetActionName. In any other mode the name is
            // omitted and reloads as the constructor's empty string, so a value set there is lost
            // on a round trip.
            return Mode == GotoActionMode.SpecifyTargetAction;
        }

        /// <summary>
        /// Determines whether the <see cref="TargetSelectCaseCondition"/>
        /// should be serialized.
        /// </summary>
        /// <returns>
        /// True the <see cref="TargetSelectCaseCondition"/> should be serialized.
        /// False if it should not be serialized.
        /// </returns>
        public bool ShouldSerializeTargetSelectCaseCondition()
        {
            // Written only in SpecifySelectCase mode. In a mode other than the two checked here,
            // neither target is written.
            return Mode == GotoActionMode.SpecifySelectCase;
        }
    }
}
