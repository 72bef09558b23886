using System;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.CodeContracts;
using Seagull.Framework.Serialization;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// Differs from ActionGroup only in its XML root name and default Name.
    /// </summary>
    [Serializable]
    [XmlRoot("WhileActionGroup")]
    public class WhileActionGroup : ActionGroup
    {
        public WhileActionGroup()
        {
            InitializeProperties_WhileActionGroup();
        }

        public void InitializeProperties_WhileActionGroup()
        {
            Name = "While Loop";
        }
    }
}
