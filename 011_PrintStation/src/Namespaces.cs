// Namespaces of this program that its files import (using directives) but from which they use no type.
// Each holds only an internal marker so that the namespace exists.
namespace PrintStation.DocumentLibrary.FileTypes.BTFileTypes { internal static class NamespaceMarker { } }
namespace PrintStation.DocumentLibrary.UI { internal static class NamespaceMarker { } }
namespace PrintStation.Library { internal static class NamespaceMarker { } }
namespace PrintStation.Library.Collections { internal static class NamespaceMarker { } }
namespace PrintStation.Library.Helpers { internal static class NamespaceMarker { } }
namespace PrintStation.Library.UI { internal static class NamespaceMarker { } }
namespace PrintStation.PSEngine.Interfaces { internal static class NamespaceMarker { } }
namespace PrintStation.UI.Controls.Viewers { internal static class NamespaceMarker { } }
