using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Caliburn.Micro;

namespace Seagull.Wpf.Mvvm
{
    /// <summary>
    /// Base class for objects that have dependent properties that need to notify the caller about property changes.
    /// </summary>
    [Serializable]
    public class PropertyNotifierBase : PropertyChangedBase
    {
        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <typeparam name="T">Type of the property to notify about</typeparam>
        /// <param name="property">The backing property.</param>
        /// <param name="value">The value.</param>
        /// <param name="propertyIdentifier">The property identifier.</param>
        /// <returns>
        /// True if value changed.
        /// </returns>
        public bool SetProperty<T>(ref T property,
                                   T value,
                                   Expression<Func<T>> propertyIdentifier)
        {
            // Only a non-null current value is compared. Assigning to a null field always counts
            // as a change, so null to null still notifies and returns true.
            if (property != null && property.Equals(value))
            {
                return false;
            }

            property = value;

            // The notification comes after the assignment so handlers that read the property see
            // the new value.
            NotifyOfPropertyChange(propertyIdentifier);

            return true;
        }

        /// <summary>
        /// Sets the property and notifies under the name of the calling property.
        /// </summary>
        /// <returns>
        /// True if value changed.
        /// </returns>
        public bool SetProperty<T>(ref T property,
                                   T value,
                                   [CallerMemberName] string propertyName = null)
        {
            if (property != null && property.Equals(value))
            {
                return false;
            }

            property = value;
            NotifyOfPropertyChange(propertyName);

            return true;
        }
    }
}
