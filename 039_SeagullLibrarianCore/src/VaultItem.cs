using System;
using System.Collections.Generic;

namespace Seagull.Librarian.Core
{
	/// <summary>
	/// A file or folder of the vault, holding the properties that were asked of Vault.Get (and
	/// always its ItemID, Path, Name, IsDirectory and IsDeleted). A property not held (Keys lacks
	/// it) reads as its type's default.
	/// </summary>
	public class VaultItem
	{
		/// <summary>
		/// The properties an item can hold; the names are the column names of the vault queries.
		/// </summary>
		public enum Property
		{
			Action,
			Comment,
			Computer,
			ConnectionString,
			CreatedTime,
			DomainUserName,
			DraftRevision,
			FileData,
			HeadRevision,
			IsDeleted,
			IsDirectory,
			IsInDraft,
			IsPublished,
			ItemID,
			ItemType,
			LastWriteTime,
			Locked,
			LockedByUser,
			LockUser,
			ModifiedTime,
			Name,
			Path,
			Revision,
			RevisionTransaction,
			Size,
			State,
			Transaction,
			TransactionID,
			TransactionPath,
			UserDisplayName,
			UserName,
			UserPrincipalName
		}

		private readonly Dictionary<Property, object> _properties = new Dictionary<Property, object>();

		/// <summary>
		/// The value of a property; null when the item does not hold it.
		/// </summary>
		public object this[Property property]
		{
			get
			{
				object value;
				_properties.TryGetValue(property, out value);
				return value;
			}
			set { _properties[property] = value; }
		}

		/// <summary>
		/// The properties the item holds.
		/// </summary>
		public ICollection<Property> Keys
		{
			get { return _properties.Keys; }
		}

		private T Get<T>(Property property)
		{
			object value = this[property];
			return value == null ? default(T) : (T)value;
		}

		public string Path
		{
			get { return Get<string>(Property.Path); }
			set { this[Property.Path] = value; }
		}

		public string Name
		{
			get { return Get<string>(Property.Name); }
			set { this[Property.Name] = value; }
		}

		public bool IsDirectory
		{
			get { return Get<bool>(Property.IsDirectory); }
			set { this[Property.IsDirectory] = value; }
		}

		/// <summary>
		/// Whether the revision is in a published workflow state. Set on a search item, it selects
		/// the latest revision that is (or is not) published.
		/// </summary>
		public bool IsPublished
		{
			get { return Get<bool>(Property.IsPublished); }
			set { this[Property.IsPublished] = value; }
		}

		public int ItemID
		{
			get { return Get<int>(Property.ItemID); }
		}

		public int Revision
		{
			get { return Get<int>(Property.Revision); }
		}

		public int HeadRevision
		{
			get { return Get<int>(Property.HeadRevision); }
		}

		public bool IsDeleted
		{
			get { return Get<bool>(Property.IsDeleted); }
		}

		/// <summary>
		/// Also known from DraftRevision (set while in draft) when only that was asked for.
		/// </summary>
		public bool IsInDraft
		{
			get { return this[Property.IsInDraft] != null ? Get<bool>(Property.IsInDraft) : this[Property.DraftRevision] != null; }
		}

		public bool Locked
		{
			get { return Get<bool>(Property.Locked); }
		}

		/// <summary>
		/// The Windows account (DOMAIN\user) that has the item checked out; null when nobody has.
		/// </summary>
		public string LockUser
		{
			get { return Get<string>(Property.LockUser); }
		}

		public string Comment
		{
			get { return Get<string>(Property.Comment); }
		}

		/// <summary>
		/// The name of the revision's workflow state.
		/// </summary>
		public string State
		{
			get { return Get<string>(Property.State); }
		}

		public long Size
		{
			get { return Get<long>(Property.Size); }
		}

		public byte[] FileData
		{
			get { return Get<byte[]>(Property.FileData); }
		}

		/// <summary>
		/// Local time the item was created.
		/// </summary>
		public DateTime CreatedTime
		{
			get { return Get<DateTime>(Property.CreatedTime); }
		}

		/// <summary>
		/// Local time the revision was last written.
		/// </summary>
		public DateTime ModifiedTime
		{
			get { return Get<DateTime>(Property.ModifiedTime); }
		}

		/// <summary>
		/// UTC time the revision was last written.
		/// </summary>
		public DateTime LastWriteTime
		{
			get { return Get<DateTime>(Property.LastWriteTime); }
		}

		/// <summary>
		/// The connection string of the database the item was read from.
		/// </summary>
		public string ConnectionString
		{
			get { return Get<string>(Property.ConnectionString); }
		}

		/// <summary>
		/// ID of the last transaction on the item.
		/// </summary>
		public int Transaction
		{
			get { return Get<int>(Property.Transaction); }
		}

		public int TransactionID
		{
			get { return Get<int>(Property.TransactionID); }
		}

		/// <summary>
		/// The item's path as the transaction recorded it.
		/// </summary>
		public string TransactionPath
		{
			get { return Get<string>(Property.TransactionPath); }
		}

		/// <summary>
		/// The kind of the transaction (a TransactionType name).
		/// </summary>
		public string Action
		{
			get { return Get<string>(Property.Action); }
		}

		public string UserName
		{
			get { return Get<string>(Property.UserName); }
		}

		public string DomainUserName
		{
			get { return Get<string>(Property.DomainUserName); }
		}

		public string UserDisplayName
		{
			get { return Get<string>(Property.UserDisplayName); }
		}

		public string UserPrincipalName
		{
			get { return Get<string>(Property.UserPrincipalName); }
		}

		public string Computer
		{
			get { return Get<string>(Property.Computer); }
		}
	}
}
