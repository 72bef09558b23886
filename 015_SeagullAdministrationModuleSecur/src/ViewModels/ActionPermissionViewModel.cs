/*
 * Pairs one right with its application name and right name, both looked up once at construction,
 * and adds a selection flag the page binds to. Permission and the names never change afterwards.
 */
using Caliburn.Micro;
using Seagull.Security;

namespace Seagull.Administration.Module.Security.ViewModels
{
    /// <summary>
    /// One action (right) of an application on the logging and electronic signature pages, and
    /// whether the feature covers it.
    /// </summary>
    public class ActionPermissionViewModel : PropertyChangedBase
    {
        private bool _isSelected;

        public ActionPermissionViewModel(SecurityPermission permission, bool isSelected)
        {
            Permission = permission;
            ApplicationName = SecurityManager.SecurityApplicationText(permission);
            PermissionName = SecurityManager.PermissionNames[permission];
            _isSelected = isSelected;
        }

        public SecurityPermission Permission { get; private set; }

        public string ApplicationName { get; private set; }

        public string PermissionName { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Notifies only on a real change, so setting the same value again raises no event.
                if (value != _isSelected)
                {
                    _isSelected = value;
                    NotifyOfPropertyChange(() => IsSelected);
                }
            }
        }
    }
}
