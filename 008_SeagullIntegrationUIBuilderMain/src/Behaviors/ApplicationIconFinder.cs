/*
 * An attached Name property for DevExpress bar items. Setting it to an application name shows that
 * application's icons on the item and passes the name to its command. If the application is not
 * installed, the item is hidden.
 */
using System.Windows;
using DevExpress.Xpf.Bars;
using Seagull.BtSystem.Support;
using Seagull.BtSystem.UI;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    internal class ApplicationIconFinder
    {
        public static readonly DependencyProperty NameProperty = DependencyProperty.RegisterAttached(
            "Name", typeof(string), typeof(ApplicationIconFinder), new PropertyMetadata(
                "", (obj, e) =>
                {
                    // On anything other than a BarItem, the value is still stored but has no
                    // effect.
                    var barItem = obj as BarItem;
                    if (barItem == null)
                        return;
                    var applicationName = e.NewValue as string;
                    // When the application is missing, the item is hidden and its glyphs and
                    // parameter stay as they were.
                    if (SeagullAppManager.IsInstalled(applicationName))
                    {
                        // The false flag asks for the small icon for Glyph, and the later true
                        // call asks for the large one for LargeGlyph. A null result leaves that
                        // glyph unchanged.
                        var icon = UiHelper.GetApplicationIcon(applicationName, false);
                        if (icon != null)
                            barItem.Glyph = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                                icon.Handle,
                                Int32Rect.Empty,
                                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                        icon = UiHelper.GetApplicationIcon(applicationName, true);
                        if (icon != null)
                            barItem.LargeGlyph = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                                icon.Handle,
                                Int32Rect.Empty,
                                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                        barItem.CommandParameter = applicationName;
                    }
                    else
                        barItem.IsVisible = false;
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
