/*
 * Tests two log-database wizard pages by driving them directly rather than through the wizard
 * form. Each page gets a fresh Wizard's Config and a FakeController. It is activated as on a
 * forward move, and then OnIdle is run so the page sets its navigation buttons, which the tests
 * read back from the controller's Buttons. The name page is checked against the database-name rule
 * and for the name it proposes. The progress page is checked for how it lists messages and how it
 * becomes the last page once Config records that setup was attempted.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Seagull.BtSystem.BtStringResources;
using Seagull.BtSystem.DataAccess.SqlClient;
using Xunit;

namespace Seagull.BtSystem.Wizard.LogDb.Tests
{
    /// <summary>
    /// Pages as the wizard form drives them, with a controller that records the buttons they set.
    /// </summary>
    public class PageTests
    {
        /// <summary>
        /// A leading underscore, a later digit or dollar sign and a trailing digit all pass. An
        /// empty name, a leading digit, an embedded space and a closing bracket all fail.
        /// </summary>
        [Theory]
        [InlineData("Tracking_2", true)]
        [InlineData("_Tracking$1", true)]
        [InlineData("", false)]
        [InlineData("2Tracking", false)]
        [InlineData("Track ing", false)]
        [InlineData("Track]ing", false)]
        public void NextNeedsADatabaseNameThatStartsWithALetterAndHoldsOnlyNameCharacters(string name, bool valid)
        {
            using (var wizard = new Wizard())
            {
                var controller = new FakeController();
                using (var form = new Form())
                using (var page = new DBNamePage("New", controller, wizard.Config))
                {
                    // The page shows its error tip at the name box, so it is shown in a window.
                    form.Controls.Add(page);
                    // The steps run from Shown, so the window and the page's controls exist while
                    // Activate, the text change and OnIdle run. Closing the form ends ShowDialog,
                    // so the asserts below see the state that OnIdle left.
                    form.Shown += (sender, e) =>
                    {
                        page.Activate(ENavigation.Forward, false);
                        // Find searches all nested controls, and Single fails the test unless
                        // exactly one box has that name.
                        page.Controls.Find("m_textNewDbName", true).Single().Text = name;
                        page.OnIdle();
                        form.Close();
                    };
                    form.ShowDialog();

                    // The page's Forward button and DatabaseNameValidator.IsValid must both give
                    // the row's expected answer, so the page and the validator cannot drift apart.
                    Assert.Equal(valid, controller.Buttons[ENavigationButtons.Forward].Enabled);
                    Assert.Equal(valid, DatabaseNameValidator.IsValid(name));
                }
            }
        }

        [Fact]
        public void TheNameProposedIsTheStoredOneOrElseTheProductNameMadeUniqueAmongTheServersDatabases()
        {
            using (var wizard = new Wizard())
            using (var page = new DBNamePage("New", new FakeController(), wizard.Config))
            {
                TextBox name = (TextBox)page.Controls.Find("m_textNewDbName", true).Single();

                // A non-empty stored name is shown unchanged on activation.
                wizard.Config.NewDatabaseName = "Tracking";
                page.Activate(ENavigation.Forward, false);
                Assert.Equal("Tracking", name.Text);

                wizard.Config.NewDatabaseName = string.Empty;
                // With no stored name, the server is described as already holding a database named
                // by IDS_BARTENDER. The page therefore proposes that name with 1 appended, as the
                // next assert shows.
                wizard.Config.ServerCharacteristics = Wizard.Server(true, true, new DbCharacteristics(BtStrings.IDS_BARTENDER, DbAccessRights.FullControl, 7, 151));
                page.Activate(ENavigation.Forward, false);
                Assert.Equal(BtStrings.IDS_BARTENDER + "1", name.Text);
            }
        }

        [Fact]
        public void TheProgressPageListsTheSetupMessagesAndEndsWithExit()
        {
            using (var wizard = new Wizard())
            {
                var controller = new FakeController();
                using (var page = new SetupProgressPage("Setup", controller, wizard.Config))
                {
                    // While setup is running, the messages area is hidden and Cancel is disabled.
                    page.Activate(ENavigation.Forward, false);
                    Assert.False(controller.VisibleMessages);
                    Assert.False(controller.Buttons[ENavigationButtons.Cancel].Enabled);

                    // The progress message reaches the list on the next OnIdle. The page is not
                    // last yet because SetupAttempted is still false.
                    page.OnProgressUpdate(new ProgressChangedEventArgs(1, "Creating"));
                    page.OnIdle();
                    Assert.False(page.IsLast);

                    // Both flags are set before OnIdle. The page then turns last, shows the
                    // messages, relabels Cancel to IDS_EXIT and hides Forward.
                    wizard.Config.SetupAttempted = true;
                    wizard.Config.SetupSuccess = true;
                    page.OnIdle();

                    Assert.True(page.IsLast);
                    Assert.True(controller.VisibleMessages);
                    Assert.Equal(BtStrings.IDS_EXIT, controller.Buttons[ENavigationButtons.Cancel].Text);
                    Assert.False(controller.Buttons[ENavigationButtons.Forward].Visible);
                    // The list holds exactly the one message reported, as its only item.
                    Assert.Equal(new object[] { "Creating" }, ((ListBox)page.Controls.Find("m_lbxMessages", true).Single()).Items.Cast<object>());
                }
            }
        }
    }
}
