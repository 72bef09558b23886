using System.Windows;

namespace Seagull.Wpf.Settings {
    /// <summary>
    /// Stores the size and position of windows, keyed by a name.
    /// </summary>
    public interface IWpfWindowSettingService {
        /// <summary>
        /// Gets the startup location of a window with no stored size and position.
        /// </summary>
        WindowStartupLocation DefaultStartupLocation { get; }

        /// <summary>
        /// Gets the stored size and position, or Rect.Empty when none is stored.
        /// </summary>
        Rect GetLocationAndSize(string key, object context);

        /// <summary>
        /// Stores the size and position; Save writes them.
        /// </summary>
        void SetLocationAndSize(string key, Rect locationAndSize, object context);

        /// <summary>
        /// Writes the stored values.
        /// </summary>
        void Save();
    }
}
