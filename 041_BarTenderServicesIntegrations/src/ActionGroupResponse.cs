namespace BarTender.Services.Integrations
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents the response of an action group.
    /// </summary>
    [Serializable]
    [XmlRoot("ActionGroupResponse")]
    public class ActionGroupResponse : ActionResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionGroupResponse"/> class.
        /// </summary>
        public ActionGroupResponse()
        {
            this.ActionResponses = new List<ActionResponse>();
            // 1 matches the DefaultValue attribute, so a single completed iteration is left out of
            // the XML.
            this.LoopIterationsCompleted = 1;
        }

        /// <summary>
        /// Gets or sets the action run method.
        /// </summary>
        [XmlAttribute]
        public ActionGroupRunMethod RunMethod { get; set; }

        /// <summary>
        /// Gets or sets the loop iterations completed.
        /// </summary>
        [DefaultValue(1)]
        [XmlAttribute]
        public int LoopIterationsCompleted { get; set; }

        /// <summary>
        /// Gets the analogous operational action response instances to this action group.
        /// </summary>
        [XmlArray("ActionResponses")]
        [XmlArrayItem(typeof(ActionGroupResponse), ElementName = "ActionGroupResponse")]
        [XmlArrayItem(typeof(ActionResponse), ElementName = "ActionResponse")]
        public List<ActionResponse> ActionResponses { get; set; }

        /// <summary>
        /// Method to be implemented by derived types for derived types to be able to operate recursively
        /// on all its action responses until it encounters a non action group response type.
        /// </summary>
        /// <param name="doOperation">A method to run the operation.</param>
        public void ForEachActionResponseRecursively(Action<ActionResponse> doOperation)
        {
            // A null delegate does nothing. Calls run in pre-order: the group first, then the
            // children in list order, descending into nested groups. For G holding [A, H holding
            // [B]], the calls are G, A, H, B.
            if (doOperation != null)
            {
                // Run the delegate.
                doOperation(this);

                // If no action responses we are done here.
                if (this.ActionResponses == null)
                {
                    // A null list still lets the delegate run on the group itself.
                    return;
                }

                // Recursively run children if action group responses, else just use the response directly.
                foreach (var actionResponse in this.ActionResponses)
                {
                    // Cast the action response to the action group response type (today this is the only concrete class that is a group response type.)
                    if (actionResponse is ActionGroupResponse)
                    {
                        (actionResponse as ActionGroupResponse).ForEachActionResponseRecursively(doOperation);
                    }
                    else
                    {
                        // Any response that is not an ActionGroupResponse is treated as a leaf.
                        doOperation(actionResponse);
                    }
                }
            }
        }
    }
}
