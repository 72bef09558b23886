/*
 * A WPF user control that exposes two string dependency properties, a title and a description for
 * built-in variables, each defaulting to a localized resource text that a host can replace through
 * a setter, binding or style.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Validation;
using Seagull.BtSystem.UI;
using Seagull.IO.Extensions;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Editing.ViewModels.Arguments;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Editing.ViewModels.Variables;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Manager;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Manager.Messages;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    public partial class VariableOptionsView : UserControl
    {       
        /// <summary>
        /// The default is read from resources once, when this static field initializes, so every
        /// instance shares it and a later UI culture change does not alter it.
        /// </summary>
        public static readonly DependencyProperty BuiltInVariablesTitleProperty =
            DependencyProperty.Register("BuiltInVariablesTitle", typeof(string), typeof(VariableOptionsView), new PropertyMetadata(Seagull.IntegrationUI.Builder.Main.Properties.Resources.VariablesOptions_Title_BuiltIn_Integration_Variables));

        /// <summary>
        /// WPF bindings call GetValue and SetValue on the dependency property directly, so any
        /// extra logic added to this wrapper would be bypassed by them.
        /// </summary>
        public string BuiltInVariablesTitle
        {
            get { return (string)GetValue(BuiltInVariablesTitleProperty); }
            set { SetValue(BuiltInVariablesTitleProperty, value); }
        }

        public static readonly DependencyProperty BuiltInVariableDescriptionProperty =
            DependencyProperty.Register("BuiltInVariableDescription", typeof(string), typeof(VariableOptionsView), new PropertyMetadata(Seagull.IntegrationUI.Builder.Main.Properties.Resources.VariablesOptions_BuiltIn_Integration_Variables_Description));

        public string BuiltInVariableDescription
        {
            get { return (string)GetValue(BuiltInVariableDescriptionProperty); }
            set { SetValue(BuiltInVariableDescriptionProperty, value); }
        }

        /// <summary>
        /// InitializeComponent builds the XAML-defined content and must run before any named
        /// element of it is used.
        /// </summary>
        public VariableOptionsView()
        {
            InitializeComponent();           
        }        
    }
}
