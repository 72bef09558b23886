#region

using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Serialization;
using System.ComponentModel;

using Seagull.Framework.Util;
using Seagull.Services.Integration.Contracts;
using Seagull.Services.Integration.Contracts.Exceptions;

using BarTender.Services.Integrations.Properties;
using BarTender.Services.Integrations.Actions.Util;
using BarTender.Services.Integrations.TargetOperations;
#endregion

namespace BarTender.Services.Integrations.Actions
{
	/// <summary>
	/// Defines the BarTenderCommandLineAction.
	/// </summary>
	[Serializable]
	[XmlRoot("BarTenderCommandLineAction")]
	public class BarTenderCommandLineAction : PrintActionBase
	{
		#region Instance Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="BarTenderCommandLineAction"/> class.
		/// </summary>
		public BarTenderCommandLineAction()
			: base()
		{
			// The XmlSerializer uses this constructor, so these defaults apply to anything the XML
			// leaves out.
			InitializeProperties_BarTenderCommandLineAction();
		}
		#endregion

		#region Instance Methods

		/// <summary>
		/// TypeName is derived from Name, so Name must be assigned first. "Response" matches the
		/// DefaultValue of CommandResponseVariable, so it is omitted when unchanged.
		/// </summary>
		public void InitializeProperties_BarTenderCommandLineAction()
		{
			CommandLine = new DataTarget();
			PrintServer = String.Empty;
			Name = Resources.DefaultValue_CommandLinePrintAction_Name;
			TypeName = this.MakeActionTypeName(Name);
			// DatabaseFileEncoding is not set here. Its zero value is WindowsDefault, which
			// matches its DefaultValue attribute.
			DatabaseFile = new FileTarget();
			CommandResponseVariable = "Response";
			IsInteractive = false;
			MaximumRetriesOnEngineFailure = 1;
			ResendFailedJobs = true;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the command line that specifies print job settings.
		/// </summary>
		/// <value>
		/// The command line that specifies print job settings.
		/// </value>
		[XmlElement]
		public DataTarget CommandLine { get; set; }

		/// <summary>
		/// Gets or sets the print server.  Null or empty means no print server selected.
        /// 
		/// </summary>
		/// <value>The print server path.</value>
		[XmlAttribute]
		[DefaultValue("")]
		public string PrintServer
		{
			// Both null and empty mean no print server is selected. The initializer stores empty,
			// which equals the DefaultValue.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the database file.
		/// </summary>
		/// <value>
		/// The database file.
		/// </value>
		[XmlElement]
		public FileTarget DatabaseFile { get; set; }
		
		/// <summary>
		/// Gets or sets a value specifying the text encoding for the database file.
		/// </summary>
		/// <value>
		/// The database file encoding.
		/// </value>
		[XmlElement]
		[DefaultValue(ActionTextEncoding.WindowsDefault)]
		public ActionTextEncoding DatabaseFileEncoding { get; set; }

		/// <summary>
		/// Gets or sets the name of the variable where the response from the command line print option is stored.
		/// </summary>
		/// <value>
		/// The command response variable.
		/// </value>
		
		[XmlAttribute]
		[DefaultValue("Response")]
		public string CommandResponseVariable { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether user interaction with the printer is required.
		/// </summary>
		/// <value>
		/// <c>true</c> if user interaction is required; otherwise, <c>false</c>.
		/// </value>
		[XmlAttribute]
		[DefaultValue(false)]
		public bool IsInteractive { get; set; }

		/// <summary>
		/// Gets or sets the maximum number of times printing an integration command script should be retried if a printing engine fault occurs.
		/// </summary>
		/// <value>
		/// The maximum print retries for engine failure.
		/// </value>
		[XmlAttribute]
		[DefaultValue(1)]
		public int MaximumRetriesOnEngineFailure { get; set; }

		/// <summary>
		/// Gets or sets whether failed jobs should be resent after a restart of the print engine.
		/// </summary>
		/// <value>
		/// true if the failed jobs should be resent; otherwise, false.
		/// </value>
		[XmlAttribute]
		[DefaultValue(true)]
		public bool ResendFailedJobs { get; set; }

		#endregion

		#region Run

		/// <summary>
		/// Runs the command line on the print scheduler; the command response variable tells how it
		/// ended.
		/// </summary>
		protected override void OnRun(ActionContext context, CancellationToken token)
		{
			string commandLine = CommandLine.ReadText(context);
			RunOnPrintScheduler(context, CommandResponseVariable, 0, scheduler => scheduler.RunCommandLine(commandLine));
		}

		/// <summary>
		/// The command line is run by the print scheduler of this service.
		/// </summary>
		internal override void Validate()
		{
			base.Validate();
			ValidatePrintServer(PrintServer);
		}

		#endregion

		/// <summary>
		/// The variables the action sets when it runs, with those of the base.
		/// </summary>
		public override List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
		{
			return VariableInfo.AddNew(base.GetOutputVariableInfoList(includeCustomVariables), CommandResponseVariable);
		}
	}
}
