using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Seagull.BtSystem.Support;
using Xunit;

namespace Seagull.Editors.Script.Tests
{
	/// <summary>
	/// Runs the tests against a registry of the test process's own (Mono keeps the registry in the
	/// folder that MONO_REGISTRY_PATH names), with no licence unless a test records one.
	/// </summary>
	public abstract class EditorTestBase : IDisposable
	{
		static EditorTestBase()
		{
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "ScriptEditorTestRegistry" + Process.GetCurrentProcess().Id));
		}

		protected EditorTestBase()
		{
			SetLicensedEdition(null);
		}

		public virtual void Dispose()
		{
			SetLicensedEdition(null);
		}

		protected static void SetLicensedEdition(string edition)
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(BarTenderLicensingRegistryInfo.RegistryPath))
			{
				if (edition == null)
					key.DeleteValue("Edition", false);
				else
					key.SetValue("Edition", edition);
			}
		}

		protected static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		protected static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				yield return node;
				foreach (TreeNode child in AllNodes(node.Nodes))
					yield return child;
			}
		}

		/// <summary>
		/// Shows the form modally and runs the action once it is up; the form is closed afterwards
		/// unless the action closed it.
		/// </summary>
		protected static DialogResult Drive(Form form, Action action)
		{
			Exception failure = null;
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += (sender, e) =>
			{
				timer.Stop();
				try
				{
					action();
				}
				catch (Exception ex)
				{
					failure = ex;
				}
				if (form.Visible)
				{
					form.DialogResult = DialogResult.Abort;
				}
			};
			form.Shown += (sender, e) => timer.Start();
			DialogResult result;
			using (timer)
				result = form.ShowDialog();
			if (failure != null)
				throw new Exception("The action failed: " + failure.Message, failure);
			return result;
		}
	}

	/// <summary>
	/// A library store in a folder of its own: every library is a file; vault libraries are those
	/// listed in Vault, checked out when in CheckedOut.
	/// </summary>
	internal class FolderLibraryStore : IScriptLibraryFile
	{
		public readonly HashSet<string> Vault = new HashSet<string>();
		public readonly HashSet<string> CheckedOut = new HashSet<string>();
		public readonly List<string> CheckedIn = new List<string>();
		public bool AnswerCheckOut;

		public bool Exists(string name) { return File.Exists(name); }

		public bool Open(string name, out string text)
		{
			text = File.Exists(name) ? File.ReadAllText(name) : null;
			return text != null;
		}

		public void Save(string name, string text) { File.WriteAllText(name, text); }
		public void Delete(string name) { File.Delete(name); }
		public void Rename(string name, string newName) { File.Move(name, newName); }
		public bool IsVault(string name) { return Vault.Contains(name); }
		public bool IsCheckedOut(string name) { return CheckedOut.Contains(name); }

		public bool CheckOut(string name)
		{
			if (AnswerCheckOut)
				CheckedOut.Add(name);
			return AnswerCheckOut;
		}

		public void CheckIn(string name)
		{
			CheckedOut.Remove(name);
			CheckedIn.Add(name);
		}

		public void ShowProperties(IWin32Window owner, string name) { }
	}
}
