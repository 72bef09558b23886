namespace Seagull.Forms.Controls
{
    using System;
    using System.ComponentModel;
    using System.Globalization;

    /// <summary>
    /// A gauge that shows the value as digits: DigitCount positions, DecimalPlaces of them after
    /// the decimal point.
    /// </summary>
    public abstract class DigitalScaleBaseControl : ScaleBaseControl
    {
        private int _digitCount = 5;

        private int _decimalPlaces = 2;

        /// <summary>
        /// Gets or sets the number of digit positions.
        /// </summary>
        public int DigitCount
        {
            get { return _digitCount; }
            set
            {
                _digitCount = Math.Max(1, value);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the number of digits after the decimal point.
        /// </summary>
        public int DecimalPlaces
        {
            get { return _decimalPlaces; }
            set
            {
                _decimalPlaces = Math.Max(0, value);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets the text shown: the value with DecimalPlaces decimals, right-aligned in DigitCount
        /// positions (a '.' takes no position). A value that does not fit shows '-' in every
        /// position. For example 12.5 with 5 digits and 2 decimals is " 12.50".
        /// </summary>
        [Browsable(false)]
        public string DisplayText
        {
            get
            {
                string text = this.Value.ToString("F" + _decimalPlaces, CultureInfo.InvariantCulture);
                int positions = text.Replace(".", string.Empty).Length;
                if (positions > _digitCount)
                {
                    return new string('-', _digitCount);
                }

                return new string(' ', _digitCount - positions) + text;
            }
        }

        public void GetDigitalScaleProperties(out DigitalScaleProperties digitalScaleProperties)
        {
            digitalScaleProperties = new DigitalScaleProperties { DigitCount = _digitCount, DecimalPlaces = _decimalPlaces };
        }

        public void UpdateDigitalScaleProperties(DigitalScaleProperties digitalScaleProperties)
        {
            this.DigitCount = digitalScaleProperties.DigitCount;
            this.DecimalPlaces = digitalScaleProperties.DecimalPlaces;
        }
    }
}
