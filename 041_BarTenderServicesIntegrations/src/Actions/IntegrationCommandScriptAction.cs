#region

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml.Serialization;
using Seagull.Framework;
using Seagull.Framework.Extensions;
using Seagull.Framework.Util;
using Seagull.Services.Integration.Contracts;
using Seagull.Services.Integration.Contracts.Exceptions;
using BarTender.Services.Integrations.Actions.Util;
using BarTender.Services.Integrations.Core.Util;
using BarTender.Services.Integrations.Properties;
using BarTender.Services.Integrations.TargetOperations;
using BarTender.Services.Printing.Util;
using BarTender.Services.Util;

#endregion

namespace BarTender.Services.Integrations.Actions
{
	/// <summary>
	/// Defines a IntegrationCommandScriptAction.
	/// </summary>
	[Serializable]
	[XmlRoot("IntegrationCommandScriptAction")]
	public class IntegrationCommandScriptAction : PrintActionBase
	{
		#region Instance Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="IntegrationCommandScriptAction"/> class.
		/// </summary>
		public IntegrationCommandScriptAction()
			: base()
		{
			// The XmlSerializer uses this constructor, so these defaults apply to anything the XML
			// leaves out.
			InitializeProperties_IntegrationCommandScriptAction();
		}
		#endregion

		#region Instance Methods

		/// <summary>
		/// TypeName is derived from Name, so Name must be assigned first. BTCommandLineCredentials
		/// is left null, and the XmlSerializer writes no element for a null reference.
		/// </summary>
		public void InitializeProperties_IntegrationCommandScriptAction()
		{
			Script = new DataTarget();
			Name = Resources.DefaultValue_IntegrationScriptAction_Name;
			TypeName = this.MakeActionTypeName(Name);
			IsInteractive = false;
			MaximumRetriesOnEngineFailure = 1;
			ResendFailedJobs = true;
		}

		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the script.
		/// </summary>
		/// <value>
		/// The script.
		/// </value>
		[XmlElement]
		public DataTarget Script { get; set; }

		/// <summary>
		/// Gets or sets the BarTender command line crednetials.
		/// </summary>
		/// <value>
		/// The BarTender command line crednetials.
		/// </value>
		[XmlElement]
		public ActionCredentials BTCommandLineCredentials { get; set; }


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

		/// <summary>
		/// Determines whether [script] should be serialized.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeScript()
		{
			// No Script element is written when Script is null. On reload, the empty DataTarget
			// created by the initializer is used instead.
			return Script != null;
		}
		#endregion

		#region Run

		/// <summary>
		/// Runs the command script on the print scheduler's engine.
		/// </summary>
		protected override void OnRun(ActionContext context, CancellationToken token)
		{
			string script = Script.ReadText(context);
			RunOnPrintScheduler(context, null, 0, scheduler => scheduler.RunCommandScript(script));
		}

		#endregion
	}
}
