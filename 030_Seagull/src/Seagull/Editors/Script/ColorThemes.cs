/*
 * Maps each editor theme to foreground and background colours for the editor control, the default
 * text and every VBScript lexer style. GetTheme names seven colours per theme and Make spreads
 * them over all twelve ThemeIndexNames values, with one background shared by every entry.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// What a theme colour applies to. BaseControl is the editor control and BaseDefault the
    /// default text style; every other value is a VBScript lexer style number.
    /// </summary>
    public enum ThemeIndexNames
    {
        /// <summary>
        /// Negative so the two base entries never collide with lexer style numbers, which start at
        /// zero.
        /// </summary>
        BaseControl = -2,
        BaseDefault = -1,
        Default = 0,
        Comment = 1,
        Number = 2,
        Keyword = 3,
        String = 4,
        Preprocessor = 5,
        Operator = 6,
        Identifier = 7,
        Date = 8,
        StringEol = 9
    }

    /// <summary>
    /// The editor colours of each theme.
    /// </summary>
    public class ColorThemes
    {
        /// <summary>
        /// Set only in its constructor, so a colour pair never changes after a theme is built.
        /// </summary>
        public class ThemeColor
        {
            public ThemeColor(Color foreColor, Color backColor)
            {
                ForeColor = foreColor;
                BackColor = backColor;
            }

            public Color ForeColor { get; private set; }

            public Color BackColor { get; private set; }
        }

        /// <summary>
        /// The colours of a theme by what they apply to; null for a value that is no theme.
        /// </summary>
        public Dictionary<ThemeIndexNames, ThemeColor> GetTheme(Themes theme)
        {
            // Each case passes text, background, comment, number, keyword, literal and
            // preprocessor colours in that order; swapping two arguments paints the wrong styles
            // without any error.
            switch (theme)
            {
                case Themes.Light:
                    return Make(Color.Black, Color.White, Color.Green, Color.Teal, Color.Blue, Color.Maroon, Color.Purple);
                case Themes.LightDisabled:
                    return Make(Color.DimGray, Color.FromArgb(240, 240, 240), Color.DarkSeaGreen, Color.CadetBlue, Color.SteelBlue, Color.RosyBrown, Color.Plum);
                case Themes.Dark:
                    return Make(Color.Gainsboro, Color.FromArgb(30, 30, 30), Color.YellowGreen, Color.Khaki, Color.DeepSkyBlue, Color.Orange, Color.Violet);
                case Themes.DarkThemeDisabled:
                    return Make(Color.Gray, Color.FromArgb(50, 50, 50), Color.OliveDrab, Color.DarkKhaki, Color.SteelBlue, Color.Peru, Color.Orchid);
                case Themes.Monochrome:
                    // Every syntax colour is black on white, so styles are not told apart by
                    // colour at all.
                    return Make(Color.Black, Color.White, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black);
                // Callers must test for null before indexing the result.
                default:
                    return null;
            }
        }

        private static Dictionary<ThemeIndexNames, ThemeColor> Make(Color text, Color back, Color comment, Color number, Color keyword, Color literal, Color preprocessor)
        {
            // A fresh dictionary on every call, so a caller may change it without touching other
            // themes.
            Dictionary<ThemeIndexNames, ThemeColor> colors = new Dictionary<ThemeIndexNames, ThemeColor>();
            colors[ThemeIndexNames.BaseControl] = new ThemeColor(text, back);
            colors[ThemeIndexNames.BaseDefault] = new ThemeColor(text, back);
            colors[ThemeIndexNames.Default] = new ThemeColor(text, back);
            colors[ThemeIndexNames.Comment] = new ThemeColor(comment, back);
            colors[ThemeIndexNames.Number] = new ThemeColor(number, back);
            colors[ThemeIndexNames.Keyword] = new ThemeColor(keyword, back);
            colors[ThemeIndexNames.String] = new ThemeColor(literal, back);
            colors[ThemeIndexNames.Preprocessor] = new ThemeColor(preprocessor, back);
            // Operators and identifiers take the plain text colour, dates the number colour and
            // unterminated strings the literal colour, so seven inputs cover all twelve keys.
            colors[ThemeIndexNames.Operator] = new ThemeColor(text, back);
            colors[ThemeIndexNames.Identifier] = new ThemeColor(text, back);
            colors[ThemeIndexNames.Date] = new ThemeColor(number, back);
            colors[ThemeIndexNames.StringEol] = new ThemeColor(literal, back);
            return colors;
        }
    }
}
