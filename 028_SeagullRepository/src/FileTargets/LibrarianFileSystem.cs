/*
 * Holds the librarian access switches as XML attributes and turns them into a RepositorySettings
 * object on demand. The target claims only paths with the lib prefix.
 */
using System.Xml.Serialization;
using System;
using System.ComponentModel;
using System.Security;
using System.Resources;
using System.IO;
using System.Security.Cryptography;

using Seagull.Repository.Exceptions;

using SBUtils;
using SBSimpleSftp;
using SBSSHCommon;
using SBSSHKeyStorage;
using SBSftpCommon;

namespace Seagull.Repository.FileTargets
{
	[Serializable()]
	public class LibrarianFileSystem : FileSystem
	{
		/// <summary>
		/// Each DefaultValue here matches the value set in the constructor. XmlSerializer omits an
		/// attribute equal to its DefaultValue, so when that attribute is missing on load, the
		/// constructor value must be that same default.
		/// </summary>
		[DefaultValue(true)]
		[XmlAttribute()]
		public bool AllowUnpublishedFiles { get; set; }

		[XmlAttribute()]
		[DefaultValue(true)]
		public bool FilterOpenAndListPermissions { get; set; }

		[DefaultValue(true)]
		[XmlAttribute()]
		public bool FilterByPrintPermission { get; set; }

		[DefaultValue(false)]
		[XmlAttribute()]
		public bool AllowRevisionNumberIncrement { get; set; }

		[XmlAttribute()]
		[DefaultValue(false)]
		public bool AllowRevisionRead { get; set; }

		[XmlAttribute()]
		[DefaultValue(true)]
		public bool AutoPurgeAfterDelete { get; set; }

		public override FileSystem Clone()
		{
			// Shallow copy; the switches are value types, so the copy's flags can change
			// independently of the original.
			return this.MemberwiseClone() as LibrarianFileSystem;
		}

		[XmlIgnore()]
		public override RepositorySettings Settings
		{
			get
			{
				// Built fresh on every read. Later changes to the switches show up in the next
				// read, but not in a settings object already handed out.
				var repositorySettings = new RepositorySettings
				{
					Librarian = new LibrarianSettings
					{
						AllowUnpublishedFiles = AllowUnpublishedFiles,
						FilterOpenAndListPermissions = FilterOpenAndListPermissions,
						FilterByPrintPermission = FilterByPrintPermission,
						AllowRevisionNumberIncrement = AllowRevisionNumberIncrement,
						AllowRevisionRead = AllowRevisionRead,
						AutoPurgeAfterDelete = AutoPurgeAfterDelete
					}
				};

				return repositorySettings;
			}
		}

		public override bool IsCompatiblePath(string path)
		{
			return Seagull.Repository.Path.HasLibPrefix(path);
		}

		[XmlIgnore()]
		public override string RootPath
		{
			get 
			{
				return "lib://";
			}
		}

		/// <summary>
		/// Must stay in step with the DefaultValue attributes; a mismatch would change the meaning
		/// of a switch that is absent from saved XML.
		/// </summary>
		public LibrarianFileSystem()
		{
			this.AllowUnpublishedFiles = true;
			this.FilterOpenAndListPermissions = true;
			this.FilterByPrintPermission = true;
			this.AllowRevisionNumberIncrement = false;
			this.AllowRevisionRead = false;
			this.AutoPurgeAfterDelete = true;
		}

		public override string ToString()
		{
			return "lib:";
		}

	}
}
