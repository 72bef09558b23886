// Namespaces that this part's files import (using directives) but from which they use no type.
// Each holds only an internal marker so that the namespace exists. The last group belongs to
// assemblies that are not in the code base and that only this part imports.
namespace Seagull.IntegrationUI.Builder.Main.Actions.OutputColumns { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.DataSources { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.Events { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.Jobs { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.MetaData.DevExApis { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.Models.Actions { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.Models.Integrations { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.Models.Integrations.FileTriggerIntegration { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.Models.Options { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.Models.Services { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.Responsibilities { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.Services.Core { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.Support.Messages.Events { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.Utilities.Converters { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.Utilities.InterfaceImplementations.Utilities { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.AccountSetup { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Attributes { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls.Special { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Editing.ViewModels.Arguments { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Editing.ViewModels.Variables { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations.KeyboardIntegration { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations.TaskSchedulerIntegration { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations.WatchServiceIntegration { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Logging.ActionLog { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Manager { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Manager.Messages { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewIntegrationWizard.BasicFileTrigger { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Builder.Core.Variables { internal static class NamespaceMarker { } }
namespace Seagull.Model.IntegrationBuilder { internal static class NamespaceMarker { } }
namespace Seagull.HelperObjects.Caliburn.Micro { internal static class NamespaceMarker { } }
namespace Seagull.BarTender.Integration { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Management.BuilderActionViewModel { internal static class NamespaceMarker { } }
namespace Seagull.IntegrationUI.Messaging.Product { internal static class NamespaceMarker { } }
namespace Seagull.IO.Extensions { internal static class NamespaceMarker { } }
