using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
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

        #region Run

        /// <summary>
        /// The namespaces every script imports, before its additional ones.
        /// </summary>
        private static readonly string[] DefaultNamespaces = { "System", "System.Collections.Generic", "System.IO", "System.Linq", "System.Text" };

        /// <summary>
        /// The framework assemblies every script references, before its additional ones.
        /// </summary>
        private static readonly string[] DefaultReferenceAssemblies = { "System.dll", "System.Core.dll", "System.Data.dll", "System.Xml.dll" };

        /// <summary>
        /// The source last compiled, and the method compiled from it.
        /// </summary>
        [NonSerialized]
        private string _compiledSource;

        [NonSerialized]
        private MethodInfo _compiledRun;

        /// <summary>
        /// Compiles the script (again only when its text has changed) and runs it. The script is the body
        /// of a method whose parameter Variables holds the variables of the run: it reads and sets them
        /// as members (Variables.Name) or by name (Variables["Name"]), and the actions after it read what
        /// it set. It imports the default and its additional namespaces, and references the default and
        /// its additional assemblies (by file or by name).
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            string source = CreateSource(Script.ReadText(context));
            if (source != _compiledSource)
            {
                _compiledRun = Compile(source);
                _compiledSource = source;
            }

            try
            {
                _compiledRun.Invoke(null, new object[] { context.Variables });
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }

        /// <summary>
        /// The script in a static method Run of a class IntegrationScript, in the script's language.
        /// </summary>
        private string CreateSource(string script)
        {
            IEnumerable<string> namespaces = DefaultNamespaces.Concat(AdditionalNamespaces).Where(name => !string.IsNullOrWhiteSpace(name));
            if (Type == DotNetScriptType.CSharp)
            {
                return string.Concat(namespaces.Select(name => "using " + name + ";\n")) +
                    "public static class IntegrationScript\n{\npublic static void Run(dynamic Variables)\n{\n#line 1\n" + script + "\n}\n}\n";
            }

            return "Option Strict Off\n" + string.Concat(namespaces.Select(name => "Imports " + name + "\n")) +
                "Public Module IntegrationScript\nPublic Sub Run(ByVal Variables As Object)\n" + script + "\nEnd Sub\nEnd Module\n";
        }

        /// <summary>
        /// Compiles the source with the framework's compiler of the language, in memory.
        /// </summary>
        /// <exception cref="InvalidOperationException">The script does not compile; the message lists the errors.</exception>
        private MethodInfo Compile(string source)
        {
            using (CodeDomProvider provider = CodeDomProvider.CreateProvider(Type == DotNetScriptType.CSharp ? "CSharp" : "VisualBasic"))
            {
                var parameters = new CompilerParameters { GenerateInMemory = true };
                parameters.ReferencedAssemblies.AddRange(DefaultReferenceAssemblies);
                parameters.ReferencedAssemblies.Add(Type == DotNetScriptType.CSharp ? "Microsoft.CSharp.dll" : "Microsoft.VisualBasic.dll");
                parameters.ReferencedAssemblies.AddRange(AdditionalReferenceAssemblies.Where(name => !string.IsNullOrWhiteSpace(name)).ToArray());

                CompilerResults results = provider.CompileAssemblyFromSource(parameters, source);
                List<CompilerError> errors = results.Errors.Cast<CompilerError>().Where(error => !error.IsWarning).ToList();
                if (errors.Count > 0)
                {
                    throw new InvalidOperationException(string.Join(Environment.NewLine, errors.Select(error => string.Format("Line {0}: {1}", error.Line, error.ErrorText))));
                }

                return results.CompiledAssembly.GetType("IntegrationScript").GetMethod("Run");
            }
        }

        #endregion
    }
}
