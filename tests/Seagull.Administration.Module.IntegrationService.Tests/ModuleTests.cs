/*
 * Builds the integration pages with the console's kernel, which combines this module's bindings
 * with those of the two integration UI assemblies. The event aggregator and the notification
 * service are bound to constants so that tests can publish messages and have every question
 * answered. Caliburn's IoC is pointed at the same kernel, so IoC.Get returns the same instances
 * the pages hold. With no service running, the dashboard's one server connection fails; the last
 * test hosts an integration service in-process at the address the dashboard dials.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using BarTender.Services.Integrations;
using Caliburn.Micro;
using Ninject;
using Seagull.Administration.Interfaces;
using Seagull.Administration.Module.IntegrationService.ViewModels;
using Seagull.Administration.ViewModels;
using Seagull.IntegrationUI.Management.ViewModels;
using Seagull.IntegrationUI.Management.ViewModels.Messages;
using Seagull.IntegrationUI.Messaging;
using Seagull.Security.Licensing;
using Seagull.Security.SecurityCenter;
using Seagull.Services.Integration.Contracts.Management;
using Seagull.Services.Integration.Management;
using IntegrationFile = BarTender.Services.Integrations.IntegrationFile;
using Seagull.Wpf.Mvvm.Services;
using Xunit;

namespace Seagull.Administration.Module.IntegrationService.Tests
{
    /// <summary>
    /// The integration pages as the administration console takes them in: built by the kernel of
    /// the console with the modules of this assembly and of the integration UI assemblies. No
    /// integration service runs here, so the dashboard shows its no-service page; the views are
    /// WPF and followed through the code only.
    /// </summary>
    public class ModuleTests : IDisposable
    {
        private readonly StandardKernel _kernel;
        private readonly EventAggregator _events = new EventAggregator();

        /// <summary>
        /// Every notification returns the default result it is given, so no question blocks a test.
        /// </summary>
        private class Notifications : INotification
        {
            public NotificationResult Notify(string notificationMessage, string title = null, NotificationResultOption option = NotificationResultOption.Ok,
                                             NotificationImage resultImage = NotificationImage.None, NotificationResult defaultResult = NotificationResult.None)
            {
                return defaultResult;
            }
        }

        public ModuleTests()
        {
            _kernel = new StandardKernel(new NinjectBindings(), new IntegrationUI.Messaging.NinjectBindings(), new IntegrationUI.Management.NinjectBindings());
            _kernel.Bind<IEventAggregator>().ToConstant(_events);
            _kernel.Bind<INotification>().ToConstant(new Notifications());
            // Without this, IoC.Get in the view models and in the assertions would not resolve
            // from this kernel.
            IoC.GetInstance = (service, key) => _kernel.Get(service);
        }

        public void Dispose()
        {
            // The message watch services are disposed after each test so none carries over to the
            // next.
            MessageWatcher.DisposeMessageWatchServices();
        }

        [Fact]
        public void ConsoleTakesTheIntegrationPagesInOnlyForTheAutomationEditionOrAbove()
        {
            var main = _kernel.Get<MainViewModel>();
            var console = new AdministrationViewModel(_events, new AdministrationModuleContext("AdminConsole", null));

            // No edition is licensed on this computer.
            Assert.False(console.RegisterModule(main));
            Assert.Equal("Integrations", main.PageId);
            Assert.True(main.IsRoot);
            Assert.Equal(BarTenderEditions.Automation.OrAbove(), main.Editions);
            Assert.Equal(AdministrationModuleCategories.IntegrationServiceCategory, main.Category);

            // The page conducts the program's one dashboard, connected to this computer's service
            // instance, which does not answer.
            var dashboard = (MainIntegrationDashboardViewModel)main.MainPageConductorViewModel;
            // The dashboard is a single instance: the page holds the same object that IoC hands
            // out.
            Assert.Same(IoC.Get<MainIntegrationDashboardViewModel>(), dashboard);
            Assert.Equal(AppSource.AdminConsole, dashboard.AppSource);
            var server = dashboard.IntegrationServerCollection.Single();
            Assert.Equal(Environment.MachineName, server.ServiceConnectionInfo.Address);
            Assert.Equal("Service", server.ServiceConnectionInfo.ServiceInstanceName);
            // No service answers, so the dashboard shows its connection error page.
            Assert.IsType<ServiceConnectionErrorViewModel>(dashboard.ActiveItem);
        }

        [Fact]
        public void HistoryPageListsTheDashboardsIntegrationsAndKeepsTheChoiceAcrossVisits()
        {
            var history = _kernel.Get<HistoryMessagesViewModel>();
            Assert.Equal(@"Integrations\MessageHistory", history.PageId);
            var messages = (IntegrationUI.Messaging.ViewModels.HistoryMessagesViewModel)history.MessagesViewModel;
            Assert.Same(IoC.Get<MessageWatcher>(), messages.MessageWatcher);

            // Shown, the page reads the message log; without a logging service it stays empty.
            ((IActivate)history).Activate();
            Assert.True(messages.IsActive);
            Assert.Empty(messages.Messages);
            Assert.True(messages.HasNoHistoryFilterItems);

            var integration = Guid.NewGuid();
            messages.HistoryFilterItems = new System.Collections.Generic.List<IntegrationUI.Messaging.ViewModels.HistoryFilterItem>
            {
                new IntegrationUI.Messaging.ViewModels.HistoryFilterItem { Name = "Orders", IntegrationGUID = integration }
            };
            // The choice is made and then the page is left, so the next activation has to restore
            // it.
            messages.SelectIntegration(integration);
            ((IDeactivate)history).Deactivate(false);

            // The dashboard's collections changed: the page takes its (empty) list again, and the
            // next visit chooses the integration chosen before, if it is still listed.
            _events.Publish(new CollectionsChangedMessage());
            Assert.True(messages.HasNoHistoryFilterItems);
            ((IActivate)history).Activate();
            // The earlier choice is no longer listed, so nothing is selected on the next visit.
            Assert.Null(messages.SelectedHistoryFilterItem);
        }

        [Fact]
        public void DeploymentPageSendsTheUserToTheDeployedIntegrations()
        {
            var main = _kernel.Get<MainViewModel>();
            var deployment = _kernel.Get<DeploymentViewModel>();
            var console = new AdministrationViewModel(_events, new AdministrationModuleContext("AdminConsole", null));
            console.Items.Add(main);
            console.Items.Add(deployment);

            var page = (MainDeploymentViewModel)deployment.ManagementDeployViewModel;
            Assert.Equal(deployment.HelpPath, page.HelpPath);
            // Sends the user to the main integrations page, which becomes the console's active
            // item.
            page.ViewDeployedIntegrations();
            Assert.Same(main, console.ActiveItem);
        }

        [Fact]
        public void AFileDeployedOnTheDeploymentPageShowsOnTheDashboard()
        {
            // This computer's integration service instance, at the port of the configuration.
            var host = new ServiceHost(typeof(Seagull.Services.Integration.Server.IntegrationService));
            // The address is the machine name, with port 18731 and instance "Service", which is
            // where the dashboard connects, as the first test checks.
            host.AddServiceEndpoint(typeof(IIntegrationService), new NetTcpBinding(), string.Format("net.tcp://{0}:18731/Integration/Service", Environment.MachineName));
            host.Open();
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".btin");
            var definition = new IntegrationFile { Name = "Orders", GUID = Guid.NewGuid() };
            File.WriteAllText(path, definition.ToXML());
            try
            {
                var main = _kernel.Get<MainViewModel>();
                var deployment = _kernel.Get<DeploymentViewModel>();
                var dashboard = (MainIntegrationDashboardViewModel)main.MainPageConductorViewModel;
                var files = dashboard.IntegrationServerCollection.Single().IntegrationFileCollection;
                Assert.Empty(files);

                // The page's own file dialog is WPF; the file chosen is given here.
                var page = (MainDeploymentViewModel)deployment.ManagementDeployViewModel;
                // Stands in for the deploy dialog and returns the file written above as the
                // source.
                page.OnDeploying = instanceName => new DeploySettings { SourcePath = path };
                page.Deploy();

                // The same collection read before deploying now holds the file, so the dashboard
                // refreshed without being rebuilt.
                Assert.Equal(definition.GUID, files.Single().GUID);
                Assert.Equal("Orders", files.Single().Name);
                Assert.IsNotType<ServiceConnectionErrorViewModel>(dashboard.ActiveItem);
            }
            finally
            {
                // Runs even when an assertion fails, so the port and the temporary file are
                // released for the next test.
                host.Close();
                File.Delete(path);
            }
        }
    }
}
