/*
 * Code-behind for an editing page that holds DevExpress docked panels, an integration list box and
 * an options tree, and links them to the view model and to other parts through the shared
 * Caliburn.Micro event aggregator. The constructor subscribes to the aggregator, hooks dock events
 * and routed commands, and then publishes a startup message that this class also handles to
 * restore the saved dock layout; a shutdown message saves it. Dock and visibility changes of the
 * test panel become visibility messages, and repeats are dropped unless forced. Show-panel
 * messages make a named panel visible, restored and active, and the list box handlers keep
 * keyboard focus on the selected item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using ApplicationStartupMessage = Seagull.IntegrationUI.Builder.Main.ViewModels.Messages.ApplicationStartupMessage;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Bars;
using System.Windows.Input;


namespace Seagull.IntegrationUI.Builder.Main.Views
{
	public partial class EditPageView : IHandle<ShowPanelMessage>, IHandle<ApplicationShutdownMessage>, IHandle<ApplicationStartupMessage>, IHandle<IntegrationFileMessage>  /* IHandle*/
	{
		/// <summary>
		/// Keeps the dock layout under the key "IntegrationBuilder". It is restored when a startup
		/// message arrives and saved when a shutdown message arrives.
		/// </summary>
		DockLayoutStorage _dockLayoutStorage;
		/// <summary>
		/// Last visibility message that was published, stored for comparison with the next one. It
		/// is null until the first publish, so the first call always publishes.
		/// </summary>
		TestPanelVisibilityChangeMessage _lastTestPanelVisibilityMessage;
		IEventAggregator _eventAggregator;
		
		public EditPageView()
		{
			InitializeComponent();
			_eventAggregator = IoC.Get<IEventAggregator>();
			// Subscribing registers every IHandle interface of this class, so the startup message
			// published at the end of the constructor also reaches
			// Handle(ApplicationStartupMessage) here.
			_eventAggregator.Subscribe(this);

			_dockLayoutStorage = new DockLayoutStorage(IntegrationDockLayoutManager, "IntegrationBuilder");

			// The dock handlers ignore which item raised the event, so a change to any dock item
			// forces a fresh test panel visibility message.
			IntegrationDockLayoutManager.DockItemExpanded += DockLayoutManager_DockItemExpanded;
			IntegrationDockLayoutManager.DockItemRestored += DockLayoutManager_DockItemRestored;
			IntegrationDockLayoutManager.DockItemClosed += DockLayoutManager_DockItemClosed;
			IntegrationDockLayoutManager.DockItemCollapsed += DockLayoutManager_DockItemCollapsed;
			IntegrationDockLayoutManager.DockItemHidden += DockLayoutManager_DockItemHidden;
			// Unlike the dock events, this path publishes only when the snapshot differs from the
			// last one sent.
			TestIntegrationPanel.IsVisibleChanged += TestIntegrationPanel_IsVisibleChanged;

			// The request goes through the aggregator, and Handle(ShowPanelMessage) below turns it
			// into ShowPanel("IntegrationPropertiesPanel").
			OptionsPageTreeControl.OptionsItemMouseDown = () =>
			{
				_eventAggregator.Publish(new ShowPanelMessage(ShowPanelMessage.PanelView.Properties));
			};

			//CommandBindings
			IntegrationListBox.CommandBindings.Add(new CommandExecutor(ApplicationCommands.Copy, () => this.DataContext, Utility.GetMethodName<EditPageViewModel>(x => x.ExecuteCopyIntegration())));
			// Each binding pairs a routed command with an EditPageViewModel method name taken from
			// an expression. The DataContext is passed as a lambda and is not read at this point.
			IntegrationListBox.CommandBindings.Add(new CommandExecutor(ApplicationCommands.Cut, () => this.DataContext, Utility.GetMethodName<EditPageViewModel>(x => x.ExecuteCutIntegration())));
			IntegrationListBox.CommandBindings.Add(new CommandExecutor(ApplicationCommands.Paste, () => this.DataContext, Utility.GetMethodName<EditPageViewModel>(x => x.ExecutePasteIntegration())));
			IntegrationListBox.CommandBindings.Add(new CommandExecutor(ApplicationCommands.Delete, () => this.DataContext, Utility.GetMethodName<EditPageViewModel>(x => x.ExecuteDeleteIntegration())));

			IntegrationListBox.CommandBindings.Add(new CommandExecutor(CustomCommands.MoveUp, () => this.DataContext, Utility.GetMethodName<EditPageViewModel>(x => x.ExecuteMoveUpIntegration())));
			IntegrationListBox.CommandBindings.Add(new CommandExecutor(CustomCommands.MoveDown, () => this.DataContext, Utility.GetMethodName<EditPageViewModel>(x => x.ExecuteMoveDownIntegration())));
			IntegrationListBox.CommandBindings.Add(new CommandExecutor(CustomCommands.Duplicate, () => this.DataContext, Utility.GetMethodName<EditPageViewModel>(x => x.ExecuteDuplicateIntegration())));

			// Help takes the selected list item as its target and has no view model method.
			IntegrationListBox.CommandBindings.Add(new CommandExecutor(ApplicationCommands.Help, () => IntegrationListBox.SelectedItem, null));

			// A context menu lives in its own visual tree, so it gets the page's name scope to let
			// names defined in the page resolve from inside the menu.
			NameScope.SetNameScope(IntegrationListBox.ContextMenu, NameScope.GetNameScope(this));

			//Activate integration panel, which is used in selected integrations property editor.
			IntegrationDockLayoutManager.Activate(IntegrationSelectionPanel);

			// Published last, so restoring the layout happens only after every panel and handler
			// above exists.
			_eventAggregator.Publish(new ApplicationStartupMessage());
		}

		#region PanelVisibility

		public void ShowPanel(string panelName)
		{
			// Unknown names, and items that are not a LayoutPanel, are ignored.
			var panel
				= IntegrationDockLayoutManager.GetItem(panelName) as LayoutPanel;
			if (panel != null)
			{
				panel.Visibility = Visibility.Visible;
				// The panel is made visible first, then restored from a hidden or closed state,
				// and then activated so it comes to the front.
				IntegrationDockLayoutManager.DockController.Restore(panel);
				IntegrationDockLayoutManager.DockController.Activate(panel);
			}
		}

		private void TestIntegrationPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			bool isVisible = (bool)e.NewValue;
			SendTestIntegrationPanelVisibilityMessage(isVisible, false);
		}

		private void DockLayoutManager_DockItemRestored(object sender, ItemEventArgs e)
		{
			bool isVisible = true;
			SendTestIntegrationPanelVisibilityMessage(isVisible, true);
		}

		private void DockLayoutManager_DockItemExpanded(object sender, DockItemExpandedEventArgs e)
		{
			bool isVisible = true;
			SendTestIntegrationPanelVisibilityMessage(isVisible, true);
		}

		private void DockLayoutManager_DockItemHidden(object sender, ItemEventArgs e)
		{
			bool isVisible = false;
			SendTestIntegrationPanelVisibilityMessage(isVisible, true);
		}

		private void DockLayoutManager_DockItemCollapsed(object sender, DockItemCollapsedEventArgs e)
		{
			bool isVisible = false;
			SendTestIntegrationPanelVisibilityMessage(isVisible, true);
		}

		private void DockLayoutManager_DockItemClosed(object sender, DockItemClosedEventArgs e)
		{
			bool isVisible = false;
			SendTestIntegrationPanelVisibilityMessage(isVisible, true);
		}

		/// <summary>
		/// Sends the panel's current IsVisible without forcing, so nothing is published if the
		/// state has not changed.
		/// </summary>
		private void SendTestPanelVisibilityMessage()
		{
			bool forceSendMessage = false;
			SendTestIntegrationPanelVisibilityMessage(TestIntegrationPanel.IsVisible, forceSendMessage);
		}

		/// <summary>
		/// Builds a snapshot of the test panel's dock state. Only IsVisible comes from the caller,
		/// and IsCollapsed is derived from Visibility.
		/// </summary>
		private void SendTestIntegrationPanelVisibilityMessage(bool isVisible, bool forceSendMessage)
		{
			TestPanelVisibilityChangeMessage message = new TestPanelVisibilityChangeMessage();
			message.Name = TestIntegrationPanel.Name;
			message.IsActive = TestIntegrationPanel.IsActive;
			message.IsAutoHidden = TestIntegrationPanel.IsAutoHidden;
			message.IsClosed = TestIntegrationPanel.IsClosed;
			message.IsCollapsed = TestIntegrationPanel.Visibility == Visibility.Collapsed;
			message.IsControlBoxVisible = TestIntegrationPanel.IsControlBoxVisible;
			message.IsHidden = TestIntegrationPanel.IsHidden;
			message.IsVisible = isVisible;

			bool sendMessage = false;

			if (_lastTestPanelVisibilityMessage == null)
			{
				sendMessage = true;
			}
			else if (!message.Equals(_lastTestPanelVisibilityMessage))
			{
				sendMessage = true;
			}

			if (sendMessage || forceSendMessage)
			{
				// The message is stored only when it is sent, so skipped snapshots never become
				// the comparison baseline.
				_lastTestPanelVisibilityMessage = message;
				_eventAggregator.Publish(message);
			}
		}

		#endregion PanelVisibility

		/// <summary>
		/// Selected bubbles up through the parent tree items, and marking it handled stops outer
		/// items from reacting to the same selection.
		/// </summary>
		private void TreeViewItems_Selected(object sender, RoutedEventArgs e)
		{
			if (e.OriginalSource != null)
			{
				TreeViewItem treeViewItem = e.OriginalSource as TreeViewItem;

				if (treeViewItem != null && treeViewItem.Header != null)
				{
					var viewModel = this.DataContext as EditPageViewModel;
					if (viewModel == null)
					{
						return;
					}

					if (treeViewItem.Header is IntegrationOptionsPageContainer)
					{
						viewModel.SelectedIntegration = treeViewItem.Header as IntegrationOptionsPageContainer;
						_eventAggregator.Publish(new ShowPanelMessage(ShowPanelMessage.PanelView.Properties));
						e.Handled = true;
					}
					else if (typeof(String) == treeViewItem.Header.GetType())
					{
						e.Handled = true;
					}
				}
			}
		}

		public void Handle(ShowPanelMessage message)
		{
			if (message == null)
			{
				return;
			}

			// The strings must match the panel names in the layout manager. PanelView values with
			// no case here do nothing.
			switch (message.Panel)
			{
				case ShowPanelMessage.PanelView.Properties:
					ShowPanel("IntegrationPropertiesPanel");
					break;
				case ShowPanelMessage.PanelView.Test:
					ShowPanel("TestIntegrationPanel");
					break;
			}
		}

		public void Handle(ApplicationStartupMessage message)
		{
			if (message == null)
			{
				return;
			}

			_dockLayoutStorage.Restore();
		}

		public void Handle(ApplicationShutdownMessage message)
		{
			if (message == null)
			{
				return;
			}

			_dockLayoutStorage.Save();
		}

		public void Handle(IntegrationFileMessage message)
		{
			if (message == null)
			{
				return;
			}

			// Only AfterOpen acts; it moves focus to the list so the command bindings above
			// receive keyboard commands.
			switch (message.MessageType)
			{
				case IntegrationFileMessageType.AfterOpen:
					IntegrationListBox.Focus();
					break;
			}
		}

		private void IntegrationListBox_TargetUpdated(object sender, DataTransferEventArgs e)
		{
			// TargetUpdated fires only for bindings that opt into NotifyOnTargetUpdated. When the
			// items or the selection change, focus is pulled back to the list unless it is already
			// inside it.
			if (e.Property.Name == ItemsControl.ItemsSourceProperty.Name || e.Property.Name == Selector.SelectedItemProperty.Name)
			{
				if (!this.IntegrationListBox.IsKeyboardFocused && !this.IntegrationListBox.IsKeyboardFocusWithin)
				{
					this.IntegrationListBox.Focus();
				}
			}
		}

		private void IntegrationListBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (this.IntegrationListBox.IsFocused || this.IntegrationListBox.IsKeyboardFocused || this.IntegrationListBox.IsKeyboardFocusWithin)
			{
				if (e.Key == Key.Up || e.Key == Key.Down)
				{
					// Preview runs before the ListBox handles the arrow key. Focusing the selected
					// item's container makes navigation start from the selection rather than from
					// the list box itself.
					ListBoxItem targetItem = VisualTreeHelperEx.FindChild<ListBoxItem>(this.IntegrationListBox, x => x.DataContext == this.IntegrationListBox.SelectedItem);

					if (targetItem != null && targetItem != Keyboard.FocusedElement)
					{
						targetItem.Focus();
					}
				}
			}
		}

		private void IntegrationListBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			//We are using alt keyboard shortcut to switch to ribbon bar. By doing this, we have to prevent lost keyboard focus when using alt key shortcut keys.
			e.Handled = (e.KeyboardDevice.Modifiers == ModifierKeys.Alt);
		}
	}
}
