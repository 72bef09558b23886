/*
 * Binds the Console element's optional EngineVisibility attribute to the EngineVisibility enum;
 * when the attribute is absent, the "None" default is used.
 */
using System.Configuration;
using Seagull.Services.PrintScheduler.Server.Core;

namespace Seagull.Services.PrintScheduler.Server.Data
{
    public class ConfigServiceConsoleSettings : ConfigurationElement
    {
        private const string EngineVisibilityString = "EngineVisibility";

        /// <summary>
        /// The default text "None" must parse as an EngineVisibility member.
        /// </summary>
        [ConfigurationProperty(EngineVisibilityString, DefaultValue = "None", IsRequired = false)]
        public EngineVisibility EngineVisibility
        {
            get { return (EngineVisibility)this[EngineVisibilityString]; }
            set { this[EngineVisibilityString] = value; }
        }
    }
}
