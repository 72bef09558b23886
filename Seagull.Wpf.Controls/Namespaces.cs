// Namespaces of the controls library that the parts import (using directives) but from which they use no type.
// Each holds only an internal marker so that the namespace exists.
namespace Seagull.Wpf.Controls.AttachedProperties { internal static class NamespaceMarker { } }
namespace Seagull.Wpf.Controls.Calendar { internal static class NamespaceMarker { } }
namespace Seagull.Wpf.Controls.Components { internal static class NamespaceMarker { } }
namespace Seagull.Wpf.Controls.DataGridExtensions { internal static class NamespaceMarker { } }
namespace Seagull.Wpf.Extensions { internal static class NamespaceMarker { } }
namespace Seagull.Wpf.FilteredTreeView { internal static class NamespaceMarker { } }
namespace Seagull.Wpf.FilteredTreeView.Filtration { internal static class NamespaceMarker { } }
namespace Seagull.Wpf.FilteredTreeView.Interfaces { internal static class NamespaceMarker { } }
namespace Seagull.UI.FilteredTreeView { internal static class NamespaceMarker { } }
namespace Seagull.UI.FilteredTreeView.Interfaces { internal static class NamespaceMarker { } }
