/*
 * A thin wrapper over the Seagull.Librarian.Core vault calls that checks whether an item path
 * exists and reads a file item's data into an in-memory stream.
 */
using System;
using System.IO;

namespace SupportCollector
{
	/// <summary>
	/// Simple wrapper around the Vault 
	/// </summary>
	class VaultHelper
	{
		public static string VaultPrefix
		{
			get { return Seagull.Librarian.Core.Constants.VaultPrefix; }
		}

		public bool VaultItemExists(string vaultItemPath)
		{
			return Seagull.Librarian.Core.Vault.Exists(vaultItemPath, null);
		}

		public Stream GetVaultItemStream(string vaultItemPath)
		{
			// Stream.Null is returned when the item is a directory, has no data or the lookup
			// throws, so callers get an empty stream and never null.
			Stream stream = Stream.Null;

			Seagull.Librarian.Core.VaultItem.Property[] properties = { Seagull.Librarian.Core.VaultItem.Property.FileData, Seagull.Librarian.Core.VaultItem.Property.ItemType };

			try
			{
				Seagull.Librarian.Core.VaultItem item = Seagull.Librarian.Core.Vault.Get(vaultItemPath, properties);
				if((item.FileData != null) && (item.IsDirectory == false))
				{
					stream = new MemoryStream(item.FileData);
				}
			}
			catch(Exception)
			{}

			return stream;
		}
	}
}
