// Namespaces of the system database entities that the parts import (using directives) but from which
// they use no type. Each holds only an internal marker so that the namespace exists.
namespace Seagull.BtSystem.Data.Entity { internal static class NamespaceMarker { } }
