using System.Text.RegularExpressions;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Utility class to help validate variable names entered by user.
    /// </summary>
    internal static class VariableNameHelper
    {
        /// <summary>
        /// Validates user entered input by stripping out invalid characters.
        /// </summary>
        /// <param name="input">Raw user name to be validated.</param>
        /// <returns>Validated name with the variable tag.</returns>
        public static string ValidateVariableFormat(this string input)
        {
            // Strips %, space, quotes, semicolons and commas, so "my var;" becomes "myvar", which
            // is returned as "%myvar%".
            string result = ValidateVariableName(input);

            if (!string.IsNullOrWhiteSpace(result))
            {
                // Assure that the name is enclosed with  % characters.
                result = string.Format("%{0}%", result);
            }
            else
            {
                // If nothing usable is left, the result is empty rather than "%%". For example,
                // input "%;%" gives "".
                result = "";
            }

            return result;
        }

        /// <summary>
        /// Validates user entered input by stripping out invalid characters.
        /// </summary>
        /// <param name="input">Raw user name to be validated.</param>
        /// <returns>Validated name without the variable tag.</returns>
        public static string ValidateVariableName(this string input)
        {
            // Check the entered input for invalid characters and omit them.
            return Regex.Replace(input, @"[% ""';,]", "");
        }

        /// <summary>
        /// Check if the input is a valid variable name.
        /// </summary>
        /// <param name="input">
        /// Input string.</param>
        /// <returns>True if a valid variable format, false otherwise.</returns>
        public static bool IsValidVariableFormat(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return false;
            }

            string result = ValidateVariableFormat(input);
            // This is true only when tagging and stripping leave the input unchanged. "%name%"
            // passes, but "name" and "%my name%" fail.
            return !string.IsNullOrWhiteSpace(result) && input == result;
        }

        /// <summary>
        /// Removes the variable tags.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        /// <returns>Variable name without the tags.</returns>
        public static string RemoveTags(this string variableName)
        {
            if (!string.IsNullOrEmpty(variableName))
            {
                // The name must have exactly one leading and one trailing % with at least one
                // other character between them. "%%" and "%a%b%" do not match.
                Regex regex = new Regex(@"^%([^%]+)%$");

                Match match = regex.Match(variableName.Trim());

                // Check to see if it matches to extract output.
                if (match.Success && match.Groups.Count > 1)
                {
                    return match.Groups[1].Value;
                }
            }

            // Null, empty and untagged input comes back exactly as given, without trimming.
            return variableName;
        }

        /// <summary>
        /// Adds tags to the variable name if it's missing.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        /// <returns>Varaible name with the beginning and ending tags.</returns>
        public static string AddTags(string variableName)
        {
            if (!string.IsNullOrEmpty(variableName))
            {
                Regex regex = new Regex(@"^%([^%]+)%$");

                Match match = regex.Match(variableName.Trim());

                if (match.Success && match.Groups.Count > 1)
                {
                    // An already tagged name is returned untrimmed, so " %a% " keeps its spaces.
                    return variableName;
                }
            }

            // Null or empty input becomes "%%".
            return string.Format("%{0}%", variableName);
        }
    }
}
