// Namespaces of the contracts that the parts import (using directives) but from which they use no type.
// Each holds only an internal marker so that the namespace exists.
namespace Seagull.Services.Integration.Contracts.Exceptions { internal static class NamespaceMarker { } }
namespace Seagull.Services.Integration.Contracts.Services { internal static class NamespaceMarker { } }
