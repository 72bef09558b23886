/*
 * Finds text log files in seven fixed folders and groups each folder's files into a
 * LogFilesCollection paired with a relative folder name under Logs. GatherLogFiles searches six
 * folders under the all-users application data directory and one named by the
 * PrintPortalRootFolder environment variable. It adds each .txt file's path to that folder's
 * collection and its length to a running byte total. Callers read Collections and TotalSize after
 * gathering.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.Win32;

namespace SupportCollector
{
	/// <summary>
	/// Add lets LogFilesCollector fill the inherited _files from outside the class, and
	/// ArchiveFolder carries the relative name given at construction.
	/// </summary>
	class LogFilesCollection : BaseFileCollector
	{
		private string _archiveFolder;
	
		public LogFilesCollection(string archiveFolder)
		{
			_archiveFolder = archiveFolder;
		}

		public void Add(string file)
		{
			_files.Add(file);
		}

		public string ArchiveFolder
		{
			get { return _archiveFolder; }
		}
	}
	
	class LogFilesCollector
	{
		/// <summary>
		/// This total spans all collections and is not reset between calls, so a second
		/// GatherLogFiles doubles it and appends seven more collections.
		/// </summary>
		private long _totalBytes = 0;
		private List<LogFilesCollection> _collections = new List<LogFilesCollection>();

		private string _commonAppDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

		public LogFilesCollector()
		{
		}

		public long TotalSize
		{
			get { return _totalBytes; }
		}

		internal List<LogFilesCollection> Collections
		{
			get { return _collections; }
		}

		private void AddFileSize(string file)
		{
			FileInfo fileInfo = new FileInfo(file);
			// Length throws if a file vanished after it was listed. Nothing here catches that, so
			// gathering would stop partway.
			_totalBytes += fileInfo.Length;
		}

		public void GatherLogFiles()
		{
			//------------------------------------
			// BarTender service logging
			LogFilesCollection engineLogFiles = new LogFilesCollection("Logs\\BarTender Services");
			string engineLogFolder = Path.Combine(_commonAppDir, "Seagull", "Services", "Logging");
			if(Directory.Exists(engineLogFolder))
			{
				// Only top-level *.txt files are taken, and the Archive subfolder is gathered
				// separately below.
				foreach(string logFile in Directory.GetFiles(engineLogFolder, "*.txt"))
				{
					engineLogFiles.Add(logFile);
					AddFileSize(logFile);
				}
			}
			// The collection is added even when the folder is missing or empty, so one call always
			// adds seven entries in this fixed order.
			_collections.Add(engineLogFiles);

			//------------------------------------
			// BarTender service archive logging
			LogFilesCollection engineArchiveFiles = new LogFilesCollection("Logs\\BarTender Services\\Archive");
			string engineArchiveFolder = Path.Combine(_commonAppDir, "Seagull", "Services", "Logging", "Archive");
			if(Directory.Exists(engineArchiveFolder))
			{
				foreach(string logFile in Directory.GetFiles(engineArchiveFolder, "*.txt"))
				{
					engineArchiveFiles.Add(logFile);
					AddFileSize(logFile);
				}
			}
			_collections.Add(engineArchiveFiles);

			//------------------------------------
			// Integration Builder service logging
			LogFilesCollection ibLogFiles = new LogFilesCollection("Logs\\Integration Builder");
			string ibLogFolder = Path.Combine(_commonAppDir, "Seagull", "IntegrationBuilder", "Logging");
			if(Directory.Exists(ibLogFolder))
			{
				foreach(string logFile in Directory.GetFiles(ibLogFolder, "*.txt"))
				{
					ibLogFiles.Add(logFile);
					AddFileSize(logFile);
				}
			}
			_collections.Add(ibLogFiles);

			//------------------------------------
			// Integration Builder archive logging
			LogFilesCollection ibArchiveFiles = new LogFilesCollection("Logs\\Integration Builder\\Archive");
			string ibArchiveFolder = Path.Combine(_commonAppDir, "Seagull", "IntegrationBuilder", "Logging", "Archive");
			if(Directory.Exists(ibArchiveFolder))
			{
				foreach(string logFile in Directory.GetFiles(ibArchiveFolder, "*.txt"))
				{
					ibArchiveFiles.Add(logFile);
					AddFileSize(logFile);
				}
			}
			_collections.Add(ibArchiveFiles);

			//------------------------------------
			// Print Portal logging
			LogFilesCollection ppLogFiles = new LogFilesCollection("Logs\\Print Portal");
			string printPortalRootFolder = Environment.GetEnvironmentVariable("PrintPortalRootFolder");
			// An unset variable yields null, and Directory.Exists returns false for null, so the
			// Print Portal collection then stays empty.
			if(Directory.Exists(printPortalRootFolder))
			{
				foreach(string logFile in Directory.GetFiles(printPortalRootFolder, "*.txt"))
				{
					ppLogFiles.Add(logFile);
					AddFileSize(logFile);
				}
			}
			_collections.Add(ppLogFiles);
			
			//------------------------------------
			// Admin Console logging
			LogFilesCollection adminLogFiles = new LogFilesCollection("Logs\\Administration");
			string adminLogFolder = Path.Combine(_commonAppDir, "Seagull", "Administration", "Logging");
			if(Directory.Exists(adminLogFolder))
			{
				foreach(string logFile in Directory.GetFiles(adminLogFolder, "*.txt"))
				{
					adminLogFiles.Add(logFile);
					AddFileSize(logFile);
				}
			}
			_collections.Add(adminLogFiles);
			
			//------------------------------------
			// Admin Console archive logging
			LogFilesCollection adminArchiveFiles = new LogFilesCollection("Logs\\Administration\\Archive");			
			string adminArchiveFolder = Path.Combine(_commonAppDir, "Seagull", "Administration", "Logging", "Archive");
			if(Directory.Exists(adminArchiveFolder))
			{
				foreach(string logFile in Directory.GetFiles(adminArchiveFolder, "*.txt"))
				{
					adminArchiveFiles.Add(logFile);
					AddFileSize(logFile);
				}
			}
			_collections.Add(adminArchiveFiles);
		}
	}
}
