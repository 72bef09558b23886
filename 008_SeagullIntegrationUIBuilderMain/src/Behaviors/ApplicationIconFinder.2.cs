/*
 * Exposes an attached string property that, once set on a BarItem, looks up the named application.
 * If the application is installed, the item gets its small and large icons and the name as its
 * command parameter. Otherwise the item is hidden.
 */
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Bars;
using Seagull.BtSystem.Support;
using Seagull.BtSystem.UI;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    internal class ApplicationIconFinder
    {
        /// <summary>
        /// Defaults to an empty string, and the callback runs only when the effective value
        /// changes, so setting the same name twice does not repeat the lookup.
        /// </summary>
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.RegisterAttached("Name", typeof(string), typeof(ApplicationIconFinder),
                new PropertyMetadata(string.Empty, (obj, e) =>
                {
                    var item = obj as BarItem;

                    // Non-BarItem targets still store the value, but nothing else happens.
                    if (item == null)
                    {
                        return;
                    }

                    var applicationName = e.NewValue as string;
                    if (SeagullAppManager.IsInstalled(applicationName))
                    {
                        var icon = UiHelper.GetApplicationIcon(applicationName, false);
                        if (icon != null)
                        {
                            // Int32Rect.Empty converts the whole icon rather than a sub-rectangle.
                            item.Glyph = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty,
                                BitmapSizeOptions.FromEmptyOptions());
                        }

                        var largeIcon = UiHelper.GetApplicationIcon(applicationName, true);
                        if (largeIcon != null)
                        {
                            item.LargeGlyph = Imaging.CreateBitmapSourceFromHIcon(largeIcon.Handle, Int32Rect.Empty,
                                BitmapSizeOptions.FromEmptyOptions());
                        }

                        // The name becomes the command parameter only for installed applications,
                        // so the bound command receives it.
                        item.CommandParameter = applicationName;
                    }
                    else
                    {
                        // This branch only hides the item. The installed branch never sets
                        // IsVisible back to true.
                        item.IsVisible = false;
                    }
                }));

        public static string GetName(DependencyObject obj)
        {
            return (string)obj.GetValue(NameProperty);
        }

        public static void SetName(DependencyObject obj, string value)
        {
            obj.SetValue(NameProperty, value);
        }
    }
}
