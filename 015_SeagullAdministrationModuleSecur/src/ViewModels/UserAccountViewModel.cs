/*
 * Read-only wrapper over an account found by the search, used for binding. Each property reads the
 * account on every get, nothing is cached, and no change is ever announced.
 */
using Caliburn.Micro;
using Seagull.Security;

namespace Seagull.Administration.Module.Security.ViewModels
{
    /// <summary>
    /// An account found by the user and group search.
    /// </summary>
    public class UserAccountViewModel : PropertyChangedBase
    {
        private readonly UserAccount _account;

        public UserAccountViewModel(UserAccount account)
        {
            _account = account;
        }

        public string Name
        {
            get { return _account.Name; }
        }

        public string Domain
        {
            get { return _account.Domain; }
        }

        public string Caption
        {
            get { return _account.Caption; }
        }

        public string SID
        {
            get { return _account.SID; }
        }

        public AccountType AccountType
        {
            get { return _account.AccountType; }
        }
    }
}
