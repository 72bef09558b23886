/*
 * Base for behaviors that hook events only while the element is loaded: Loaded calls
 * OnConnectHandlers, while Unloaded and detaching call OnDisconnectHandlers, so a derived class
 * adds handlers in the first override and removes the same ones in the second.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace Seagull.Wpf.Interactivity.Behaviors {
    public abstract class BehaviorBase<T> : Behavior<T> where T : FrameworkElement {
        private bool _isInitialized;

        protected override void OnAttached() {
            base.OnAttached();
            AssociatedObject.Loaded += AssociatedObject_Loaded;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
            // Records that Loaded and Unloaded were subscribed, so TearDown only unsubscribes
            // after OnAttached has run.
            _isInitialized = true;
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e) {
            OnDisconnectHandlers();
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e) {
            OnConnectHandlers();
        }

        protected override void OnDetaching() {
            TearDown();
            base.OnDetaching();
        }

        private void TearDown() {
            // Must make sure that OnAttached is executed.
            if (_isInitialized) {
                _isInitialized = false;
                AssociatedObject.Loaded -= AssociatedObject_Loaded;
                AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
                OnDisconnectHandlers();
            }
        }

        public virtual void OnConnectHandlers() {
        }

        public virtual void OnDisconnectHandlers() {
        }
    }
}
