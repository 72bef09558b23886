using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.LayoutControl;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
	/// <summary>
	/// This class represents a layout group which has an automatically bound enable/disable check box.
	/// </summary>
	/// <remarks>
	/// <para>There are several ways to implement this:</para>
	/// <para>(1) Use trigger based control template, </para>
	/// <para>(2) Implement a server side event handler, or </para>
	/// <para>(3) IsEnabled binding to a CheckBoxEdit and find CheckBoxEdit content...</para>
	/// <para>This is not really pure MVVM, but (3) seems to be the easiest and fastest solution.</para>
	/// <para>Other considerations for solution (3) the hack nature of the solution, and any future
	/// interactions with the DevExpress controls may result in issues.</para>
	/// <para> Setting the CheckBox in th edit mode not to be read only.</para>
	/// </remarks>
	public class CheckBoxLayoutItem : LayoutItem
	{
		/// <summary>
		/// Set on the first load. While it is null, IsChecked changes are stored but not applied to
		/// the content.
		/// </summary>
		private ContentControl _contentWrapper;

		#region Properties///////////////////////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Defaults to checked, so the content starts enabled. It binds two-way, so ticking the box
		/// writes back to the source.
		/// </summary>
		public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(CheckBoxLayoutItem),
            new FrameworkPropertyMetadata(true, OnIsCheckedPropertyChanged){BindsTwoWayByDefault = true});

		public bool IsChecked
		{
			get { return (bool) GetValue(IsCheckedProperty); }
			set { SetValue(IsCheckedProperty, value); }
		}

		/// <summary>
		/// Plain property, not a dependency property. It is read only on load and when IsChecked
		/// changes, so setting it later has no effect until the next toggle.
		/// </summary>
		public Visibility UncheckedStateContentVisibility { get; set; }

		#endregion

		public CheckBoxLayoutItem()
		{
			UncheckedStateContentVisibility = Visibility.Visible;
		}

		protected override void OnLoaded()
		{
			base.OnLoaded();

			// Loaded can fire again after the item is unloaded and reloaded. The guard keeps the
			// content from being wrapped twice.
			if (_contentWrapper == null)
			{
				var content = Content;
				// The content must be detached from this item first, because a WPF element can
				// have only one logical parent.
				Content = null;

				_contentWrapper = new ContentControl { Content = content };
				Content = _contentWrapper;

				// Applies any IsChecked value set before load, since the change callback skipped
				// it.
				SetContentIsEnabledVisibility(_contentWrapper, IsChecked, UncheckedStateContentVisibility);

				// Set the CheckEdit to be "CheckBoxAsLabelTemplateStyle" whose "IsReadOnly" is false.
				Style = FindResource("CheckBoxAsLabelTemplateStyle") as Style;

				// reduce space between the check edit and content for items whose label is on top
				if (LabelPosition == LayoutItemLabelPosition.Top)
					ElementSpace = 0.0d;
			}
		}

		private static void OnIsCheckedPropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs dpChangedEventArgs)
		{
		  if (depObj is CheckBoxLayoutItem)
		  {
		    CheckBoxLayoutItem checkBoxLayoutItem = depObj as CheckBoxLayoutItem;
		    if (checkBoxLayoutItem != null && checkBoxLayoutItem._contentWrapper != null)
		    {
		      SetContentIsEnabledVisibility(checkBoxLayoutItem._contentWrapper, (bool) dpChangedEventArgs.NewValue, checkBoxLayoutItem.UncheckedStateContentVisibility);
		    }
		  }
		}

		private static void SetContentIsEnabledVisibility(ContentControl content, bool isEnabled, Visibility uncheckedStateContentVisibility)
		{
			content.IsEnabled = isEnabled;

			content.Visibility = isEnabled ? Visibility.Visible : uncheckedStateContentVisibility;
		}
	}
}
