/*
 * Code-behind for a XAML user control whose constructor only builds the markup-defined content
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

using Seagull.Framework;
using Seagull.Framework.Logging;
using Seagull.Framework.Exceptions;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
	public partial class BarTenderBatchActionView : System.Windows.Controls.UserControl
    {
        public BarTenderBatchActionView ()
        {
            InitializeComponent ();
        }
	}
}
