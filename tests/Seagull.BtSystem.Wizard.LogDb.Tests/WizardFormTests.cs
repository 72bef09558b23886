/*
 * Runs the real wizard form and clicks its Back and Next buttons, checking which page each click
 * shows. RunWizard shows the form modally and runs the test's steps from the Shown event, when the
 * window and its first page exist. Any exception is caught there and thrown again after ShowDialog
 * returns, so a failed assertion fails the test. The current page is the single control in the
 * content panel, and controls are found by name.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Seagull.BtSystem.BtStringResources;
using Xunit;

namespace Seagull.BtSystem.Wizard.LogDb.Tests
{
    /// <summary>
    /// The wizard as the program runs it: its form, shown with the first step, and the Back and
    /// Next buttons moving through the pages.
    /// </summary>
    public class WizardFormTests
    {
        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).First();
        }

        static Control CurrentPage(Form form)
        {
            return Find<Panel>(form, "m_panelContent").Controls.Cast<Control>().Single();
        }

        static void RunWizard(Action<FrmSDSetupWizard> steps)
        {
            using (var form = new FrmSDSetupWizard())
            {
                ((IWizardController)form).EnableVisibleMessages(false);
                // The exception is kept so that the form is closed in every case and ShowDialog
                // returns.
                Exception failure = null;
                form.Shown += (sender, e) =>
                {
                    try
                    {
                        steps(form);
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                    form.Close();
                };
                form.ShowDialog();
                // Rethrown with the original as its inner exception, which keeps the original
                // stack trace.
                if (failure != null)
                    throw new Exception(failure.Message, failure);
            }
        }

        [Fact]
        public void TheWizardStartsOnTheWelcomePageAndOffersToInstallOrConnect()
        {
            using (var wizard = new Wizard())
            {
                RunWizard(form =>
                {
                    Button back = Find<Button>(form, "m_btnBack");
                    Button next = Find<Button>(form, "m_btnNext");
                    // The title includes this computer's name.
                    Assert.Equal(string.Format(BtStrings.IDS_SYSTEM_DATABASE_WIZARD_TITLE, Environment.MachineName), form.Text);
                    Assert.IsType<WelcomePage>(CurrentPage(form));
                    // Back is disabled on the first page.
                    Assert.False(back.Enabled);

                    next.PerformClick();
                    var connect = Assert.IsType<SQLConnectOrInstallPage>(CurrentPage(form));
                    // No SQL Server instance of the wizard is installed here, so installing one is offered.
                    Assert.True(Find<RadioButton>(connect, "m_rbNewInstance").Checked);

                    // Keeping the new-instance choice, Next leads to a message page that shows the
                    // installer path.
                    next.PerformClick();
                    var download = Assert.IsType<MessagePage>(CurrentPage(form));
                    Assert.Contains(wizard.Config.SqlInstallerPath, Find<Label>(download, "_lblMessage").Text);

                    // Back returns to the choice, and picking an existing instance leads to the
                    // server page instead.
                    back.PerformClick();
                    Find<RadioButton>(CurrentPage(form), "m_rbExistingInstance").Checked = true;
                    next.PerformClick();
                    var server = Assert.IsType<SQLSelectServerPage>(CurrentPage(form));
                    // The server box starts with a named instance on this computer.
                    Assert.Equal(Environment.MachineName + "\\" + BtStrings.IDS_BARTENDER, Find<ComboBox>(server, "m_cbxServer").Text);
                    // Choosing an existing instance clears InstallNewSqlInstance.
                    Assert.False(wizard.Config.InstallNewSqlInstance);
                });
            }
        }

        [Fact]
        public void AServerThatCannotBeReachedKeepsTheWizardOnTheServerPage()
        {
            using (var wizard = new Wizard())
            {
                // A server used before is offered in the list.
                wizard.Config.SQLServerMRUList.Add(new ServerSelectionInfo { Name = Wizard.Unreachable });
                RunWizard(form =>
                {
                    Button next = Find<Button>(form, "m_btnNext");
                    next.PerformClick();
                    Find<RadioButton>(CurrentPage(form), "m_rbExistingInstance").Checked = true;
                    next.PerformClick();

                    Control server = CurrentPage(form);
                    ComboBox serverName = Find<ComboBox>(server, "m_cbxServer");
                    // The remembered server is picked from the list. SQL Server login is chosen by
                    // using the enum value as the index, so the list order must match the enum.
                    serverName.SelectedIndex = serverName.Items.IndexOf(Wizard.Unreachable);
                    Find<ComboBox>(server, "m_cbxAuth").SelectedIndex = (int)ESqlAuthenticationType.SqlServer;
                    Find<TextBox>(server, "m_txtLoginName").Text = "setup";
                    Find<TextBox>(server, "m_txtPwd").Text = "secret";
                    // Next tries to connect; when that fails, the wizard stays on the same page
                    // with Next still enabled.
                    next.PerformClick();

                    Assert.Same(server, CurrentPage(form));
                    Assert.True(next.Enabled);
                    // The failure is flagged, the entered server and user are kept, and the log
                    // holds the connection failure with the server at the start of its detail.
                    Assert.True(wizard.Config.DatabaseServerLoginError);
                    Assert.Equal(Wizard.Unreachable, wizard.Config.ExistingDataSourceName);
                    Assert.Equal("setup", wizard.Config.UserName);
                    Assert.Contains(wizard.Messages, m => m.Message == BtUiMessages.IDS_CONN_FAILED && m.DetailMessage.StartsWith(Wizard.Unreachable));
                    // A server that could not be reached is not added to the list again.
                    Assert.Single(wizard.Config.SQLServerMRUList);
                });
            }
        }
    }
}
