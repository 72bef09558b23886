/*
 * Shows a two-column report of action names with an allowed or denied icon beside each. The
 * constructor sets up the columns and loads both icon bitmaps; callers then add one row per action
 * with AddReportRow and finish with Populate.
 */
using System;
using System.Windows.Forms;
using Seagull.Security.Configuration.Properties;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Seagull.IO;
using Seagull.Framework;

namespace Seagull.Security.Configuration
{
    partial class PermissionReportControl : UserControl
    {
        /// <summary>
        /// Column ids given to Columns.Add; they match the order in which AddReportRow adds items
        /// to each record.
        /// </summary>
        public class ColumnIndex
        {
            public const int Name = 0;
            public const int EffectiveRights = 1;
        }

        /// <summary>
        /// Icon ids under which AddEffectiveRightsIcons loads the bitmaps and which AddReportRow
        /// assigns to rows, so the two must stay in step.
        /// </summary>
        public class EffectiveRightsIcons
        {
            public const int denyAction = 1;
            public const int allowAction = 2;
        }

        public PermissionReportControl()
        {
            InitializeComponent();
            InitializeControl();

            AddEffectiveRightsIcons();
        }

        /// <summary>
        /// Must be called after the report has been populated with rows.
        /// </summary>
        public void Populate()
        {
            reportControl.Populate();
        }

        private void InitializeControl()
        {
            reportControl.BorderStyle = XtremeReportControl.XTPReportBorderStyle.xtpReportBorderSingle;

            // Columns cannot be removed, reordered or sorted, and rows cannot be selected or
            // focused, so the report stays read-only and keeps its rows in insertion order.
            reportControl.AllowColumnRemove = false;
            reportControl.AllowColumnReorder = false;
            reportControl.AllowColumnSort = false;
            reportControl.SelectionEnable = false;
            reportControl.ShowRowFocus = false;

            reportControl.PaintManager.ColumnStyle = XtremeReportControl.XTPReportColumnStyle.xtpReportColumnExplorer;

            // Widths of 80 and 30 give the action name most of the room.
            _columnName = reportControl.Columns.Add
            (
                ColumnIndex.Name,
                Resources._Action,
                80,
                true
            );
            _effectiveRights = reportControl.Columns.Add
            (
                ColumnIndex.EffectiveRights,
                Resources._Allowed,
                30,
                true
            );

            _columnName.Visible = true;
            _columnName.Sortable = false;

            _effectiveRights.Visible = true;
            _effectiveRights.Sortable = false;
            _effectiveRights.HeaderAlignment = XtremeReportControl.XTPColumnAlignment.xtpAlignmentCenter;

            reportControl.MultipleSelection = false;
        }

        public void AddReportRow(String action, bool allowed)
        {
            // The text item is added first and the icon item second, matching ColumnIndex.Name and
            // ColumnIndex.EffectiveRights.
            XtremeReportControl.ReportRecord rRecord = reportControl.Records.Add();
            rRecord.AddItem(action);

            XtremeReportControl.ReportRecordItem permissionIcon = rRecord.AddItem(string.Empty);
            {
                // True shows icon 2, the allowed bitmap, and false shows icon 1, the denied
                // bitmap; the item text is empty, so only the icon is seen.
                permissionIcon.Icon = allowed ? EffectiveRightsIcons.allowAction : EffectiveRightsIcons.denyAction;
                permissionIcon.Alignment = XtremeReportControl.XTPColumnAlignment.xtpColumnIconCenter;
            }
        }

        /// <summary>
        /// Create and add a check and X icon for the effective rights.
        /// </summary>
        private void AddEffectiveRightsIcons()
        {
            Bitmap checkIcon = Resources.PermissionAllowed;
            Bitmap deniedIcon = Resources.PermissionDenied;

            // LoadBitmap takes a file path, so each resource bitmap is first saved to its own
            // temporary file, and both files are deleted once loaded.
            String checkFilePath = TempFile.CreateRandomTempFile(null);
            String deniedFilePath = TempFile.CreateRandomTempFile(null);

            using (FileStream stream = new FileStream(checkFilePath, FileMode.OpenOrCreate))
            {
                checkIcon.Save(stream, ImageFormat.Bmp);
            }
            using (FileStream stream = new FileStream(deniedFilePath, FileMode.OpenOrCreate))
            {
                deniedIcon.Save(stream, ImageFormat.Bmp);
            }

            reportControl.Icons.LoadBitmap(checkFilePath, EffectiveRightsIcons.allowAction, XtremeReportControl.XTPImageState.xtpImageNormal);
            reportControl.Icons.LoadBitmap(deniedFilePath, EffectiveRightsIcons.denyAction, XtremeReportControl.XTPImageState.xtpImageNormal);

            File.Delete(checkFilePath);
            File.Delete(deniedFilePath);
        }
    }
}
