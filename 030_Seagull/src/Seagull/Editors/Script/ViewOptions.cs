/*
 * Holds the script editor's view settings and moves them to and from storage through
 * RegistryUtility, one named value per setting, with a default given for each read. The
 * constructor calls ReadAllValues, so a new instance starts from the stored settings.
 * SaveAllValues writes back under the same names. The theme is stored as a lowercase word, and the
 * font is stored as a name, a whole point size and separate bold and italic flags.
 */
using System;
using System.Drawing;

using BarTender.Support;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// Represents the supported themes
    /// </summary>
    public enum Themes
    {
        Light,
        Dark,
        Monochrome,

        /// <summary>
        /// Read-only variants of Light and Dark, used by the editor and never stored.
        /// </summary>
        LightDisabled,
        DarkThemeDisabled,
    }

    /// <summary>
    /// ViewOptions holds user-defined script editor view settings.
    /// </summary>
    public class ViewOptions
    {
        internal const string _scriptEditorKey = "SOFTWARE\\Seagull Scientific\\BarTender\\ScriptEditor";

        #region Properties

        public bool ShowGuides
        {
            get;
            set;
        }

        public bool UseSpacesAsTabs
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing here limits the range, so whatever value is read or assigned is kept as is.
        /// </summary>
        public int TabSize
        {
            get;
            set;
        }

        public Themes Theme
        {
            get;
            set;
        }

        public bool ShowLineNumbers
        {
            get;
            set;
        }

        /// <summary>
        /// May be null if a caller assigns null; SaveAllValues then skips every font value and
        /// leaves the earlier stored ones untouched.
        /// </summary>
        public Font Font
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// ViewOptions constructor.
        /// </summary>
        public ViewOptions()
        {
            // Reads the stored settings, falling back to defaults for those not yet stored
            ReadAllValues();
        }

        /// <summary>
        /// Replaces every property, including a freshly built Font. The defaults are: line numbers
        /// and guides off, spaces instead of tabs, tab size 3, Courier New 10 pt regular, and the
        /// Light theme.
        /// </summary>
        public void ReadAllValues()
        {
            ShowLineNumbers = RegistryUtility.ReadValue("ShowLineNumbers", false);
            ShowGuides = RegistryUtility.ReadValue("ShowGuides", false);

            UseSpacesAsTabs = RegistryUtility.ReadValue("UseSpacesAsTabs", true);
            TabSize = RegistryUtility.ReadValue("TabSize", 3);

            string fontName = RegistryUtility.ReadValue("FontName", "Courier New");
            int fontSize = RegistryUtility.ReadValue("FontSize", 10);
            // Flags are ORed onto Regular, so stored Bold=true and Italic=true give Bold|Italic.
            var fontStyle = FontStyle.Regular;
            if (RegistryUtility.ReadValue("Bold", false))
            {
                fontStyle = fontStyle | FontStyle.Bold;
            }
            if (RegistryUtility.ReadValue("Italic", false))
            {
                fontStyle = fontStyle | FontStyle.Italic;
            }
            Font = new Font(fontName, fontSize, fontStyle);

            string themeString = RegistryUtility.ReadValue("Theme", "light");

            // Lowercasing makes the match case-insensitive, so "Dark" gives Dark. Any unrecognised
            // text falls through to default and becomes Light.
            switch (themeString.ToLower())
            {
                case "light":
                default:
                    {
                        Theme = Themes.Light;
                        break;
                    }
                case "dark":
                    {
                        Theme = Themes.Dark;
                        break;
                    }
                case "monochrome":
                    {
                        Theme = Themes.Monochrome;
                        break;
                    }
            }
        }

        /// <summary>
        /// Uses the same value names as ReadAllValues, so a save followed by a read restores the
        /// settings. The one change is font size, which is truncated to whole points: 10.5 pt is
        /// saved as 10.
        /// </summary>
        public void SaveAllValues()
        {
            RegistryUtility.SaveValue("ShowLineNumbers", ShowLineNumbers);
            RegistryUtility.SaveValue("ShowGuides", ShowGuides);
            RegistryUtility.SaveValue("UseSpacesAsTabs", UseSpacesAsTabs);
            RegistryUtility.SaveValue("TabSize", TabSize);

            if (Font != null)
            {
                RegistryUtility.SaveValue("FontName", Font.Name);
                RegistryUtility.SaveValue("FontSize", (int)Font.SizeInPoints);
                RegistryUtility.SaveValue("Bold", Font.Bold);
                RegistryUtility.SaveValue("Italic", Font.Italic);
            }

            // LightDisabled and DarkThemeDisabled reach default and are written as "light", so
            // they read back as Light.
            switch (Theme)
            {
                case Themes.Dark:
                    RegistryUtility.SaveValue("Theme", "dark");
                    break;
                case Themes.Monochrome:
                    RegistryUtility.SaveValue("Theme", "monochrome");
                    break;
                case Themes.Light:
                default:
                    RegistryUtility.SaveValue("Theme", "light");
                    break;
            }
        }
        #endregion
    }
}
