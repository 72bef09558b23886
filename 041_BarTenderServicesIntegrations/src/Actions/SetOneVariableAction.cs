using System;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// Defines a <see cref="SetOneVariableAction"/> that is able to set the value of a single variable.
    /// </summary>
    [Serializable, XmlRoot("SetOneVariableAction")]
    public class SetOneVariableAction : IntegrationAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetOneVariableAction"/> class.
        /// </summary>
        public SetOneVariableAction()
        {
            InitializeProperties_SetOneVariableAction();
        }

        /// <summary>
        /// Initializes the properties of the <see cref="SetOneVariableAction"/> class.
        /// </summary>
        public void InitializeProperties_SetOneVariableAction()
        {

            // Name is set before TypeName because TypeName is derived from it.
            Name = Resources.DefaultValue_SetOneVariableAction_Name;
            TypeName = MakeActionTypeName(Name);
            // An empty name matches its DefaultValue, so it is omitted from the XML until set.
            VariableName = string.Empty;
            // The value is typed as object, so XmlSerializer records its runtime type with
            // xsi:type and can write only types it knows. With no DefaultValue, it is always
            // written.
            VariableValue = string.Empty;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the name of the variable.
        /// </summary>
        /// <value>The name of the variable.</value>
        [XmlElement, DefaultValue("")]
        public string VariableName { get; set; }

        /// <summary>
        /// Gets or sets the variable value.
        /// </summary>
        /// <value>The variable value.</value>
        [XmlElement]
        public object VariableValue { get; set; }

        #endregion

        /// <summary>
        /// Sets the variable in the context; variable references in a text value are replaced by the values
        /// they name.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            string text = VariableValue as string;
            context.Variables[VariableName] = text != null ? context.Resolve(text) : VariableValue;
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
