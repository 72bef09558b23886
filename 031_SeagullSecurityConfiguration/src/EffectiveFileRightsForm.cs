/*
 * Shows one user's rights on one file as a read-only report: the constructor takes
 * already-computed flags, adds one report row per right, and the close button ends the dialog with
 * OK.
 */
using System;
using System.Windows.Forms;

using Seagull.Security.Configuration.Properties;
using Seagull.Framework.Controls;
using Seagull.Framework;

namespace Seagull.Security.Configuration
{
    public partial class EffectiveFileRightsForm : FrameworkForm
    {
        private string _userName;
        private string _fileName;

        public EffectiveFileRightsForm(
            string userName, 
            string fileName, 
            bool showListPermission, 
            bool list, 
            bool open, 
            bool edit, 
            bool full,
            bool owner)
        {
            InitializeComponent();

            _userName = userName;
            _fileName = fileName;

            if (String.IsNullOrEmpty(userName))
            {
                throw new Exception("No user specified to UsersEffectiveRightsForm");
            }
            if (String.IsNullOrEmpty(fileName))
            {
                throw new Exception("No file specified to UsersEffectiveRightsForm");
            }

            // Rows appear in the order added: Owner, Full Control, Edit Files, Open Files, then
            // List Files only when showListPermission is true.
            effectiveRightsReportControl.AddReportRow("Owner", owner);
            effectiveRightsReportControl.AddReportRow("Full Control", full);
            effectiveRightsReportControl.AddReportRow("Edit Files", edit);
            effectiveRightsReportControl.AddReportRow("Open Files", open);

            if (showListPermission)
            {
                effectiveRightsReportControl.AddReportRow("List Files", list);
            }

            // Populate has to follow every AddReportRow call, or the added rows are not shown.
            effectiveRightsReportControl.Populate();
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

    }
}
