using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Contains methods to simplify using the command-line to run the
    /// program.
    /// </summary>
    public static class CommandLine
    {
        /// <summary>
        /// This method parses command-line arguments. The default form is:
        /// <![CDATA[
        /// /CommandName1=value1 /CommandName2=value2 /CommandName3=value3
        /// ]]>
        /// <para/>
        /// Other prefixes are also supported, e.g.,
        /// <![CDATA[
        /// -CommandName1=value1 -CommandName2=value2 -CommandName3=value3
        /// ]]>
        /// </summary>
        /// <param name="tokens">The command-line arguments to parse</param>
        /// <param name="optionPrefix">The command-line option prefix to use, normally '-' or '/'</param>
        /// <param name="ignoreCase">true to parse command-line option names in a case-insensitive manner</param>
        /// <returns>A dictionary mapping each option name to its values</returns>
        public static IDictionary<string, string[]> ParseCommandLineArgs(
            string[] tokens,
            string optionPrefix = "/",
            bool ignoreCase = true)
        {
            // Option names compare case-insensitively unless ignoreCase is false.
            var retval = new Dictionary<string, string[]>(
                ignoreCase
                    ? StringComparer.InvariantCultureIgnoreCase
                    : EqualityComparer<string>.Default
                );

            // Protect "lib://" markers so that their slashes are not taken for option prefixes.
            // The tokens are joined by the prefix, so each token stays a piece of its own: no
            // space is kept at the end of a name or value, and a token that follows an option is
            // not joined to its value.
            var argLine = String.Join(optionPrefix, tokens);
            var uniqueSentinel = Guid.NewGuid().ToString();

            var protectedArgLine = Regex.Replace(argLine, @"lib://", uniqueSentinel, RegexOptions.IgnoreCase);

            // split the command line, ignoring empty entries.
            var args = protectedArgLine.Split(new[] { optionPrefix }, StringSplitOptions.RemoveEmptyEntries);

            // A prefix inside a value also splits it.
            foreach (var arg in args)
            {
                var fixedUp = arg.Replace(uniqueSentinel, @"lib://");
                // Empty pieces are dropped: "a=b=c" gives name "a" with values ["b","c"], and "a"
                // alone gives no values.
                var pieces = fixedUp.Split(new[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                string name = null;
                var value = new List<string>();
                for (int i = 0; i < pieces.Length; i++)
                {
                    if (i == 0)
                    {
                        name = pieces[i];
                    }
                    else
                    {
                        value.Add(pieces[i]);
                    }
                }
                // For a duplicate name, the first occurrence wins.
                if (!retval.ContainsKey(name))
                {
                    retval.Add(name, value.ToArray());
                }
            }

            // Return the populated dictionary.
            return retval;
        }
    }
}
