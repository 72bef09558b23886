using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Caliburn.Micro;
using Seagull.Framework.Utility;

namespace Seagull.Wpf.Mvvm
{
    /// <summary>
    /// SetProperty for notifying objects that cannot derive from <see cref="PropertyNotifierBase"/>.
    /// </summary>
    public static class PropertyNotifyExtensions
    {
        /// <summary>
        /// Stores a different value in the backing field and raises the owner's change
        /// notification for the property.
        /// </summary>
        /// <returns>True if the value changed.</returns>
        public static bool SetProperty<T>(this object owner,
                                          ref T property,
                                          T value,
                                          Expression<Func<T>> propertyIdentifier)
        {
            if (EqualityComparer<T>.Default.Equals(property,
                                                   value))
            {
                return false;
            }

            property = value;

            var notifier = owner as INotifyPropertyChangedEx;
            if (notifier != null)
            {
                notifier.NotifyOfPropertyChange(PropertyUtility.GetPropertyName(propertyIdentifier));
            }

            return true;
        }
    }
}
