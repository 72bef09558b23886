/*
 * Hosts the main application window and routes ribbon command buttons to the view model by
 * reflection: a routed command's name selects a public Execute method and a CanExecute property on
 * the DataContext. On construction the window subscribes to the event aggregator, registers five
 * command bindings that read the selected integration lazily, and applies the theme. Navigation
 * messages close the backstage view. Each time a popup menu opens, its items are rebuilt from the
 * current most-recently-used lists, so the menus reflect the lists at opening time rather than at
 * startup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Caliburn.Micro;
using Seagull.Framework;
using Seagull.Framework.About;
using Seagull.Framework.OS;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Builder.Main.ViewModels;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewActionWizard;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewIntegrationWizard;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards;
using Border = System.Windows.Controls.Border;

namespace Seagull.IntegrationUI.Builder.Main.Views
{
    /// <summary>
    /// Interaction logic for ShellView.xaml
    /// </summary>
    public partial class ShellView : DXWindow, IHandle<ShellNavigateActiveViewMessage>
    {
        private IEventAggregator _eventAggregator;
        
        public ShellView()
        {
            // Subscribing registers this window as a handler for ShellNavigateActiveViewMessage,
            // which arrives through Handle below.
            this._eventAggregator = IoC.Get<IEventAggregator>(null);
            this._eventAggregator.Subscribe(this);

            this.InitializeComponent();

            // Each lambda reads DataContext only when it is invoked, so these bindings can be
            // registered before the DataContext is assigned; all five return the edit page's
            // currently selected integration.
            CommandBindings.Add(new CommandExecutor(CustomCommands.NewAction,
                () =>
                {
                    ShellViewModel vm = DataContext as ShellViewModel;
                    return vm.EditPageViewModel.SelectedIntegration;
                }, null));

            CommandBindings.Add(new CommandExecutor(CustomCommands.NewSpecifiedAction,
                () =>
                {
                    ShellViewModel vm = DataContext as ShellViewModel;
                    return vm.EditPageViewModel.SelectedIntegration;
                }, null));

            CommandBindings.Add(new CommandExecutor(CustomCommands.NewPrintDocumentAction,
                () =>
                {
                    ShellViewModel vm = DataContext as ShellViewModel;
                    return vm.EditPageViewModel.SelectedIntegration;
                }, null));

            CommandBindings.Add(new CommandExecutor(CustomCommands.NewActionGroup,
                () =>
                {
                    ShellViewModel vm = DataContext as ShellViewModel;
                    return vm.EditPageViewModel.SelectedIntegration;
                }, null));

            CommandBindings.Add(new CommandExecutor(CustomCommands.ShowMruAction,
                () =>
                {
                    ShellViewModel vm = DataContext as ShellViewModel;
                    return vm.EditPageViewModel.SelectedIntegration;
                }, null));

            DevExpress.Xpf.Core.ThemeManager.ApplicationThemeName = Seagull.Framework.Utility.ThemeManager.CurrentDXWpfThemeName;

            try
            {
                // Any failure while reading the system caption is swallowed and leaves the border
                // thickness from the XAML unchanged.
                if (SystemInfo.Caption.StartsWith("Windows 10"))
                {
                    mainBorder.BorderThickness = new Thickness(1);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// For a command named Save this calls a public method ExecuteSave on the DataContext; if
        /// no such method exists the event is left unhandled and can route further.
        /// </summary>
        private void BarItemButtonsCmdExecute(object target, ExecutedRoutedEventArgs e)
        {
            var command = e.Command as RoutedUICommand;
            if (command == null || DataContext == null)
                return;

            // Moving focus to the ribbon first means an editor that has focus loses it before the
            // view model method runs.
            RibbonControl.Focus();
            
            var method = DataContext.GetType().GetMethod(String.Format("Execute{0}", command.Name));
            if (method != null)
            {
                // A null parameter array calls a parameterless method, so the Execute method must
                // take one argument exactly when the command carries a parameter.
                object[] parameters = (e.Parameter == null) ? null : new object[] { e.Parameter };
                method.Invoke(DataContext, parameters);
                e.Handled = true;
            }
        }

        private void BarItemButtonsCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var command = e.Command as RoutedUICommand;
            if (command == null || DataContext == null)
                return;

            // The matching state comes from a public property, such as CanExecuteSave for a
            // command named Save.
            var property = DataContext.GetType().GetProperty(String.Format("CanExecute{0}", command.Name));
            if (property != null)
            {
                object value = property.GetValue(DataContext, null);
                // A non-bool property is treated as an indexed lookup: its value's Item indexer is
                // called with the command parameter and must return bool.
                if (property.PropertyType == typeof(bool))
                {
                    e.CanExecute = (bool)value;
                }
                else if (e.Parameter != null)
                {
                    property = value.GetType().GetProperty("Item");
                    if (property != null && property.PropertyType == typeof(bool))
                    {
                        e.CanExecute = (bool) property.GetValue(value, new object[] { e.Parameter});
                    }
                }
                // Handled is set whenever the property exists, so a non-bool property with no
                // parameter leaves CanExecute at its default of false.
                e.Handled = true;
            }
        }

        #region My Code

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // With a splash screen the main window is brought to the front and the splash is
            // closed, and no offset is applied; without one the window is shifted.
            if (Splash.HasInstance)
            {
                SwitchToThisWindow(new WindowInteropHelper(Application.Current.MainWindow).Handle, true);
                Splash.Instance.Close();
            }
            else
            {
                OffsetMainWindow();
            }
        }

        private void OffsetMainWindow()
        {
            double left = Left;
            double top = Top;

            // A value that fails to parse leaves the parsed result at 0, so a malformed variable
            // moves that edge to 0 before the offset is added.
            string leftPos = Environment.GetEnvironmentVariable("MainWindowPosition_Left");
            if (!string.IsNullOrEmpty(leftPos))
            {
                double _leftPos;
                double.TryParse(leftPos, out _leftPos);
                left = _leftPos;
            }

            string topPos = Environment.GetEnvironmentVariable("MainWindowPosition_Top");
            if (!string.IsNullOrEmpty(topPos))
            {
                double _topPos;
                double.TryParse(topPos, out _topPos);
                top = _topPos;
            }
            
            //offset the position
            int offset = 25;
            // For example, MainWindowPosition_Left set to 100 gives Left 125, and an unset
            // variable keeps the current Left plus 25.
            Left = left + offset;
            Top = top + offset;
        }

        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        /// <summary>
        /// Whatever the view ID, every non-null message ends with the backstage view closed.
        /// </summary>
        public void Handle(ShellNavigateActiveViewMessage message)
        {
            if (message == null)
                return;

            switch (message.ID)
            {
                case ShellNavigateActiveViewMessage.ViewID.Start:
                    break;

                case ShellNavigateActiveViewMessage.ViewID.Integration:
                    break;
            }

            BackstageViewControl.IsOpen = false;
        }

        private void RibbonControl_BackstageOpenedClosed(object sender, EventArgs e)
        {
            UIElement element = Keyboard.FocusedElement as UIElement;
            if (element != null)
            {
                // Focus moves to the ribbon and then back, so the element that had focus before
                // the backstage opened or closed receives it again.
                RibbonControl.Focus();
                element.Focus();
            }
        }

        private void OnTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Only edits to a focused text element, or to an element containing focus, are
            // reported after the window has loaded, so text set while loading or on unfocused
            // controls does not notify the view model.
            if(IsLoaded)
            {
                if (e.OriginalSource is System.Windows.FrameworkElement)
                {
                    if ((e.OriginalSource as System.Windows.FrameworkElement).IsKeyboardFocused || (e.OriginalSource as System.Windows.FrameworkElement).IsKeyboardFocusWithin)
                    {
                        if (this.DataContext is ShellViewModel)
                        {
                            (this.DataContext as ShellViewModel).NotifyOfTextChangedFromInteractiveInput();
                        }
                    }
                }
            }
        }

        private void NewIntegrationPopupMenu_Opening(object sender, CancelEventArgs e)
        {
            var popupMenu = sender as PopupMenu;
            if (popupMenu != null)
            {
                // Links added by an earlier opening are tagged with their IntegrationInfo and sit
                // at the front, so removing leading tagged links clears them and leaves the fixed
                // menu items that follow.
                while (popupMenu.ItemLinks.Count > 0 && popupMenu.ItemLinks[0].Tag is IntegrationInfo)
                {
                    popupMenu.ItemLinks.RemoveAt(0);
                }

                var image = (ImageSource)FindResource("IntegrationImage");

                // Inserting at index i keeps the list order; for example, three entries occupy
                // positions 0 to 2, ahead of the fixed items.
                List<IntegrationInfo> mru = DocumentModel.MostRecentlyUsedIntegrationList;
                for (int i = 0; i < mru.Count; i++)
                {
                    IntegrationInfo info = mru[i];

                    var barButton = new BarButtonItem
                    {
                        Content = info.Name,
                        Hint = info.Description,
                        Glyph = image,
                        Command = CustomCommands.NewSpecifiedIntegration,
                        CommandParameter = info
                    };
                    
                    popupMenu.ItemLinks.Insert(i, barButton);
                    // The tag goes on the link rather than on the item because the removal loop
                    // above checks link tags on the next opening.
                    popupMenu.ItemLinks[i].Tag = info;
                }
            }
        }

        private void SetupNewSpecifiedActionBarButtonItem(BarButtonItem barButton, ActionTypeInfo info)
        {
            // The resource key is built from the category, so an IconResKey of Print looks up
            // PrintActionCategorySmallImage.
            var image = FindResource(String.Format("{0}ActionCategorySmallImage", info.Category.IconResKey));

            barButton.Content = info.Name;
            // A button that is reused, such as bAddAction, keeps its previous hint when the new
            // description is blank.
            if (!string.IsNullOrWhiteSpace(info.Description))
                barButton.Hint = info.Description;
            barButton.Glyph = (ImageSource)image;
            barButton.Command = CustomCommands.NewSpecifiedAction;
            barButton.CommandParameter = info;
        }

        private void ShowMruActionPopupMenu_Opening(object sender, CancelEventArgs e)
        {
            var popupMenu = sender as PopupMenu;
            var vm = DataContext as ShellViewModel;
            if (popupMenu != null && vm != null)
            {
                // The menu is cleared completely, so its whole content comes from the view model
                // each time it opens.
                popupMenu.ItemLinks.Clear();

                List<ActionTypeInfo> mru = vm.MostRecentlyUsedActionListForCurrentActionGroup;
                if (mru != null)
                {
                    for (int i = 0; i < mru.Count; i++)
                    {
                        var barButton = new BarButtonItem();
                        SetupNewSpecifiedActionBarButtonItem(barButton, mru[i]);
                        popupMenu.ItemLinks.Add(barButton);
                    }
                }

                List<ActionTypeInfo> allowed = vm.AllowedActionTypesForCurrentActionGroup;
                if (allowed != null && allowed.Count > 0)
                {
                    // A separator and a final button appear only when at least one action type is
                    // allowed; with exactly one, bAddAction is set up to create that type
                    // directly, otherwise bMoreActions is shown.
                    popupMenu.ItemLinks.Add(new BarItemLinkSeparator());

                    var barButton = bMoreActions;
                    if (allowed.Count == 1)
                    {
                        SetupNewSpecifiedActionBarButtonItem(bAddAction, allowed[0]);
                        barButton = bAddAction;
                    }

                    popupMenu.ItemLinks.Add(barButton);
                }
            }
        }

        #endregion          
    }
}
