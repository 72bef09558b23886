using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Actions.CustomAssembly;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.Serialization;

namespace BarTender.Services.Integrations.Actions
{
    [System.Serializable]
    [XmlRoot("ScriptAction")]
    public class ScriptAction : IntegrationAction
    {
        public ScriptAction()
        {
            InitializeProperties_ScriptAction();
        }

        /// <summary>
        /// TypeName is derived from Name, so it must be set after Name.
        /// </summary>
        public void InitializeProperties_ScriptAction()
        {
            Script = new DataTarget();
            Type = DotNetScriptType.VB;
            AdditionalNamespaces = new List<string>();
            AdditionalReferenceAssemblies = new List<string>();
            Name = Resources.DefaultValue_ScriptAction_Name;
            TypeName = MakeActionTypeName(Name);
        }

        [XmlElement]
        public DataTarget Script { get; set; }

        [XmlAttribute]
        [DefaultValue(DotNetScriptType.VB)]
        public DotNetScriptType Type { get; set; }

        /// <summary>
        /// Serialized as a Namespaces element with one Namespace child per entry.
        /// ReferenceAssemblies follows the same pattern.
        /// </summary>
        [XmlArray("Namespaces")]
        [XmlArrayItem("Namespace")]
        public List<string> AdditionalNamespaces { get; set; }

        [XmlArray("ReferenceAssemblies")]
        [XmlArrayItem("ReferenceAssembly")]
        public List<string> AdditionalReferenceAssemblies { get; set; }
    }
}
