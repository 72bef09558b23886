#region

using System;
using System.Xml.Serialization;

using Seagull.Framework.Util;
using BarTender.Services.Integrations.Properties;
#endregion

namespace BarTender.Services.Integrations.Actions
{
	/// <summary>
	/// Defines the DecrementVariableAction.
	/// </summary>
	[Serializable]
	[XmlRoot("DecrementVariableAction")]
	public class DecrementVariableAction : IncrementVariableAction
	{
		#region Instance Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DecrementVariableAction"/> class.
		/// </summary>
		public DecrementVariableAction()
			: base()
		{
            // This runs after the IncrementVariableAction constructor, so only Name is replaced;
            // every other setting keeps the base default.
            InitializeProperties_DecrementVariableAction();
		}
        #endregion

        #region Instance Methods

        public void InitializeProperties_DecrementVariableAction()
        {
            Name = Resources.DefaultValue_DecrementVariableAction_Name;
        }

        /// <summary>
        /// The new number of the variable: its number less the amount.
        /// </summary>
        protected override decimal Calculate(decimal number)
        {
            return number - ValueForCalculation;
        }
        #endregion
    }
}
