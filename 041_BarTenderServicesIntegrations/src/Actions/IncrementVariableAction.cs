namespace BarTender.Services.Integrations.Actions
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Threading;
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
        /// Adds the amount to the variable's number.
        /// </summary>
        /// <exception cref="FormatException">The variable does not hold a number.</exception>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            object value = context.Variables[VariableName];
            decimal number;
            if (value is decimal)
            {
                number = (decimal)value;
            }
            else if (!decimal.TryParse(Convert.ToString(value, CultureInfo.CurrentCulture), NumberStyles.Number, CultureInfo.CurrentCulture, out number))
            {
                throw new FormatException(string.Format("{0}: the variable {1} holds \"{2}\", which is not a number.", Name, VariableName, value));
            }

            context.Variables[VariableName] = Calculate(number);
        }

        /// <summary>
        /// The new number of the variable: its number and the amount added.
        /// </summary>
        protected virtual decimal Calculate(decimal number)
        {
            return number + ValueForCalculation;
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
