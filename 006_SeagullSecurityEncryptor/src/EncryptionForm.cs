using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Diagnostics;
using Seagull.Security;
using Seagull.BarTender.PrintServer;
using Seagull.BarTender.PrintServer.Tasks;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using Seagull.Security.Encryptor.Properties;
using Seagull.BtSystem.BtStringResources;
using System.Reflection;
using System.Security.Principal;
using Microsoft.Win32;

namespace Seagull.Security.Encryptor
{
	/// <summary>
	/// 	Provides a user interface that supports modification
	/// 	of the encryption key set assigned to a file.
	/// </summary>
	public partial class EncryptionForm: Seagull.Framework.Controls.FrameworkForm
	{
		#region Constructors

		/// <summary>
		///    Initializes a new instance of the <see cref="EncryptionForm"/> class.
		/// </summary>
		public EncryptionForm()
		{
			InitializeComponent();

			EnableButtons();

			FormClosed += new FormClosedEventHandler(ModifyEncryptionKeyForm_FormClosed);
			Load += new EventHandler(EncryptionForm_Load);

			EncryptionManager.Instance.TaskCompleted += Instance_TaskCompleted;
			EncryptionManager.Instance.ErrorOccurred += Instance_ErrorOccurred;
		}

		#endregion Constructors

		#region Event Handlers

		private void EncryptionForm_Load(object sender, EventArgs e)
		{
			_keys = SecurityManager.Instance.GetFormatEncryptionKeys();

			string activeKey = string.Empty;

			if (_keys != null)
			{
				comboNewKey.Items.Clear();

			    // The none entry must stay at index 0. The combo index is used as the key value,
			    // and GetPasswordString maps value n to _keys[n - 1].
			    comboNewKey.Items.Add(string.Format(PasswordBrackets, BtStrings.IDS_NONE));

				foreach (EncryptionKey key in _keys)
				{
				    string keyName = key.EncryptionKeyName;

					comboNewKey.Items.Add(keyName);

					EncryptionKey activeEncryptionKey = SecurityManager.Instance.GetActiveFormatEncryptionKey();

                    if (activeEncryptionKey != null && keyName == activeEncryptionKey.EncryptionKeyName)
					{
						activeKey = keyName;
					}
				}

				int index = comboNewKey.Items.IndexOf(activeKey);

				// If no key matches the active key, the first entry, which is the none entry, is
				// selected.
				comboNewKey.SelectedIndex = index >= 0 ? index : 0;
			}

			EnableButtons();
		}

		private void buttonAdd_Click(object sender, EventArgs e)
		{
			AddFormats();
			EnableButtons();
		}

		private void buttonRemove_Click(object sender, EventArgs e)
		{
			// Any key read still pending for a removed file is aborted so its result has no row to
			// update.
			foreach (ListViewItem item in listViewFormats.SelectedItems)
			{
				GetEncryptionTask task = item.Tag as GetEncryptionTask;

				if (task != null)
				{
					EncryptionManager.Instance.AbortTask(task);
				}

				listViewFormats.Items.Remove(item);
			}

			EnableButtons();
		}

		private void buttonSelectAll_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in listViewFormats.Items)
			{
				item.Selected = true;
			}
		}

		private void buttonEncrypt_Click(object sender, EventArgs e)
		{
			EncryptFormats();
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void buttonHelp_Click(object sender, EventArgs e)
		{
			ShowTopic(this, "SecCenterViewModifyFormatEncryptionKeyForm.html");
		}

		private void listViewFormats_SelectedIndexChanged(object sender, EventArgs e)
		{
			EnableButtons();
		}

		private void ModifyEncryptionKeyForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			#region Input Validation

			Debug.Assert(_keys != null);

			#endregion Input Validation

			Cursor.Current = Cursors.WaitCursor;

			// Abort any tasks that may still be running
			foreach (ListViewItem item in listViewFormats.Items)
			{
				// Tag holds either a pending get or a pending set task. It is null once the result
				// has been shown.
				EncryptionTask task = item.Tag as EncryptionTask;

				if (task != null)
				{
					EncryptionManager.Instance.AbortTask(task);
				}
			}

			// Stop the background task manager on a background thread
			// because it may take a few seconds to complete
			ThreadPool.QueueUserWorkItem(new WaitCallback(Cleanup));

			Cursor.Current = Cursors.Default;
		}
		#endregion Event Handlers

		#region GUI Methods

		private void EnableButtons()
		{
			// While any set task runs, remove, key choice and encrypt stay disabled. Select all
			// stays enabled.
			bool setEncryptionTaskRunning = (_setEncryptionTasks > 0);

			buttonRemove.Enabled = !setEncryptionTaskRunning && listViewFormats.SelectedItems.Count > 0;
			buttonSelectAll.Enabled = listViewFormats.Items.Count > 0;
			labelNewKey.Enabled = comboNewKey.Enabled = !setEncryptionTaskRunning && comboNewKey.Items.Count > 0;			
			buttonEncrypt.Enabled = !setEncryptionTaskRunning && listViewFormats.SelectedItems.Count > 0 && comboNewKey.SelectedItem != null;
		}

		#endregion GUI Methods

		#region Worker Methods

		private void AddFormats()
		{
		    // A denied permission has already been reported to the user by HasPermission.
		    if (!HasPermission(SecurityPermission.FormatImmutable))
			{
				return;
			}

			// Set up the OpenFileDialog
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Multiselect = true;
			openFileDialog.Filter = Resources.BtwFileTypeFilter;
			openFileDialog.Title = Resources.AddLabelFormats;

			// Set the initial directory based on whether the user has executed
			// this dialog before
            RegistryKey securityCenterNode = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Seagull Scientific\\Security Center");
            _initialBtwDir = securityCenterNode.GetValue("Add Label Formats Directory") as string;
            if (string.IsNullOrEmpty(_initialBtwDir))
			{
				// No directory has been saved by a previous use of this form

				// Make sure BarTender is installed before attempting
				// to open the directory
				try
				{
                    RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Seagull Scientific\\BarTender\\General");
                    string btDir = registryKey.GetValue("Format Install Directory") as string;
                    if (string.IsNullOrEmpty(openFileDialog.InitialDirectory))
					{
						// If the user has never executed this form, set the 
						// InitialDirectory to the BarTender formats directory
                        _initialBtwDir = btDir;
					}
				}
				catch
				{
				}
			}
            openFileDialog.InitialDirectory = _initialBtwDir;

			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				// Save the current directory to the registry so the user
				// is automatically in the correct directory next time (even if
				// the user changes directories it will be saved in the registry)
                _initialBtwDir = Directory.GetCurrentDirectory();
                securityCenterNode.SetValue("Add Label Formats Directory", _initialBtwDir);

				// Add the specified files
                List<Task> tasks = new List<Task>();

				foreach (string filePath in openFileDialog.FileNames)
				{
					bool alreadyInList = false;

					foreach (ListViewItem item in listViewFormats.Items)
					{
						// Paths are matched by exact text, so a file already listed is not queued
						// again.
						if (item.Text == filePath)
						{
							alreadyInList = true;

							break;
						}
					}

					if (!alreadyInList)
					{
						ListViewItem newItem = new ListViewItem(filePath);
						// The item key is the path so UpdateEncryption can find the row by
						// task.Filename.
						newItem.Name = filePath;
						newItem.SubItems.Add(string.Format(PasswordBrackets, Resources.PasswordRetrieving));
						listViewFormats.Items.Add(newItem);

						GetEncryptionTask task = new GetEncryptionTask(filePath);
						newItem.Tag = task; 
						tasks.Add(task);
					}
				}

				if (tasks.Count > 0)
				{
					EncryptionManager.Instance.QueueTasks(tasks);
				}
			}
        }

		private void EncryptFormats()
		{
            if (listViewFormats.SelectedItems.Count == 0)
            {
                return;
            }

            if (!HasPermission(SecurityPermission.FormatEncrypt))
			{
				return;
			}

            // Encrypt the specified files
            List<Task> tasks = new List<Task>();

			// The combo index becomes the key value, e.g. index 2 means _keys[1].
			int newEncryption = comboNewKey.SelectedIndex;

			foreach (ListViewItem item in listViewFormats.SelectedItems)
			{
				// Rows showing the target key are skipped. Rows still retrieving or showing
				// unknown never match a key's text, so they are encrypted.
				if (item.SubItems[ItemPassword].Text == GetPasswordString(newEncryption))
				{
					// The encryption already is the same as the key the user
					// wants to assign to it
					continue;
				}

				// Abort any tasks that may still be running
				GetEncryptionTask getTask = item.Tag as GetEncryptionTask;
				if (getTask != null)
				{
					// Abort any outstanding task
					EncryptionManager.Instance.AbortTask(getTask);
					// Clearing Tag makes a late result from the aborted read fail the check in
					// UpdateEncryption.
					item.Tag = null;
				}

				// A non-null Tag here is a set task still pending, so the file is not queued
				// twice.
				if (item.Tag == null)
				{
					item.SubItems[ItemPassword].Text = string.Format(PasswordBrackets, Resources.PasswordEncrypting);

					SetEncryptionTask task = new SetEncryptionTask(item.Text, newEncryption);
					item.Tag = task;
					tasks.Add(task);

					// Each queued set task is counted here and counted down in UpdateEncryption.
					++_setEncryptionTasks;
				}
			}

			if (tasks.Count > 0)
			{
				EncryptionManager.Instance.QueueTasks(tasks);
			}

			EnableButtons();
		}

        void Instance_TaskCompleted(object sender, TaskEventArgs e)
        {
            try
            {
                EncryptionTask task = sender as EncryptionTask;

                if (task != null)
                {
                    // Rows are updated through Invoke on the form's thread. If Invoke throws, for
                    // example once the form is disposed, the update is dropped.
                    Invoke(new DelegateEncryption(UpdateEncryption), new object[] { task });
                }
            }
            catch
            {
            }
        }

        void Instance_ErrorOccurred(object sender, EngineErrorEventArgs e)
        {
            try
            {
                if (e.Exception != null)
                {
                    Invoke(new DelegateError(ShowError), new object[] { e.Exception });
                }
            }
            catch
            {
            }
        }

		private void UpdateEncryption(EncryptionTask task)
		{
			#region Input Validation

			Debug.Assert(task != null);

			#endregion Input Validation

			// The count drops before the row lookup and stale check, so it falls even when the
			// result is ignored.
			if (task.GetType() == typeof(SetEncryptionTask))
			{
				// Reduce the number of active set encryption tasks
				--_setEncryptionTasks;
			}

			ListViewItem item = listViewFormats.Items[task.Filename];

			if (item != null)
			{
				// A different Tag means this task was aborted or replaced, so its result is stale.
				if (item.Tag != task)
				{
					return;
				}

				item.Tag = null;

				string display;
				if (task.Success)
				{
					display = GetPasswordString(task.Encryption);
				}
				else
				{
					// This text never equals a key's display text, so the file is encrypted again
					// on the next request.
					display = string.Format(PasswordBrackets, BtStrings.IDS_UNKNOWN);
				}

				item.SubItems[ItemPassword].Text = display;
			}

            EnableButtons();
        }

        private void ShowError(Exception ex)
        {
            SecurityMessage.Show(this, SecurityMessage.MsgNum.fileError, ex.Message);
        }

		private void Cleanup(object state)
		{
			// Stop the background task manager on a background thread
			// because it may take a few seconds to complete
			EncryptionManager.Instance.Stop();
		}

        /// <summary>
        /// Maps a key value to display text. 0 gives the bracketed none text, and 2 gives the name
        /// of _keys[1].
        /// </summary>
        private string GetPasswordString(int encryption)
        {
			if (encryption == 0)
			{
				// No encryption is requested
                return string.Format(PasswordBrackets, BtStrings.IDS_NONE);
			}

            // There is one entry in _keys for every index from 1 on (because
            // index 0 represents no password)
            return _keys[encryption - 1].EncryptionKeyName;
        }

        private void ShowTopic(Control parent, string url)
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            string directory = Path.GetDirectoryName(assembly.Location);
            string file = Path.Combine(directory, "Help\\AdminConsole.chm");
            Help.ShowHelp(parent, file, url);
        }

        private bool HasPermission(SecurityPermission permission)
        {
            if (SecurityManager.Instance.HasPermission(permission))
            {
                return true;
            }

            SecurityMessage.Show(SecurityMessage.MsgNum.permissionDenied2, WindowsIdentity.GetCurrent().Name, SecurityManager.SecurityPermissionText(permission), SecurityManager.SecurityApplicationText(permission));

            return false;
        }

		#endregion Worker Methods

		#region Data

        private const int ItemPassword = 1;
		private ReadOnlyCollection<EncryptionKey> _keys;
		private int _setEncryptionTasks;
        /// <summary>
        /// Status and none entries are bracketed, while key names are shown as they are.
        /// </summary>
        private const string PasswordBrackets = "<{0}>";
        /// <summary>
        /// Static, so the last folder is reused by every form instance in this process.
        /// </summary>
        private static string _initialBtwDir;

		#endregion Data
	}
}
