/*
 * Every property passes straight through to the `_scaleInput` preview control and keeps no value
 * of its own. The grid therefore always shows, and later saves, exactly what the preview currently
 * displays. The units-visibility and decimals setters also call `UpdateSampleWeight`, which
 * rebuilds the sample net, gross and tare texts through `FormatWeight`. `SavePropertyGridData`
 * reads the same properties back into a `ScaleAppearanceSettings`. It is virtual, so a derived
 * grid object can save settings of its own as well.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Seagull.Forms.Controls;
using Weight;

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// Base of the property grid objects of the scale appearance dialog: the settings every gauge
    /// has (weights shown, units, decimals, border and buttons). Each property reads and writes the
    /// preview control, so an edit shows at once; SavePropertyGridData copies them into the
    /// settings.
    /// </summary>
    internal class ScalePropertyGridData
    {
        #region Fields

        /// <summary>
        /// Holds the preview control.
        /// </summary>
        protected ScaleInput _scaleInput;

        /// <summary>
        /// Holds the units the sample weight is shown in.
        /// </summary>
        protected WeightUnits _weightUnits;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Both fields are set only here, and every later member reads them. The units do not
        /// change for the life of the object, while all other values live in the control.
        /// </summary>
        internal ScalePropertyGridData(ScaleInput scaleInput, WeightUnits weightUnits)
        {
            _scaleInput = scaleInput;
            _weightUnits = weightUnits;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The three Scale attributes take resource keys for the grid's name, description and
        /// category. `DefaultValue` lets the grid tell a changed value from the default and reset
        /// it.
        /// </summary>
        [ScaleDisplayName("ScalePropertyGridName_ShowCapturedWeight")]
        [ScaleDisplayDescription("ScalePropertyGridPropertyDescription_ShowCapturedWeight")]
        [ScaleDisplayCategory("ScalePropertyGridCategory_WeightDisplayOptions")]
        [DefaultValue(true)]
        public bool ShowCapturedWeight
        {
            get { return _scaleInput.CapturedWeightVisible; }
            set { _scaleInput.CapturedWeightVisible = value; }
        }

        [ScaleDisplayName("ScalePropertyGridName_ShowNetWeight")]
        [ScaleDisplayDescription("ScalePropertyGridPropertyDescription_ShowNetWeight")]
        [ScaleDisplayCategory("ScalePropertyGridCategory_WeightDisplayOptions")]
        [DefaultValue(false)]
        public bool ShowNetWeight
        {
            get { return _scaleInput.NetWeightVisible; }
            set { _scaleInput.NetWeightVisible = value; }
        }

        [ScaleDisplayName("ScalePropertyGridName_ShowGrossWeight")]
        [ScaleDisplayDescription("ScalePropertyGridPropertyDescription_ShowGrossWeight")]
        [ScaleDisplayCategory("ScalePropertyGridCategory_WeightDisplayOptions")]
        [DefaultValue(false)]
        public bool ShowGrossWeight
        {
            get { return _scaleInput.GrossWeightVisible; }
            set { _scaleInput.GrossWeightVisible = value; }
        }

        [ScaleDisplayName("ScalePropertyGridName_ShowTareWeight")]
        [ScaleDisplayDescription("ScalePropertyGridPropertyDescription_ShowTareWeight")]
        [ScaleDisplayCategory("ScalePropertyGridCategory_WeightDisplayOptions")]
        [DefaultValue(false)]
        public bool ShowTareWeight
        {
            get { return _scaleInput.TareWeightVisible; }
            set { _scaleInput.TareWeightVisible = value; }
        }

        [ScaleDisplayName("ScalePropertyGridName_ShowWeightUnits")]
        [ScaleDisplayDescription("ScalePropertyGridPropertyDescription_ShowWeightUnits")]
        [ScaleDisplayCategory("ScalePropertyGridCategory_WeightDisplayOptions")]
        [DefaultValue(true)]
        public bool ShowWeightUnits
        {
            get { return _scaleInput.WeightUnitsVisible; }
            set
            {
                // Showing or hiding the units changes the formatted text, so the sample is shown
                // again; otherwise the preview would keep its old text with or without the symbol.
                _scaleInput.WeightUnitsVisible = value;
                this.UpdateSampleWeight();
            }
        }

        /// <summary>
        /// Decimals of the weights shown as text; values outside 0 to 9 are refused.
        /// </summary>
        [ScaleDisplayName("ScalePropertyGridName_TextWeightDecimalPlaces")]
        [ScaleDisplayDescription("ScalePropertyGridPropertyDescription_TextWeightDecimalPlaces")]
        [ScaleDisplayCategory("ScalePropertyGridCategory_WeightDisplayOptions")]
        [DefaultValue(ScaleInput.DefaultDecimalPlaces)]
        public int TextWeightDecimalPlaces
        {
            get { return _scaleInput.DigitsAfterDecimalPoint; }
            set
            {
                // The range is checked before the control is touched, so a refused value leaves
                // the preview and the grid on the old number.
                if (value < ScaleInput.MinimumDecimalPlaces || value > ScaleInput.MaximumDecimalPlaces)
                {
                    throw new ArgumentOutOfRangeException("value", value, null);
                }

                _scaleInput.DigitsAfterDecimalPoint = value;
                // `FormatWeight` builds its "F" format from this count, so the sample is formatted
                // again with the new number of decimals.
                this.UpdateSampleWeight();
            }
        }

        [ScaleDisplayName("ScalePropertyGridName_BorderStyle")]
        [ScaleDisplayDescription("ScalePropertyGridPropertyDescription_BorderStyle")]
        [ScaleDisplayCategory("ScalePropertyGridCategory_ScaleDisplayOptions")]
        [DefaultValue(BorderStyle.None)]
        public BorderStyle BorderStyle
        {
            get { return _scaleInput.BorderStyle; }
            set { _scaleInput.BorderStyle = value; }
        }

        [ScaleDisplayName("ScalePropertyGridName_ShowCaptureButton")]
        [ScaleDisplayDescription("ScalePropertyGridPropertyDescription_ShowCaptureButton")]
        [ScaleDisplayCategory("ScalePropertyGridCategory_ButtonOptions")]
        [DefaultValue(true)]
        public bool ShowCaptureButton
        {
            get { return _scaleInput.CaptureButtonVisible; }
            // Each button setter passes its value in its own position of `UpdateView` and null in
            // the other two.
            set { _scaleInput.UpdateView(value, null, null); }
        }

        [ScaleDisplayName("ScalePropertyGridName_ShowTareButton")]
        [ScaleDisplayDescription("ScalePropertyGridPropertyDescription_ShowTareButton")]
        [ScaleDisplayCategory("ScalePropertyGridCategory_ButtonOptions")]
        [DefaultValue(true)]
        public bool ShowTareButton
        {
            get { return _scaleInput.TareButtonVisible; }
            set { _scaleInput.UpdateView(null, value, null); }
        }

        [ScaleDisplayName("ScalePropertyGridName_ShowClearTareWeightButton")]
        [ScaleDisplayDescription("ScalePropertyGridPropertyDescription_ShowClearTareWeightButton")]
        [ScaleDisplayCategory("ScalePropertyGridCategory_ButtonOptions")]
        [DefaultValue(true)]
        public bool ShowClearTareWeightButton
        {
            get { return _scaleInput.ClearTareWeightButtonVisible; }
            set { _scaleInput.UpdateView(null, null, value); }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Saves the data in the property grid to the specified scale appearance settings
        /// </summary>
        /// <param name="appearanceSettings">Appearance settings</param>
        public virtual void SavePropertyGridData(ScaleAppearanceSettings appearanceSettings)
        {
            // The values are read through the properties, so they are what the preview shows at
            // this moment, including any edits made in the grid.
            appearanceSettings.ShowCapturedWeight = this.ShowCapturedWeight;
            appearanceSettings.ShowNetWeight = this.ShowNetWeight;
            appearanceSettings.ShowGrossWeight = this.ShowGrossWeight;
            appearanceSettings.ShowTareWeight = this.ShowTareWeight;
            appearanceSettings.ShowWeightUnits = this.ShowWeightUnits;
            appearanceSettings.TextWeightDecimalPlaces = this.TextWeightDecimalPlaces;
            appearanceSettings.BorderStyle = this.BorderStyle;
            // Always auto-capturing keeps the capture button on; the dialog hides that property.
            appearanceSettings.ShowCaptureButton = appearanceSettings.AlwaysAutoCaptureStableWeight || this.ShowCaptureButton;
            appearanceSettings.ShowTareButton = this.ShowTareButton;
            appearanceSettings.ShowClearTareWeightButton = this.ShowClearTareWeightButton;
        }

        /// <summary>
        /// Shows a sample weight in the preview: 60% of a dial's range, or 12.345 on a digital
        /// gauge, with a tare of a tenth of it, in the dialog's units and decimals.
        /// </summary>
        public void UpdateSampleWeight()
        {
            // `as` yields null for any gauge that is not a dial, and that case gets the fixed
            // 12.345.
            CircularScaleBaseControl dial = _scaleInput.ActiveGaugeControl as CircularScaleBaseControl;
            // Example: a dial from 0 to 50 gives 0 + 50 × 0.6 = 30 as the net weight, so the tare
            // is Math.Round(3.0, 2) = 3 and the gross is 33.
            double net = dial != null ? dial.MinValue + (dial.MaxValue - dial.MinValue) * 0.6 : 12.345;
            // For the digital 12.345, the tare is Math.Round(1.2345, 2) = 1.23.
            double tare = Math.Round(net / 10, 2);
            string netText = this.FormatWeight(net);
            // The second text is net plus tare, the gross; the net text is reused as the captured
            // weight so both show the same string.
            _scaleInput.SetScaleValue(net, netText, this.FormatWeight(net + tare), this.FormatWeight(tare));
            _scaleInput.SetCapturedWeight(netText);
        }

        private string FormatWeight(double value)
        {
            // This uses the current culture, so the decimal separator follows the user. With two
            // digits, 30 becomes "30.00".
            string text = value.ToString("F" + _scaleInput.DigitsAfterDecimalPoint, CultureInfo.CurrentCulture);
            string symbol = Seagull.Scales.Weight.GetSymbol(_weightUnits);
            // The symbol follows after one space, and only when units are visible and the symbol
            // is not empty; otherwise the bare number is returned.
            return _scaleInput.WeightUnitsVisible && symbol.Length > 0 ? text + " " + symbol : text;
        }

        #endregion Methods
    }
}
