using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Helper functions for managing variable names that are read and written by user.
    /// </summary>
    static class VariableNameHelper
    {
        /// <summary>
        /// Validates a variable name and then adds variable formatting back.
        /// This formatting includes the % character.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static String ValidateVariableFormat(String input)
        {
            var removedInvalidChars = ValidateVariableName(input);
            // Whitespace is not stripped, so an input of only spaces gives an empty result and
            // never "%%". Example: "a b;" becomes "%ab%".
            return !String.IsNullOrWhiteSpace(removedInvalidChars) ? $"%{removedInvalidChars}%" : "";
        }

        /// <summary>
        /// Validates a variable name by removing invalid characters.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static String ValidateVariableName(String input)
        {
            // Removes percent, space, double and single quotes, semicolon and comma. Null input
            // throws ArgumentNullException from Regex.Replace.
            return Regex.Replace(input, @"[% ""';,]", "");
        }

        /// <summary>
        /// Is the input string a valid variable name.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static Boolean IsValidVariableFormat(String input)
        {
            if (String.IsNullOrWhiteSpace(input))
                return false;

            var removedInvalidChars = ValidateVariableFormat(input);
            // Valid only when the input is already wrapped in percent signs and contains none of
            // the removed characters. For example, "%ab%" passes, while "ab" and "%a b%" fail.
            return !String.IsNullOrWhiteSpace(removedInvalidChars) && input == removedInvalidChars;
        }

        /// <summary>
        /// Removes the brackets from the variable name if they are there.
        /// </summary>
        /// <param name="variableName">The variable name.</param>
        /// <returns>The variable name without the brackets.</returns>
        public static String StripBrackets(String variableName)
        {
            if (!String.IsNullOrEmpty(variableName))
            {
                // Matches only a whole trimmed value wrapped in single percent signs with no
                // percent sign inside. Otherwise the original, untrimmed input is returned.
                var regEx = new Regex(@"^%([^%]+)%$");
                var match = regEx.Match(variableName.Trim());

                if (match.Success && match.Groups.Count > 1)
                {
                    return match.Groups[1].Value;
                }
            }
            return variableName;
        }
    }
}
