/*
 * View model of one account or group in the security settings, showing every known right as an
 * allow/deny pair. The constructor builds one entry per right from the element's allow and deny
 * masks, which are kept per application. After that, Permissions_ItemChanged writes each change of
 * Allowed or Denied on an entry back into those masks. The bulk commands only set entry properties
 * and rely on that handler for the write-back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seagull.Administration.Module.Security.Properties;
using Seagull.Framework.Utility;
using Seagull.Security;
using Seagull.Wpf.Mvvm;

namespace Seagull.Administration.Module.Security.ViewModels
{
    /// <summary>
    /// An account or group of the security settings with its allowed and denied rights. Edits of
    /// the rights are written to its element of the settings at once, so saving the security
    /// model keeps them.
    /// </summary>
    public class SecurityPrincipalViewModel : PropertyChangedBaseWithChangeTracking
    {
        private readonly UserRightElement _element;

        public SecurityPrincipalViewModel(UserRightElement element)
        {
            // Tracking is off while the entries are built, so loading does not show up as an
            // unsaved change.
            ChangeTrackingSuspended = true;
            _element = element;

            // One entry per right, neither allowed nor denied by default.
            Permissions = new ObservableCollectionWithItemAndChangeTracking<ApplicationPermissionViewModel>();
            // Rights are listed in ascending value, so the rights of one application, which share
            // the upper 16 bits, come together.
            foreach (var permission in SecurityManager.PermissionNames.Keys.OrderBy(p => p))
            {
                // The upper 16 bits of a right select its application: 0x00030004 belongs to
                // application 3 and uses bit 0x0004 of that application's mask.
                var application = (SecurityApplication)((uint)permission >> 16);
                Permissions.Add(new ApplicationPermissionViewModel(this, application, permission,
                                                                   HasBit(_element.Allow, application, permission),
                                                                   HasBit(_element.Deny, application, permission),
                                                                   false, false));
            }
            // Marks the loaded values as the baseline before the handler is attached, so building
            // the list never writes back into the element.
            Permissions.AcceptChanges();
            Permissions.ItemChanged += Permissions_ItemChanged;

            ChangeTrackingSuspended = false;
        }

        public string Name
        {
            get { return _element.Name; }
        }

        public string Domain
        {
            get { return _element.Domain; }
        }

        public string SID
        {
            get { return _element.SID; }
        }

        public string DisplayName
        {
            // Falls back to the account name when the caption is blank or whitespace.
            get { return string.Format(Resources.SecurityPrincipalViewModel_DisplayName_Format, string.IsNullOrWhiteSpace(_element.Caption) ? _element.Name : _element.Caption, Domain, Name); }
        }

        /// <summary>
        /// Gets where the account lives: accounts of this computer (or without a domain) are local.
        /// </summary>
        public SecurityPrincipalScope Scope
        {
            get
            {
                // The machine name comparison ignores case, so a domain written as this computer's
                // name in any case counts as local.
                return string.IsNullOrEmpty(Domain) || string.Equals(Domain, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                           ? SecurityPrincipalScope.Local
                           : SecurityPrincipalScope.Domain;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the rights' values are shown and can be edited; they
        /// always can for a principal (a right without one shows as denied).
        /// </summary>
        public bool ShowPermissionValues
        {
            get { return true; }
        }

        public ObservableCollectionWithItemAndChangeTracking<ApplicationPermissionViewModel> Permissions { get; private set; }

        public void AllowAll()
        {
            foreach (var permission in Permissions)
            {
                permission.Allowed = true;
            }
        }

        public void DenyAll()
        {
            foreach (var permission in Permissions)
            {
                permission.Denied = true;
            }
        }

        public void DeselectAll()
        {
            foreach (var permission in Permissions)
            {
                permission.Deselect();
            }
        }

        public void ResetToDefaults()
        {
            foreach (var permission in Permissions)
            {
                permission.ResetToDefault();
            }
        }

        /// <summary>
        /// Accepts the entries' edits as well as this object's own, so both report no changes
        /// afterwards.
        /// </summary>
        public override void AcceptChanges()
        {
            Permissions.AcceptChanges();
            base.AcceptChanges();
        }

        private void Permissions_ItemChanged(object sender, PropertyChangedExEventArgs e)
        {
            var permission = e.ChangedInstance as ApplicationPermissionViewModel;
            // Other property changes of an entry are ignored. Both masks are rewritten from the
            // entry's two flags, so they always match what the entry holds after this runs.
            if (permission != null &&
                (e.PropertyName == PropertyUtility.GetPropertyName(() => permission.Allowed) || e.PropertyName == PropertyUtility.GetPropertyName(() => permission.Denied)))
            {
                SetBit(_element.Allow, permission.Application, permission.PermissionType, permission.Allowed);
                SetBit(_element.Deny, permission.Application, permission.PermissionType, permission.Denied);
                // Raised for Permissions so that bindings over the whole list refresh after a
                // single entry changes.
                NotifyOfPropertyChange(() => Permissions);
            }
        }

        private static bool HasBit(IDictionary<SecurityApplication, uint> masks, SecurityApplication application, SecurityPermission permission)
        {
            uint mask;
            // An application with no mask reads as unset; only the lower 16 bits of the right are
            // tested.
            return masks.TryGetValue(application, out mask) && (mask & (uint)permission & 0xFFFF) != 0;
        }

        private static void SetBit(IDictionary<SecurityApplication, uint> masks, SecurityApplication application, SecurityPermission permission, bool value)
        {
            uint mask;
            // With no entry for the application, mask stays 0, so the first change adds an entry.
            // For example, mask 0x0001 with right 0x00030004 becomes 0x0005 when set and 0x0001
            // again when cleared. Clearing still stores an entry.
            masks.TryGetValue(application, out mask);
            masks[application] = value ? mask | ((uint)permission & 0xFFFF) : mask & ~((uint)permission & 0xFFFF);
        }
    }
}
