using Caliburn.Micro;
using Seagull.Security;
using System.Linq;
using Seagull.Wpf.Mvvm;
using Seagull.Framework.Utility;

namespace Seagull.Administration.Module.Security.ViewModels
{
    /// <summary>
    /// Simple ItemViewModel for a Permission and whether it is allowed/denied
    /// </summary>
    public class ApplicationPermissionViewModel : PropertyChangedBaseWithChangeTracking
    {
        /// <summary>
        /// We get a pointer to the instance of SecurityPrincipalViewModel that owns us.
        /// </summary>
        private SecurityPrincipalViewModel _securityPrincipal;

        /// <summary>
        /// The collection of other/related/included permissions (e.g. create > write > modify > read)
        /// </summary>
        private ObservableCollectionWithItemAndChangeTracking<ApplicationPermissionViewModel> _relatedPermissions;

        /// <summary>
        /// The value (enumerated) of the application this permission refers to (32/64bit Server, 32bit Client, 64bit Client etc.)
        /// </summary>
        private SecurityApplication _application;

        /// <summary>
        /// The text representation of the application (see Application)
        /// </summary>
        private string _applicationName;

        /// <summary>
        /// The value (enumerated) of the permission (Access, Update etc)
        /// </summary>
        private SecurityPermission _permissionType;

        /// <summary>
        /// The text representation of the permission type (see PermissionType)
        /// </summary>
        private string _permissionName;

        /// <summary>
        /// True if allowed, false otherwise.
        /// </summary>
        private bool _allowed;

        /// <summary>
        /// True if denied, false otherwise.
        /// </summary>
        private bool _denied;

        /// <summary>
        /// Ctor - sets members from params
        /// </summary>
        public ApplicationPermissionViewModel(SecurityPrincipalViewModel securityPrincipal, SecurityApplication application, SecurityPermission permission,
            bool allowed, bool denied, bool defaultAllowed, bool defaultDenied)
        {
            // Suspend change tracking temporarily in this ctor. - all members are kept
            // in sync with the DB, so no changes will necessarily exist at the end of this ctor.
            ChangeTrackingSuspended = true;

            // With a null owner, ShowPermissionValues is false. Allowed then reads false, Denied
            // reads true, and both setters do nothing, including the ones called below.
            _securityPrincipal = securityPrincipal;

            RelatedPermissions = new ObservableCollectionWithItemAndChangeTracking<ApplicationPermissionViewModel>();
            // Subscribed before any flags are set, so changes made by related permissions
            // propagate from the start.
            RelatedPermissions.ItemChanged += RelatedPermissions_ItemChanged;            

            Application = application;
            ApplicationName = SecurityManager.SecurityApplicationText(Application);
            PermissionType = permission;
            PermissionName = SecurityManager.PermissionNames[PermissionType];

            // The order matters when both are passed as true. Denied's setter clears Allowed, so
            // deny wins. For example, (true, true) ends with Allowed false and Denied true.
            Allowed = allowed;
            Denied = denied;
            
            DefaultAllowed = defaultAllowed;
            DefaultDenied = defaultDenied;

            ChangeTrackingSuspended = false;
        }

        /// <summary>
        /// An allow propagates upward: when an included permission becomes allowed, this one
        /// becomes allowed as well. Deny changes are not propagated upward.
        /// </summary>
        void RelatedPermissions_ItemChanged(object sender, PropertyChangedExEventArgs e)
        {
            ApplicationPermissionViewModel vm = e.ChangedInstance as ApplicationPermissionViewModel;
            if (vm != null)
            {
                // If Allow changed , and is now Allowed ...
                if (e.PropertyName == PropertyUtility.GetPropertyName(() => Allowed) &&
                    vm.Allowed)
                {
                    Allowed = true;
                }
            }
        }

        private bool ShowPermissionValues
        {
            get 
            { 
                return _securityPrincipal != null && 
                    _securityPrincipal.ShowPermissionValues; 
            }
        }

        /// <summary>
        /// A collection of all related/included permissions
        /// </summary>
        public ObservableCollectionWithItemAndChangeTracking<ApplicationPermissionViewModel> RelatedPermissions
        {
            get { return _relatedPermissions; }
            private set { _relatedPermissions = value; NotifyOfPropertyChange(() => RelatedPermissions); }
        }

        /// <summary>
        /// The value (enumerated) of the application this permission refers to (32/64bit Server, 32bit Client, 64bit Client etc.)
        /// </summary>        
        public SecurityApplication Application 
        {
            get { return _application; }
            private set { if (value != _application) { _application = value; NotifyOfPropertyChange(() => Application);}}
        }

        /// <summary>
        /// The text representation of the application (see Application)
        /// </summary>
        public string ApplicationName
        {
            get { return _applicationName; }
            private set { if (value != _applicationName) { _applicationName = value; NotifyOfPropertyChange(() => ApplicationName);} }
        }

        /// <summary>
        /// The value (enumerated) of the permission (Access, Update etc)
        /// </summary>
        public SecurityPermission PermissionType
        {
            get { return _permissionType; }
            set { if (value != _permissionType) { _permissionType = value; NotifyOfPropertyChange(() => PermissionType); } }
        }

        /// <summary>
        /// The text representation of the permission type (see PermissionType)
        /// </summary>
        public string PermissionName
        {
            get { return _permissionName; }
            private set { if (value != _permissionName) { _permissionName = value; NotifyOfPropertyChange(() => PermissionName); } }
        }

        /// <summary>
        /// True if allowed, false otherwise.
        /// </summary>
        public bool Allowed
        {
            // Allowed and Denied are kept mutually exclusive; setting one to true clears the
            // other. When values are hidden, the getters report not allowed and denied.
            get { return ShowPermissionValues && _allowed; }
            set
            {
                if (ShowPermissionValues && value != _allowed)
                {
                    _allowed = value;
                    if (_allowed) { Denied = false; }
                    UpdateRelatedPermissions();
                    NotifyOfPropertyChange(() => Allowed);
                    NotifyOfPropertyChange(() => EffectiveAllowed);
                }
            }
        }

        /// <summary>
        /// True if denied, false otherwise
        /// </summary>
        public bool Denied
        {
            get { return !ShowPermissionValues || _denied; }
            set
            {
                if (ShowPermissionValues && value != _denied)
                {
                    _denied = value;
                    if (_denied) { Allowed = false; }
                    UpdateRelatedPermissions();
                    NotifyOfPropertyChange(() => Denied);
                    NotifyOfPropertyChange(() => EffectiveAllowed);
                }
            }
        }

        public bool DefaultAllowed { get; private set; }

        public bool DefaultDenied { get; private set; }

        /// <summary>
        /// Helper function - updates all permissions related to us appropriately
        /// </summary>
        private void UpdateRelatedPermissions()
        {
            // A deny cascades down to every related permission. When this permission becomes
            // neither allowed nor denied, any related permission that is allowed is reset to
            // neutral as well.
            if (ShowPermissionValues)
            {
                foreach (var rp in RelatedPermissions)
                {
                    if (Denied)
                    {
                        rp.Denied = true;
                    }
                    if (!Allowed && !Denied && rp.Allowed)
                    {
                        rp.Allowed = false;
                        rp.Denied = false;
                    }
                }
            }
        }

        /// <summary>
        /// Whether the principal effectively has this permission, as evaluated by the security manager.
        /// </summary>
        public bool EffectiveAllowed
        {
            get
            {
                bool implicitAllow = false;

                if (ShowPermissionValues)
                {
                    // Local principals are identified by SID and all others by name. The domain
                    // flag is passed separately. The result is false whenever values are hidden.
                    var userPrincipal = (_securityPrincipal.Scope == SecurityPrincipalScope.Local) ? _securityPrincipal.SID : _securityPrincipal.Name;
                    implicitAllow = SecurityManager.Instance.UserHasPermission(userPrincipal, _securityPrincipal.Scope == SecurityPrincipalScope.Domain, PermissionType);
                }
                return implicitAllow;
            }
        }

        /// <summary>
        /// Allowed is set before Denied, so if both defaults are true the permission ends up
        /// denied.
        /// </summary>
        public void ResetToDefault()
        {
            Allowed = DefaultAllowed;
            Denied = DefaultDenied;
        }

        /// <summary>
        /// Clearing both flags also resets any allowed related permissions to neutral, through
        /// UpdateRelatedPermissions.
        /// </summary>
        public void Deselect()
        {
            Allowed = false;
            Denied = false;
        }
    }
}
