/*
 * Exercises the console's module screen base class through SettingsPage, a page with one Path that
 * must not be empty. The page logs the hooks the base class calls, so a test can check that a
 * context carrying UnlockSecurity is applied before the module is initialized. It also notes
 * whether its save ran inside Save. The tests cover when CanSave turns on and off, which pages the
 * console takes in, and how it selects a page by id or by navigation message.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Caliburn.Micro;
using Seagull.Administration.Messages;
using Seagull.Administration.ViewModels;
using Seagull.Security.Licensing;
using Xunit;

namespace Seagull.Administration.Interfaces.Tests
{
    /// <summary>
    /// A module page as the console modules write them.
    /// </summary>
    public class SettingsPage : AdministrationModuleScreen<SettingsPage>
    {
        private string _path = "";

        /// <summary>
        /// This records the base-class hooks in the order they run, so a test can assert the order.
        /// </summary>
        public readonly List<string> Calls = new List<string>();

        public bool SavedDuringSave;

        public string Path
        {
            get { return _path; }
            // A set made while InitializationInProgress is true leaves HasDataChanged alone, and
            // any other set marks the page changed. The |= never clears the flag.
            set { _path = value; NotifyOfPropertyChange(() => Path); HasDataChanged |= !InitializationInProgress; }
        }

        protected override void OnInitModule()
        {
            Calls.Add("InitModule");
            base.OnInitModule();
        }

        protected override void OnContextChanged()
        {
            Calls.Add("Unlock=" + Context.Args.Keys.Contains(GlobalCommandLineOptions.UnlockSecurity));
            base.OnContextChanged();
        }

        /// <summary>
        /// HasDataChanged is cleared only when CanSave allows it, which in turn makes CanSave
        /// false.
        /// </summary>
        protected override void OnSave()
        {
            if (CanSave)
            {
                SavedDuringSave = IsDuringSave;
                HasDataChanged = false;
            }
        }

        /// <summary>
        /// A null or empty Path fails validation, and the first test shows CanSave stays false
        /// until Path is set.
        /// </summary>
        private ValidationResult ValidatePath()
        {
            return string.IsNullOrEmpty(Path) ? new ValidationResult("A path is required.") : ValidationResult.Success;
        }
    }

    public class ModuleScreenTests
    {
        [Fact]
        public void PageSavesOnlyValidChanges()
        {
            var page = new SettingsPage();
            var raised = new List<string>();
            page.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            Assert.False(page.CanSave);

            // Setting the flag raises a change for CanSave, but the empty Path still keeps it
            // false.
            page.HasDataChanged = true;
            Assert.Contains("CanSave", raised);
            Assert.False(page.CanSave);

            // A set outside initialization gives a valid Path and marks the data changed, so
            // CanSave turns true.
            page.Path = @"C:\Files";
            Assert.True(page.CanSave);

            // Save runs OnSave with IsDuringSave true, clears the change flag and so turns CanSave
            // off.
            page.Save();
            Assert.True(page.SavedDuringSave);
            Assert.False(page.HasDataChanged);
            Assert.False(page.CanSave);
        }

        [Fact]
        public void ConsoleShowsThePageOthersNavigateTo()
        {
            var events = new EventAggregator();
            // The UnlockSecurity key in these arguments is what the page later logs as
            // Unlock=True.
            var context = new AdministrationModuleContext("Console", new Dictionary<string, string> { { "UnlockSecurity", "" } });
            var console = new AdministrationViewModel(events, context);
            var security = new SettingsPage { PageId = "Security", Editions = BarTenderEditions.SecurityCenter };
            var services = new SettingsPage { PageId = "Services" };

            // No edition is licensed on this computer: only a page that names no edition is taken in.
            Assert.False(console.RegisterModule(security));
            Assert.Null(security.Context);
            // Services names no edition, so it is the page the console accepts.
            Assert.True(console.RegisterModule(services));

            // The context is given by hand and the page added to Items directly, so it can be
            // shown even though RegisterModule refused it.
            security.Context = context;
            console.Items.Add(security);
            console.Activate();
            // "security" selects the page whose PageId is "Security", so ids match regardless of
            // case.
            console.SelectItem("security");
            Assert.Same(security, console.ActiveItem);
            Assert.Same(console, security.Parent);
            // The context hook ran before InitModule.
            Assert.Equal(new[] { "Unlock=True", "InitModule" }, security.Calls);

            events.Publish(new NavigationRequestMessage("Services"));
            Assert.Same(services, console.ActiveItem);

            // An id that matches no page leaves the active page unchanged.
            console.SelectItem("Unknown");
            Assert.Same(services, console.ActiveItem);
        }
    }
}
