using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Xml.Serialization;
using Seagull.Framework.Utility;


namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// An action for executing a shell command
    /// </summary>
    [Serializable()]
    [XmlRoot("ShellCommandAction")]
    public class ShellCommandAction : IntegrationAction
    {
        #region ... Constructors ...

        /// <summary>
        /// Initializes a new instance of the <see cref="ShellCommandAction"/> class.
        /// </summary>
        public ShellCommandAction()
            : base()
        {
            InitializeProperties_ShellCommandAction();
        }
        #endregion

        #region ... Properties ...

        /// <summary>
        /// Initializes a new instance of the object class
        /// </summary>
        public void InitializeProperties_ShellCommandAction()
        {
            // Each value here must equal its DefaultValue attribute. The serializer omits a value
            // equal to the attribute, and on load the property keeps what this method set, so a
            // mismatch would silently change settings after a save and load.
            Command = new DataTarget();
            Asynchronous = false;
            IgnoreCommandFailure = false;
            LogCommandOutput = true;
            // This is the same number as the DefaultValue on ExecuteTimeout; change both together.
            ExecuteTimeout = 300000;
            Name = Properties.Resources.DefaultValue_ShellCommandAction_Name;
            TypeName = MakeActionTypeName(Name);
            // These two names also appear in the DefaultValue attributes below and must stay
            // identical to them.
            CommandOutputVariable = "ShellCommandOutput";
            CommandErrorVariable = "ShellCommandErrors";
        }

        /// <summary>
        /// Gets or sets the Command
        /// </summary>
        [XmlElement]
        public DataTarget Command { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ShellCommandAction"/> is asynchronous.
        /// </summary>
        /// <value><c>true</c> if asynchronous; otherwise, <c>false</c>.</value>
        [XmlAttribute()]
        [DefaultValue(false)]
        public bool Asynchronous { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [ignore command failure].
        /// </summary>
        /// <value><c>true</c> if [ignore command failure]; otherwise, <c>false</c>.</value>
        [XmlAttribute()]
        [DefaultValue(false)]
        public bool IgnoreCommandFailure { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [log command output].
        /// </summary>
        /// <value><c>true</c> if [log command output]; otherwise, <c>false</c>.</value>
        [XmlAttribute()]
        [DefaultValue(true)]
        public bool LogCommandOutput { get; set; }

        /// <summary>
        /// Gets or sets the execute timeout.
        /// </summary>
        /// <value>The execute timeout.</value>
        [XmlAttribute()]
        [DefaultValue(300000)]
        public int ExecuteTimeout { get; set; }

        /// <summary>
        /// Gets or sets the name of the output variable where the output or results will be saved to
        /// </summary>
        /// <value>The name of the output variable.</value>
        [XmlAttribute()]
        [DefaultValue("ShellCommandOutput")]
        public string CommandOutputVariable { get; set; }

        /// <summary>
        /// Gets or sets the name of the output variable where the errors will be saved to
        /// </summary>
        /// <value>The name of the output variable.</value>
        [XmlAttribute()]
        [DefaultValue("ShellCommandErrors")]
        public string CommandErrorVariable { get; set; }

        #endregion

        #region ... Run ...

        /// <summary>
        /// Runs the command in the system's command shell (cmd on Windows, sh elsewhere). Unless
        /// asynchronous, it waits for the command to end within the timeout and sets the output and error
        /// variables to what it wrote; an exit code other than 0 fails the action unless command failures
        /// are ignored.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            string command = Command.ReadText(context);
            bool windows = Environment.OSVersion.Platform != PlatformID.Unix && Environment.OSVersion.Platform != PlatformID.MacOSX;
            string output;
            string errors;
            int exitCode = windows
                ? CommandProcess.Run("cmd.exe", "/c " + command, null, Asynchronous, ExecuteTimeout, token, out output, out errors)
                : CommandProcess.Run("/bin/sh", "-s", command, Asynchronous, ExecuteTimeout, token, out output, out errors);
            if (Asynchronous)
            {
                return;
            }

            SetVariable(context, CommandOutputVariable, output);
            SetVariable(context, CommandErrorVariable, errors);
            if (LogCommandOutput && output.Length > 0)
            {
                AddMessage(ActionMessageLevel.Info, output);
            }

            if (exitCode != 0 && !IgnoreCommandFailure)
            {
                throw new InvalidOperationException(string.Format("The command ended with exit code {0}. {1}", exitCode, errors.Trim()));
            }
        }

        /// <summary>
        /// Sets the variable, when it is named.
        /// </summary>
        internal static void SetVariable(ActionContext context, string variableName, string value)
        {
            if (!string.IsNullOrEmpty(variableName))
            {
                context.Variables[variableName] = value;
            }
        }

        #endregion

        /// <summary>
        /// The variables the action sets when it runs, with those of the base.
        /// </summary>
        public override List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
        {
            return VariableInfo.AddNew(base.GetOutputVariableInfoList(includeCustomVariables), CommandOutputVariable, CommandErrorVariable);
        }
    }
}
