/*
 * Code-behind of the main shell window. Ribbon commands are dispatched by reflection to the
 * DataContext: a command named N calls a public method ExecuteN and is enabled by a public
 * property CanExecuteN. The view subscribes to the event aggregator so navigation messages close
 * the backstage view. On load it closes the splash screen or offsets the window, and it tells
 * ShellViewModel about text the user types.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views
{
   using System;
   using System.Runtime.InteropServices;
   using System.Windows;
   using System.Windows.Controls;
   using System.Windows.Input;
   using System.Windows.Interop;

   using Caliburn.Micro;

   using DevExpress.Xpf.Bars;
   using DevExpress.Xpf.Core;

   using Seagull.Framework.About;
   using Seagull.Framework.Utility;
   using Seagull.IntegrationUI.Builder.Main.ViewModels;
   using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;

   public partial class ShellView : IHandle<ShellNavigateActiveViewMessage>
   {
      private IEventAggregator _eventAggregator;

      public ShellView()
      {
         _eventAggregator = IoC.Get<IEventAggregator>();
         // Subscribing registers this view so ShellNavigateActiveViewMessage instances are
         // delivered to Handle.
         _eventAggregator.Subscribe(this);

         this.InitializeComponent();
         DevExpress.Xpf.Core.ThemeManager.ApplicationThemeName = Seagull.Framework.Utility.ThemeManager.CurrentDXWpfThemeName;
      }

      private void BarItemButtonsCmdExecute(object target, ExecutedRoutedEventArgs e)
      {
         RoutedUICommand cmd = e.Command as RoutedUICommand;
         if (cmd == null || this.DataContext == null)
         {
            return;
         }

         // Focus moves to the ribbon before the view-model method runs, so the previously focused
         // control has already lost focus when the command executes.
         this.RibbonControl.Focus();
         // E.g. ShellCommands.Save looks up ExecuteSave; with no such public method the event
         // stays unhandled.
         var method = this.DataContext.GetType().GetMethod(string.Format("Execute{0}", cmd.Name));
         if (method != null)
         {
            // A null parameter invokes the method with no arguments; otherwise the command
            // parameter is the single argument.
            var parameters = e.Parameter == null ? null : new[] { e.Parameter };
            method.Invoke(this.DataContext, parameters);
            e.Handled = true;
         }
      }

      private void BarItemButtonsCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
      {
         RoutedUICommand cmd = e.Command as RoutedUICommand;
         if (cmd == null || this.DataContext == null)
         {
            return;
         }

         // Without a parameter, a bool CanExecuteN is used directly. With a parameter, or a
         // non-bool property, the value's bool Item indexer is called with the parameter.
         var property = this.DataContext.GetType().GetProperty(string.Format("CanExecute{0}", cmd.Name));
         if (property != null)
         {
            var canExecuteValue = property.GetValue(this.DataContext, null);
            if (property.PropertyType == typeof(bool) && e.Parameter == null)
            {
               e.CanExecute = (bool)canExecuteValue;
            }
            else
            {
               property = canExecuteValue.GetType().GetProperty("Item");
               if (property != null && property.PropertyType == typeof(bool))
               {
                  e.CanExecute = (bool)property.GetValue(canExecuteValue, new[] { e.Parameter });
               }
            }

            // Handled is set whenever a CanExecuteN property exists, even if no bool was found, in
            // which case CanExecute keeps its current value.
            e.Handled = true;
         }
      }

      [DllImport("user32.dll", SetLastError = true)]
      private static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

      private void Window_Loaded(object sender, RoutedEventArgs e)
      {
         // With a splash screen, the main window is brought to the foreground before the splash
         // closes; otherwise the window is offset.
         if (Splash.HasInstance)
         {
            SwitchToThisWindow(new WindowInteropHelper(System.Windows.Application.Current.MainWindow).Handle, true);
            Splash.Instance.Close();
         }
         else
         {
            this.OffsetMainWindow();
         }
      }

      private void OffsetMainWindow()
      {
         var left = this.Left;
         var top = this.Top;

         // Position comes from MainWindowPosition_Left/Top when set, else the current position,
         // then moves 25 units right and down; e.g. Left "100" gives 125. An unparsable value
         // makes TryParse yield 0, giving 25.
         string leftStr = System.Environment.GetEnvironmentVariable("MainWindowPosition_Left");
         if (!String.IsNullOrEmpty(leftStr))
            Double.TryParse(leftStr, out left);

         string topStr = System.Environment.GetEnvironmentVariable("MainWindowPosition_Top");
         if (!String.IsNullOrEmpty(topStr))
            Double.TryParse(topStr, out top);

         var amt = 25;
         this.Left = left + amt;
         this.Top = top + amt;
      }

      public void Handle(ShellNavigateActiveViewMessage message)
      {
         if (message == null)
         {
            return;
         }

         switch (message.ID)
         {
            case ShellNavigateActiveViewMessage.ViewID.Start:
               break;

            case ShellNavigateActiveViewMessage.ViewID.Integration:
               break;
         }

         // Every non-null message closes the backstage view, whatever its ID.
         this.BackstageViewControl.IsOpen = false;
      }

      // Resolve issue with toolbar buttons disappearing when backstage is shown. Similar issue is to not have the key hint letters appear.
      // While this doesn't resolve it 100%, it fixes what I've seen so far when tabbing through backstage
      private void RibbonControl_BackstageOpenedClosed(object sender, EventArgs e)
      {
         UIElement temp = Keyboard.FocusedElement as UIElement;
         if (temp != null)
         {
            // Moving focus to the ribbon and straight back makes the previously focused element
            // receive focus again.
            this.RibbonControl.Focus();
            temp.Focus();
         }
      }

      private void OnTextChanged(object sender, TextChangedEventArgs e)
      {
         // Text changes before loading are ignored. Later, only changes in an element with
         // keyboard focus count, so changes in unfocused controls do not notify the view model.
         if (!this.IsLoaded)
         {
            return;
         }

         FrameworkElement element = e.OriginalSource as FrameworkElement;
         if (element != null)
         {
            if (element.IsKeyboardFocused || element.IsKeyboardFocusWithin)
            {
               //  A matching NotifyOfPropertyChange is needed in GlobalExecutePanelViewModel for this to work.
               //  The alternative is Binding Mode=TwoWay and UpdateSourceTrigger=PropertyChanged on the TextBox used to participate
               var viewModel = this.DataContext as ShellViewModel;
               if (viewModel != null)
               {
                  viewModel.NotifyOfTextChangedFromInteractiveInput();
               }
            }
         }
      }
   }
}
