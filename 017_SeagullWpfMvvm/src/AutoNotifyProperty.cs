using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Seagull.Framework.Utility;

namespace Seagull.Wpf.Mvvm
{
    /// <summary>
    /// Backing store of one view model property: setting a different value stores it and raises
    /// the owner's change notification under the property's name.
    /// </summary>
    /// <typeparam name="T">The type of the property.</typeparam>
    public class AutoNotifyProperty<T>
    {
        private readonly string _propertyName;
        private readonly Action<string> _notify;

        /// <summary>
        /// Guards the value when the property may be set from more than one thread; null otherwise.
        /// </summary>
        private readonly object _lock;

        private T _value;

        /// <summary>
        /// A plain value holder that notifies nobody.
        /// </summary>
        public AutoNotifyProperty()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoNotifyProperty&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="property">The property this value backs, e.g. <c>() => Status</c>.</param>
        /// <param name="notify">Raises the owner's change notification, e.g. NotifyOfPropertyChange.</param>
        /// <param name="isThreadSafe">if set to <c>true</c> reads and writes of the value are lock-protected.</param>
        public AutoNotifyProperty(Expression<Func<T>> property,
                                  Action<string> notify,
                                  bool isThreadSafe)
        {
            _propertyName = PropertyUtility.GetPropertyName(property);
            _notify = notify;
            _lock = isThreadSafe ? new object() : null;
        }

        /// <summary>
        /// Gets or sets the value. The notification is raised only when the value changes, and
        /// outside the lock.
        /// </summary>
        public virtual T Value
        {
            get
            {
                if (_lock == null)
                {
                    return _value;
                }

                lock (_lock)
                {
                    return _value;
                }
            }
            set
            {
                if (_lock == null)
                {
                    if (EqualityComparer<T>.Default.Equals(_value,
                                                           value))
                    {
                        return;
                    }

                    _value = value;
                }
                else
                {
                    lock (_lock)
                    {
                        if (EqualityComparer<T>.Default.Equals(_value,
                                                               value))
                        {
                            return;
                        }

                        _value = value;
                    }
                }

                OnValueChanged();
            }
        }

        /// <summary>
        /// Raises the owner's change notification.
        /// </summary>
        protected virtual void OnValueChanged()
        {
            if (_notify != null)
            {
                _notify(_propertyName);
            }
        }
    }
}
