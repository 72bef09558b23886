/*
 * Describes an Amazon S3 target identified by an account name. It claims paths with either the S3
 * prefix or the generic cloud prefix, and builds its root from the URL form of that name.
 */
using System.Xml.Serialization;
using System;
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
	/// <summary>
	/// This file target represent and Amazon S3 bucket container,
	/// using the connection settings of an authorized user
	/// </summary>
	[Serializable()]
	public class AmazonS3FileSystem : AccountNamedFileSystem
	{
		public override FileSystem Clone()
		{
			// Shallow copy: any reference-typed members are shared with the original.
			return this.MemberwiseClone() as AmazonS3FileSystem;
		}

		public override bool IsCompatiblePath(string path)
		{
			return (Seagull.Repository.Path.HasAmazonS3Prefix(path) || Seagull.Repository.Path.HasCloudPrefix(path));
		}

		/// <summary>
		/// Returns root path
		/// </summary>
		/// <value>Root path</value>
		[XmlIgnore()]
		public override string RootPath
		{
			get
			{
				// The root uses UrlAccountName and ends in a slash, while ToString uses
				// AccountName with no trailing slash.
				return string.Format("{0}{1}/", "amazon://", this.UrlAccountName);
			}
		}

		public override bool IsSameFileSystem(FileSystem fileSystem)
		{
			if(fileSystem is AmazonS3FileSystem)
			{
				AmazonS3FileSystem other = fileSystem as AmazonS3FileSystem;

				// Two targets count as the same only when both are this type and their AccountName
				// strings match by ordinal, case-sensitive comparison.
				return this.AccountName.Equals(other.AccountName);
			}

			return false;
		}
		/// <summary>
		/// Empty constructor
		/// </summary>
		public AmazonS3FileSystem()
		{

		}

		public override string ToString()
		{
			return string.Format("amazon://{0}", AccountName);
		}
	}
}
