using System.Collections.Generic;

namespace Seagull.BtSystem.Wizard.LogDb
{
    class ValidationEngine
    {
        List<ITextValidator> _validators = new List<ITextValidator>();
        string _errorMsg = string.Empty;

        public string ErrorMessage
        {
            get
            {
                return _errorMsg;
            }
        }

        /// <summary>
        /// Add validator to the list of validators
        /// </summary>
        /// <param name="validator">An instance of ITextValidator</param>
        public void AddValidator(ITextValidator validator)
        {
            _validators.Add(validator);
        }

        /// <summary>
        /// Check the text against validators
        /// </summary>
        /// <param name="text">The text to be validated</param>
        /// <returns>True, if validated; false otherwise</returns>
        public bool Execute(string text)
        {
            // The message is reset on every call, so it describes only the latest run. With no
            // validators, any text passes.
            _errorMsg = string.Empty;
            bool rv = true;

            // Validators run in the order they were added. The run stops at the first failure, and
            // that validator's message is kept.
            foreach (ITextValidator validator in _validators)
            {
                if (!validator.Validate(text))
                {
                    _errorMsg = validator.ErrorMessage;
                    rv = false;
                    break;
                }
            }

            return rv;
        }
    }
}
