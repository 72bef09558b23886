/*
 * Holds the command-line arguments, a dictionary of string arrays keyed by name, and whether the
 * user is an administrator. Both values are set once in the constructor through private setters,
 * which raise Caliburn.Micro change notifications so that bound views can read them.
 */
using System.Collections.Generic;
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Builder.Main
{
    public class BuilderContext : PropertyChangedBase
    {
        #region fields

        private IDictionary<string, string[]> _args;
        private bool _userIsAdministrator;

        #endregion


        #region constructors

        public BuilderContext(IDictionary<string, string[]> args, bool userIsAdministrator)
        {
            Args = args;
            UserIsAdministrator = userIsAdministrator;
        }

        #endregion


        #region properties

        public IDictionary<string, string[]> Args
        {
            get { return _args; }
            private set
            {
                _args = value;
                NotifyOfPropertyChange(() => Args);
            }
        }

        public bool UserIsAdministrator
        {
            get { return _userIsAdministrator; }
            private set
            {
                _userIsAdministrator = value;
                NotifyOfPropertyChange(() => UserIsAdministrator);
            }
        }

        #endregion
    }
}
