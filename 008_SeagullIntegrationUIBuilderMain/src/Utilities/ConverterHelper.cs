using System.Windows;
using System.Windows.Controls;


namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Provide a series of helper methods for converter.
    /// </summary>
    public static class ConverterHelper
    {
        /// <summary>
        /// Is a <see cref="MS.Internal.NamedObject"/>.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to test.</param>
        /// <returns>Whether <paramref name="obj"/> is a <see cref="MS.Internal.NamedObject"/> or not.</returns>
        public static bool IsNamedObject(object obj)
        {
            // The type is compared by full name because it is internal to WPF; obj must not be
            // null, or GetType throws.
            return obj.GetType().FullName == "MS.Internal.NamedObject";
        }
    }
}
