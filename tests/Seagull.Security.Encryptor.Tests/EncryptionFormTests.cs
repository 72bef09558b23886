using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Seagull.Security.Encryptor.Tests
{
	/// <summary>
	/// Drives the dialog as a user does under Xvfb: Add opens the file dialog (answered by a timer),
	/// the rows show each label format's key as read through the print engine stand-in, and Encrypt
	/// writes the chosen key into the files. Security is not set up here, so every permission is
	/// granted and there are no keys: the combo holds only the none entry (key 0).
	/// </summary>
	public class EncryptionFormTests : IDisposable
	{
		private const string SecurityCenterKey = "SOFTWARE\\Seagull Scientific\\Security Center";
		private const string FolderValue = "Add Label Formats Directory";

		private readonly string _folder = Path.Combine(Path.GetTempPath(), "EncryptorTests", Guid.NewGuid().ToString("N"));
		private readonly object _savedFolder;
		private readonly EncryptionForm _form = new EncryptionForm();

		public EncryptionFormTests()
		{
			Directory.CreateDirectory(_folder);
			using (var key = Registry.CurrentUser.CreateSubKey(SecurityCenterKey))
			{
				_savedFolder = key.GetValue(FolderValue);
				key.SetValue(FolderValue, _folder);
			}

			_form.Show();
			Application.DoEvents();
		}

		public void Dispose()
		{
			_form.Close();
			_form.Dispose();
			using (var key = Registry.CurrentUser.CreateSubKey(SecurityCenterKey))
			{
				if (_savedFolder != null)
					key.SetValue(FolderValue, _savedFolder);
				else
					key.DeleteValue(FolderValue, false);
			}
			Directory.Delete(_folder, true);
		}

		private T Find<T>(string name) where T : Control
		{
			return (T)_form.Controls.Find(name, true).Single();
		}

		private ListView Rows
		{
			get { return Find<ListView>("listViewFormats"); }
		}

		private string Label(string name, string content)
		{
			var path = Path.Combine(_folder, name);
			File.WriteAllText(path, content);
			return path;
		}

		private static string Encryption(string path)
		{
			return (string)System.Xml.Linq.XDocument.Load(path).Root.Attribute("Encryption");
		}

		/// <summary>
		/// Clicks Add and, once the file dialog is up, types the names and clicks its Open button.
		/// Any other window that comes up (a message) is closed.
		/// </summary>
		private void Add(params string[] names)
		{
			var timer = new System.Windows.Forms.Timer { Interval = 200 };
			timer.Tick += (sender, e) =>
			{
				var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != _form);
				if (dialog == null)
					return;

				timer.Stop();
				var open = dialog.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "Open");
				if (open == null)
				{
					dialog.Close();
					return;
				}
				dialog.Controls.OfType<ComboBox>().First(c => c.Top == open.Top).Text = string.Join(" ", names.Select(n => "\"" + n + "\""));
				open.PerformClick();
			};
			timer.Start();
			Find<Button>("buttonAdd").PerformClick();
			timer.Dispose();
		}

		private string[] Shown()
		{
			return Rows.Items.Cast<ListViewItem>().Select(i => Path.GetFileName(i.Text) + " " + i.SubItems[1].Text).ToArray();
		}

		private static void WaitUntil(Func<bool> done)
		{
			var end = DateTime.Now.AddSeconds(20);
			while (!done() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			Assert.True(done(), "timed out");
		}

		[Fact]
		public void AddedFormatsShowTheirKeyAndEncryptWritesTheChosenKey()
		{
			var plain = Label("plain.btw", "<LabelFormatDocument Encryption=\"0\" Comment=\"plain\" />");
			var keyed = Label("keyed.btw", "<LabelFormatDocument Encryption=\"3\" Comment=\"keyed\" />");
			var combo = Find<ComboBox>("comboNewKey");
			Assert.Equal(new[] { "<None>" }, combo.Items.Cast<string>());
			Assert.Equal(0, combo.SelectedIndex);

			// The dialog starts in the folder saved for the user, so plain names are enough.
			Add("plain.btw", "keyed.btw");
			Assert.Equal(Directory.GetCurrentDirectory(), Registry.CurrentUser.OpenSubKey(SecurityCenterKey).GetValue(FolderValue));

			// Key 3 has no name among the (no) keys, so that row keeps waiting for its key.
			WaitUntil(() => Shown()[0] == "plain.btw <None>");
			Thread.Sleep(300);
			Application.DoEvents();
			Assert.Equal(new[] { "plain.btw <None>", "keyed.btw <Retrieving>" }, Shown());

			// Adding a listed file again adds no row.
			Add(plain);
			Assert.Equal(2, Rows.Items.Count);

			var plainWritten = File.GetLastWriteTimeUtc(plain);
			Find<Button>("buttonSelectAll").PerformClick();
			Assert.True(Find<Button>("buttonEncrypt").Enabled);
			Find<Button>("buttonEncrypt").PerformClick();

			WaitUntil(() => Shown()[1] == "keyed.btw <None>");
			Assert.Equal("0", Encryption(keyed));
			// A row already showing the chosen key is not written again.
			Assert.Equal(plainWritten, File.GetLastWriteTimeUtc(plain));
			Assert.Equal("plain", (string)System.Xml.Linq.XDocument.Load(plain).Root.Attribute("Comment"));
		}

		[Fact]
		public void AFormatTheEngineCannotOpenShowsUnknownAndStaysUnknown()
		{
			var broken = Label("broken.btw", "not a label format");

			Add(broken);
			WaitUntil(() => Shown().Single() == "broken.btw <Unknown>");

			Find<Button>("buttonSelectAll").PerformClick();
			Find<Button>("buttonEncrypt").PerformClick();
			Assert.Equal("broken.btw <Encrypting>", Shown().Single());
			Assert.False(Find<Button>("buttonEncrypt").Enabled);
			Assert.False(Find<ComboBox>("comboNewKey").Enabled);

			WaitUntil(() => Shown().Single() == "broken.btw <Unknown>");
			Assert.Equal("not a label format", File.ReadAllText(broken));
		}

		[Fact]
		public void RemoveDropsTheSelectedRowsAndTheirPendingReads()
		{
			var first = Label("first.btw", "<LabelFormatDocument Encryption=\"0\" />");
			var second = Label("second.btw", "<LabelFormatDocument Encryption=\"0\" />");
			Assert.False(Find<Button>("buttonRemove").Enabled);
			Assert.False(Find<Button>("buttonSelectAll").Enabled);

			Add(first, second);
			Rows.Items[0].Selected = true;
			Find<Button>("buttonRemove").PerformClick();

			WaitUntil(() => Shown().Single() == "second.btw <None>");
			Assert.False(Find<Button>("buttonRemove").Enabled);
		}
	}
}
