/*
 * Layout group that exposes a filter text and a regular-expression switch as two-way dependency
 * properties. It points its inner XAML elements at itself, so markup inside binds to those
 * properties while outer code binds to them through the control's own data context. The label of
 * the inner NameFilterLayoutItem is also reachable through a plain property.
 */
using System.Windows;
using System.Windows.Controls;

using Seagull.Framework;
using Seagull.Framework.Logging;
using Seagull.Framework.Exceptions;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
	public partial class NameFilter : DevExpress.Xpf.LayoutControl.LayoutGroup
	{
        public string Filter
        {
            get
            {
                return (string)GetValue(FilterProperty);
            }
            set
            {
                SetValue(FilterProperty, value);
            }
        }

        public bool FilterUseRegularExpression
        {
            get
            {
                return (bool)GetValue(FilterUseRegularExpressionProperty);
            }
            set
            {
                SetValue(FilterUseRegularExpressionProperty, value);
            }
        }

        /// <summary>
        /// This is not a dependency property, so it cannot be a binding target. Until
        /// NameFilterLayoutItem exists it reads as empty and ignores writes, and a label that is
        /// not a string reads as null.
        /// </summary>
        public string FilterDescriptionLabelText
        {
            get
            {
                if (NameFilterLayoutItem != null)
                    return NameFilterLayoutItem.Label as string;

                return string.Empty;
            }
            set
            {
                if (NameFilterLayoutItem != null)
                    NameFilterLayoutItem.Label = value;
            }
        }        

		public NameFilter ()
		{
			InitializeComponent ();

            // Only direct logical children get the new DataContext and their descendants inherit
            // it, while the control itself keeps the DataContext from its parent.
            foreach (var child in LogicalTreeHelper.GetChildren(this))
            {
                if (child is FrameworkElement)
                {
                    (child as FrameworkElement).DataContext = this;
                }
            }
		}

        public static readonly DependencyProperty FilterProperty =
            DependencyProperty.Register("Filter",
                                        typeof(string),
                                        typeof(NameFilter),
                                        new FrameworkPropertyMetadata()
											{
												BindsTwoWayByDefault = true
											});

        public static readonly DependencyProperty FilterUseRegularExpressionProperty =
            DependencyProperty.Register("FilterUseRegularExpression",
                                        typeof(bool),
                                        typeof(NameFilter),
                                        new FrameworkPropertyMetadata
											{
												BindsTwoWayByDefault = true
											});
	}
}
