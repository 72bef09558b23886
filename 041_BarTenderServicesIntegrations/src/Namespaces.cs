// Namespaces of this assembly that its files import (using directives) but from which they use no type.
// Each holds only an internal marker so that the namespace exists.
namespace BarTender.Services.Util { internal static class NamespaceMarker { } }
namespace BarTender.Services.Printing.Util { internal static class NamespaceMarker { } }
namespace BarTender.Services.Integrations.Actions.CustomAssembly { internal static class NamespaceMarker { } }
namespace BarTender.Services.Integrations.Actions.Util { internal static class NamespaceMarker { } }
namespace BarTender.Services.Integrations.Core.Util { internal static class NamespaceMarker { } }
namespace BarTender.Services.Integrations.Email { internal static class NamespaceMarker { } }
namespace BarTender.Services.Integrations.Helpers { internal static class NamespaceMarker { } }
namespace BarTender.Services.Integrations.Printer { internal static class NamespaceMarker { } }
namespace BarTender.Services.Integrations.Queue { internal static class NamespaceMarker { } }
namespace BarTender.Services.Integrations.TargetOperations { internal static class NamespaceMarker { } }
namespace BarTender.Services.Integrations.Util { internal static class NamespaceMarker { } }
namespace BarTender.Services.Integrations.Converter { internal static class NamespaceMarker { } }
namespace BarTender.Services.Integrations.Data { internal static class NamespaceMarker { } }
namespace BarTender.Services.Integrations.Integrations.MultiInput { internal static class NamespaceMarker { } }
namespace BarTender.Services.Integrations.Procedures { internal static class NamespaceMarker { } }
namespace BarTender.Services.Integrations.Triggers { internal static class NamespaceMarker { } }
