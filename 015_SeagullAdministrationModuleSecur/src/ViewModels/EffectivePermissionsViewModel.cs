using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Seagull.Administration.Module.Security.Properties;

namespace Seagull.Administration.Module.Security.ViewModels
{
    /// <summary>
    /// Dialog showing, for the accounts and groups of the permissions page, which rights each one
    /// has in effect (its own entries and those of its groups, as the security manager answers).
    /// </summary>
    public class EffectivePermissionsViewModel : Screen
    {
        private readonly IWindowManager _windowManager;
        private SecurityPrincipalViewModel _selectedSecurityPrincipal;

        public EffectivePermissionsViewModel(IWindowManager windowManager)
        {
            _windowManager = windowManager;
            DisplayName = Resources.EffectivePermissionsViewModel_DisplayName;
        }

        public List<SecurityPrincipalViewModel> SecurityPrincipals { get; private set; }

        public SecurityPrincipalViewModel SelectedSecurityPrincipal
        {
            get { return _selectedSecurityPrincipal; }
            set
            {
                _selectedSecurityPrincipal = value;
                NotifyOfPropertyChange(() => SelectedSecurityPrincipal);
            }
        }

        /// <summary>
        /// Shows the dialog with the principal selected, or the first one.
        /// </summary>
        public bool? ShowDialog(IEnumerable<SecurityPrincipalViewModel> principals, SecurityPrincipalViewModel principal = null)
        {
            SecurityPrincipals = principals.ToList();
            NotifyOfPropertyChange(() => SecurityPrincipals);
            SelectedSecurityPrincipal = principal ?? SecurityPrincipals.FirstOrDefault();
            return _windowManager.ShowDialog(this, null, new Dictionary<string, object> { { "ShowInTaskbar", false } });
        }

        public void Close()
        {
            TryClose(true);
        }
    }
}
