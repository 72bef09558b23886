using System;
using System.Threading;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// Serializable data object to store a delay between actions
    /// </summary>
    [Serializable()]
    [XmlRoot("DelayAction")]
    public class DelayAction : IntegrationAction
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public DelayAction()
        {
            this.InitializeProperties_DelayAction();
        }

        /// <summary>
        /// Called to initialize all none static constructors.
        /// </summary>
        public void InitializeProperties_DelayAction()
        {
            // -1 equals the DefaultValue, so an unset delay is left out of the XML and reads back
            // as -1.
            this.DelayMilliseconds = -1;
            Name = BarTender.Services.Integrations.Properties.Resources.DefaultValue_DelayAction_Name;
            // TypeName is derived from Name, so Name must be assigned first.
            TypeName = MakeActionTypeName(Name);
        }

        /// <summary>
        /// Number of milliseconds to wait.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(-1)]
        public int DelayMilliseconds
        {
            get;
            set;
        }

        /// <summary>
        /// Waits the delay (none when it is not positive); canceling the run ends the wait.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            token.WaitHandle.WaitOne(Math.Max(0, DelayMilliseconds));
            token.ThrowIfCancellationRequested();
        }
    }
}
