using System.Collections.Generic;
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Builder.Main
{
    /// <summary>
    /// Shared UI context object for commandlines, and other shared UI information.
    /// </summary>
    public class BuilderContext : PropertyChangedBase
    {
        /// <summary>
        /// Keys map to every value given for that option, so one switch can carry several values.
        /// </summary>
        private IDictionary<string, string[]> _args;

        private bool _userIsAdministrator;

        /// <summary>
        /// Initializes a new instance of the <see cref="BuilderContext"/> class.
        /// </summary>
        /// <param name="args">Commandline args.</param>
        /// <param name="userIsAdministrator">Administrativ-priv flag.</param>
        public BuilderContext(IDictionary<string, string[]> args, bool userIsAdministrator)
        {
            // Both values are set only here; the private setters keep the context read-only after
            // start-up, so the change notifications fire only during construction.
            Args = args;

            UserIsAdministrator = userIsAdministrator;
        }

        /// <summary>
        /// Commandline arguments.
        /// </summary>
        public IDictionary<string, string[]> Args
        {
            get
            {
                return _args;
            }

            private set
            {
                _args = value;
                NotifyOfPropertyChange(() => Args);
            }
        }

        /// <summary>
        /// Administraor flag.
        /// </summary>
        public bool UserIsAdministrator
        {
            get
            {
                return _userIsAdministrator;
            }

            private set
            {
                _userIsAdministrator = value;
                NotifyOfPropertyChange(() => UserIsAdministrator);
            }
        }
    }
}
