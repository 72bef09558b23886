using System;
using System.Windows.Forms;

namespace Seagull.Librarian
{
    /// <summary>
    /// Messages of the vault client to the user.
    /// </summary>
    internal static class Support
    {
        /// <summary>
        /// Tells the user of a failure: its message, as an error.
        /// </summary>
        public static void HandleException(Exception exception)
        {
            ShowMessage(exception.Message, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Shows the message in a message box with an OK button, titled with the program's name.
        /// </summary>
        public static void ShowMessage(string message, MessageBoxIcon icon)
        {
            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, icon);
        }
    }
}
