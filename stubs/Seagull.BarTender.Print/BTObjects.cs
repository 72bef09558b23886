// Stand-in for the print engine's COM automation interop: only its namespace, which 011 imports without using a type from it.
namespace BTObjects
{
    internal static class NamespaceMarker
    {
    }
}
