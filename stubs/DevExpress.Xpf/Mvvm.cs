// Stand-in for DevExpress WPF: DevExpress.Mvvm.UI.ServiceBase, a view service attached to an element.
using System.Windows;

namespace DevExpress.Mvvm.UI
{
    /// <summary>A service a view provides to its view model, working on the element it is attached to.</summary>
    public abstract class ServiceBase : DependencyObject
    {
        public DependencyObject AssociatedObject { get; private set; }
    }
}
