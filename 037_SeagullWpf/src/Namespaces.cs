// Namespaces of this library that the parts import (using directives) but from which they use no type.
// Each holds only an internal marker so that the namespace exists.
namespace Seagull.Wpf.Core.Extensions { internal static class NamespaceMarker { } }
namespace Seagull.Wpf.Utility { internal static class NamespaceMarker { } }
namespace Seagull.Wpf.ViewModels { internal static class NamespaceMarker { } }
