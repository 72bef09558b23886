/*
 * Code-behind for the e-mail trigger setup options user control, whose constructor only loads the
 * XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

using Seagull.Framework;
using Seagull.Framework.Logging;
using Seagull.Framework.Exceptions;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.EmailTriggerIntegration
{
	public partial class SetupOptionsView : System.Windows.Controls.UserControl
    {
        public SetupOptionsView ()
        {
            InitializeComponent ();
        }
	}
}
