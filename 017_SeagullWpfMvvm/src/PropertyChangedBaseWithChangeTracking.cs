using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Caliburn.Micro;
using Seagull.Framework.Utility;

namespace Seagull.Wpf.Mvvm
{
    /// <summary>
    /// Abstract base class for objects that have properties that are to be tracked for change.
    /// </summary>
    public abstract class PropertyChangedBaseWithChangeTracking : PropertyChangedBase, IChangeTracking
    {
        /// <summary>
        /// Any property notification other than IsChanged marks the object as changed.
        /// </summary>
        bool _isChanged;

        /// <summary>
        /// Gets or sets the is changed.
        /// </summary>
        /// <value>The is changed.</value>
        public bool IsChanged
        {
            get 
            { 
                return _isChanged; 
            }
            // While tracking is suspended, IsChanged can't move either way, so AcceptChanges then
            // has no effect.
            protected set
            {
                if ((value != _isChanged) && !ChangeTrackingSuspended)
                {
                    _isChanged = value;
                    NotifyOfPropertyChange(() => IsChanged);
                }
            }
        }

        public virtual void AcceptChanges()
        {
            IsChanged = false;
        }

        /// <summary>
        /// Notifies subscribers of the property change.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public override void NotifyOfPropertyChange(string propertyName)
        {
            // IsChanged is excluded because its own notification after AcceptChanges would
            // otherwise set it back to true at once.
            if (propertyName != PropertyUtility.GetPropertyName(() => IsChanged))
            {
                if (!ChangeTrackingSuspended)
                {
                    IsChanged = true;
                }
            }

            // Subscribers are notified even while tracking is suspended. Only the dirty flag is
            // skipped.
            base.NotifyOfPropertyChange(propertyName);
        }

        protected bool ChangeTrackingSuspended { get; set; }
    }
}
