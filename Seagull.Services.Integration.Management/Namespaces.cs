// Namespaces of the client that the parts import (using directives) but from which they use no type.
// Each holds only an internal marker so that the namespace exists.
namespace Seagull.Services.Integration.Management.Contract.Exceptions { internal static class NamespaceMarker { } }
