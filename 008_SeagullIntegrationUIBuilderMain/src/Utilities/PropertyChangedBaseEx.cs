/*
 * Adds change notifications to Caliburn.Micro's PropertyChangedBase that carry the source object
 * and the old and new values in a PropertyChangedEventArgsEx. The expression overload takes the
 * member name from the expression and delegates to the string overload. The string overload raises
 * the event on the UI thread, and only while IsNotifying is true.
 */
using System;
using System.Linq.Expressions;
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    public class PropertyChangedBaseEx : PropertyChangedBase
    {
        public void NotifyOfPropertyChange<T>(
            object source,
            Expression<Func<T>> property,
            object oldValue,
            object newValue)
        {
            NotifyOfPropertyChange<T>(source, property.GetMemberInfo().Name, oldValue, newValue);
        }

        public void NotifyOfPropertyChange<T>(object source, string propertyName, object oldValue, object newValue)
        {
            if (IsNotifying)
            { // Send to UI thread to avoid cross thread calls of the event later on
                Execute.OnUIThread(() => OnPropertyChanged(new PropertyChangedEventArgsEx(source, propertyName, oldValue, newValue)));
            }
        }
    }
}
