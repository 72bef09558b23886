namespace BarTender.Services.Integrations.Actions
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Text;
    using System.Threading;
    using System.Xml.Serialization;
    using BarTender.Services.Integrations.Properties;

    /// <summary>
    /// Defines a specialized action that executes a Shell Command
    /// involving code execution using PowerShell.
    /// </summary>
    [Serializable]
    [XmlRoot("PowerShellCommandAction")]
    public class PowerShellCommandAction : IntegrationAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PowerShellCommandAction"/> class.
        /// </summary>
        public PowerShellCommandAction()
        {
            this.InitializeProperties_PowerShellCommandAction();
        }

        /// <summary>
        /// Method to initialize variables to their default values.
        /// </summary>
        public void InitializeProperties_PowerShellCommandAction()
        {
            // Each value here matches its DefaultValue attribute. XmlSerializer omits values equal
            // to the default, so a mismatch would change the setting after a save and reload.
            this.Command = new DataTarget();
            this.Asynchronous = false;
            this.LogCommandOutput = true;
            this.ExecuteTimeout = 300000;
            // Name must be set before TypeName, which is derived from it.
            this.Name = Resources.DefaultValue_PowerShellCommandAction_Name;
            this.TypeName = MakeActionTypeName(this.Name);
            // These default variable names must stay in step with their DefaultValue attributes
            // for the same reason as above.
            this.CommandOutputVariable = "ShellCommandOutput";
            this.CommandErrorVariable = "ShellCommandErrors";
            this.CommandExceptionVariable = "ShellCommandExceptions";
        }

        /// <summary>
        /// Gets the command text represented by a DataTarget object mapping.
        /// </summary>
        [XmlElement]
        public DataTarget Command { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to run the command asynchronous.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        public bool Asynchronous { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to log the standard output stream content.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(true)]
        public bool LogCommandOutput { get; set; }

        /// <summary>
        /// Gets or sets the amount of time to give the command to complete.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(300000)]
        public int ExecuteTimeout { get; set; }

        /// <summary>
        /// Gets or sets the name of the variable that will receive content from
        /// the command's standard output stream, if this property is empty
        /// any captured output will be discarded.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("ShellCommandOutput")]
        public string CommandOutputVariable { get; set; }

        /// <summary>
        /// Gets or sets the name of the variable that will receive content from
        /// the command's standard error stream, if this property is empty
        /// any captured output will be discarded.
        /// </summary>
        [DefaultValue("ShellCommandErrors")]
        [XmlAttribute]
        public string CommandErrorVariable { get; set; }

        /// <summary>
        /// Gets or sets the name of the variable that will be set to any
        /// exception text if the executable fails to run, if this property
        /// is empty exception messages will be discarded.
        /// </summary>
        [DefaultValue("ShellCommandExceptions")]
        [XmlAttribute]
        public string CommandExceptionVariable { get; set; }

        /// <summary>
        /// Runs the command in PowerShell (the powershell program, which must be installed). Unless
        /// asynchronous, it waits for the command to end within the timeout and sets the output and error
        /// variables to what it wrote; an exit code other than 0 fails the action. When PowerShell cannot
        /// be started, the exception variable is set to the error, which fails the action.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            string encodedCommand = Convert.ToBase64String(Encoding.Unicode.GetBytes(this.Command.ReadText(context)));
            string output;
            string errors;
            int exitCode;
            try
            {
                exitCode = CommandProcess.Run("powershell", "-NoProfile -NonInteractive -EncodedCommand " + encodedCommand, null, this.Asynchronous, this.ExecuteTimeout, token, out output, out errors);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                ShellCommandAction.SetVariable(context, this.CommandExceptionVariable, ex.Message);
                throw;
            }

            if (this.Asynchronous)
            {
                return;
            }

            ShellCommandAction.SetVariable(context, this.CommandOutputVariable, output);
            ShellCommandAction.SetVariable(context, this.CommandErrorVariable, errors);
            if (this.LogCommandOutput && output.Length > 0)
            {
                this.AddMessage(ActionMessageLevel.Info, output);
            }

            if (exitCode != 0)
            {
                throw new InvalidOperationException(string.Format("The command ended with exit code {0}. {1}", exitCode, errors.Trim()));
            }
        }

        /// <summary>
        /// The variables the action sets when it runs, with those of the base.
        /// </summary>
        public override List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
        {
            return VariableInfo.AddNew(base.GetOutputVariableInfoList(includeCustomVariables), CommandOutputVariable, CommandErrorVariable, CommandExceptionVariable);
        }
    }
}
