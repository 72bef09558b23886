// Stand-in for DevExpress WPF: namespaces the WPF parts import but from which they use no type.
namespace DevExpress.Data.Async.Helpers { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Controls { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Editors.Flyout { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.WindowsUI { internal static class NamespaceMarker { } }
namespace DevExpress.XtraScheduler.Localization { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Editors.Validation { internal static class NamespaceMarker { } }
