using System;
using System.Threading;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// An action for writing a message
    /// </summary>
    [Serializable()]
    [XmlRoot("MessageAction")]
    public class MessageAction : IntegrationAction
    {
        /// <summary>
        /// Initializes the default instance of the object class
        /// </summary>
        public MessageAction()
            : base()
        {
            // This runs after IntegrationAction's initializer, so the Name and TypeName set here
            // replace the base defaults.
            InitializeProperties_MessageAction();
        }

        /// <summary>
        /// Initializes the properties to their default values.
        /// </summary>
        /// <remarks>Not to be be called by clients. Must remain public for DataContractSerialization</remarks>
        public void InitializeProperties_MessageAction()
        {
            Level = ActionMessageLevel.Info;
            //use the new default
            Message = new DataTarget();
            Name = Properties.Resources.DefaultValue_WriteMessageAction_Name;
            // Name must be assigned first. TypeName is not serialized and is built from the
            // resource name at construction, so a Name loaded from XML does not change it.
            TypeName = MakeActionTypeName(Name);
        }

        /// <summary>
        /// Gets or sets the Level
        /// </summary>
        [XmlAttribute()]
        public ActionMessageLevel Level { get; set; }

        /// <summary>
        /// Gets or sets the target of the Message
        /// </summary>
        [XmlElement]
        public DataTarget Message { get; set; }

        /// <summary>
        /// Adds the message text, with its variables substituted when asked, to the run's messages: the
        /// text held here, a file's contents or the HTTP request variables (see <see cref="DataTarget.ReadText"/>).
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            AddMessage(Level, Message.ReadText(context));
        }
    }

}
