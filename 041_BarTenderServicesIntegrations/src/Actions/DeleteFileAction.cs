#region

using System;
using System.Xml.Serialization;
using System.Threading;

using BarTender.Services.Integrations.Properties;
using BarTender.Services.Integrations.TargetOperations;
using Seagull.Framework.Util;
using Seagull.Services.Integration.Contracts;

#endregion

namespace BarTender.Services.Integrations.Actions
{
	/// <summary>
	/// Defines a DeleteFileAction.
	/// </summary>
	[Serializable]
	[XmlRoot("DeleteFileAction")]
	public class DeleteFileAction : IntegrationAction
	{
		#region Instance Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DeleteFileAction"/> class.
		/// </summary>
		public DeleteFileAction()
			: base()
		{
			// The XmlSerializer uses this constructor, so an XML document without a File element
			// still yields a non-null File.
			InitializeProperties_DeleteFileAction();
		}

		#endregion

		#region Instance Methods
		public void InitializeProperties_DeleteFileAction()
		{
			// TypeName is derived from Name, so Name must be assigned before TypeName.
			File = new FileTarget();
			Name = Resources.DefaultValue_DeleteFileAction_Name;
			TypeName = this.MakeActionTypeName(this.Name);
		}
		#endregion

		#region Run

		/// <summary>
		/// Deletes the file (its path may name variables).
		/// </summary>
		protected override void OnRun(ActionContext context, CancellationToken token)
		{
			File.GetFile(context).Delete(token);
		}

		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the file.
		/// </summary>
		/// <value>
		/// The file.
		/// </value>
		[XmlElement]
		public FileTarget File { get; set; }
		#endregion
	}
}
