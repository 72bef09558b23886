using System;
using System.Collections.Generic;
using Seagull.Framework.Extensions;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Reads the parameters of a command line such as <c>/F="a b.btw" /P /C=3</c>.
    /// </summary>
    public static class CommandLineParameters
    {
        /// <summary>
        /// The parameters in their order, as name and value: <c>/C=3</c> gives ("C", "3") and
        /// <c>/P</c> gives ("P", ""). Parts of the line are split at white space outside double
        /// quotes; parts not starting with <paramref name="optionPrefix"/> ("/" when null) are no
        /// parameters and are left out. Quotes around a value stay unless <paramref name="keepQuotes"/>
        /// is false.
        /// </summary>
        public static List<KeyValuePair<string, string>> Parse(string commandLine, string optionPrefix, bool keepQuotes)
        {
            optionPrefix = optionPrefix ?? "/";
            List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
            foreach (string part in commandLine.SplitByWhitespace())
            {
                if (!part.StartsWith(optionPrefix, StringComparison.Ordinal) || part.Length == optionPrefix.Length)
                {
                    continue;
                }
                string parameter = part.Substring(optionPrefix.Length);
                int separator = parameter.IndexOf('=');
                string name = separator < 0 ? parameter : parameter.Substring(0, separator);
                string value = separator < 0 ? string.Empty : parameter.Substring(separator + 1);
                parameters.Add(new KeyValuePair<string, string>(name, keepQuotes ? value : value.RemoveDoubleQuotes()));
            }
            return parameters;
        }
    }
}
