// Stand-in for DevExpress WPF: DevExpress.Xpf.Core (window, locker, value-change arguments, drag element).
using System;
using System.Windows;

namespace DevExpress.Xpf.Core
{
    /// <summary>A themed window; here a plain WPF window with the icon switch the views set.</summary>
    public class DXWindow : Window
    {
        public static readonly DependencyProperty ShowIconProperty = Dp.Register<DXWindow, bool>("ShowIcon", true);

        public bool ShowIcon
        {
            get { return (bool)GetValue(ShowIconProperty); }
            set { SetValue(ShowIconProperty, value); }
        }
    }

    /// <summary>The theme the DevExpress controls of the application are drawn in.</summary>
    public static class ThemeManager
    {
        public static string ApplicationThemeName { get; set; }
    }

    /// <summary>A re-entrant flag: locked while one or more <see cref="DoLockedAction"/> calls run.</summary>
    public class Locker
    {
        private int _lockCount;

        public bool IsLocked
        {
            get { return _lockCount > 0; }
        }

        public void Lock()
        {
            _lockCount++;
        }

        public void Unlock()
        {
            if (_lockCount > 0)
                _lockCount--;
        }

        /// <summary>Runs <paramref name="action"/> with the locker held, unlocking afterwards even on an exception.</summary>
        public void DoLockedAction(Action action)
        {
            Lock();
            try
            {
                action();
            }
            finally
            {
                Unlock();
            }
        }

        public static implicit operator bool(Locker locker)
        {
            return locker != null && locker.IsLocked;
        }
    }

    /// <summary>Old and new value of a changed property.</summary>
    public class ValueChangedEventArgs<T> : EventArgs
    {
        public ValueChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; private set; }

        public T NewValue { get; private set; }
    }

    /// <summary>The visual that follows the pointer during a drag.</summary>
    public interface IDragElement
    {
    }
}
