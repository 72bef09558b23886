/*
 * Builds the security pages with the module's bindings and the console's status models, replacing
 * the windows, notifications, file names and status models with this class's own doubles. The
 * tests seed the security settings through Machine, change a page, save it, and then read the
 * stored settings back with a new SecurityModel. The _notifications and _windows fields are shared
 * by every kernel made in one test, so queued answers and dialog handlers set by the test apply to
 * whichever page asks. SlowSearches keeps the account dialog's searches queued so that their
 * cancellation can be observed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using Ninject;
using Seagull.Administration.Common;
using Seagull.Administration.Common.Messages;
using Seagull.Administration.Common.Models;
using Seagull.Administration.Interfaces;
using Seagull.Administration.Messages;
using Seagull.Administration.Module.Security.ViewModels;
using Seagull.Administration.Modules.Tests;
using Seagull.Administration.ViewModels;
using Seagull.Security;
using Seagull.Wpf.Controls;
using Seagull.Wpf.Mvvm.Services;
using Xunit;

namespace Seagull.Administration.Module.Security.Tests
{
    /// <summary>
    /// The security pages as the console builds them (the module's bindings, the console's
    /// status models and dialogs played by the test), on this computer's security settings file.
    /// </summary>
    public class SecurityPagesTests : IDisposable
    {
        /// <summary>
        /// Format string whose {0} takes the Allow value in hexadecimal.
        /// </summary>
        private const string Everyone = "<Group Name=\"Everyone\" Domain=\"\" SID=\"S-1-1-0\"><ApplicationRights Application=\"14\" Allow=\"{0}\" Deny=\"0\" /></Group>";

        private readonly Machine _machine = new Machine();
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly EventAggregator _events = new EventAggregator();
        private readonly Notifications _notifications = new Notifications();
        private readonly Windows _windows = new Windows();

        public SecurityPagesTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            _machine.Dispose();
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Each call builds a new kernel with the same shared doubles, so two pages in one test see
        /// the same events and answers.
        /// </summary>
        private StandardKernel Console()
        {
            var kernel = new StandardKernel(new NinjectBindings());
            kernel.Bind<IEventAggregator>().ToConstant(_events);
            kernel.Bind<IWindowManager>().ToConstant(_windows);
            kernel.Bind<INotification>().ToConstant(_notifications);
            kernel.Bind<IFileNameService>().ToConstant(new FileNames());
            kernel.Bind<ISystemServiceStatusModel>().ToConstant(new ServiceStatus());
            kernel.Bind<ISystemDbStatusModel>().ToConstant(new DbStatus());
            return kernel;
        }

        private static void WriteSecurityWithRights(uint securityRights, string more = "")
        {
            // The rights are written in hexadecimal: 0x1 becomes "1". Any extra markup is placed
            // after the UserRights element.
            Machine.WriteSecurity("<UserRights>" + string.Format(Everyone, securityRights.ToString("X")) + "</UserRights>" + more);
        }

        [Fact]
        public void ConsoleTakesTheSecurityPageInOnlyForSecurityCenterEditions_AndItsOtherPagesInAny()
        {
            var kernel = Console();
            var pages = new IAdminModuleMenuItem[]
            {
                kernel.Get<SecurityStorageViewModel>(), kernel.Get<SecurityPermissionsViewModel>(), kernel.Get<SecurityEncryptionViewModel>(),
                kernel.Get<SecurityLoggingViewModel>(), kernel.Get<SecuritySignaturesViewModel>()
            };
            Assert.Same(kernel.Get<SecurityModel>(), kernel.Get<SecurityModel>());
            Assert.Equal(new[] { "Security", "Security/Permissions", "Security/Encryption", "Security/Logging", "Security/ElectronicSignatures" }, pages.Select(p => p.PageId));

            var console = new AdministrationViewModel(_events, new AdministrationModuleContext("AdminConsole", null));
            // Only the first page, Security, needs an edition, so it is the only one refused while
            // no edition is set.
            Assert.Equal(new[] { false, true, true, true, true }, pages.Select(page => console.RegisterModule(page)));
            Machine.SetEdition("Standard");
            // Standard is still refused; the next lines show Professional accepted.
            Assert.False(console.RegisterModule(pages[0]));

            Machine.SetEdition("Professional");
            Assert.True(console.RegisterModule(pages[0]));
            console.Activate();
            // Navigating by page id activates the matching registered page.
            _events.Publish(new NavigationRequestMessage("Security/Logging"));
            Assert.Same(pages[3], console.ActiveItem);
        }

        [Fact]
        public void StoragePageSavesASharedFileThatIsAnXmlFileOtherThanTheLocalOne()
        {
            var page = Console().Get<SecurityStorageViewModel>();
            page.Context = new AdministrationModuleContext("AdminConsole", null);
            Assert.False(page.HasDataChanged);

            page.IsSecurityEnabled = true;
            page.UseSharedFileStorage = true;
            page.ErrorHandlingUseCached = true;
            Assert.True(page.HasDataChanged);
            // Saving is blocked until a shared file name is given.
            Assert.False(page.CanSave);
            page.SharedStorageFileName = Path.Combine(_folder, "Shared.txt");
            // A name that is not an .xml file is still refused.
            Assert.False(page.CanSave);
            page.SharedStorageFileName = Machine.SecurityFile;
            // The local security file itself is rejected, with an error message naming
            // "AdminConsole".
            Assert.Contains("AdminConsole", page["SharedStorageFileName"]);

            var shared = Path.Combine(_folder, "Shared.xml");
            page.SharedStorageFileName = shared;
            Assert.True(page.CanSave);
            page.Save();

            Assert.False(page.HasDataChanged);
            // Saving shows exactly one notification, and it names the shared file.
            Assert.Contains(shared, _notifications.Messages.Single());
            Assert.True(File.Exists(shared));
            // A new model reads the saved settings back, so these asserts check what was stored,
            // not the page's state.
            var read = new SecurityModel();
            Assert.True(read.IsSecurityEnabled);
            Assert.Equal(SecurityStorageElement.MethodOption.SharedFile, read.StorageMethod);
            Assert.Equal(SecurityStorageElement.ErrorHandlingOption.UseCachedPermissions, read.ErrorHandlingMethod);
            Assert.Equal(shared, read.FileName);
        }

        [Fact]
        public void StoragePageIsCoveredForUsersWithoutSecurityAdministration()
        {
            WriteSecurityWithRights(0);
            var page = Console().Get<SecurityStorageViewModel>();
            Assert.False(page.CurrentUserHasRights);
            _events.Publish(new CurrentUserPermissionsChangedMessage(new SecurityPermission[0]));
            Assert.True(page.ShowModalNotification);
            Assert.Equal(NotificationPanelType.Warning, page.ModalNotificationType);

            WriteSecurityWithRights(0x1);
            _events.Publish(new CurrentUserPermissionsChangedMessage(new[] { SecurityPermission.SecurityAdministration }));
            Assert.True(page.CurrentUserHasRights);
            Assert.False(page.ShowModalNotification);
        }

        [Fact]
        public void PermissionsPageEditsTheRightsOfAccountsAndSavesThem()
        {
            // The Administrators group is written second, but the page lists it first and selects
            // it.
            Machine.WriteSecurity("<UserRights>" + string.Format(Everyone, "4") + "<Group Name=\"Administrators\" Domain=\"LAB\" SID=\"S-1-5-32-544\" /></UserRights>");
            var page = Console().Get<SecurityPermissionsViewModel>();
            ((IActivate)page).Activate();
            Assert.Equal(new[] { "Administrators", "Everyone" }, page.SecurityPrincipals.Select(p => p.Name));
            Assert.Same(page.SecurityPrincipals[0], page.SelectedSecurityPrincipal);
            Assert.False(page.HasDataChanged);

            var everyone = page.SecurityPrincipals[1];
            Assert.True(everyone.Permissions.Single(p => p.PermissionType == SecurityPermission.SystemSecurityManage).Allowed);
            var run = everyone.Permissions.Single(p => p.PermissionType == SecurityPermission.PrintStationRun);
            run.Allowed = true;
            Assert.True(page.HasDataChanged);
            // Denying a permission clears its Allowed flag.
            run.Denied = true;
            Assert.False(run.Allowed);
            page.AllowAllForPrincipal(page.SecurityPrincipals[0]);

            // The effective permissions of an account are those the security manager grants it.
            _windows.User = model =>
            {
                var dialog = (EffectivePermissionsViewModel)model;
                Assert.Same(everyone, dialog.SelectedSecurityPrincipal);
                Assert.True(everyone.Permissions.Single(p => p.PermissionType == SecurityPermission.SystemSecurityManage).EffectiveAllowed);
                Assert.False(everyone.Permissions.Single(p => p.PermissionType == SecurityPermission.ModifySecurity).EffectiveAllowed);
                return true;
            };
            page.EffectivePermissionsForPrincipal(everyone);
            page.Save();
            Assert.False(page.HasDataChanged);

            var read = new SecurityModel();
            // The stored values are checked after saving: the Deny value for PrintStation comes
            // from denying run, and the Allow value of 0x1F for Administrators comes from
            // AllowAllForPrincipal.
            Assert.Equal(0x2u, read.UserRights["S-1-1-0"].Deny[SecurityApplication.PrintStation]);
            Assert.Equal(0x4u, read.UserRights["S-1-1-0"].Allow[SecurityApplication.Security]);
            Assert.Equal(0x1Fu, read.UserRights["S-1-5-32-544"].Allow[SecurityApplication.Security]);

            // Removing asks first; the last account cannot be removed.
            page.Remove();
            Assert.Equal(2, page.SecurityPrincipals.Count);
            _notifications.Answers.Enqueue(NotificationResult.Yes);
            // Removes the selected account, Administrators, and leaves Everyone selected.
            page.Remove();
            Assert.Same(everyone, page.SecurityPrincipals.Single());
            Assert.Same(everyone, page.SelectedSecurityPrincipal);
            // Everyone is now the only account, so it cannot be removed.
            Assert.False(page.CanRemove);
            Assert.True(page.HasDataChanged);
        }

        [Fact]
        public void PermissionsPageIsCoveredWithoutTheRightUnlessTheConsoleUnlocksSecurity()
        {
            WriteSecurityWithRights(0);
            var page = Console().Get<SecurityPermissionsViewModel>();
            page.Context = new AdministrationModuleContext("AdminConsole", null);
            _events.Publish(new CurrentUserPermissionsChangedMessage(new SecurityPermission[0]));
            Assert.True(page.ShowModalNotification);

            var unlocked = Console().Get<SecurityPermissionsViewModel>();
            // The UnlockSecurity key in the context lets the page stay uncovered even though the
            // user lacks the right.
            unlocked.Context = new AdministrationModuleContext("AdminConsole", new Dictionary<string, string> { { "UnlockSecurity", "" } });
            _events.Publish(new CurrentUserPermissionsChangedMessage(new[] { SecurityPermission.ModifySecurity }));
            Assert.True(unlocked.BypassSecurity);
            Assert.False(unlocked.CurrentUserHasRights);
            Assert.False(unlocked.ShowModalNotification);
        }

        /// <summary>Holds the searches started on it, as if each took a long time to run.</summary>
        private class SlowSearches : TaskScheduler
        {
            /// <summary>
            /// Tasks queued here are recorded and never started, so each one stays WaitingToRun
            /// unless it is canceled.
            /// </summary>
            public readonly List<Task> Searches = new List<Task>();

            protected override void QueueTask(Task task)
            {
                Searches.Add(task);
            }

            protected override bool TryDequeue(Task task)
            {
                // Returning true lets a task that has not started be canceled, so it moves to
                // Canceled.
                return true;
            }

            /// <summary>
            /// Inline execution is what lets RunSynchronously run the outer task on the test
            /// thread, so the dialog's work runs with this scheduler as the current one.
            /// </summary>
            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
            {
                return TryExecuteTask(task);
            }

            protected override IEnumerable<Task> GetScheduledTasks()
            {
                return Searches;
            }
        }

        [Fact]
        public void AccountSearchForEditedTextKeepsRunningWhenTheDialogAsksForTheSameSearchAgain()
        {
            var dialog = Console().Get<UserSearchViewModel>();
            var searches = new SlowSearches();

            new Task(() =>
            {
                // Opening searches all accounts; the text typed meanwhile replaces that search,
                // and the next timer tick asks for the same text again while it still runs.
                ((IActivate)dialog).Activate();
                dialog.SearchText = "adm";
                dialog.SearchText_LostFocus();
                dialog.SearchText_LostFocus();
            }).RunSynchronously(searches);

            // Exactly two searches were queued: the first, for all accounts, was canceled, and the
            // search for "adm" still waits. Asking again for the same text started no third
            // search.
            Assert.Equal(new[] { TaskStatus.Canceled, TaskStatus.WaitingToRun }, searches.Searches.Select(search => search.Status).ToArray());
        }

        [Fact]
        public void EncryptionPageAddsKeysChoosesTheActiveOneAndAsksBeforeDeletingIt()
        {
            var page = Console().Get<SecurityEncryptionViewModel>();
            _windows.User = model =>
            {
                var dialog = (NewEncryptionKeyViewModel)model;
                dialog.Key = "Key 1";
                // Accepts only if the dialog allows the name.
                return dialog.CanAccept;
            };
            page.NewKey();
            _windows.User = model =>
            {
                var dialog = (NewEncryptionKeyViewModel)model;
                dialog.Key = "key 1";
                // A name that differs from an existing key only in case is refused.
                Assert.False(dialog.CanAccept);
                dialog.Key = "Key 2";
                return true;
            };
            page.NewKey();
            // A dialog closed with false adds no key.
            _windows.User = model => false;
            page.NewKey();
            Assert.Equal(new[] { "Key 1", "Key 2" }, page.EncryptionKeys.Select(k => k.KeyElement.EncryptionKeyName));
            Assert.True(page.HasDataChanged);

            page.EncryptDocuments = true;
            // Turning encryption on makes the first key the active one.
            Assert.Equal("Key 1", page.ActiveEncryptionKey.KeyElement.EncryptionKeyName);
            page.Save();
            var read = new SecurityModel();
            Assert.True(read.EncryptDocuments);
            Assert.Equal("Key 1", read.ActiveKey.EncryptionKeyName);
            Assert.Equal(2, read.EncryptionKeys.Count);

            page.SelectedEncryptionKey = page.ActiveEncryptionKey;
            // Answering No keeps the key. Answering Yes below deletes the active key, which turns
            // encryption off and leaves no active key.
            _notifications.Answers.Enqueue(NotificationResult.No);
            page.DeleteKey();
            Assert.Equal(2, page.EncryptionKeys.Count);
            _notifications.Answers.Enqueue(NotificationResult.Yes);
            page.DeleteKey();
            Assert.Equal("Key 2", page.EncryptionKeys.Single().KeyElement.EncryptionKeyName);
            Assert.False(page.EncryptDocuments);
            Assert.Null(page.ActiveEncryptionKey);
        }

        [Fact]
        public void LoggingPageListsTheApplicationsOfTheSettingsAndSavesTheirActions()
        {
            // Two application entries are written, one with an Actions attribute and one without,
            // but only PrintStation is listed. With rights of 0, the page opens covered.
            WriteSecurityWithRights(0, "<Logging><ApplicationActions Application=\"4\" Actions=\"0\" /><ApplicationActions Application=\"1\" /></Logging>");
            var page = Console().Get<SecurityLoggingViewModel>();
            Assert.Equal(new[] { SecurityApplication.PrintStation }, page.Applications.Keys);
            Assert.True(page.ShowModalNotification);
            Assert.False(page.HasDataChanged);

            page.CheckAll();
            Assert.True(page.HasDataChanged);
            page.Save();
            // CheckAll saved as an Actions value of 0x7 for PrintStation.
            Assert.Equal(0x7u, new SecurityModel().LoggingRights[SecurityApplication.PrintStation].Actions);

            var reopened = Console().Get<SecurityLoggingViewModel>();
            // A page built anew reads the saved actions, so all of them start out selected.
            Assert.True(reopened.AllPermissions.All(p => p.IsSelected));
            reopened.DeselectAllForApplication(SecurityApplication.PrintStation);
            Assert.True(reopened.AllPermissions.All(p => !p.IsSelected));
            Assert.True(reopened.HasDataChanged);
        }
    }
}
