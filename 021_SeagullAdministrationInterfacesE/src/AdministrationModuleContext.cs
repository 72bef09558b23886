using System;
using System.Collections.Generic;

namespace Seagull.Administration.Interfaces
{
    /// <summary>
    /// What the administration console tells its module pages about itself.
    /// </summary>
    public class AdministrationModuleContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AdministrationModuleContext"/> class.
        /// </summary>
        /// <param name="applicationName">The name of the console application.</param>
        /// <param name="args">The command-line options, by option name (compared without case).</param>
        public AdministrationModuleContext(string applicationName,
                                           IDictionary<string, string> args)
        {
            ApplicationName = applicationName;
            Args = new Dictionary<string, string>(args ?? new Dictionary<string, string>(),
                                                  StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the name of the console application.
        /// </summary>
        public string ApplicationName { get; private set; }

        /// <summary>
        /// Gets the command-line options, by option name; an option given without a value maps to
        /// an empty string.
        /// </summary>
        public IDictionary<string, string> Args { get; private set; }
    }
}
