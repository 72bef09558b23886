using System.Globalization;
using System.Windows.Controls;
using Seagull.BtSystem.Support;
using PrintStation.Library.Helpers;
using PrintStation.Properties;
using Seagull.Repository;

namespace PrintStation.ValidationRules
{
    /// <summary>
    /// Validates the existence of a given folder name
    /// </summary>
    public class FolderExistsRule : ValidationRule
    {
        #region Public methods
        /// <summary>
        /// Gets or sets a value indicating whether the folder should exist.
        /// </summary>
        /// <value><c>true</c> if should exist; otherwise, <c>false</c>.</value>
        public bool ShouldExist
        {
            get;
            set;
        }
        #endregion

        #region Overridden methods
        /// <summary>
        /// When overridden in a derived class, performs validation checks on a value.
        /// </summary>
        /// <param name="value">The value from the binding target to check.</param>
        /// <param name="cultureInfo">The culture to use in this rule.</param>
        /// <returns>
        /// A <see cref="T:System.Windows.Controls.ValidationResult"/> object.
        /// </returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A value that is not a string is treated as empty and fails.
            string folderName = value as string;

            if (string.IsNullOrEmpty(folderName))
            {
                return new ValidationResult(false, Resources.Message_MustSpecifyFolder);
            }

            bool folderExists = false;

            // Library paths are rejected outright without the Librarian edition, before any
            // existence check.
            if (Path.HasLibPrefix(folderName))
            {   // If the folder name has the library prefix and the edition is NOT a librarian one...
                if(!BtEditionHelper.IsBtEdition(BtEdition.Librarian, true))
                {   // Return the invalid folder result
                    return new ValidationResult(false, Resources.Control_LibrarianEditionRequirement);
                }
            }

            // Any failure in the lookup counts as the folder not existing.
            try
            {
                folderExists = RepositoryFolder.FromPath(folderName).Exists();
            }
            catch
            {
                // Do nothing
            }

            // Fails when the folder's existence is the opposite of ShouldExist.
            if (folderExists == !this.ShouldExist)
            {
                // Names over 20 characters are cut to 19 plus "...". For example, a 25-character
                // name shows as 22 characters.
                if (folderName.Length > 20)
                {
                    folderName = folderName.Substring(0, 19) + "...";
                }

                return new ValidationResult(false, string.Format(Resources.Message_InvalidFolder, folderName));
            }
            else
            {
                return new ValidationResult(true, null);
            }
        }
        #endregion    
    }   // End of FolderExistsRule
}
