using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Linq;
using System.Security.Principal;
using Seagull.Librarian.Core.DataAccess;
using static Seagull.Security.SecurityManager;

namespace Seagull.Librarian.Core
{
	/// <summary>
	/// The vault: files and folders under "lib://", with revisions, check-out locks, drafts and a
	/// transaction log, kept in the system database (tables of DataAccess/LibDB.sql).
	/// </summary>
	/// <remarks>
	/// A path may end in a query: "?r3" names revision 3, "?l" the latest revision; without one the
	/// head revision is meant. Database failures throw a VaultException with DbNotConfigured or
	/// DbCantConnect.
	/// </remarks>
	public static class Vault
	{
		/// <summary>
		/// Set by hosts that use the vault as a library with nobody at the screen.
		/// </summary>
		public static bool IsSdk { get; set; }

		private const string ItemColumns =
			"i.ItemID AS ItemID, i.Path AS Path, i.Name AS Name, i.IsDirectory AS IsDirectory, CAST(i.IsDirectory AS int) AS ItemType, " +
			"i.IsDeleted AS IsDeleted, i.HeadRevision AS HeadRevision, i.LockUser AS LockUser, " +
			"CAST(CASE WHEN i.LockUser IS NULL THEN 0 ELSE 1 END AS bit) AS Locked, " +
			"CAST(CASE WHEN i.LockUser = @User THEN 1 ELSE 0 END AS bit) AS LockedByUser, " +
			"i.DraftRevision AS DraftRevision, CAST(CASE WHEN i.DraftRevision IS NULL THEN 0 ELSE 1 END AS bit) AS IsInDraft, " +
			"i.CreatedTime AS CreatedTime, i.TransactionID AS [Transaction], i.TransactionID AS TransactionID, " +
			"r.Revision AS Revision, r.Comment AS Comment, r.Size AS Size, r.ModifiedTime AS ModifiedTime, r.ModifiedTime AS LastWriteTime, " +
			"r.TransactionID AS RevisionTransaction, s.Name AS State, CAST(ISNULL(s.Published, 0) AS bit) AS IsPublished, " +
			"t.Path AS TransactionPath, t.Type AS Action, t.UserName AS UserName, t.DomainUserName AS DomainUserName, " +
			"t.UserDisplayName AS UserDisplayName, t.UserPrincipalName AS UserPrincipalName, t.Computer AS Computer";

		private const string ItemTables =
			" FROM LibItems i LEFT JOIN LibRevisions r ON r.ItemID = i.ItemID LEFT JOIN LibFileStates s ON s.StateID = r.StateID" +
			" LEFT JOIN LibTransactions t ON t.TransactionID = i.TransactionID";

		private const string HeadRevision = "(r.Revision = i.HeadRevision OR r.Revision IS NULL)";

		/// <summary>
		/// Reads the database configuration again and opens a connection to it.
		/// </summary>
		public static void Connect()
		{
			VaultProvider.RefreshConnection();
			using (new VaultConnection())
			{
			}
		}

		public static string GetConnectionString()
		{
			using (DbConnection connection = VaultProvider.CreateConnection())
			{
				return connection.ConnectionString;
			}
		}

		public static IVaultSecurityContext GetSecurityContext()
		{
			return VaultSecurityContext.Instance;
		}

		/// <summary>
		/// The folder that holds the path ("lib://a/b.lbl" gives "lib://a", "lib://a" gives
		/// "lib://"); null for the root.
		/// </summary>
		public static string GetParentPath(string path)
		{
			int revision;
			string itemPath = ParsePath(path, out revision);
			if (itemPath.Length <= Constants.VaultRootLength)
			{
				return null;
			}
			return itemPath.Substring(0, Math.Max(itemPath.LastIndexOf('/'), Constants.VaultRootLength));
		}

		/// <summary>
		/// Whether the path names an item that is not deleted and has the revision asked for: the
		/// one the path names, else one matching <paramref name="search"/>'s IsPublished.
		/// </summary>
		public static bool Exists(string path, VaultItem search = null)
		{
			int revision;
			string itemPath = ParsePath(path, out revision);
			using (VaultConnection connection = new VaultConnection())
			using (DbCommand command = connection.CreateCommand("SELECT TOP 1 1" + ItemTables +
				" WHERE i.Path = @Path AND i.IsDeleted = 0 AND " + RevisionFilter(revision, search),
				"@Path", itemPath, "@Revision", revision, "@IsPublished", search?[VaultItem.Property.IsPublished]))
			{
				return command.ExecuteScalar() != null;
			}
		}

		public static VaultItem Get(string path, params VaultItem.Property[] properties)
		{
			return Get(path, properties, null);
		}

		/// <summary>
		/// The item at the path (a deleted one only when no other has the path), holding its
		/// identity and the given properties (all but FileData when null). With a
		/// <paramref name="search"/> item, the latest revision with its IsPublished is taken (the
		/// head revision when it holds none) and null is returned when there is none; without one,
		/// a missing item or revision throws PathNotFound or RevisionNotFound.
		/// </summary>
		public static VaultItem Get(string path, IEnumerable<VaultItem.Property> properties, VaultItem search = null)
		{
			int revision;
			string itemPath = ParsePath(path, out revision);
			List<VaultItem> items = Read(properties, true, "i.Path = @Path AND " + RevisionFilter(revision, search),
				"@Path", itemPath, "@Revision", revision, "@IsPublished", search?[VaultItem.Property.IsPublished]);
			if (items.Count == 0 && search == null)
			{
				throw new VaultException("The vault holds no " + path + ".", revision != 0 ? VaultException.Code.RevisionNotFound : VaultException.Code.PathNotFound, path);
			}
			return items.FirstOrDefault();
		}

		/// <summary>
		/// The item with the ID at its head revision; throws PathNotFound when there is none.
		/// </summary>
		public static VaultItem Get(int itemID, IEnumerable<VaultItem.Property> properties)
		{
			VaultItem item = Read(properties, true, "i.ItemID = @ItemID AND " + HeadRevision, "@ItemID", itemID).FirstOrDefault();
			if (item == null)
			{
				throw new VaultException("The vault holds no item " + itemID + ".", VaultException.Code.PathNotFound);
			}
			return item;
		}

		/// <summary>
		/// The items in the folder (and its subfolders with Recursive), by path.
		/// </summary>
		public static ReadOnlyCollection<VaultItem> GetDirectoryListing(string path, ListingFlags flags, IEnumerable<VaultItem.Property> properties)
		{
			int revision;
			string folder = ParsePath(path, out revision);
			string prefix = EscapeLike(folder.Length > Constants.VaultRootLength ? folder + "/" : folder);
			string where = "i.Path LIKE @Prefix ESCAPE '\\' AND i.Path <> @Path AND " + HeadRevision;
			if ((flags & ListingFlags.Recursive) == 0)
			{
				where += " AND i.Path NOT LIKE @Nested ESCAPE '\\'";
			}
			if ((flags & ListingFlags.HideFiles) != 0)
			{
				where += " AND i.IsDirectory = 1";
			}
			if ((flags & ListingFlags.HideDeleted) != 0)
			{
				where += " AND i.IsDeleted = 0";
			}
			return Read(properties, false, where + " ORDER BY i.Path", "@Path", folder, "@Prefix", prefix + "%", "@Nested", prefix + "%/%").AsReadOnly();
		}

		/// <summary>
		/// The transactions of the item at the path, oldest first; each entry holds its
		/// TransactionPath, TransactionID, Action, Comment, Revision and user.
		/// </summary>
		public static ReadOnlyCollection<VaultItem> GetFileHistory(string path, IEnumerable<VaultItem.Property> properties)
		{
			int revision;
			string itemPath = ParsePath(path, out revision);
			List<VaultItem> items = new List<VaultItem>();
			using (VaultConnection connection = new VaultConnection())
			using (DbCommand command = connection.CreateCommand(
				"SELECT i.ItemID AS ItemID, i.Path AS Path, i.Name AS Name, t.TransactionID AS [Transaction], t.TransactionID AS TransactionID, " +
				"t.Path AS TransactionPath, t.Type AS Action, t.Comment AS Comment, t.Revision AS Revision, t.UserName AS UserName, " +
				"t.DomainUserName AS DomainUserName, t.UserDisplayName AS UserDisplayName, t.UserPrincipalName AS UserPrincipalName, t.Computer AS Computer " +
				"FROM LibTransactions t JOIN LibItems i ON i.ItemID = t.ItemID " +
				"WHERE t.ItemID = (SELECT TOP 1 ItemID FROM LibItems WHERE Path = @Path ORDER BY IsDeleted, ItemID DESC) ORDER BY t.TransactionID",
				"@Path", itemPath))
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					items.Add(Fill(reader, properties));
				}
			}
			return items.AsReadOnly();
		}

		/// <summary>
		/// Sets each query's sddl to the access list of its item, or of the nearest folder above
		/// it that has one; null when none has.
		/// </summary>
		public static void GetSDDL(List<FileSecurityQuery> fileSecurityQuery)
		{
			using (VaultConnection connection = new VaultConnection())
			{
				foreach (FileSecurityQuery query in fileSecurityQuery)
				{
					List<object> parameters = new List<object>();
					for (string path = query.path; path != null; path = GetParentPath(path))
					{
						parameters.Add("@P" + parameters.Count / 2);
						parameters.Add(ParsePath(path, out int revision));
					}
					string list = string.Join(", ", parameters.Where((p, i) => i % 2 == 0));
					using (DbCommand command = connection.CreateCommand("SELECT TOP 1 Sddl FROM LibItems WHERE IsDeleted = 0 AND Sddl IS NOT NULL AND Path IN (" +
						list + ") ORDER BY LEN(Path) DESC", parameters.ToArray()))
					{
						query.sddl = command.ExecuteScalar() as string;
					}
				}
			}
		}

		/// <summary>
		/// Replaces the file data of the revision the path names (the head revision without one).
		/// </summary>
		public static void Update(string path, byte[] fileData)
		{
			int revision;
			string itemPath = ParsePath(path, out revision);
			using (VaultConnection connection = new VaultConnection())
			using (DbCommand command = connection.CreateCommand(
				"UPDATE r SET FileData = @FileData, Size = @Size, ModifiedTime = GETUTCDATE() FROM LibRevisions r JOIN LibItems i ON i.ItemID = r.ItemID " +
				"WHERE i.Path = @Path AND i.IsDeleted = 0 AND r.Revision = " + (revision != 0 ? "@Revision" : "i.HeadRevision"),
				"@FileData", fileData, "@Size", (long)(fileData?.Length ?? 0), "@Path", itemPath, "@Revision", revision))
			{
				if (command.ExecuteNonQuery() == 0)
				{
					throw new VaultException("The vault holds no " + path + ".", VaultException.Code.RevisionNotFound, path);
				}
			}
		}

		/// <summary>
		/// Undoes the check-out of the item (and ends its draft), logged as a Revert transaction.
		/// </summary>
		public static void Unlock(string path)
		{
			using (VaultConnection connection = new VaultConnection())
			{
				VaultItem item = FindItem(connection, path);
				if (item.Locked)
				{
					Execute(connection, "UPDATE LibItems SET LockUser = NULL, DraftRevision = NULL WHERE ItemID = @ItemID; " + LogTransaction,
						TransactionParameters(item, TransactionType.Revert, null));
				}
			}
		}

		/// <summary>
		/// Takes the item at the path out of the recycle bin, logged as an Undelete transaction;
		/// nothing happens when it is not deleted or not there.
		/// </summary>
		public static void Undelete(string path, string comment)
		{
			using (VaultConnection connection = new VaultConnection())
			{
				VaultItem item = FindItem(connection, path, false);
				if (item != null && item.IsDeleted)
				{
					Execute(connection, "UPDATE LibItems SET IsDeleted = 0 WHERE ItemID = @ItemID; " + LogTransaction,
						TransactionParameters(item, TransactionType.Undelete, comment));
				}
			}
		}

		/// <summary>
		/// Puts the item in draft at its head revision and returns its ID.
		/// </summary>
		public static int EnableDraft(string path)
		{
			using (VaultConnection connection = new VaultConnection())
			{
				VaultItem item = FindItem(connection, path);
				Execute(connection, "UPDATE LibItems SET DraftRevision = HeadRevision WHERE ItemID = @ItemID", "@ItemID", item.ItemID);
				return item.ItemID;
			}
		}

		/// <summary>
		/// Checks the item out to the current user, logged as a CheckOut transaction; nothing
		/// happens when the user has it already. Throws LockedByAnotherUser when someone else has.
		/// </summary>
		public static void CheckOut(string path)
		{
			string user = WindowsIdentity.GetCurrent().Name;
			using (VaultConnection connection = new VaultConnection())
			{
				VaultItem item = FindItem(connection, path);
				if (item.LockUser == null)
				{
					Execute(connection, "UPDATE LibItems SET LockUser = @User WHERE ItemID = @ItemID AND LockUser IS NULL; IF @@ROWCOUNT > 0 BEGIN " + LogTransaction + " END",
						TransactionParameters(item, TransactionType.CheckOut, null).Concat(new object[] { "@User", user }).ToArray());
					item = FindItem(connection, path);
				}
				if (!string.Equals(item.LockUser, user, StringComparison.OrdinalIgnoreCase))
				{
					throw new VaultException(path + " is checked out by " + item.LockUser + ".", VaultException.Code.LockedByAnotherUser, path);
				}
			}
		}

		/// <summary>
		/// Stores the data as the item's new head revision with the comment and workflow state
		/// (none: null), logged as CheckIn; the current user must have the item checked out. A
		/// path the vault does not hold yet is added, with its missing folders, logged as Add; a
		/// deleted item of the path throws FileAlreadyExistsDeleted. Afterwards the item is checked
		/// out to the user when <paramref name="keepCheckedOut"/>, else not, and not in draft.
		/// </summary>
		public static void CheckIn(string path, byte[] fileData, string comment, FileState state, bool keepCheckedOut)
		{
			string user = WindowsIdentity.GetCurrent().Name;
			fileData = fileData ?? new byte[0];
			using (VaultConnection connection = new VaultConnection())
			{
				VaultItem item = FindItem(connection, path, false);
				TransactionType type = TransactionType.CheckIn;
				if (item == null)
				{
					type = TransactionType.Add;
					item = AddItem(connection, ParsePath(path, out int revision), false);
				}
				else if (item.IsDeleted)
				{
					throw new VaultException(path + " is in the recycle bin.", VaultException.Code.FileAlreadyExistsDeleted, path);
				}
				else if (!string.Equals(item.LockUser, user, StringComparison.OrdinalIgnoreCase))
				{
					throw new VaultException(path + " is not checked out to " + user + ".", VaultException.Code.LockedByAnotherUser, path);
				}

				item[VaultItem.Property.HeadRevision] = item.HeadRevision + 1;
				Execute(connection,
					"INSERT INTO LibRevisions (ItemID, Revision, FileData, Size, Comment, StateID) VALUES (@ItemID, @Revision, @FileData, @Size, @Comment, @StateID); " +
					"UPDATE LibItems SET HeadRevision = @Revision, DraftRevision = NULL, LockUser = @LockUser WHERE ItemID = @ItemID; " + LogTransaction + "; " +
					"UPDATE LibRevisions SET TransactionID = SCOPE_IDENTITY() WHERE ItemID = @ItemID AND Revision = @Revision",
					TransactionParameters(item, type, comment).Concat(new object[] { "@FileData", fileData, "@Size", (long)fileData.Length,
						"@StateID", state?.Id, "@LockUser", keepCheckedOut ? user : null }).ToArray());
			}
		}

		#region Support

		/// <summary>
		/// Adds a transaction of the item (parameters of TransactionParameters) and makes it the
		/// item's last one.
		/// </summary>
		private const string LogTransaction =
			"INSERT INTO LibTransactions (ItemID, Revision, Type, Path, Comment, TimeLocal, TimeUTC, UserName, DomainUserName, Computer) " +
			"VALUES (@ItemID, @Revision, @Type, @Path, @Comment, @TimeLocal, @TimeUTC, @UserName, @DomainUserName, @Computer); " +
			"UPDATE LibItems SET TransactionID = SCOPE_IDENTITY() WHERE ItemID = @ItemID";

		private static object[] TransactionParameters(VaultItem item, TransactionType type, string comment)
		{
			DateTime now = DateTime.Now;
			return new object[] { "@ItemID", item.ItemID, "@Revision", item.HeadRevision, "@Type", (int)type, "@Path", item.Path, "@Comment", comment,
				"@TimeLocal", now.Ticks, "@TimeUTC", now.ToUniversalTime().Ticks, "@UserName", Environment.UserName,
				"@DomainUserName", WindowsIdentity.GetCurrent().Name, "@Computer", Environment.MachineName };
		}

		/// <summary>
		/// Adds the item of the path (a folder, or a file without revisions yet) and the folders
		/// above it that the vault lacks; the folders' additions are logged as Add transactions.
		/// </summary>
		private static VaultItem AddItem(VaultConnection connection, string itemPath, bool isDirectory)
		{
			string parent = GetParentPath(itemPath);
			VaultItem folder = parent == null ? null : FindItem(connection, parent, false);
			if (parent != null && (folder == null || folder.IsDeleted))
			{
				AddItem(connection, parent, true);
			}
			Execute(connection, "INSERT INTO LibItems (Path, Name, IsDirectory) VALUES (@Path, @Name, @IsDirectory)",
				"@Path", itemPath, "@Name", itemPath.Substring(itemPath.LastIndexOf('/') + 1), "@IsDirectory", isDirectory);
			VaultItem item = FindItem(connection, itemPath);
			if (isDirectory)
			{
				Execute(connection, LogTransaction, TransactionParameters(item, TransactionType.Add, null));
			}
			return item;
		}

		private static void Execute(VaultConnection connection, string sql, params object[] parameters)
		{
			using (DbCommand command = connection.CreateCommand(sql, parameters))
			{
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// The item at the path: the one not deleted, else the last deleted one. Throws
		/// PathNotFound when there is none, unless <paramref name="required"/> is false.
		/// </summary>
		private static VaultItem FindItem(VaultConnection connection, string path, bool required = true)
		{
			int revision;
			string itemPath = ParsePath(path, out revision);
			using (DbCommand command = connection.CreateCommand("SELECT TOP 1 " + ItemColumns + ItemTables +
				" WHERE i.Path = @Path AND " + HeadRevision + " ORDER BY i.IsDeleted, i.ItemID DESC", "@Path", itemPath, "@User", WindowsIdentity.GetCurrent().Name))
			using (DbDataReader reader = command.ExecuteReader())
			{
				if (reader.Read())
				{
					return Fill(reader, null);
				}
			}
			if (required)
			{
				throw new VaultException("The vault holds no " + path + ".", VaultException.Code.PathNotFound, path);
			}
			return null;
		}

		/// <summary>
		/// Items of the item query with the condition; only the first when <paramref name="first"/>.
		/// </summary>
		private static List<VaultItem> Read(IEnumerable<VaultItem.Property> properties, bool first, string where, params object[] parameters)
		{
			bool fileData = properties != null && properties.Contains(VaultItem.Property.FileData);
			string sql = "SELECT " + (first ? "TOP 1 " : "") + ItemColumns + (fileData ? ", r.FileData AS FileData" : "") + ItemTables + " WHERE " + where +
				(first ? " ORDER BY i.IsDeleted, i.ItemID DESC, r.Revision DESC" : "");
			List<VaultItem> items = new List<VaultItem>();
			using (VaultConnection connection = new VaultConnection())
			using (DbCommand command = connection.CreateCommand(sql, parameters.Concat(new object[] { "@User", WindowsIdentity.GetCurrent().Name }).ToArray()))
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					items.Add(Fill(reader, properties));
				}
			}
			return items;
		}

		/// <summary>
		/// Properties every item holds, so that callers can tell which item it is and whether it
		/// is deleted.
		/// </summary>
		private static readonly VaultItem.Property[] IdentityProperties =
		{
			VaultItem.Property.ItemID, VaultItem.Property.Path, VaultItem.Property.Name, VaultItem.Property.IsDirectory, VaultItem.Property.IsDeleted
		};

		/// <summary>
		/// An item holding the identity and the given properties (all but FileData when null) that
		/// the row has.
		/// </summary>
		private static VaultItem Fill(DbDataReader reader, IEnumerable<VaultItem.Property> properties)
		{
			VaultItem item = new VaultItem();
			Dictionary<string, int> columns = Enumerable.Range(0, reader.FieldCount).ToDictionary(reader.GetName, i => i);
			properties = properties?.Concat(IdentityProperties).Distinct() ?? Enum.GetValues(typeof(VaultItem.Property)).Cast<VaultItem.Property>().Where(p => p != VaultItem.Property.FileData);
			foreach (VaultItem.Property property in properties)
			{
				int column;
				if (property == VaultItem.Property.ConnectionString)
				{
					item[property] = GetConnectionString();
				}
				else if (columns.TryGetValue(property.ToString(), out column))
				{
					object value = reader.IsDBNull(column) ? null : reader.GetValue(column);
					switch (property)
					{
						case VaultItem.Property.CreatedTime:
						case VaultItem.Property.ModifiedTime:
							value = value == null ? value : DateTime.SpecifyKind((DateTime)value, DateTimeKind.Utc).ToLocalTime();
							break;
						case VaultItem.Property.LastWriteTime:
							value = value == null ? value : DateTime.SpecifyKind((DateTime)value, DateTimeKind.Utc);
							break;
						case VaultItem.Property.Action:
							value = value == null ? value : ((TransactionType)value).ToString();
							break;
					}
					item[property] = value;
				}
			}
			return item;
		}

		/// <summary>
		/// The revision condition: the one named, else the latest with the search item's
		/// IsPublished, else the head revision.
		/// </summary>
		private static string RevisionFilter(int revision, VaultItem search)
		{
			if (revision != 0)
			{
				return "r.Revision = @Revision";
			}
			if (search != null && search[VaultItem.Property.IsPublished] != null)
			{
				return "r.Revision IS NOT NULL AND ISNULL(s.Published, 0) = @IsPublished";
			}
			return HeadRevision;
		}

		/// <summary>
		/// The item path without query or trailing '/', and the revision of a "?r" query (0 for
		/// none). A path outside the vault throws InvalidPath.
		/// </summary>
		private static string ParsePath(string path, out int revision)
		{
			revision = 0;
			string[] parts = (path ?? string.Empty).Split('?');
			string itemPath = parts[0];
			if (itemPath.Length > Constants.VaultRootLength)
			{
				itemPath = itemPath.TrimEnd('/');
			}
			if (!itemPath.StartsWith(Constants.VaultRootString, StringComparison.OrdinalIgnoreCase) ||
				(parts.Length > 1 && parts[1].StartsWith("r") && !int.TryParse(parts[1].Substring(1), out revision)))
			{
				throw new VaultException("Not a vault path: " + path, VaultException.Code.InvalidPath, path);
			}
			return itemPath;
		}

		private static string EscapeLike(string text)
		{
			return text.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_").Replace("[", "\\[");
		}

		#endregion
	}
}
