using System.IO;

namespace Seagull.Librarian.Core
{
    /// <summary>
    /// Handles any constants used by the Vault, paths are always made in reference to the lib:// syntax.
    /// </summary>
    public static class Constants
    {
        // The Windows volume separator, written out: Path.VolumeSeparatorChar is '/' on Mono.
        public readonly static string VaultPrefix = "lib" + ':';
        public readonly static string VaultRootString = VaultPrefix + @"//";
        public readonly static int VaultRootLength = VaultRootString.Length;
    }
}
