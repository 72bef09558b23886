/*
 * Opens the security dialogs modally and inspects them from inside their own message loop. Drive
 * starts a timer when a form is shown, and the timer's tick reads the controls and presses a
 * button. The values read are kept in locals and asserted once ShowDialog has returned.
 * Constructor argument checks run without showing anything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Seagull.Security.Configuration.Tests
{
	/// <summary>
	/// The dialogs, shown modally (under Xvfb) and driven from their own message loop.
	/// </summary>
	public class SecurityFormsTests
	{
		/// <summary>
		/// Walks the whole control tree depth first, each parent before its children, so a control
		/// can be found by type when its name is not known.
		/// </summary>
		private static IEnumerable<Control> All(Control parent)
		{
			foreach (Control child in parent.Controls)
			{
				yield return child;
				foreach (Control grandChild in All(child))
					yield return grandChild;
			}
		}

		private static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		/// <summary>
		/// Shows the dialog and runs the action once it is up; the dialog is closed afterwards unless
		/// the action closed it.
		/// </summary>
		private static DialogResult Drive(Form form, Action action)
		{
			// This is the Windows Forms timer, so the tick runs on the dialog's UI thread, after
			// the dialog has shown.
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (sender, e) =>
			{
				// Stopped first so the action runs only once, even if it takes longer than the
				// interval.
				timer.Stop();
				action();
				// Closing a dialog that is still open ends ShowDialog, so an action that does not
				// close it cannot hang the test.
				if (form.Visible)
					form.Close();
			};
			form.Shown += (sender, e) => timer.Start();
			using (timer)
				return form.ShowDialog();
		}

		[Fact]
		public void AddSecurityGroupForm_WithoutDomain_SearchesLocallyAndReturnsNothingOnCancel()
		{
			using (AddSecurityGroupForm form = new AddSecurityGroupForm())
			{
				bool local = false, domainEnabled = true, localEnabled = true, okEnabled = true;
				DialogResult result = Drive(form, () =>
				{
					local = Find<RadioButton>(form, "radioButtonLocal").Checked;
					domainEnabled = Find<RadioButton>(form, "radioButtonDomain").Enabled;
					localEnabled = Find<RadioButton>(form, "radioButtonLocal").Enabled;
					okEnabled = Find<Button>(form, "buttonOK").Enabled;
					Find<Button>(form, "buttonCancel").PerformClick();
				});

				// No domain answers here, so the search is locked to the local accounts.
				Assert.True(local);
				Assert.False(domainEnabled);
				Assert.False(localEnabled);
				Assert.False(okEnabled);
				Assert.Equal(DialogResult.Cancel, result);
				Assert.Empty(form.SelectedAccounts);
			}
		}

		[Theory]
		[InlineData(true, new[] { "Owner", "Full Control", "Edit Files", "Open Files", "List Files" })]
		[InlineData(false, new[] { "Owner", "Full Control", "Edit Files", "Open Files" })]
		public void EffectiveFileRightsForm_ShowsARowPerRightWithAnIcon(bool showList, string[] rows)
		{
			// The third argument adds the List Files row, as the two data rows show.
			using (EffectiveFileRightsForm form = new EffectiveFileRightsForm(@"DOMAIN\user", "lib://Labels/a.btw", showList, true, true, false, false, true))
			{
				DataGridView grid = null;
				DialogResult result = Drive(form, () =>
				{
					grid = All(form).OfType<DataGridView>().Single();
					Find<Button>(form, "closeButton").PerformClick();
				});

				Assert.Equal(DialogResult.OK, result);
				Assert.Equal(rows, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
				Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.IsAssignableFrom<Image>(r.Cells[1].Value));
				Assert.Equal(new[] { "Action", "Allowed" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
			}
		}

		[Theory]
		[InlineData("", "lib://Labels/a.btw")]
		[InlineData(@"DOMAIN\user", null)]
		public void EffectiveFileRightsForm_NeedsAUserAndAFile(string user, string file)
		{
			// An empty user or a null file fails in the constructor with a plain Exception whose
			// message starts with "No ".
			Exception ex = Assert.Throws<Exception>(() => new EffectiveFileRightsForm(user, file, false, false, false, false, false, false));
			Assert.StartsWith("No ", ex.Message);
		}
	}
}
