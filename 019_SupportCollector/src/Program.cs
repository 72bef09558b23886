using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace SupportCollector
{
	static class Program
	{
		/// <summary>
		/// The entry point that the suite's programs start (SeagullAppManager.LaunchSupportCollector).
		/// The wizard it opened (contact details, region, upload) is not part of the code base; this
		/// start asks for the zip file, then gathers the log files, dump files, event logs and the
		/// files named on the command line (a library path is read from the vault) into it.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			string zipFile = ChooseZipFile();
			if (zipFile != null)
			{
				Application.Run(CreateProgressForm(zipFile, args));
			}
		}

		/// <summary>
		/// Asks for a zip file that does not exist yet, in a folder that does; null when cancelled.
		/// </summary>
		static string ChooseZipFile()
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = Properties.Resources.zipFileFilter;
				// The file and its folder are checked below, with this program's messages.
				dialog.OverwritePrompt = false;
				dialog.CheckPathExists = false;
				while (dialog.ShowDialog() == DialogResult.OK)
				{
					if (File.Exists(dialog.FileName))
					{
						MessageBox.Show(Properties.Resources.zipFileAlreadyExists, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					else if (!Directory.Exists(Path.GetDirectoryName(dialog.FileName)))
					{
						MessageBox.Show(Properties.Resources.zipDirectoryDoesNotExist, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					else
					{
						return dialog.FileName;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// A window that shows each step's text while the zip file is made in the background, then
		/// the zip file's path (or the error) and Finish, which closes it.
		/// </summary>
		static Form CreateProgressForm(string zipFile, string[] additionalFiles)
		{
			Form form = new Form { Text = Application.ProductName, ClientSize = new Size(480, 100), FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, StartPosition = FormStartPosition.CenterScreen };
			Label progressLabel = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Padding = new Padding(10, 0, 10, 0) };
			Button finishButton = new Button { Text = Properties.Resources.finish, Dock = DockStyle.Bottom, Enabled = false };
			finishButton.Click += delegate { form.Close(); };
			form.Controls.Add(progressLabel);
			form.Controls.Add(finishButton);

			BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true };
			worker.DoWork += delegate { CreateSupportFile(zipFile, additionalFiles, text => worker.ReportProgress(0, text)); };
			worker.ProgressChanged += (sender, e) => progressLabel.Text = (string)e.UserState;
			worker.RunWorkerCompleted += (sender, e) =>
			{
				progressLabel.Text = e.Error == null ? zipFile : e.Error.Message;
				finishButton.Enabled = true;
			};
			form.Shown += delegate { worker.RunWorkerAsync(); };
			return form;
		}

		/// <summary>
		/// Sets each collector going, handing its step's text to showProgress first, and writes what
		/// they gathered into a new zip file: log files under their collection's folder, dump files
		/// under "Dumps", the exported event logs under "Event Logs" and the additional files under
		/// "Additional Files". A library item that cannot be read is left out.
		/// </summary>
		internal static void CreateSupportFile(string zipFile, IEnumerable<string> additionalFiles, Action<string> showProgress)
		{
			string tempFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(tempFolder);
			try
			{
				showProgress(Properties.Resources.gatheringLogFiles);
				LogFilesCollector logFiles = new LogFilesCollector();
				logFiles.GatherLogFiles();

				showProgress(Properties.Resources.gatheringDumpFiles);
				DumpFileCollector dumpFiles = new DumpFileCollector();
				dumpFiles.GatherDumpFiles();

				showProgress(Properties.Resources.gatheringSystemInformation);
				List<string> eventLogFiles = new List<string>();
				foreach (string eventLog in new[] { "Application", "System" })
				{
					string file = Path.Combine(tempFolder, eventLog + ".evtx");
					using (Process export = EventLogCollector.StartExportEventLogProcess(eventLog, file))
					{
						if (export != null)
						{
							export.WaitForExit();
							if (File.Exists(file))
							{
								eventLogFiles.Add(file);
							}
						}
					}
				}

				showProgress(Properties.Resources.gatheringAdditionalFiles);
				VaultHelper vault = new VaultHelper();
				List<string> otherFiles = new List<string>();
				foreach (string path in additionalFiles)
				{
					if (path.StartsWith(VaultHelper.VaultPrefix, StringComparison.OrdinalIgnoreCase))
					{
						using (Stream item = vault.GetVaultItemStream(path))
						{
							if (item != Stream.Null)
							{
								string file = Path.Combine(tempFolder, Path.GetFileName(path));
								using (FileStream copy = File.Create(file))
								{
									item.CopyTo(copy);
								}
								otherFiles.Add(file);
							}
						}
					}
					else if (File.Exists(path))
					{
						otherFiles.Add(path);
					}
				}

				showProgress(Properties.Resources.startingCompress);
				using (ZipArchive zip = ZipFile.Open(zipFile, ZipArchiveMode.Create))
				{
					foreach (LogFilesCollection collection in logFiles.Collections)
					{
						AddFiles(zip, collection.ArchiveFolder, collection.Files);
					}
					AddFiles(zip, "Dumps", dumpFiles.Files);
					AddFiles(zip, "Event Logs", eventLogFiles);
					AddFiles(zip, "Additional Files", otherFiles);
				}
			}
			finally
			{
				Directory.Delete(tempFolder, true);
			}
		}

		static void AddFiles(ZipArchive zip, string folder, IEnumerable<string> files)
		{
			foreach (string file in files)
			{
				zip.CreateEntryFromFile(file, folder.Replace('\\', '/') + "/" + Path.GetFileName(file));
			}
		}
	}
}
