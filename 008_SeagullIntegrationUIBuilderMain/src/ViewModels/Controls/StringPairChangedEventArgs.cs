/*
 * Carries the old and new text of one edit to a key/value string pair. The constructor's flag says
 * whether the edit was to the key or to the value, and IsKey and IsValue always report opposite
 * answers.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    using System;

    public class StringPairChangedEventArgs : EventArgs
    {
        private bool _isKey;
        private bool _isValue;

        public StringPairChangedEventArgs(bool isKey, string oldString, string newString)
        {
            _isKey = isKey;
            // IsValue is stored as the negation of isKey, so the two flags can never both be true
            // or both be false.
            _isValue = !isKey;

            OldString = oldString;
            NewString = newString;
        }

        public bool IsKey
        {
            get
            {
                return _isKey;
            }
        }

        public bool IsValue
        {
            get
            {
                return _isValue;
            }
        }

        public string NewString
        {
            get;
            set; 
        }

        public string OldString
        {
            get;
            set; 
        }
    }
}
