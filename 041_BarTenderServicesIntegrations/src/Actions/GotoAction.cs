using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// Defines an action that causes a sibling action to be the next action run.
    /// </summary>
    [Serializable, XmlRoot("GotoAction")]
    public class GotoAction : IntegrationAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GotoAction"/> class.
        /// </summary>
        public GotoAction()
        {
            InitializeProperties_GotoAction();
        }

        /// <summary>
        /// Initializes the properties of the <see cref="GotoAction"/> class.
        /// </summary>
        public void InitializeProperties_GotoAction()
        {
            // TypeName is derived from this literal name, so Name must be set first.
            Name = "Go To";
            TypeName = MakeActionTypeName(Name);
            // Mode decides which of the two target properties is written to XML.
            Mode = GotoActionMode.SpecifyTargetAction;
            TargetActionName = string.Empty;
            TargetSelectCaseCondition = string.Empty;
        }

        #region Attributes

        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        /// <value>The mode.</value>
        [XmlAttribute, DefaultValue(GotoActionMode.SpecifyTargetAction)]
        public GotoActionMode Mode { get; set; }

        /// <summary>
        /// Gets or sets the name of the target action.
        /// </summary>
        /// <value>The name of the target action.</value>
        [XmlAttribute, DefaultValue("")]
        public string TargetActionName { get; set; }

        /// <summary>
        /// Gets or sets the target select condition.
        /// </summary>
        /// <value>The target select condition.</value>
        [XmlAttribute, DefaultValue("")]
        public string TargetSelectCaseCondition { get; set; }

        #endregion

        /// <summary>
        /// Determines whether the <see cref="TargetActionName"/>
        /// should be serialized.
        /// </summary>
        /// <returns>
        /// True the <see cref="TargetActionName"/> should be serialized.
        /// False if it should not be serialized.
        /// </returns>
        /// <summary>
        /// The action of the goto's root action group with the name ("Actions" stands for the root
        /// group itself); null when there is none.
        /// </summary>
        public IntegrationAction FindTargetAction(string targetActionName)
        {
            ActionGroup rootActionGroup = FindRootActionGroup();
            if (rootActionGroup == null)
            {
                return null;
            }

            return targetActionName == ActionGroup.RootActionGroupCultureInvariantName
                ? rootActionGroup
                : rootActionGroup.SelfAndDescendants().FirstOrDefault(action => action.Name == targetActionName);
        }

        /// <summary>
        /// The case of the select case whose condition, in its culture-invariant form, is the given
        /// one; null when there is none (or no select case).
        /// </summary>
        public CaseAction FindCaseAction(SelectCaseAction selectCaseAction, string condition)
        {
            return selectCaseAction == null
                ? null
                : selectCaseAction.Actions.OfType<CaseAction>().FirstOrDefault(caseAction =>
                    caseAction.CaseActionCondition != null && caseAction.CaseActionCondition.ToCultureInvariantRepresentation() == condition);
        }

        /// <summary>
        /// Whether the goto may jump to the action: one of the groups holding the goto, or an action
        /// directly in one of them (the goto's siblings and those of its groups) up to the root action
        /// group. Actions inside other groups cannot be jumped into.
        /// </summary>
        public bool IsReachable(IntegrationAction action)
        {
            if (action == null || action == this)
            {
                return false;
            }

            for (IntegrationAction node = this; node.Parent is ActionGroup && !node.IsRootActionGroup; node = node.Parent)
            {
                var group = (ActionGroup)node.Parent;
                if (group == action || group.Actions.Contains(action))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Goes on with the next iteration of the loop holding the goto (Continue), leaves it (Break), or
        /// makes the target action (one the goto can reach), or the case of the select case holding the
        /// goto with the target condition, the next action to run.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            switch (Mode)
            {
                case GotoActionMode.Continue:
                case GotoActionMode.Break:
                    throw new LoopControlException(this, Mode == GotoActionMode.Break);
                case GotoActionMode.SpecifySelectCase:
                    CaseAction caseAction = FindCaseAction(FindAncestor<SelectCaseAction>(this, null), TargetSelectCaseCondition);
                    if (caseAction == null)
                    {
                        throw new InvalidOperationException(string.Format("No case of the select case holding {0} has the condition {1}.", Name, TargetSelectCaseCondition));
                    }

                    throw new GotoException(this, caseAction);
                default:
                    IntegrationAction target = FindTargetAction(TargetActionName);
                    if (target == null || !IsReachable(target))
                    {
                        throw new InvalidOperationException(string.Format("{0}: the action {1} cannot be reached from here.", Name, TargetActionName));
                    }

                    throw new GotoException(this, target);
            }
        }

        public bool ShouldSerializeTargetActionName()
        {
            // XmlSerializer calls ShouldSerializeTargetActionName. In any other mode the name is
            // omitted and reloads as the constructor's empty string, so a value set there is lost
            // on a round trip.
            return Mode == GotoActionMode.SpecifyTargetAction;
        }

        /// <summary>
        /// Determines whether the <see cref="TargetSelectCaseCondition"/>
        /// should be serialized.
        /// </summary>
        /// <returns>
        /// True the <see cref="TargetSelectCaseCondition"/> should be serialized.
        /// False if it should not be serialized.
        /// </returns>
        public bool ShouldSerializeTargetSelectCaseCondition()
        {
            // Written only in SpecifySelectCase mode. In a mode other than the two checked here,
            // neither target is written.
            return Mode == GotoActionMode.SpecifySelectCase;
        }
    }
}
