/*
 * Sets up the Ninject container for the builder's user interface. Load registers single shared
 * instances of the event aggregator, the window manager, the document model, the shell, the
 * integration services and the three tab pages. It binds a factory interface whose calls go
 * through UseFirstArgumentAsNameInstanceProvider, so a factory call names the view model it wants
 * with its first argument. It scans this assembly for concrete integration and action view models
 * and binds each one to IScreen under its class name, then makes each listed view a singleton.
 */
using System.Collections.ObjectModel;
using Caliburn.Micro;
using Ninject.Modules;
using Ninject.Extensions.Factory;
using Seagull.IntegrationUI.Builder.Main.Events;
using Seagull.IntegrationUI.Builder.Main.ViewModels;
using Seagull.IntegrationUI.Builder.Main.DataSources;
using Seagull.IntegrationUI.Builder.Core.Variables;
using Seagull.Model.IntegrationBuilder;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls.Special;
using Ninject.Parameters;
using System.Linq;
using System.Reflection;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations.WatchServiceIntegration;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations.TaskSchedulerIntegration;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations.EmailTriggerIntegration;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations.KeyboardIntegration;

namespace Seagull.IntegrationUI.Builder.Main
{
    public class NinjectBindings : NinjectModule
    {
        /// <summary>
        /// ToSelf in singleton scope makes the kernel create each listed view on its first request
        /// and hand back that same instance for every later request.
        /// </summary>
        private void BindViewAsSingleton()
        {
            // The container-style action views (group, while, for loop, select case, case) are
            // bound first, then the single-step action views.
            Bind<Views.Actions.ActionGroupView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.WhileActionGroupView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.ForLoopActionGroupView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.SelectCaseActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.CaseActionView>().ToSelf().InSingletonScope();

            // views
            Bind<Views.Actions.BarTenderBatchActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.BarTenderCommandLineActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.CopyFileActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.CreateFolderActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.DeleteFileActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.IntegrationCommandScriptActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.LoadFileActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.MessageActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.MoveFileActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.PowerShellCommandActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.PrintActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.ReadSerialPortActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.ReadSocketActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.RenameFileActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.SaveFileActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.ScriptActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.SendEmailActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.SendMessageQueueActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.SendSocketActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.SendWebRequestActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.SetVariablesActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.SetOneVariableActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.ShellCommandActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.StringTransformActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.WaitForFileActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.WriteSerialPortActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.XslTransformActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.DelayActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.ForEachDatabaseRecordActionView>().ToSelf().InSingletonScope();
			Bind<Views.Actions.TransformTextToRecordSetActionView>().ToSelf().InSingletonScope();
			Bind<Views.Actions.IncrementVariableActionView>().ToSelf().InSingletonScope();
			Bind<Views.Actions.DecrementVariableActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.StopActionView>().ToSelf().InSingletonScope();
            Bind<Views.Actions.GotoActionView>().ToSelf().InSingletonScope();

            Bind<Views.Integrations.IntegrationGeneralOptionsView>().ToSelf().InSingletonScope();
            Bind<Views.Integrations.IntegrationEventDataView>().ToSelf().InSingletonScope();

            Bind<Views.Controls.VariableOptionsView>().ToSelf().InSingletonScope();

            // Views that share a simple name, such as the EventDataView classes here and under
            // FileTriggerIntegration and DatabaseIntegration, are different types, so each needs
            // its own binding.
            Bind<Views.Integrations.EmailTriggerIntegration.InboxOptionsView>().ToSelf().InSingletonScope();
            Bind<Views.Integrations.EmailTriggerIntegration.SetupOptionsView>().ToSelf().InSingletonScope();
            Bind<Views.Integrations.EmailTriggerIntegration.EventDataView>().ToSelf().InSingletonScope();

            Bind<Views.Integrations.FileTriggerIntegration.FolderOptionsView>().ToSelf().InSingletonScope();
            Bind<Views.Integrations.FileTriggerIntegration.EventDataView>().ToSelf().InSingletonScope();

            Bind<Views.Integrations.MessageQueueIntegration.QueueOptionsView>().ToSelf().InSingletonScope();

            Bind<Views.Integrations.ScheduledEventIntegration.ScheduleOptionsView>().ToSelf().InSingletonScope();

            Bind<Views.Integrations.SerialPortIntegration.DataOptionsView>().ToSelf().InSingletonScope();
            Bind<Views.Integrations.SerialPortIntegration.PortOptionsView>().ToSelf().InSingletonScope();
            Bind<Views.Integrations.SerialPortIntegration.ResponseOptionsView>().ToSelf().InSingletonScope();

            Bind<Views.Integrations.SocketIntegration.DataOptionsView>().ToSelf().InSingletonScope();
            Bind<Views.Integrations.SocketIntegration.SocketOptionsView>().ToSelf().InSingletonScope();
            Bind<Views.Integrations.SocketIntegration.ResponseOptionsView>().ToSelf().InSingletonScope();

            Bind<Views.Integrations.WebRequestIntegration.ResponseOptionsView>().ToSelf().InSingletonScope();
            Bind<Views.Integrations.WebRequestIntegration.ServerOptionsView>().ToSelf().InSingletonScope();

            Bind<Views.Integrations.DatabaseIntegration.RecordDetectionView>().ToSelf().InSingletonScope();
            Bind<Views.Integrations.DatabaseIntegration.EventDataView>().ToSelf().InSingletonScope();
        }

        /// <summary>
        /// For a factory method called as ("SomeViewModel", model), the kernel resolves the binding
        /// named "SomeViewModel" and passes only model on as a constructor argument.
        /// </summary>
        public class UseFirstArgumentAsNameInstanceProvider : StandardInstanceProvider
        {
            /// <summary>
            /// Uses the first factory method argument as the binding name.
            /// </summary>
            protected override string GetName(MethodInfo methodInfo, object[] arguments)
            {
                // The first argument must be a string. Any other type throws InvalidCastException,
                // and a factory method with no parameters throws IndexOutOfRangeException.
                return (string)arguments[0];
            }

            /// <summary>
            /// Excludes the first constructor argument from the constructor arugments list.
            /// </summary>
            /// <returns>An array of <see cref="Ninject.Parameters.IConstructorArgument"/>.</returns>
            protected override IConstructorArgument[] GetConstructorArguments(MethodInfo methodInfo, object[] arguments)
            {
                // The base class builds one constructor argument per factory parameter, in
                // parameter order. Skip(1) drops the one made from the name, so the name is never
                // offered to the view model's constructor.
                return base.GetConstructorArguments(methodInfo, arguments).Skip(1).ToArray();
            }
        }

        /// <summary>
        /// The constructor does no work; all registration happens in Load.
        /// </summary>
        public NinjectBindings()
        {
        }

        /// <summary>
        /// Binds the application's services, the shell and its tab pages, the view model factory
        /// and the views. The kernel calls this once when the bootstrapper loads this assembly.
        /// </summary>
        public override void Load()
        {
            // One event aggregator and window manager for the whole application.
            Bind<IEventAggregator>().To<EventAggregator>().InSingletonScope();
            Bind<IWindowManager>().To<WindowManager>().InSingletonScope();

            // The open document, the shell and the integration service connections are shared by
            // everything that asks for them. UndoRedoOperation is bound by the shell to the
            // active page.
            Bind<Models.Core.DocumentModel>().ToSelf().InSingletonScope();
            // Every consumer that asks for the shell gets the same ShellViewModel, so state it
            // holds is seen application-wide.
            Bind<ShellViewModel>().ToSelf().InSingletonScope();
            Bind<BuilderIntegrationServices>().ToSelf().InSingletonScope();

            // The shell's tab pages in the order it indexes them: the start page is page 0 and
            // the edit page is page 1.
            Bind<ITabPageViewModel>().To<StartPageViewModel>().InSingletonScope();
            Bind<ITabPageViewModel>().To<EditPageViewModel>().InSingletonScope();
            // Because the pages are collected in the order they are registered, the deploy page
            // follows as page 2.
            Bind<ITabPageViewModel>().To<DeployPageViewModel>().InSingletonScope();
            // ToMethod has no scope here, so every resolution builds a new collection. Each
            // collection holds the same singleton page instances, but adding or removing a page in
            // one collection does not change another.
            Bind<ObservableCollection<ITabPageViewModel>>().ToMethod(context => new ObservableCollection<ITabPageViewModel>(context.Kernel.GetAll<ITabPageViewModel>()));

            // The factory resolves the integration and action view models by name: the name is
            // the model's type name followed by "ViewModel", the name of the view model class.
            Bind<IViewModelFactory>().ToFactory(() => new UseFirstArgumentAsNameInstanceProvider());
            // Only this assembly's types are scanned. IsAbstract also excludes interfaces, which,
            // like abstract classes, cannot be constructed by the kernel.
            var viewModelTypes = typeof(NinjectBindings).Assembly.GetTypes().Where(type => !type.IsAbstract &&
                (typeof(IntegrationViewModelBase).IsAssignableFrom(type) || typeof(ActionViewModelBase).IsAssignableFrom(type)));
            foreach (var viewModelType in viewModelTypes)
            {
                // The binding name is the simple class name without its namespace, so two view
                // models with the same class name would both match one name. No scope is given, so
                // each factory call creates a new view model.
                Bind<IScreen>().To(viewModelType).Named(viewModelType.Name);
            }

            // Bindings are only resolved after Load returns, so registering the views last does
            // not affect the view model bindings above.
            BindViewAsSingleton();
        }
    }
}
