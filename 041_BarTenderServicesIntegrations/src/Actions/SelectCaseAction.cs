#region

using System;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using System.Xml;
using System.ComponentModel;

using Seagull.Framework.Util;
using Seagull.Services.Integration.Contracts;
using BarTender.Services.Integrations.Actions.Util;
#endregion

namespace BarTender.Services.Integrations.Actions
{
	/// <summary>
	/// Defines the SelectCaseAction.
	/// </summary>
	[Serializable]
	[XmlRoot("SelectCaseAction")]
	public class SelectCaseAction : ActionGroup
	{
		#region Constants
		/// <summary>
		/// The xml tag name for the Condition variable name.
		/// </summary>
		private const string ConditionVariableNameTag = "ConditionVariableName";
		#endregion

		#region Instance Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectCaseAction"/> class.
		/// </summary>
		public SelectCaseAction()
			: base()
		{
			InitializeProperties_SelectCaseAction();
		}

		#endregion

		#region Instance Methods

		/// <summary>
		/// Fixes the base group's LoopIterations at 1 and its RunMethod at Sequential, so child
		/// actions run once, in their listed order.
		/// </summary>
		public void InitializeProperties_SelectCaseAction()
		{
			this.Name = "Select Case";
			this.TypeName = this.MakeActionTypeName(this.Name);
			this.ConditionVariableName = String.Empty;
			this.LoopIterations = 1;
			this.RunMethod = ActionGroupRunMethod.Sequential;
		}

		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets a condition variable name.
		/// </summary>
		/// <value>
		/// The name of the condition variable to be used in a select case.
		/// </value>
		[XmlElement]
		[DefaultValue("")]
		public string ConditionVariableName { get; set; }

		/// <summary>
		/// Gets the case that runs when no other case matches; null when there is none.
		/// </summary>
		[XmlIgnore]
		public CaseAction DefaultCase
		{
			get { return Actions.OfType<CaseAction>().FirstOrDefault(caseAction => caseAction.IsDefaultCase); }
		}

		/// <summary>
		/// Gets the index of the default case among the child actions; -1 when there is none.
		/// </summary>
		[XmlIgnore]
		public int DefaultCaseIndex
		{
			get { return Actions.FindIndex(action => action is CaseAction && ((CaseAction)action).IsDefaultCase); }
		}

		/// <summary>
		/// A select case holds cases only.
		/// </summary>
		public override bool CanAcceptNewChild(IntegrationAction action)
		{
			return action is CaseAction && base.CanAcceptNewChild(action);
		}

		#endregion

		#region Run

		/// <summary>
		/// Runs the first case whose condition the condition variable's value meets, or the default case
		/// when none does. A go to another case of this select case runs that case instead.
		/// </summary>
		protected override void RunIterations(ActionContext context, CancellationToken token)
		{
			object value = context.Variables[ConditionVariableName];
			CaseAction selectedCase = Actions.OfType<CaseAction>().FirstOrDefault(caseAction => !caseAction.IsDefaultCase
				&& caseAction.CaseActionCondition != null && caseAction.CaseActionCondition.IsMatch(value, context)) ?? DefaultCase;
			while (selectedCase != null)
			{
				CaseAction caseAction = selectedCase;
				selectedCase = null;
				try
				{
					caseAction.Execute(context, token);
				}
				catch (GotoException jump) when (jump.Target is CaseAction && Actions.Contains(jump.Target))
				{
					selectedCase = (CaseAction)jump.Target;
					continue;
				}

				token.ThrowIfCancellationRequested();
				if (caseAction.Status == IntegrationActionStatus.Faulted && !caseAction.IgnoreErrors)
				{
					throw new ChildActionFailedException(caseAction.LastErrorMessage);
				}
			}
		}

		#endregion

		#region XmlSerializable Implementation

		/// <summary>
		/// This is called before any of the processing is done.  Since the condition data will effect the base Action class based on the type chosen
		/// we need to populate that data before we proceed.  It returns whether it has processed the current tag (and the reader has already been advanced)
		/// or whether it could not process the tag and the calling application must process it.
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		protected override bool ReadMore(XmlReader reader)
		{
			// Returns true only after consuming the element. ReadElementContentAsString moves the
			// reader past the end tag, so the caller must not advance it again. Returning false
			// leaves the reader where it was.
			if (reader.Name == SelectCaseAction.ConditionVariableNameTag)
			{
				this.ConditionVariableName = reader.ReadElementContentAsString();
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// This is called after the processing is done. Give the class that is deriving from the Condition class
		/// a chance to add its children elements.
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteMore(XmlWriter writer)
		{
			// A null or empty name is not written. On load the property then keeps the
			// String.Empty set by the initializer.
			if (!String.IsNullOrEmpty(this.ConditionVariableName))
			{
				writer.WriteElementString(ConditionVariableNameTag, this.ConditionVariableName);
			}

		}


		#endregion
	}
}
