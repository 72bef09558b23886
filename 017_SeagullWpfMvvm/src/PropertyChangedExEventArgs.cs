using System.ComponentModel;

namespace Seagull.Wpf.Mvvm
{
    /// <summary>
    /// Property change of an object held by a collection, naming the object that changed.
    /// </summary>
    public class PropertyChangedExEventArgs : PropertyChangedEventArgs
    {
        public PropertyChangedExEventArgs(object changedInstance,
                                          string propertyName)
            : base(propertyName)
        {
            ChangedInstance = changedInstance;
        }

        /// <summary>
        /// Gets the object whose property changed.
        /// </summary>
        public object ChangedInstance { get; private set; }
    }
}
