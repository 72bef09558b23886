using System;
using BarTender.Services.Integrations.Actions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    /// <summary>
    /// A message that is used by Action editors to send messages to the ViewModels that own the actions.
    /// </summary>
    public class IntegrationFilePropertyChanged
    {
        #region Constructor
        /// <summary>
        /// Creates a new instance of the IntegrationFilePropertyChanged class.
        /// </summary>
        /// <param name="name">
        /// The name of the property that changed.
        /// </param>
        /// <param name="value">
        /// The value of the changed property and the token for multi-value properties.
        /// </param>
        public IntegrationFilePropertyChanged(string name, object value)
        {
            // Both properties stay settable, so a receiver can read or replace them after the
            // message is sent.
            this.PropertyName = name;
            this.PropertyValue = value;
        }
        #endregion

        #region Public Properties
        public string PropertyName { get; set; }
        /// <summary>
        /// For multi-value properties this one object is both the value and the token.
        /// </summary>
        public object PropertyValue { get; set; }
        #endregion
    }
}
