using System.Windows;

namespace Seagull.Wpf.Settings {
    public static class WpfWindowSettingExtensionMethods {
        /// <summary>
        /// Restores the size and position of the window from the settings.
        /// </summary>
        public static void InitializeSizeAndPosition(this Window view, IWpfWindowSettingService settingService) {
            if (view == null) {
                return;
            }
            if (settingService == null) {
                view.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                return;
            }

            // Settings are keyed by the window's runtime type name, so all instances of one window
            // class share one saved rectangle.
            var location = settingService.GetLocationAndSize(view.GetType().Name, null);
            // Rect.Empty means nothing was saved, and the service's default startup location
            // applies instead.
            if (location == Rect.Empty) {
                view.WindowStartupLocation = settingService.DefaultStartupLocation;
                return;
            }

            // Manual is required, or the startup location would override the restored Left and
            // Top.
            view.WindowStartupLocation = WindowStartupLocation.Manual;
            view.Left = location.Left;
            view.Top = location.Top;
            view.Width = location.Width;
            view.Height = location.Height;
        }

        /// <summary>
        /// Saves the size and position of the window.
        /// </summary>
        public static void SaveSizeAndPosition(this Window view, IWpfWindowSettingService settingService) {
            if (view == null) {
                return;
            }

            // We do not have control for this window.
            if (settingService == null) {
                return;
            }

            var rect = new Rect(view.Left, view.Top, view.Width, view.Height);
            settingService.SetLocationAndSize(view.GetType().Name, rect, null);
            // Save the data.
            settingService.Save();
        }
    }
}
