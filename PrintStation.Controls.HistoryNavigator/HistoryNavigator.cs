using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using PrintStation.Controls.HistoryNavigator.Helpers;

namespace PrintStation.Controls.HistoryNavigator
{
    /// <summary>
    /// Back, forward and home buttons over a history of entries. The host adds an entry for each
    /// place it shows; Back and Forward move through the entries and tell the host where to go.
    /// </summary>
    public class HistoryNavigator : UserControl
    {
        private readonly Button _backButton;
        private readonly Button _forwardButton;
        private readonly Button _homeButton;

        public HistoryNavigator()
        {
            BackHistoryStack = new Stack<IHistoryItem>();
            ForwardHistoryStack = new Stack<IHistoryItem>();

            _backButton = NewButton("\u2190", "Back", delegate { ClickBack(); });
            _forwardButton = NewButton("\u2192", "Forward", delegate { ClickForward(); });
            _homeButton = NewButton("\u2302", "Home", delegate { ClickHome(); });

            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(_backButton);
            panel.Children.Add(_forwardButton);
            panel.Children.Add(_homeButton);
            Content = panel;
        }

        #region Events

        public event EventHandler<HistoryEventArgs> HomeButtonClicked;

        public event EventHandler<HistoryEventArgs> BackButtonClicked;

        public event EventHandler<HistoryEventArgs> ForwardButtonClicked;

        #endregion

        #region Properties

        /// <summary>
        /// The entries before the current one; the top is the one Back moves to.
        /// </summary>
        public Stack<IHistoryItem> BackHistoryStack { get; private set; }

        /// <summary>
        /// The entries Back has left; the top is the one Forward moves to.
        /// </summary>
        public Stack<IHistoryItem> ForwardHistoryStack { get; private set; }

        public IHistoryItem CurrentNavigationItem { get; private set; }

        /// <summary>
        /// The entry a Home click names as the one moved to.
        /// </summary>
        public IHistoryItem HomeHistoryItemTemplate { get; set; }

        public bool IsHomeButtonEnabled
        {
            get { return _homeButton.IsEnabled; }
            set { _homeButton.IsEnabled = value; }
        }

        public bool IsHomeButtonVisible
        {
            get { return _homeButton.Visibility == Visibility.Visible; }
            set { _homeButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool IsBackButtonVisible
        {
            get { return _backButton.Visibility == Visibility.Visible; }
            set { _backButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool IsForwardButtonVisible
        {
            get { return _forwardButton.Visibility == Visibility.Visible; }
            set { _forwardButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Makes the item the current entry and drops the forward entries. An item equal to the
        /// current entry is the same place, so the history is left as it is.
        /// </summary>
        public void AddHistoryItem(IHistoryItem item)
        {
            if (item == null)
            {
                return;
            }

            if (CurrentNavigationItem != null)
            {
                if (item.AreEqual(CurrentNavigationItem))
                {
                    return;
                }

                BackHistoryStack.Push(CurrentNavigationItem);
            }

            ForwardHistoryStack.Clear();
            CurrentNavigationItem = item;
        }

        /// <summary>
        /// Moves to the previous entry; does nothing when there is none.
        /// </summary>
        public void ClickBack()
        {
            if (BackHistoryStack.Count == 0)
            {
                return;
            }

            IHistoryItem left = CurrentNavigationItem;
            if (left != null)
            {
                ForwardHistoryStack.Push(left);
            }
            CurrentNavigationItem = BackHistoryStack.Pop();
            Raise(BackButtonClicked, new HistoryEventArgs(CurrentNavigationItem, left));
        }

        /// <summary>
        /// Moves to the next entry; does nothing when there is none.
        /// </summary>
        public void ClickForward()
        {
            if (ForwardHistoryStack.Count == 0)
            {
                return;
            }

            IHistoryItem left = CurrentNavigationItem;
            if (left != null)
            {
                BackHistoryStack.Push(left);
            }
            CurrentNavigationItem = ForwardHistoryStack.Pop();
            Raise(ForwardButtonClicked, new HistoryEventArgs(CurrentNavigationItem, left));
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The host shows its home view and adds the entry for it.
        /// </summary>
        private void ClickHome()
        {
            Raise(HomeButtonClicked, new HistoryEventArgs(HomeHistoryItemTemplate, CurrentNavigationItem));
        }

        private void Raise(EventHandler<HistoryEventArgs> handler, HistoryEventArgs e)
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private static Button NewButton(string content, string toolTip, RoutedEventHandler click)
        {
            Button button = new Button { Content = content, ToolTip = toolTip, MinWidth = 28, Margin = new Thickness(2) };
            button.Click += click;
            return button;
        }

        #endregion
    }
}
