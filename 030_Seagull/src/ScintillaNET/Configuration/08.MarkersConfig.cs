/*
 * Plain data holder for one marker's settings, with get/set properties and no checks or logic. The
 * nullable fields stay null until assigned, so a reader can tell an unset value from an explicit
 * one. The two colors are plain Color structs and default to Color.Empty instead.
 */
using System.Drawing;
using ScintillaNET;

namespace ScintillaNET.Configuration
{
    public class MarkersConfig
    {
        private int? _alpha;
        private Color _backColor;
        private Color _foreColor;
        private bool? _inherit;
        private string _name;
        private int? _number;
        private MarkerSymbol? _symbol;

        public int? Alpha
        {
            get { return _alpha; }
            set { _alpha = value; }
        }

        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        public bool? Inherit
        {
            get { return _inherit; }
            set { _inherit = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int? Number
        {
            get { return _number; }
            set { _number = value; }
        }
      
        /// <summary>
        /// Nullable, so an unassigned symbol reads as null rather than as the enum's zero member.
        /// </summary>
        public MarkerSymbol? Symbol
        {
            get { return _symbol; }
            set { _symbol = value; }
        }
    }
}
