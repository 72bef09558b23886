/*
 * Holds one snippet's settings: its code text, an optional delimiter character, an optional
 * surround-with flag and a shortcut string. Each is a plain get/set pair with no checks.
 */
namespace ScintillaNET.Configuration
{
    public class SnippetsConfig
    {
        #region Properties

        private string _code;
        public string Code
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;
            }
        }

        /// <summary>
        /// Nullable, so the delimiter can be left unset, while Code and Shortcut are plain strings.
        /// </summary>
        private char? _delimeter;
        public char? Delimeter
        {
            get
            {
                return _delimeter;
            }
            set
            {
                _delimeter = value;
            }
        }

        private bool? _isSurroundsWith;
        public bool? IsSurroundsWith
        {
            get { return _isSurroundsWith; }
            set { _isSurroundsWith = value; }
        }

        private string _shortcut;
        public string Shortcut
        {
            get { return _shortcut; }
            set { _shortcut = value; }
        }
        #endregion
    }
}
