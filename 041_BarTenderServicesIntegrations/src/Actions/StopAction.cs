using System;
using System.Threading;
using System.Xml.Serialization;
using System.ComponentModel;
using Seagull.Framework;
using Seagull.Framework.Serialization;
using Seagull.Framework.Utility;
using BarTender.Services.Integrations.Integrations;
using BarTender.Services.Integrations.Printer;
using BarTender.Services.Integrations.Email;
using System.IO.Compression;
using Seagull.Framework.Xml.Schema;
using BarTender.Services.Integrations.Actions;
using System.Security.Cryptography.X509Certificates;
using Seagull.Framework.Security;
using Seagull.Framework.Threading;
using Seagull.Framework.IO.FileTransfer;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// An action that stops processing, optionally reporting an error.
    /// </summary>
    [Serializable]
    [XmlRoot("StopAction")]
    public class StopAction : IntegrationAction
    {
        /// <summary>
        /// The method used to initialize the object's properties.
        /// It is used by the default constructor, but never called at all for the built-in
        /// types after they are deserialized. This approach improves deserialization performance.
        /// </summary>
        public void InitializeProperties_StopAction()
        {
            this.Name = Properties.Resources.DefaultValue_StopAction_Name;
            // false and empty equal their DefaultValue attributes, so a stop action without an
            // error writes neither attribute.
            this.ReportError = false;
            this.ErrorMessage = string.Empty;
        }

        /// <summary>
        /// Constructor that allows us to initialize data
        /// </summary>
        public StopAction()
            : base()
        {
            // Runs after the IntegrationAction constructor, so these values replace base defaults.
            InitializeProperties_StopAction();
        }

        /// <summary>
        /// Ends the run of the actions (the root action group's); when it reports an error, the run fails
        /// with the error message (its variable references replaced).
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            throw new StopException(this, ReportError ? context.Resolve(ErrorMessage) : null);
        }

        /// <summary>
        /// Denotes whether an error message should be reported.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(false)]
        public bool ReportError
        {
            get;
            set;
        }

        /// <summary>
        /// If <see cref="StopAction.ReportError"/> is <c>true</c>, this is the message that is reported.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue("")]
        public string ErrorMessage
        {
            get;
            set;
        }
    }
}
