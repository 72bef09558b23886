// Stand-in for the report grid ActiveX control's WinForms host (AxXtremeReportControl), drawn with a DataGridView.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using XtremeReportControl;

namespace AxXtremeReportControl
{
    /// <summary>
    /// A read-only grid: columns and records are added first, and Populate shows them.
    /// Column widths are shared out in proportion to the widths given to Columns.Add.
    /// </summary>
    public class AxReportControl : Control, ISupportInitialize
    {
        private readonly DataGridView _grid = new DataGridView();
        private XTPReportBorderStyle _borderStyle;
        private bool _showRowFocus;

        public AxReportControl()
        {
            _grid.Dock = DockStyle.Fill;
            _grid.ReadOnly = true;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.AllowUserToResizeRows = false;
            _grid.RowHeadersVisible = false;
            _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _grid.BackgroundColor = SystemColors.Window;
            _grid.SelectionChanged += (sender, e) =>
            {
                if (!SelectionEnable)
                    _grid.ClearSelection();
            };
            Controls.Add(_grid);

            Columns = new ReportColumns();
            Records = new ReportRecords();
            Icons = new ReportImageManager();
            PaintManager = new ReportPaintManager();
            AllowColumnRemove = true;
            AllowColumnSort = true;
            SelectionEnable = true;
            ShowRowFocus = true;
        }

        /// <summary>
        /// The saved state of the ActiveX control; kept, not used.
        /// </summary>
        public AxHost.State OcxState { get; set; }

        public new XTPReportBorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                _borderStyle = value;
                // The value is stored, but in this stub the grid always gets a single-line border,
                // whereas the real control draws the border style it is given.
                _grid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        /// <summary>
        /// The grid has no way for the user to remove a column.
        /// </summary>
        public bool AllowColumnRemove { get; set; }

        public bool AllowColumnReorder
        {
            get { return _grid.AllowUserToOrderColumns; }
            set { _grid.AllowUserToOrderColumns = value; }
        }

        public bool AllowColumnSort { get; set; }

        public bool SelectionEnable { get; set; }

        /// <summary>
        /// False draws the focused row like the others.
        /// </summary>
        public bool ShowRowFocus
        {
            get { return _showRowFocus; }
            set
            {
                _showRowFocus = value;
                _grid.DefaultCellStyle.SelectionBackColor = value ? SystemColors.Highlight : SystemColors.Window;
                _grid.DefaultCellStyle.SelectionForeColor = value ? SystemColors.HighlightText : SystemColors.WindowText;
            }
        }

        public bool MultipleSelection
        {
            get { return _grid.MultiSelect; }
            set { _grid.MultiSelect = value; }
        }

        public ReportPaintManager PaintManager { get; private set; }

        public ReportColumns Columns { get; private set; }

        public ReportRecords Records { get; private set; }

        public ReportImageManager Icons { get; private set; }

        /// <summary>
        /// Shows the visible columns and every record. A record item with an icon shows the icon
        /// in place of its text.
        /// </summary>
        public void Populate()
        {
            _grid.Rows.Clear();
            _grid.Columns.Clear();

            var shown = Columns.FindAll(c => c.Visible);
            foreach (ReportColumn column in shown)
            {
                var gridColumn = new DataGridViewTextBoxColumn();
                gridColumn.HeaderText = column.Caption;
                gridColumn.FillWeight = column.Width;
                gridColumn.Resizable = column.Resizable ? DataGridViewTriState.True : DataGridViewTriState.False;
                gridColumn.SortMode = AllowColumnSort && column.Sortable ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
                // Any header alignment centres the caption in this stub, while the real control
                // applies the alignment that was set, such as left or right.
                if (column.HeaderAlignment.HasValue)
                    gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                _grid.Columns.Add(gridColumn);
            }

            foreach (ReportRecord record in Records)
            {
                var row = new DataGridViewRow();
                foreach (ReportColumn column in shown)
                {
                    ReportRecordItem item = column.ItemIndex < record.Items.Count ? record.Items[column.ItemIndex] : null;
                    DataGridViewCell cell;
                    if (item != null && Icons.Find(item.Icon) != null)
                        cell = new DataGridViewImageCell { Value = Icons.Find(item.Icon) };
                    else
                        cell = new DataGridViewTextBoxCell { Value = item == null ? string.Empty : item.Value };

                    // Likewise, any item alignment centres the cell here, unlike the real control,
                    // which honours left and right alignment.
                    if (item != null && item.Alignment.HasValue)
                        cell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    row.Cells.Add(cell);
                }
                _grid.Rows.Add(row);
            }

            _grid.ClearSelection();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
