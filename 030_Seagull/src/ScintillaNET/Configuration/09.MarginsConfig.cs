/*
 * A list of MarginConfig entries that also carries settings shared by the margins: fold margin
 * colors, an inherit flag and left and right values. The list behavior comes from List<T>. The
 * added properties are plain getters and setters with no checks, and the nullable ones read null
 * until assigned.
 */
using System.Collections.Generic;
using System.Drawing;
using ScintillaNET;

namespace ScintillaNET.Configuration
{
    public class MarginConfigList : List<MarginConfig>
    {
        private Color _foldMarginColor;
        private Color _foldMarginHighlightColor;
        private bool? _inherit;
        private int? _left;
        private int? _right;

        public Color FoldMarginColor
        {
            get { return _foldMarginColor; }
            set { _foldMarginColor = value; }
        }

        public Color FoldMarginHighlightColor
        {
            get { return _foldMarginHighlightColor; }
            set { _foldMarginHighlightColor = value; }
        }

        public bool? Inherit
        {
            get { return _inherit; }
            set { _inherit = value; }
        }

        public int? Left
        {
            get { return _left; }
            set { _left = value; }
        }

        public int? Right
        {
            get { return _right; }
            set { _right = value; }
        }
    }
}
