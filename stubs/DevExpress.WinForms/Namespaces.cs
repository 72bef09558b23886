// Stand-in for DevExpress WinForms: namespaces that the parts import but from which they use no type.
namespace DevExpress.XtraEditors.Container { internal static class NamespaceMarker { } }
