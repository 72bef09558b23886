/*
 * Wraps the layout item's own content in a ContentControl on first load and ties that wrapper to
 * IsChecked. Checked content is enabled and visible; unchecked content is disabled and given
 * UncheckedStateContentVisibility. The check-box look comes from the CheckBoxAsLabelTemplateStyle
 * resource, which is applied at load.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.LayoutControl;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
	/// <summary>
	/// used for layout items having label with accompanying check box,
	/// CheckBoxLayoutItem generates its own Content for the item,
	/// so, "Content" should not be set on the instance of the item.
	/// </summary>
	public class CheckBoxLayoutItem : LayoutItem
	{
		/// <summary>
		/// Defaults to true and binds two-way unless a binding says otherwise. The change callback
		/// does nothing until the wrapper exists.
		/// </summary>
		public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(CheckBoxLayoutItem),
			new FrameworkPropertyMetadata(true, OnIsCheckedPropertyChanged) { BindsTwoWayByDefault = true });

		// private members
		private ContentControl _contentWrapper;

		//---------------------------------------------------------
		public bool IsChecked
		{
			get { return (bool)GetValue(IsCheckedProperty); }
			set { SetValue(IsCheckedProperty, value); }
		}
		//---------------------------------------------------------
		public Visibility UncheckedStateContentVisibility { get; set; }
		//---------------------------------------------------------
		public CheckBoxLayoutItem()
		{
			// The default of Visible keeps unchecked content shown but disabled, while Collapsed
			// or Hidden hides it. It is a plain property, read only at load and on IsChecked
			// changes.
			UncheckedStateContentVisibility = Visibility.Visible;
		}
		//---------------------------------------------------------
		protected override void OnLoaded()
		{
			base.OnLoaded();
			// The wrapper is created only once, so a repeated Loaded event does not wrap the
			// content again.
			if (_contentWrapper == null)
			{
				object contentToSet = Content;
				// Content is cleared first so the element is detached from this item before it
				// becomes the wrapper's content; WPF does not allow an element two logical
				// parents.
				Content = null;

				_contentWrapper = new ContentControl { Content = contentToSet };
				Content = _contentWrapper;

				// Applies any IsChecked value set before load, since the change callback skipped
				// it while the wrapper was null.
				SetContentIsEnabledVisibility(_contentWrapper, IsChecked, UncheckedStateContentVisibility);

				// FindResource throws when the key is not found in scope.
				Style = FindResource("CheckBoxAsLabelTemplateStyle") as Style;
				if (LabelPosition == LayoutItemLabelPosition.Top)
				{
					ElementSpace = 0.0;
				}
			}
		}
		//---------------------------------------------------------
		private static void OnIsCheckedPropertyChanged(DependencyObject depObj,
													   DependencyPropertyChangedEventArgs dpChangedEventArgs)
		{
			if (depObj is CheckBoxLayoutItem)
			{
				CheckBoxLayoutItem layoutItem = depObj as CheckBoxLayoutItem;
				if (layoutItem != null && layoutItem._contentWrapper != null)
				{
					SetContentIsEnabledVisibility(layoutItem._contentWrapper,
												 (bool)dpChangedEventArgs.NewValue,
												 layoutItem.UncheckedStateContentVisibility);
				}
			}
		}
		//---------------------------------------------------------
		private static void SetContentIsEnabledVisibility(ContentControl content, bool isEnabled,
														  Visibility uncheckedStateContentVisibility)
		{
			content.IsEnabled = isEnabled;
			content.Visibility = isEnabled ? Visibility.Visible : uncheckedStateContentVisibility;
		}
	}
}
