/*
 * Holds indicator settings as get/set properties over private fields, with no checks or
 * conversions; each setter stores its value as given.
 */
using System.Drawing;

namespace ScintillaNET.Configuration
{
    public class IndicatorConfig
    {
        #region Fields

        Color _color;
        /// <summary>
        /// These three fields are nullable, so each can also be left as null beside a true/false
        /// value or a style.
        /// </summary>
        bool? _inherit;
        bool? _isDrawnUnder;
        /// <summary>
        /// Number is not nullable, so it reads 0 until it is set.
        /// </summary>
        int _number;
        IndicatorStyle? _style;

        #endregion Fields

        #region Properties

        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public bool? Inherit
        {
            get { return _inherit; }
            set { _inherit = value; }
        }

        public bool? IsDrawnUnder
        {
            get { return _isDrawnUnder; }
            set { _isDrawnUnder = value; }
        }

        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public IndicatorStyle? Style
        {
            get { return _style; }
            set { _style = value; }
        }

        #endregion Properties
    }
}
