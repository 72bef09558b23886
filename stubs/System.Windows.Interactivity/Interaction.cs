// Stand-in for System.Windows.Interactivity: the Interaction.Behaviors attached collection, written from the callers in 008.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// The behaviours of one element. Adding a behaviour attaches it to the element; removing it
    /// detaches it.
    /// </summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly List<Behavior> _attached = new List<Behavior>();

        internal BehaviorCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        public DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = dependencyObject;
            foreach (var behavior in this)
            {
                AttachItem(behavior);
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (AssociatedObject == null)
            {
                return;
            }

            // Reset carries no old items, so the list of attached behaviours is compared instead.
            foreach (var behavior in _attached.ToArray())
            {
                if (!Contains(behavior))
                {
                    behavior.Detach();
                    _attached.Remove(behavior);
                }
            }

            foreach (var behavior in this)
            {
                AttachItem(behavior);
            }
        }

        private void AttachItem(Behavior behavior)
        {
            if (!_attached.Contains(behavior))
            {
                behavior.Attach(AssociatedObject);
                _attached.Add(behavior);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }
    }

    /// <summary>
    /// Holds the attached <c>Behaviors</c> collection of an element.
    /// </summary>
    public static class Interaction
    {
        // Registered under another name so that XAML goes through GetBehaviors, which creates the
        // collection on first use.
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
                behaviors.Attach(obj);
            }

            return behaviors;
        }
    }
}
