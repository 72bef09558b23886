// Namespaces that the part imports (using directives) but from which it uses no type.
// Each holds only an internal marker so that the namespace exists.
namespace BarTender.Diagnostics { internal static class NamespaceMarker { } }
namespace BarTender.Support { internal static class NamespaceMarker { } }
namespace Seagull.Text.Symbols { internal static class NamespaceMarker { } }
