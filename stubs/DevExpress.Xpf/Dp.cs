// Stand-in for DevExpress WPF: registers the stand-in's dependency properties in one line each.
using System.Windows;

namespace DevExpress
{
    internal static class Dp
    {
        /// <summary>Registers a dependency property of <typeparamref name="TOwner"/> with framework metadata, so callers can override it.</summary>
        public static DependencyProperty Register<TOwner, T>(string name, T defaultValue = default(T), PropertyChangedCallback changed = null, bool twoWay = false)
        {
            return DependencyProperty.Register(name, typeof(T), typeof(TOwner),
                new FrameworkPropertyMetadata(defaultValue, changed) { BindsTwoWayByDefault = twoWay });
        }

        /// <summary>Registers an attached property owned by <typeparamref name="TOwner"/>.</summary>
        public static DependencyProperty Attached<TOwner, T>(string name, T defaultValue = default(T))
        {
            return DependencyProperty.RegisterAttached(name, typeof(T), typeof(TOwner), new FrameworkPropertyMetadata(defaultValue));
        }
    }
}
