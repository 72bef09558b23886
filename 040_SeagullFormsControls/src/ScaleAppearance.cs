namespace Seagull.Forms.Controls
{
    using DevExpress.XtraGauges.Core.Model;
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// The gauge styles a scale can be shown in.
    /// </summary>
    public enum ScaleStyleEnum
    {
        CircularQuarterLeft,
        CircularQuarterRight,
        CircularHalf,
        CircularThreeFourths,
        CircularFull,
        CircularWide,
        Digital5x14Matrix,
        Digital8x14Matrix,
        DigitalSevenSegment,
        DigitalFourteenSegment
    }

    /// <summary>
    /// The colour themes a gauge can be drawn in.
    /// </summary>
    public enum ScaleColorThemeEnum
    {
        DarkNight,
        DeepFire,
        IceColdZone,
        GothicMat,
        ShiningDark,
        AfricaSunset,
        Mechanical,
        SilverBlur,
        PureDark,
        CleanWhite
    }

    /// <summary>
    /// How the digital gauge draws its characters.
    /// </summary>
    public enum DigitalGaugeDisplayMode
    {
        Matrix5x8,
        Matrix8x14,
        SevenSegment,
        FourteenSegment
    }

    /// <summary>
    /// A gauge style with its display name; the name is what a list box shows.
    /// </summary>
    public class ScaleStyle
    {
        public ScaleStyle(string name, ScaleStyleEnum type)
        {
            this.Name = name;
            this.Type = type;
        }

        public string Name { get; private set; }

        public ScaleStyleEnum Type { get; private set; }

        public override string ToString()
        {
            return this.Name;
        }
    }

    /// <summary>
    /// A colour theme with its display name; the name is what a list box shows.
    /// </summary>
    public class ScaleColorTheme
    {
        public ScaleColorTheme(string name, ScaleColorThemeEnum theme)
        {
            this.Name = name;
            this.Theme = theme;
        }

        public string Name { get; private set; }

        public ScaleColorThemeEnum Theme { get; private set; }

        public override string ToString()
        {
            return this.Name;
        }
    }

    /// <summary>
    /// Marks a gauge class with the style and theme it draws. ScaleInput.SelectScaleAppearance
    /// finds circular gauges by this attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ScaleTypeAttribute : Attribute
    {
        public ScaleTypeAttribute(ScaleStyleEnum scaleStyle, ScaleColorThemeEnum scaleColorTheme)
        {
            this.ScaleStyle = scaleStyle;
            this.ScaleColorTheme = scaleColorTheme;
        }

        public ScaleStyleEnum ScaleStyle { get; private set; }

        public ScaleColorThemeEnum ScaleColorTheme { get; private set; }
    }

    /// <summary>
    /// The colours of one theme of the digital gauge. Colours are given as "Color:name" or
    /// "Color:#RRGGBB" / "Color:#AARRGGBB".
    /// </summary>
    public class DigitalColorThemeData
    {
        /// <param name="themeEnum">Theme these colours belong to.</param>
        /// <param name="backgroundShape">Background panel of the gauge.</param>
        /// <param name="inactiveColor">Colour of the segments that are off.</param>
        /// <param name="activeColor">Colour of the segments that are on.</param>
        /// <param name="activeBorderColor">Outline of the segments that are on, or null for none.</param>
        /// <param name="activeBorderWidth">Width of that outline.</param>
        public DigitalColorThemeData(ScaleColorThemeEnum themeEnum, DigitalBackgroundShapeSetType backgroundShape,
            string inactiveColor, string activeColor, string activeBorderColor, float activeBorderWidth)
        {
            this.ThemeEnum = themeEnum;
            this.BackgroundShape = backgroundShape;
            this.InactiveColor = ParseColor(inactiveColor);
            this.ActiveColor = ParseColor(activeColor);
            this.ActiveBorderColor = ParseColor(activeBorderColor);
            this.ActiveBorderWidth = activeBorderWidth;
        }

        public ScaleColorThemeEnum ThemeEnum { get; private set; }

        public DigitalBackgroundShapeSetType BackgroundShape { get; private set; }

        public Color InactiveColor { get; private set; }

        public Color ActiveColor { get; private set; }

        public Color ActiveBorderColor { get; private set; }

        public float ActiveBorderWidth { get; private set; }

        /// <summary>
        /// Reads "Color:..." text; null gives Color.Empty.
        /// </summary>
        private static Color ParseColor(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Color.Empty;
            }

            string value = text.StartsWith("Color:", StringComparison.Ordinal) ? text.Substring(6) : text;
            if (value.StartsWith("#", StringComparison.Ordinal))
            {
                int argb = int.Parse(value.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                return value.Length == 7 ? Color.FromArgb(255, Color.FromArgb(argb)) : Color.FromArgb(argb);
            }

            return Color.FromName(value);
        }
    }

    /// <summary>
    /// Settings of a circular gauge that a user can change.
    /// </summary>
    [Serializable]
    public class CircularScaleProperties : ICloneable
    {
        public float MinValue { get; set; }

        public float MaxValue { get; set; }

        public int MajorTickDivisions { get; set; }

        public int MinorTickDivisions { get; set; }

        public float TickMarkTextPointSize { get; set; }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    /// <summary>
    /// Settings of a digital gauge that a user can change.
    /// </summary>
    [Serializable]
    public class DigitalScaleProperties : ICloneable
    {
        public int DigitCount { get; set; }

        public int DecimalPlaces { get; set; }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    /// <summary>
    /// Everything that decides how a ScaleInput looks: gauge style and theme, the weights and
    /// buttons shown, and the properties of the gauge family. The defaults match the designer's
    /// default gauge.
    /// </summary>
    [Serializable]
    public class ScaleAppearanceSettings : ICloneable
    {
        public ScaleAppearanceSettings()
        {
            this.ScaleType = ScaleStyleEnum.CircularThreeFourths;
            this.ScaleColorTheme = ScaleColorThemeEnum.DeepFire;
            this.BorderStyle = BorderStyle.None;
            this.ShowCapturedWeight = true;
            this.ShowWeightUnits = true;
            this.ShowCaptureButton = true;
            this.ShowTareButton = true;
            this.ShowClearTareWeightButton = true;
            this.TextWeightDecimalPlaces = ScaleInput.DefaultDecimalPlaces;
        }

        public ScaleStyleEnum ScaleType { get; set; }

        public ScaleColorThemeEnum ScaleColorTheme { get; set; }

        public BorderStyle BorderStyle { get; set; }

        public bool ShowCapturedWeight { get; set; }

        public bool ShowNetWeight { get; set; }

        public bool ShowGrossWeight { get; set; }

        public bool ShowTareWeight { get; set; }

        public bool ShowWeightUnits { get; set; }

        public int TextWeightDecimalPlaces { get; set; }

        public bool ShowCaptureButton { get; set; }

        public bool ShowTareButton { get; set; }

        public bool ShowClearTareWeightButton { get; set; }

        /// <summary>
        /// When set, stable weights are captured without the user pressing Capture.
        /// </summary>
        public bool AlwaysAutoCaptureStableWeight { get; set; }

        /// <summary>
        /// Properties for a circular gauge, or null to keep the gauge's own.
        /// </summary>
        public CircularScaleProperties CircularScaleProperties { get; set; }

        /// <summary>
        /// Properties for a digital gauge, or null to keep the gauge's own.
        /// </summary>
        public DigitalScaleProperties DigitalScaleProperties { get; set; }

        public object Clone()
        {
            ScaleAppearanceSettings clone = (ScaleAppearanceSettings)this.MemberwiseClone();
            clone.CircularScaleProperties = (CircularScaleProperties)this.CircularScaleProperties?.Clone();
            clone.DigitalScaleProperties = (DigitalScaleProperties)this.DigitalScaleProperties?.Clone();
            return clone;
        }
    }
}
