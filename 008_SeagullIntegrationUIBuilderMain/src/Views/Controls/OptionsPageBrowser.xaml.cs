/*
 * UserControl that exposes three dependency properties its XAML layout binds to: the options page
 * container to browse (null by default) and the captions for the tree and content panels (empty
 * strings by default).
 */
using System.Windows;
using System.Windows.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
   /// <summary>
   /// Interaction logic for OptionsPageBrowser.xaml
   /// </summary>
   public partial class OptionsPageBrowser : UserControl
   {
      #region Public Properties

      /// <summary>
      /// Registered as a dependency property so that bindings, styles and XAML setters can target
      /// it. WPF sets bound values through SetValue directly, so logic added to the CLR wrapper
      /// below would be skipped.
      /// </summary>
      public static readonly DependencyProperty OptionsPageContainerProperty = 
         DependencyProperty.Register("OptionsPageContainer", typeof(OptionsPageContainerBase), typeof(OptionsPageBrowser), new UIPropertyMetadata(null));
      public OptionsPageContainerBase OptionsPageContainer
      {
         get { return (OptionsPageContainerBase)GetValue(OptionsPageContainerProperty); }
         set { SetValue(OptionsPageContainerProperty, value); }
      }

      /// <summary>
      /// Same pattern as above; the empty-string default keeps the caption from being null when
      /// nothing binds to it.
      /// </summary>
      public static readonly DependencyProperty TreePanelCaptionProperty =
         DependencyProperty.Register("TreePanelCaption", typeof(string), typeof(OptionsPageBrowser), new UIPropertyMetadata(string.Empty));
      public string TreePanelCaption
      {
         get { return (string)GetValue(TreePanelCaptionProperty); }
         set { SetValue(TreePanelCaptionProperty, value); }
      }

      public static readonly DependencyProperty ContentPanelCaptionProperty =
         DependencyProperty.Register("ContentPanelCaption", typeof(string), typeof(OptionsPageBrowser), new UIPropertyMetadata(string.Empty));
      public string ContentPanelCaption
      {
         get { return (string)GetValue(ContentPanelCaptionProperty); }
         set { SetValue(ContentPanelCaptionProperty, value); }
      }
      #endregion

      #region Constructors

      public OptionsPageBrowser()
      {
         InitializeComponent();
      }

      #endregion

   }
}
