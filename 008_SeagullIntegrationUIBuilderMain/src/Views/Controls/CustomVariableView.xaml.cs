/*
 * Code-behind for a XAML layout group that adds one bindable boolean, CanSelectVariables.
 */
using System.Windows;
using System.Windows.Controls;

using Seagull.Framework;
using Seagull.Framework.Logging;
using Seagull.Framework.Exceptions;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
	public partial class CustomVariableView : DevExpress.Xpf.LayoutControl.LayoutGroup
	{
        /// <summary>
        /// Registered with a false default, so the getter's unboxing cast to bool always has a
        /// value to read.
        /// </summary>
        public static readonly DependencyProperty CanSelectVariablesProperty =
			DependencyProperty.Register ("CanSelectVariables", typeof (bool), typeof (CustomVariableView),
                                         new PropertyMetadata (false));

		public CustomVariableView ()
		{
			InitializeComponent ();
		}

        public bool CanSelectVariables
        {
            get { return (bool)GetValue (CanSelectVariablesProperty); }
            set { SetValue (CanSelectVariablesProperty, value); }
        }
	}
}
