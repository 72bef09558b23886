/*
 * Carries one keyword setting: a list number, its text value and an optional inherit flag. The
 * constructor sets all three, and plain properties can change them afterwards.
 */
using System.Collections.Generic;

namespace ScintillaNET.Configuration
{
    public class KeyWordConfig
    {
        #region Constructor
        /// <summary>
        /// Stores the arguments as given with no checks, so value and inherit may both be null.
        /// </summary>
        public KeyWordConfig(int list, string value, bool? inherit)
        {
            _list = list;
            _value = value;
            _inherit = inherit;
        }

        #endregion

        #region Properties

        private bool? _inherit;
        public bool? Inherit
        {
            get { return _inherit; }
            set { _inherit = value; }
        }

        private int _list;
        public int List
        {
            get { return _list; }
            set { _list = value; }
        }

        private string _value;
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
        #endregion
    }
}
