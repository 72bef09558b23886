using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Seagull.Forms.Controls;
using Weight;

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// Class definition for property grid object used to set the properties
    /// of a DigitalScaleDisplay
    /// </summary>
    internal class DigitalScalePropertyGridData : ScalePropertyGridData
    {
        #region Fields

        /// <summary>
        /// Holds the scale display control
        /// </summary>
        private DigitalScaleBaseControl _digitalScaleDisplay = null;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Internal constructor for DigitalScalePropertyGridData class
        /// </summary>
        /// <param name="scaleInput">Scale input control shown in the appearance dialog.</param>
        /// <param name="weightUnits">Weight Units of the app.</param>
        /// <param name="digitalScaleDisplay">DigitalScaleDisplay control being modified.</param>
        internal DigitalScalePropertyGridData(ScaleInput scaleInput, WeightUnits weightUnits, DigitalScaleBaseControl digitalScaleDisplay)
            : base(scaleInput, weightUnits)
        {
            // The properties below read and write this live control, so grid edits show in the
            // preview at once.
            _digitalScaleDisplay = digitalScaleDisplay;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Sets / Gets the number of digits of weight to display
        /// </summary>
        [ScaleDisplayName("ScalePropertyGridName_DigitCount")]
        [ScaleDisplayDescription("ScalePropertyGridPropertyDescription_DigitCount")]
        [ScaleDisplayCategory("ScalePropertyGridCategory_ScaleDisplayOptions")]
        [DefaultValue(5)]
        public int DigitCount
        {
            // DefaultValue only governs the grid's bold display and reset. It never sets the
            // control itself.
            get { return _digitalScaleDisplay.DigitCount; }
            set { _digitalScaleDisplay.DigitCount = value; }
        }

        /// <summary>
        /// Sets / Gets the number of decimal digits
        /// </summary>
        [ScaleDisplayName("ScalePropertyGridName_DecimalDigits")]
        [ScaleDisplayDescription("ScalePropertyGridPropertyDescription_DecimalDigits")]
        [ScaleDisplayCategory("ScalePropertyGridCategory_ScaleDisplayOptions")]
        [DefaultValue(2)]
        public int DecimalDigits
        {
            // The grid name DecimalDigits maps to the control's DecimalPlaces.
            get { return _digitalScaleDisplay.DecimalPlaces; }
            set { _digitalScaleDisplay.DecimalPlaces = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Saves the data in the property grid to the specified scale appearance settings
        /// </summary>
        /// <param name="appearanceSettings">Appearance settings</param>
        public override void SavePropertyGridData(ScaleAppearanceSettings appearanceSettings)
        {
            // The base saves the shared values first. The digital part is then read back from the
            // scale input, so it reflects what the preview currently shows.
            base.SavePropertyGridData(appearanceSettings);
            CircularScaleProperties circularScaleProperties;
            DigitalScaleProperties digitalScaleProperties;
            // Both out values are filled, but only the digital one is kept and the circular one is
            // dropped.
            _scaleInput.GetScaleTypeProperties(out circularScaleProperties, out digitalScaleProperties);
            appearanceSettings.DigitalScaleProperties = digitalScaleProperties;
        }

        #endregion Methods
    }
}
