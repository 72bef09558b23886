using System;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using Ninject;
using Seagull.Administration.Interfaces;
using Seagull.Administration.Messages;
using Seagull.Administration.Module.WindowsServices.Models;
using Seagull.Administration.Module.WindowsServices.ViewModels;
using Seagull.Administration.ViewModels;
using Seagull.Framework.Utility;
using Xunit;

namespace Seagull.Administration.Module.WindowsServices.Tests
{
    /// <summary>
    /// What of the services page loads without WPF: the module's bindings, the page as the console
    /// takes it in, and the regional settings. The service rows and the page's start (which
    /// builds them) use WPF types and are followed through the code only.
    /// </summary>
    public class ModuleTests
    {
        [Fact]
        public void ConsoleTakesThePageInForAnyEdition()
        {
            var kernel = new StandardKernel(new NinjectBindings());
            Assert.Same(kernel.Get<WindowsServiceControllerViewModelFactory>(), kernel.Get<WindowsServiceControllerViewModelFactory>());
            var page = kernel.Get<MainViewModel>();

            var events = new EventAggregator();
            var console = new AdministrationViewModel(events, new AdministrationModuleContext("AdminConsole", null));
            // No edition is licensed on this computer; the page names none.
            Assert.True(console.RegisterModule(page));
            Assert.NotNull(page.Context);

            events.Publish(new NavigationRequestMessage("Services"));
            Assert.Same(page, console.ActiveItem);
        }

        [Fact]
        public void LanguageChosenOnThePageIsSavedForTheServices()
        {
            // An installed language is a culture folder beside the console holding its satellite.
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sv");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "AdminConsole.resources.dll"), string.Empty);
            var stored = CultureSupport.GetServiceCultureNameRegistryValue;
            CultureSupport.SetServiceCultureRegistryValue(null);
            try
            {
                var page = new StandardKernel(new NinjectBindings()).Get<MainViewModel>();
                var settings = (RegionalSettingsViewModel)page.RegionalSettingsViewModel;
                Assert.Equal(new[] { "", "sv" }, settings.Languages.Select(l => l.CultureSelector).ToArray());
                Assert.Equal("", settings.SelectedLanguage.CultureSelector);

                // Choices made before the settings are shown are no edits.
                settings.SelectedLanguage = settings.Languages[1];
                settings.SelectedLanguage = settings.Languages[0];
                Assert.False(page.HasDataChanged);

                // The page's activation activates the settings it conducts (ConductWith).
                ((IActivate)settings).Activate();
                settings.SelectedLanguage = settings.Languages[1];
                Assert.True(page.HasDataChanged);

                page.Save();
                Assert.Equal("sv", CultureSupport.GetServiceCultureNameRegistryValue);
                Assert.False(page.HasDataChanged);

                var reopened = new StandardKernel(new NinjectBindings()).Get<MainViewModel>();
                Assert.Equal("sv", ((RegionalSettingsViewModel)reopened.RegionalSettingsViewModel).SelectedLanguage.CultureSelector);
                Assert.False(reopened.HasDataChanged);
            }
            finally
            {
                CultureSupport.SetServiceCultureRegistryValue(new CultureSupport.LanguageSelection(string.Empty, stored));
                Directory.Delete(folder, true);
            }
        }
    }
}
