namespace BarTender.Services.Integrations.Actions
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Class CaseAction.
    /// </summary>
    [Serializable]
    [XmlRoot("CaseAction")]
    public class CaseAction : ActionGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaseAction" /> class.
        /// </summary>
        public CaseAction()
        {
            this.InitializeProperties_CaseAction();
        }

        /// <summary>
        /// Gets the case action. Only the first one is evaluated.
        /// </summary>
        /// <value>The case action.</value>
        [XmlElement]
        public CaseActionCondition CaseActionCondition { get; set; }

        /// <summary>
        /// Gets or sets whether this is the case that runs when no other case of its select case
        /// matches.
        /// </summary>
        [XmlIgnore]
        public bool IsDefaultCase { get; set; }

        /// <summary>
        /// Method to initialize variables to their default values.
        /// </summary>
        public void InitializeProperties_CaseAction()
        {
            // TypeName is derived from Name, so Name is set first; unlike the other actions, this
            // name is a fixed string rather than a resource.
            this.Name = "Case";
            this.TypeName = MakeActionTypeName(this.Name);
            this.LoopIterations = 1;
            this.RunMethod = ActionGroupRunMethod.Sequential;
            this.RunType = ActionRunType.Always;
            // A new case starts with an equals condition; ReadMore replaces it only when a
            // condition element appears.
            this.CaseActionCondition = new CaseActionConditionEquals();
        }

        /// <summary>
        /// Called to instruct the derived class about how to parse further XML content.
        /// </summary>
        /// <param name="reader">Supplies a typical XmlReader instance used to parse the XML action file.</param>
        /// <returns><c>true</c> if the reader left the content at the element node it sotred, <c>false</c> otherwise.</returns>
        protected override void OnSerializeReadDerivedXmlAttributes(XmlReader reader)
        {
            IsDefaultCase = ReadBooleanAttribute(reader, "IsDefaultCase", false);
        }

        protected override void OnSerializeWriteDerivedXmlAttributes(XmlWriter writer)
        {
            // Written only for the default case; a missing attribute reads back as false.
            if (IsDefaultCase)
            {
                writer.WriteAttributeString("IsDefaultCase", "true");
            }
        }

        /// <summary>
        /// A case belongs only into a select case.
        /// </summary>
        public override bool CanAcceptNewParent(ActionGroup parent)
        {
            return parent is SelectCaseAction;
        }

        protected override bool ReadMore(XmlReader reader)
        {
            // Parse a case action condition type.
            if (CaseActionCondition.IsCaseActionConditionXmlElement(reader.Name))
            {
                // Elements that are not condition elements are passed over here without moving the
                // reader.
                this.CaseActionCondition = CaseActionCondition.FromXml(reader);
            }

            // Returns false whether or not a condition was parsed.
            return false;
        }

        /// <summary>
        /// Called to instruct the derived class about how to write itself to an XML content file.
        /// </summary>
        /// <param name="writer">
        /// Supplies an object if <see cref="XmlWriter" /> type that can be used to
        /// export the action members as xml formatted data.
        /// </param>
        protected override void WriteMore(XmlWriter writer)
        {
            // A null condition writes nothing.
            if (this.CaseActionCondition != null)
            {
                // Write the case action.
                this.CaseActionCondition.ToXml(writer);
            }
        }
    }
}
