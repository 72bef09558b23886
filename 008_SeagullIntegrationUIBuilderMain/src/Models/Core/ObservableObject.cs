/*
 * Wraps a single value so that WPF bindings are told when it changes, raising a change
 * notification for Value only when a new value differs from the stored one.
 */
namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
    using System.Windows;
    using Caliburn.Micro;
    using Seagull.IntegrationUI.Builder.Main.Utilities;

    internal class ObservableObject<T> : PropertyChangedBase
    {
        private T _value;

        public ObservableObject(T propertyValue)
        {
            _value = propertyValue;
        }

        public T Value
        {
            get { return _value; }
            set
            {
                // object.Equals also handles nulls, so setting null over null raises no
                // notification.
                if (!object.Equals(_value, value))
                {
                    _value = value;
                    NotifyOfPropertyChange(Utility.GetPropertyName(() => Value));
                }
            }
        }
    }
}
