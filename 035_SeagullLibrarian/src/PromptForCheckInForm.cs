using System.Drawing;
using System.Windows.Forms;
using Seagull.Framework.Controls;
using Seagull.Librarian.Properties;

namespace Seagull.Librarian
{
    /// <summary>
    /// Asks whether a saved vault file is checked in as a new revision (Yes) or kept checked out
    /// and saved as a draft (No), and whether to ask again next time.
    /// </summary>
    internal class PromptForCheckInForm : FrameworkForm
    {
        private readonly CheckBox _checkBoxDontAsk = new CheckBox();

        public PromptForCheckInForm()
        {
            Text = Resources.checkInFiles;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(12);

            Label labelMessage = new Label();
            labelMessage.AutoSize = true;
            labelMessage.MaximumSize = new Size(360, 0);
            labelMessage.Text = "Check the file in as a new revision? Choose No to keep it checked out and save it as a draft.";

            _checkBoxDontAsk.Name = "checkBoxDontAsk";
            _checkBoxDontAsk.AutoSize = true;
            _checkBoxDontAsk.Text = "Do not ask again";

            Button buttonYes = new Button { Name = "buttonYes", Text = "&Yes", DialogResult = DialogResult.Yes };
            Button buttonNo = new Button { Name = "buttonNo", Text = "&No", DialogResult = DialogResult.No };
            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, Anchor = AnchorStyles.Right };
            buttons.Controls.Add(buttonYes);
            buttons.Controls.Add(buttonNo);

            FlowLayoutPanel panel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown, Dock = DockStyle.Fill };
            panel.Controls.Add(labelMessage);
            panel.Controls.Add(_checkBoxDontAsk);
            panel.Controls.Add(buttons);
            Controls.Add(panel);

            AcceptButton = buttonYes;
            CancelButton = buttonNo;
        }

        /// <summary>
        /// Whether the user asked not to be asked again.
        /// </summary>
        public bool DontAskAgain
        {
            get { return _checkBoxDontAsk.Checked; }
        }
    }
}
