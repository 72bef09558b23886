/*
 * Backs a DevExpress layout group with five bindable dependency properties whose defaults cover
 * the plain case: no source types, the labels "Script" and "Value", a visible source type and a
 * combo-box minimum width of 135. Once loaded, a group that has a non-empty string header switches
 * both itself and its inner content group to section styles looked up from resources.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.LayoutControl;
using Binding = System.Windows.Data.Binding;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
	public partial class DataTargetSourceView : LayoutGroup
	{
		/// <summary>
		/// Typed as object, so a binding can supply a value of any type; it stays null until set.
		/// </summary>
		public static readonly DependencyProperty SourceTypesProperty = DependencyProperty.Register (
			"SourceTypes", typeof(object), typeof(DataTargetSourceView), new PropertyMetadata(null));
		
		public static readonly DependencyProperty SourceLabelProperty = DependencyProperty.Register (
			"SourceLabel", typeof(string), typeof(DataTargetSourceView), new PropertyMetadata("Script"));
		
		public static readonly DependencyProperty ValueLabelProperty = DependencyProperty.Register (
			"ValueLabel", typeof(string), typeof(DataTargetSourceView), new PropertyMetadata("Value"));
		
		public static readonly DependencyProperty SourceTypeVisibilityProperty = DependencyProperty.Register (
			"SourceTypeVisibility", typeof(Visibility), typeof(DataTargetSourceView), new PropertyMetadata(Visibility.Visible));
		
		/// <summary>
		/// The int default of 135 applies until a binding or XAML attribute sets another value.
		/// </summary>
		public static readonly DependencyProperty ComboBoxMinWidthProperty = DependencyProperty.Register (
			"ComboBoxMinWidthProperty", typeof(int), typeof(DataTargetSourceView), new PropertyMetadata(135));

		public object SourceTypes { get { return GetValue (SourceTypesProperty); } set { SetValue (SourceTypesProperty, value); } }

		public string SourceLabel { get { return (string)GetValue(SourceLabelProperty); } set { SetValue (SourceLabelProperty, value); } }

		public string ValueLabel { get { return (string)GetValue (ValueLabelProperty); } set { SetValue (ValueLabelProperty, value); } }

		public Visibility SourceTypeVisibility { get { return (Visibility)GetValue (SourceTypeVisibilityProperty); } set { SetValue (SourceTypeVisibilityProperty, value); } }

		public int ComboBoxMinWidth { get { return (int)GetValue (ComboBoxMinWidthProperty); } set { SetValue (ComboBoxMinWidthProperty, value); } }

		public DataTargetSourceView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The base load handling runs first. A Header that is null, empty or not a string, such as
		/// a UIElement header, leaves the styles set in XAML unchanged.
		/// </summary>
		protected override void OnLoaded()
		{
			base.OnLoaded();

			// if the control has been given a header then render the OptionsSection styles since this is intended to be
			// used in that type of layout
			if (!string.IsNullOrEmpty(Header as string))
			{
				// TryFindResource returns null when the key is missing, so the as-cast then clears
				// the style instead of throwing. The inner ContentLayoutGroup is restyled before
				// the group itself.
				ContentLayoutGroup.Style = TryFindResource("OptionsSectionContentStyle") as Style;
				Style = TryFindResource("OptionsSectionStyle") as Style;
			}
		}
	}
}
