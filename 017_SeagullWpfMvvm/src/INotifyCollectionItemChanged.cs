using System;

namespace Seagull.Wpf.Mvvm
{
    /// <summary>
    /// A collection that passes on the property changes of the items it holds.
    /// </summary>
    public interface INotifyCollectionItemChanged
    {
        event EventHandler<PropertyChangedExEventArgs> ItemChanged;
    }
}
