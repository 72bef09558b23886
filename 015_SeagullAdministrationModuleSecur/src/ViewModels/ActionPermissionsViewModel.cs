using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Seagull.Security;
using Seagull.Wpf.Mvvm;

namespace Seagull.Administration.Module.Security.ViewModels
{
    /// <summary>
    /// The actions of one application that a feature (logging, electronic signatures) may cover,
    /// kept in step with the application's element of the security settings.
    /// </summary>
    public class ActionPermissionsViewModel : PropertyChangedBaseWithChangeTracking
    {
        private readonly ApplicationActionElement _element;

        /// <summary>
        /// Offers every right of the element's application; those in its Actions are selected.
        /// </summary>
        public ActionPermissionsViewModel(ApplicationActionElement element)
        {
            _element = element;
            Permissions = SecurityManager.PermissionNames.Keys
                .Where(p => (SecurityApplication)((uint)p >> 16) == element.Application)
                .ToDictionary(p => p, p => new ActionPermissionViewModel(p, (element.Actions & Bit(p)) != 0));
            foreach (var permission in Permissions.Values)
            {
                permission.PropertyChanged += Permission_PropertyChanged;
            }
        }

        public SecurityApplication Application
        {
            get { return _element.Application; }
        }

        /// <summary>
        /// Gets the bits of the covered actions, as stored in the settings.
        /// </summary>
        public uint Actions
        {
            get { return _element.Actions; }
        }

        public IDictionary<SecurityPermission, ActionPermissionViewModel> Permissions { get; private set; }

        public void SelectAll()
        {
            foreach (var permission in Permissions.Values)
            {
                permission.IsSelected = true;
            }
        }

        public void DeselectAll()
        {
            foreach (var permission in Permissions.Values)
            {
                permission.IsSelected = false;
            }
        }

        private void Permission_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var permission = (ActionPermissionViewModel)sender;
            _element.Actions = permission.IsSelected ? _element.Actions | Bit(permission.Permission) : _element.Actions & ~Bit(permission.Permission);
            NotifyOfPropertyChange(() => Actions);
        }

        private static uint Bit(SecurityPermission permission)
        {
            return (uint)permission & 0xFFFF;
        }
    }
}
