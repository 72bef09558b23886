/*
 * Exposes a circular scale display's range, tick divisions and tick label size to a property grid,
 * with resource keys for each property's name, description and category. Each property reads and
 * writes the display control directly instead of keeping its own copy, so the grid and the control
 * always show the same value. Changing the minimum or maximum also calls the base's
 * UpdateSampleWeight. On save, the base settings are written first, and the circular properties
 * are then taken from the scale input rather than from the control.
 */
using System.ComponentModel;
using Seagull.Forms.Controls;
using Weight;

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// Class definition for property grid object used to set the properties
    /// of a circular scale display
    /// </summary>
    internal class CircularScalePropertyGridData : ScalePropertyGridData
    {
        #region Fields

        /// <summary>
        /// Holds the scale display control
        /// </summary>
        private CircularScaleBaseControl _circularScaleDisplay = null;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// circularScaleDisplay must not be null, because every property below dereferences it
        /// without a check.
        /// </summary>
        internal CircularScalePropertyGridData(ScaleInput scaleInput, WeightUnits weightUnits, CircularScaleBaseControl circularScaleDisplay)
            : base(scaleInput, weightUnits)
        {
            // The properties below read and write this live control, so grid edits show in the
            // preview at once.
            _circularScaleDisplay = circularScaleDisplay;
        }

        #endregion Constructors

        #region Properties

        [ScaleDisplayName("ScalePropertyGridName_MinValue")]
        [ScaleDisplayDescription("ScalePropertyGridPropertyDescription_MinValue")]
        [ScaleDisplayCategory("ScalePropertyGridCategory_ScaleDisplayOptions")]
        public float MinValue
        {
            get { return _circularScaleDisplay.MinValue; }
            set
            {
                _circularScaleDisplay.MinValue = value;
                // Only the two range bounds refresh the sample weight; the tick and text-size
                // setters below change the control alone.
                this.UpdateSampleWeight();
            }
        }

        [ScaleDisplayName("ScalePropertyGridName_MaxValue")]
        [ScaleDisplayDescription("ScalePropertyGridPropertyDescription_MaxValue")]
        [ScaleDisplayCategory("ScalePropertyGridCategory_ScaleDisplayOptions")]
        public float MaxValue
        {
            get { return _circularScaleDisplay.MaxValue; }
            set
            {
                // The maximum is passed on as given, with no comparison against MinValue.
                _circularScaleDisplay.MaxValue = value;
                this.UpdateSampleWeight();
            }
        }

        [ScaleDisplayName("ScalePropertyGridName_MajorTickDivisions")]
        [ScaleDisplayDescription("ScalePropertyGridPropertyDescription_MajorTickDivisions")]
        [ScaleDisplayCategory("ScalePropertyGridCategory_ScaleDisplayOptions")]
        public int MajorTickDivisions
        {
            get { return _circularScaleDisplay.MajorTickDivisions; }
            set { _circularScaleDisplay.MajorTickDivisions = value; }
        }

        [ScaleDisplayName("ScalePropertyGridName_MinorTickDivisions")]
        [ScaleDisplayDescription("ScalePropertyGridPropertyDescription_MinorTickDivisions")]
        [ScaleDisplayCategory("ScalePropertyGridCategory_ScaleDisplayOptions")]
        public int MinorTickDivisions
        {
            get { return _circularScaleDisplay.MinorTickDivisions; }
            set { _circularScaleDisplay.MinorTickDivisions = value; }
        }

        [ScaleDisplayName("ScalePropertyGridName_TickMarkTextPointSize")]
        [ScaleDisplayDescription("ScalePropertyGridPropertyDescription_TickMarkTextPointSize")]
        [ScaleDisplayCategory("ScalePropertyGridCategory_ScaleDisplayOptions")]
        public float TickMarkTextPointSize
        {
            get { return _circularScaleDisplay.TickMarkTextPointSize; }
            set { _circularScaleDisplay.TickMarkTextPointSize = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Saves the data in the property grid to the specified scale appearance settings
        /// </summary>
        /// <param name="appearanceSettings">Appearance settings</param>
        public override void SavePropertyGridData(ScaleAppearanceSettings appearanceSettings)
        {
            // The base call runs first, so the shared appearance settings are written before the
            // circular ones are added.
            base.SavePropertyGridData(appearanceSettings);
            CircularScaleProperties circularScaleProperties;
            DigitalScaleProperties digitalScaleProperties;
            // GetScaleTypeProperties fills both out parameters, but only the circular result is
            // stored here and the digital one is dropped.
            _scaleInput.GetScaleTypeProperties(out circularScaleProperties, out digitalScaleProperties);
            appearanceSettings.CircularScaleProperties = circularScaleProperties;
        }

        #endregion Methods
    }
}
