/*
 * Extends the standard property-change arguments with the object that raised the change and the
 * values before and after it, so handlers that cast the arguments can read all three.
 */
using System.ComponentModel;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Extend the PropertyChangedEventArgs class with property value.
    /// </summary>
    public class PropertyChangedEventArgsEx : PropertyChangedEventArgs
    {
        public PropertyChangedEventArgsEx(object source, string propertyName, object oldValue, object newValue)
            : base(propertyName)
        {
            Source = source;
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>
        /// Set only by the constructor; none of the arguments is checked, so any may be null.
        /// </summary>
        public object Source { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }
}
