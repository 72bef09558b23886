/*
 * Static helpers that turn SFTP URIs into server paths or rebuilt sftp URIs. It also holds the
 * one-time library setup that the watcher runs from its static constructor.
 */
using System;
using Seagull.Repository.Properties;
using SBUtils;
using SBSSHCommon;

namespace Seagull.Repository.Repositories.SFTP
{
	internal class SFTPUtilities
	{
		/// <summary>
		/// Extract the path from the full path
		/// </summary>
		/// <param name="fullPath">The full path</param>
		/// <returns>The file path</returns>
		public static string GetFilePath(string fullPath)
		{
			var uri = new Uri(fullPath);
			return uri.AbsolutePath;
		}

		public static string NormalizePath(string path, ConnectionSettings connectionSettings)
		{
			Uri uriPath;

			try
			{
				// Any input that does not parse as an absolute URI, null included, ends up as
				// ArgumentException.
				uriPath = new Uri(path.TrimEnd('/'));
			}
			catch
			{
				throw new ArgumentException(string.Format(Resources.Msg_FTP_InvalidPath, path));
			}

			return $"sftp://{uriPath.Authority.TrimEnd('/')}{Uri.UnescapeDataString(uriPath.AbsolutePath)}";
		}

		/// <summary>
		/// Generates the file path in the specified folder.
		/// </summary>
		/// <param name="folderUri">The folder URI.</param>
		/// <param name="folderPath">The folder path.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <returns></returns>
		public static string GenerateFilePathInFolder(Uri folderUri, string folderPath, string fileName)
		{
			string destinationPath = string.Empty;

			if (folderPath.Equals("/"))
			{
				destinationPath = $"sftp://{folderUri.Authority}/{fileName}";
			}
			else
			{
				destinationPath = $"sftp://{folderUri.Authority}{folderPath.TrimEnd('/')}/{fileName}";
			}

			return destinationPath;
		}

		/// <summary>
		/// Apply the license for Secureblackbox
		/// </summary>
		public static void ApplySecureBlackBoxLicense()
		{
			SBUtils.__Global.SetLicenseKey("YOUR_SECUREBLACKBOX_LICENSE_KEY");
			SBSSHCommon.__Global.SSHMemoryManager().Enabled = false;
		}
	}
}
