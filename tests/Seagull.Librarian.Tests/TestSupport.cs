using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Seagull.Librarian.LocationSetup;
using Seagull.Security;
using Xunit;

namespace Seagull.Librarian.Tests
{
	[CollectionDefinition("Machine files")]
	public class MachineFilesCollection : ICollectionFixture<MachineFiles>
	{
	}

	/// <summary>
	/// The files the client reads and writes outside the tests' own folders: the machine's
	/// security settings, the user's location settings and file dialog settings. Files found there
	/// are put aside for the tests and put back afterwards.
	/// </summary>
	public class MachineFiles : IDisposable
	{
		public static readonly string SecurityFile = SecurityManager.LocalSecurityFile;
		public static readonly string LocationsFile = DotNetLocationManager.SettingsFile;
		public static readonly string DialogFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Seagull", "Librarian", "FileDialog.xml");

		private static int _writes;
		private readonly string[] _files = { SecurityFile, LocationsFile, DialogFile };
		private readonly string[] _newFolders;

		public MachineFiles()
		{
			foreach (string file in _files.Where(File.Exists))
			{
				File.Copy(file, file + ".tests", true);
				File.Delete(file);
			}
			_newFolders = _files.Select(Path.GetDirectoryName).Concat(new[] { Path.GetDirectoryName(Path.GetDirectoryName(DialogFile)) })
				.Distinct().Where(d => !Directory.Exists(d)).OrderByDescending(d => d.Length).ToArray();
		}

		public void Dispose()
		{
			foreach (string file in _files)
			{
				File.Delete(file);
				if (File.Exists(file + ".tests"))
					File.Move(file + ".tests", file);
			}
			foreach (string folder in _newFolders.Where(d => Directory.Exists(d) && !Directory.EnumerateFileSystemEntries(d).Any()))
				Directory.Delete(folder);
		}

		/// <summary>
		/// Security enabled, Everyone having the given rights (Allow mask) of the vault.
		/// </summary>
		public static void WriteSecurity(string vaultAllow)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(SecurityFile));
			File.WriteAllText(SecurityFile, "<Security Enabled=\"True\"><SecurityOptions AllowLoginOverride=\"False\" /><UserRights>" +
				"<Group Name=\"Everyone\" SID=\"S-1-1-0\"><ApplicationRights Application=\"2\" Allow=\"" + vaultAllow + "\" Deny=\"0\" /></Group></UserRights></Security>");
			// Each write gets its own time, so the settings are read again.
			File.SetLastWriteTimeUtc(SecurityFile, new DateTime(2021, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMinutes(++_writes));
		}
	}

	/// <summary>
	/// A folder of its own under the temporary folder, deleted with its content afterwards.
	/// </summary>
	public sealed class TempFolder : IDisposable
	{
		public TempFolder()
		{
			Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "LibrarianTests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path);
		}

		public string Path { get; private set; }

		public string File(string name, string content = "x")
		{
			string file = System.IO.Path.Combine(Path, name);
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
			System.IO.File.WriteAllText(file, content);
			return file;
		}

		public void Dispose()
		{
			if (Directory.Exists(Path))
				Directory.Delete(Path, true);
		}
	}

	/// <summary>
	/// Drives modal dialogs from their own message loop and answers the message boxes they show.
	/// </summary>
	public static class Ui
	{
		public static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		/// <summary>
		/// Shows the dialog, runs the steps one after another once it is up (the dialog is closed
		/// afterwards unless a step closed it), and answers each message box with the next answer
		/// (a button's text) given, counting them in messageBoxes.
		/// </summary>
		public static DialogResult Drive(Form form, Func<DialogResult> show, string[] answers, out int messageBoxes, params Action[] steps)
		{
			Queue<Action> queue = new Queue<Action>(steps);
			int shown = 0;
			using (Timer stepper = new Timer { Interval = 50 })
			using (Timer answerer = Answerer(answers, () => shown++))
			{
				stepper.Tick += (sender, e) =>
				{
					stepper.Stop();
					if (queue.Count > 0)
						queue.Dequeue()();
					else
						form.Close();
					if (form.Visible)
						stepper.Start();
				};
				EventHandler start = (sender, e) => stepper.Start();
				form.Shown += start;
				answerer.Start();
				try
				{
					return show();
				}
				finally
				{
					form.Shown -= start;
					messageBoxes = shown;
				}
			}
		}

		/// <summary>
		/// Runs the action, answering the message boxes it shows; gives their number.
		/// </summary>
		public static int Answering(Action action, params string[] answers)
		{
			int shown = 0;
			using (Timer answerer = Answerer(answers, () => shown++))
			{
				answerer.Start();
				action();
			}
			return shown;
		}

		private static Timer Answerer(string[] answers, Action counted)
		{
			Queue<string> replies = new Queue<string>(answers ?? new string[0]);
			Timer answerer = new Timer { Interval = 50 };
			answerer.Tick += (sender, e) =>
			{
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
				{
					counted();
					string reply = replies.Count > 0 ? replies.Dequeue() : "OK";
					All(box).OfType<Button>().First(b => b.Text.Replace("&", "") == reply).PerformClick();
				}
			};
			return answerer;
		}

		private static IEnumerable<Control> All(Control parent)
		{
			foreach (Control child in parent.Controls)
			{
				yield return child;
				foreach (Control grandChild in All(child))
					yield return grandChild;
			}
		}
	}
}
