using System.Threading;
using System;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.CodeContracts;
using Seagull.Framework.Serialization;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// A group whose actions run again and again while its run condition holds.
    /// </summary>
    [Serializable]
    [XmlRoot("WhileActionGroup")]
    public class WhileActionGroup : ActionGroup
    {
        public WhileActionGroup()
        {
            InitializeProperties_WhileActionGroup();
        }

        public void InitializeProperties_WhileActionGroup()
        {
            Name = "While Loop";
        }

        /// <summary>
        /// Runs the child actions again and again while the loop's run condition holds (checked before
        /// each time; without a condition, until a break or stop ends it).
        /// </summary>
        protected override void RunIterations(ActionContext context, CancellationToken token)
        {
            while (IsRunConditionMet(context) && RunIteration(context, token))
            {
            }
        }

        /// <summary>
        /// A while loop is a loop.
        /// </summary>
        internal override bool IsLoop
        {
            get { return true; }
        }
    }
}
