#region

using System;
using System.Xml.Serialization;
using Seagull.Framework.Extensions;
using Seagull.Framework.Resources;
using Seagull.Framework.Util;

#endregion

namespace BarTender.Services.Integrations
{
	/// <summary>
	/// Defines all the various states a integration action can be in.
	/// </summary>
	[Serializable]
	[XmlRoot("ActionStatus")]
	public enum IntegrationActionStatus
	{
		/// <summary>
		/// A integration action was created but was not initialized for some reason.
		/// </summary>
		Created = 0,

		/// <summary>
		/// A integration action is waiting on some activity before executing.  There are many reasons for
		/// this to occur.  For example, activation could involve waiting on a hardware device to send its data,
		/// or a resource to be released from one data's worth of information to another.
		/// </summary>
		WaitingForActivation = 1,

		/// <summary>
		/// The scheduler has the integration action and will run it when its turn comes up.
		/// </summary>
		WaitingToRun = 2,

		/// <summary>
		/// The integration action is being executed on the local machine.
		/// </summary>
		Running = 3,

		/// <summary>
		/// The integration action itself has ran to completion, we are now waiting for children of the action to complete.
		/// </summary>
		WaitingForChildrenToComplete = 4,

		/// <summary>
		/// The integration action has ran to completion including all children.
		/// </summary>
		RanToCompletion = 5,

		/// <summary>
		/// The integration action has been cancelled, typically as a result of the integration being stopped.
		/// </summary>
		Canceled = 6,

		/// <summary>
		/// The integration action has faulted.
		/// </summary>
		Faulted = 7
	}
}
