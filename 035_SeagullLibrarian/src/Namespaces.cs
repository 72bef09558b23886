// Namespace that other parts import (using directives) but from which they use no type.
namespace Seagull.Librarian.Models { internal static class NamespaceMarker { } }
