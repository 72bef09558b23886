using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Seagull.Wpf.Mvvm
{
    /// <summary>
    /// <see cref="AutoNotifyProperty&lt;T&gt;"/> that remembers the value last accepted: it is
    /// changed while its value differs from that one, and can go back to it.
    /// </summary>
    /// <typeparam name="T">The type of the property.</typeparam>
    public class AutoNotifyPropertyWithChangeTracking<T> : AutoNotifyProperty<T>, IRevertibleChangeTracking
    {
        private T _acceptedValue;

        /// <summary>
        /// The value held at construction (the default of T) is the first accepted value.
        /// </summary>
        public AutoNotifyPropertyWithChangeTracking(Expression<Func<T>> property,
                                                    Action<string> notify,
                                                    bool isThreadSafe)
            : base(property,
                   notify,
                   isThreadSafe)
        {
        }

        /// <summary>
        /// Gets a value indicating whether the value differs from the accepted one. Setting a
        /// value back to the accepted one clears it.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                return !EqualityComparer<T>.Default.Equals(Value,
                                                           _acceptedValue);
            }
        }

        /// <summary>
        /// The current value becomes the accepted one.
        /// </summary>
        public void AcceptChanges()
        {
            _acceptedValue = Value;
        }

        /// <summary>
        /// The value goes back to the accepted one, with a notification when that changes it.
        /// </summary>
        public void RejectChanges()
        {
            Value = _acceptedValue;
        }
    }
}
