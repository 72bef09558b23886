namespace BarTender.Services.Integrations.Actions
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using BarTender.Services.Integrations.Properties;

    /// <summary>
    /// Defines a specialized action that increments a variable's value
    /// by the prescribed amount.
    /// </summary>
    [Serializable]
    [XmlRoot("IncrementVariableAction")]
    public class IncrementVariableAction : IntegrationAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IncrementVariableAction"/> class.
        /// </summary>
        public IncrementVariableAction()
        {
            this.InitializeProperties_IncrementVariableAction();
        }

        /// <summary>
        /// Gets or sets the variable name to increment according the value.
        /// </summary>
        [DefaultValue("")]
        [XmlAttribute]
        public string VariableName { get; set; }

        /// <summary>
        /// Gets or sets the amount to increment according to the values type.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(1)]
        public decimal ValueForCalculation { get; set; }

        /// <summary>
        /// Method to initialize variables to their default values.
        /// </summary>
        public void InitializeProperties_IncrementVariableAction()
        {
            // Starts with no variable named and a step of 1. Because the step is a decimal,
            // fractions also work: a step of 0.5 on 2 gives 2.5.
            this.Name = Resources.DefaultValue_IncrementVariableAction_Name;
            this.VariableName = string.Empty;
            this.ValueForCalculation = 1m;
        }

        /// <summary>
        /// The variables the action sets when it runs, with those of the base.
        /// </summary>
        public override List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
        {
            return VariableInfo.AddNew(base.GetOutputVariableInfoList(includeCustomVariables), VariableName);
        }
    }
}
