/*
 * Code-behind for a user control that loads its XAML content and exposes two string dependency
 * properties the XAML can bind to: a section label and a spin-edit label, each with a resource
 * string as its default.
 */
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
	/// <summary>
	/// Interaction logic for IncrementVariableActionView.xaml
	/// </summary>
	public partial class IncrementVariableActionView : UserControl
	{
		public IncrementVariableActionView()
		{
			this.InitializeComponent();
		}

		public string SectionLabel
		{
			get { return (string)GetValue(SectionLabelProperty); }
			set { SetValue(SectionLabelProperty, value); }
		}

		/// <summary>
		/// The default is read from the resources once, when the property is registered, and is
		/// used until an instance sets its own value.
		/// </summary>
		public static readonly DependencyProperty SectionLabelProperty =
			DependencyProperty.Register("SectionLabel", typeof(string), typeof(IncrementVariableActionView),
			new PropertyMetadata(Properties.Resources.IncrementVariableAction_SectionTitle));

		public string SpinEditLabel
		{
			get { return (string)GetValue(SpinEditLabelProperty); }
			set { SetValue(SpinEditLabelProperty, value); }
		}

		public static readonly DependencyProperty SpinEditLabelProperty =
			DependencyProperty.Register("SpinEditLabel", typeof(string), typeof(IncrementVariableActionView),
			new PropertyMetadata(Properties.Resources.IncrementVariableAction_ValueSpinEditTitle));
	}
}
