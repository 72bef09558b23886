// Namespaces of this library that the parts import (using directives) but from which they use no type.
// Each holds only an internal marker so that the namespace exists.
namespace Seagull.Wpf.Mvvm.Converters { internal static class NamespaceMarker { } }
namespace Seagull.Wpf.Mvvm.Exceptions { internal static class NamespaceMarker { } }
namespace Seagull.Wpf.Mvvm.Views { internal static class NamespaceMarker { } }
