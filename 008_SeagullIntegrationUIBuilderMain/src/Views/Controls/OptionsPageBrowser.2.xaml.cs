/*
 * Options browser control with three bindable dependency properties: the options page container
 * and the captions of the tree and content panels. The CLR wrappers only call GetValue and
 * SetValue, so bindings and styles work on the registered properties.
 */
using System.Windows;
using System.Windows.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    public partial class OptionsPageBrowser : UserControl
    {
        /// <summary>
        /// Registered with no change callback, so setting the container only stores it for the
        /// view's bindings.
        /// </summary>
        public static readonly DependencyProperty OptionsPageContainerProperty =
            DependencyProperty.Register("OptionsPageContainer",
                typeof (OptionsPageContainerBase),
                typeof (OptionsPageBrowser),
                new UIPropertyMetadata((PropertyChangedCallback) null));

        /// <summary>
        /// Both caption properties default to an empty string, so an unset caption shows nothing.
        /// </summary>
        public static readonly DependencyProperty TreePanelCaptionProperty =
            DependencyProperty.Register("TreePanelCaption", typeof (string), typeof (OptionsPageBrowser),
                                        new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty ContentPanelCaptionProperty =
            DependencyProperty.Register("ContentPanelCaption", typeof (string), typeof (OptionsPageBrowser),
                                        new UIPropertyMetadata(string.Empty));

        public OptionsPageContainerBase OptionsPageContainer
        {
            get { return (OptionsPageContainerBase) GetValue(OptionsPageContainerProperty); }
            set { SetValue(OptionsPageContainerProperty, value); }
        }

        public string TreePanelCaption
        {
            get { return (string) GetValue(TreePanelCaptionProperty); }
            set { SetValue(TreePanelCaptionProperty, value); }
        }

        public string ContentPanelCaption
        {
            get { return (string) GetValue(ContentPanelCaptionProperty); }
            set { SetValue(ContentPanelCaptionProperty, value); }
        }

        public OptionsPageBrowser()
        {
            InitializeComponent();
        }
    }
}
