/*
 * Holds display settings for one record picker column: source field, caption, width, visibility,
 * alignment, scrolling mode, colours and font adjustments. All are plain settable properties whose
 * defaults come from the constructor, and the nested enums use LocalizedEnumConverter as their
 * type converter.
 */
using System.ComponentModel;
using System.Drawing;

namespace Seagull.Forms.Controls
{
    public class RecordPickerColumnInfo
    {
        [TypeConverter(typeof(LocalizedEnumConverter))]
        public enum AlignmentEnum
        {
            Left,
            Center,
            Right
        }

        [TypeConverter(typeof(LocalizedEnumConverter))]
        public enum VerticalAlignmentEnum
        {
            Top,
            Center,
            Bottom
        }

        [TypeConverter(typeof(LocalizedEnumConverter))]
        public enum HorizontalScrollingEnum
        {
            Default,
            FixedOnLeft,
            FixedOnRight
        }

        public RecordPickerColumnInfo()
        {
            // Width and font size delta both start at zero, and the column starts visible,
            // unwrapped, not bold and not italic.
            Width = 0;
            Visible = true;
            Bold = false;
            Italic = false;
            FontSizeDelta = 0;
            Wrap = false;

            // Both colours start as Color.Empty rather than any real colour.
            ForegroundColor = Color.Empty;
            BackgroundColor = Color.Empty;

            Alignment = AlignmentEnum.Left;
            VerticalAlignment = VerticalAlignmentEnum.Top;
            HorizontalScrolling = HorizontalScrollingEnum.Default;
        }

        #region Properties

        public string DisplayName { get; set; }

        public string FieldName { get; set; }

        public int Width { get; set; }

        public bool Visible { get; set; }

        public AlignmentEnum Alignment { get; set; }

        public VerticalAlignmentEnum VerticalAlignment { get; set; }

        public HorizontalScrollingEnum HorizontalScrolling { get; set; }

        public Color ForegroundColor { get; set; }

        public Color BackgroundColor { get; set; }

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public int FontSizeDelta { get; set; }

        public bool Wrap { get; set; }

        #endregion

        /// <summary>
        /// Falls back to object's ToString, the full type name, when DisplayName is null or empty.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(DisplayName))
            {
                return base.ToString();
            }

            return DisplayName;
        }
    }
}
