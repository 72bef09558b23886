/*
 * Registers WPF view types with Ninject and supplies an instance provider for factory interfaces.
 * BindViewAsSingleton binds each view to itself in singleton scope, so the kernel builds one
 * instance per view type and hands that same object to every later request.
 * UseFirstArgumentAsNameInstanceProvider changes how a generated factory method is resolved. Its
 * first argument becomes the name of the binding to look up. The remaining arguments become
 * constructor arguments.
 */
#region Using Directives

using System.Linq;
using Ninject;
using Ninject.Extensions.Factory;
using Ninject.Modules;
using Seagull.BarTender.Print;
using Seagull.Framework.Interface;
using Seagull.Framework.Util;
using Seagull.IntegrationUI.Builder.Main.Commands.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.Views.Actions;
using Seagull.IntegrationUI.Builder.Main.Views.Controls;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations.DatabaseIntegration;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations.EmailTriggerIntegration;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations.FileTriggerIntegration;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations.MessageQueueIntegration;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations.ScheduledEventIntegration;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations.SerialPortIntegration;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations.SocketIntegration;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations.WebRequestIntegration;
using Seagull.IntegrationUI.CloudStorage.Util;
using Seagull.Librarian;
using Seagull.Security;
using Seagull.Services.StorageSite.Accounts;
using Seagull.Text.Symbols;
using Seagull.Wpf.Mvvm;
using Seagull.Wpf.Mvvm.Views;

#endregion Using Directives

namespace Seagull.IntegrationUI.Builder.Main
{
    public partial class NinjectBindings : NinjectModule
    {
        #region Lifecycle Methods

        public NinjectBindings()
        {
        }

        #endregion Lifecycle Methods

        #region Private Methods

        // This does the actual binding of our views
        private void BindViewAsSingleton()
        {
            //Template views.

            Bind<ActionGroupView>().ToSelf().InSingletonScope();

            // Singleton scope means the kernel creates each view on its first request and returns
            // that same object afterwards, so anything left on a view (data context, control
            // state) carries over to its next use; switching to a transient scope would create a
            // new view on each request.
            Bind<BarTenderBatchActionView>().ToSelf().InSingletonScope();
            Bind<BarTenderCommandLineActionView>().ToSelf().InSingletonScope();
            Bind<CopyFileActionView>().ToSelf().InSingletonScope();
            Bind<CreateFolderActionView>().ToSelf().InSingletonScope();
            Bind<DeleteFileActionView>().ToSelf().InSingletonScope();
            Bind<IntegrationCommandScriptActionView>().ToSelf().InSingletonScope();
            Bind<LoadFileActionView>().ToSelf().InSingletonScope();
            Bind<MessageActionView>().ToSelf().InSingletonScope();
            Bind<MoveFileActionView>().ToSelf().InSingletonScope();
            Bind<PowerShellCommandActionView>().ToSelf().InSingletonScope();
            Bind<PrintActionView>().ToSelf().InSingletonScope();
            Bind<ReadSerialPortActionView>().ToSelf().InSingletonScope();
            Bind<ReadSocketActionView>().ToSelf().InSingletonScope();
            Bind<RenameFileActionView>().ToSelf().InSingletonScope();
            Bind<SaveFileActionView>().ToSelf().InSingletonScope();
            Bind<ScriptActionView>().ToSelf().InSingletonScope();
            Bind<SendEmailActionView>().ToSelf().InSingletonScope();
            Bind<SendMessageQueueActionView>().ToSelf().InSingletonScope();
            Bind<SendSocketActionView>().ToSelf().InSingletonScope();
            Bind<SendWebRequestActionView>().ToSelf().InSingletonScope();
            Bind<SetVariablesActionView>().ToSelf().InSingletonScope();
            Bind<ShellCommandActionView>().ToSelf().InSingletonScope();
            Bind<StringTransformActionView>().ToSelf().InSingletonScope();
            Bind<WaitForFileActionView>().ToSelf().InSingletonScope();
            Bind<WriteSerialPortActionView>().ToSelf().InSingletonScope();
            Bind<XslTransformActionView>().ToSelf().InSingletonScope();

            // These bindings follow the same singleton rule as the ones above; their order has no
            // effect on how they resolve.
            Bind<DelayActionView>().ToSelf().InSingletonScope();
            Bind<ForEachDatabaseRecordActionView>().ToSelf().InSingletonScope();
            Bind<TransformTextToRecordSetActionView>().ToSelf().InSingletonScope();

            Bind<IntegrationGeneralOptionsView>().ToSelf().InSingletonScope();
            Bind<IntegrationEventDataView>().ToSelf().InSingletonScope();

            Bind<VariableOptionsView>().ToSelf().InSingletonScope();

            Bind<InboxOptionsView>().ToSelf().InSingletonScope();
            Bind<SetupOptionsView>().ToSelf().InSingletonScope();

            Bind<FolderOptionsView>().ToSelf().InSingletonScope();
            // The fully qualified name is required because EventDataView exists in both the
            // FileTriggerIntegration and DatabaseIntegration namespaces, and both are imported;
            // the bare name would be ambiguous and fail to compile.
            Bind<Views.Integrations.FileTriggerIntegration.EventDataView>().ToSelf().InSingletonScope();

            Bind<QueueOptionsView>().ToSelf().InSingletonScope();

            Bind<ScheduleOptionsView>().ToSelf().InSingletonScope();

            // DataOptionsView and ResponseOptionsView exist in more than one imported integration
            // namespace, so each is qualified to choose the serial port version.
            Bind<Views.Integrations.SerialPortIntegration.DataOptionsView>().ToSelf().InSingletonScope();
            Bind<PortOptionsView>().ToSelf().InSingletonScope();
            Bind<Views.Integrations.SerialPortIntegration.ResponseOptionsView>().ToSelf().InSingletonScope();

            // These are qualified to choose the socket versions of the same short names bound
            // above for the serial port.
            Bind<Views.Integrations.SocketIntegration.DataOptionsView>().ToSelf().InSingletonScope();
            Bind<SocketOptionsView>().ToSelf().InSingletonScope();
            Bind<Views.Integrations.SocketIntegration.ResponseOptionsView>().ToSelf().InSingletonScope();

            // This ResponseOptionsView is the third with that short name and is qualified to the
            // web request namespace.
            Bind<Views.Integrations.WebRequestIntegration.ResponseOptionsView>().ToSelf().InSingletonScope();
            Bind<ServerOptionsView>().ToSelf().InSingletonScope();

            Bind<RecordDetectionView>().ToSelf().InSingletonScope();
            Bind<Views.Integrations.DatabaseIntegration.EventDataView>().ToSelf().InSingletonScope();
        }

        #endregion Private Methods

        /// <summary>
        /// A generated factory calls this provider to choose which binding to resolve and which
        /// values to pass to the constructor. This override makes the first factory argument the
        /// binding name instead of a constructor value.
        /// </summary>
        public class UseFirstArgumentAsNameInstanceProvider : StandardInstanceProvider
        {
            protected override string GetName(System.Reflection.MethodInfo methodInfo, object[] arguments)
            {
                // The first argument must be a string. For a factory call Create("Print",
                // settings), this resolves the binding named "Print". A non-string first argument
                // throws InvalidCastException, and a method with no arguments throws
                // IndexOutOfRangeException.
                return (string)arguments[0];
            }

            protected override Ninject.Parameters.IConstructorArgument[] GetConstructorArguments(System.Reflection.MethodInfo methodInfo, object[] arguments)
            {
                // The base class builds one constructor argument per factory parameter; Skip(1)
                // drops the name. For Create("Print", settings), only settings reaches the
                // constructor, so constructors need no parameter for the name.
                return base.GetConstructorArguments(methodInfo, arguments).Skip(1).ToArray();
            }
        }
    }
}
