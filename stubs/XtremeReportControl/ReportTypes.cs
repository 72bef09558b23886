// Stand-in for the report grid ActiveX control: columns, records, icons and display settings.
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace XtremeReportControl
{
    public enum XTPReportBorderStyle
    {
        xtpReportBorderSingle
    }

    public enum XTPReportColumnStyle
    {
        xtpReportColumnExplorer
    }

    public enum XTPColumnAlignment
    {
        xtpAlignmentCenter,
        xtpColumnIconCenter
    }

    public enum XTPImageState
    {
        xtpImageNormal
    }

    public class ReportColumn
    {
        internal ReportColumn(int itemIndex, string caption, int width, bool resizable)
        {
            ItemIndex = itemIndex;
            Caption = caption;
            Width = width;
            Resizable = resizable;
            Visible = true;
            Sortable = true;
        }

        /// <summary>
        /// The index of the record item shown in this column.
        /// </summary>
        internal int ItemIndex { get; private set; }

        internal string Caption { get; private set; }

        internal int Width { get; private set; }

        internal bool Resizable { get; private set; }

        public bool Visible { get; set; }

        public bool Sortable { get; set; }

        public XTPColumnAlignment? HeaderAlignment { get; set; }
    }

    public class ReportColumns : List<ReportColumn>
    {
        public ReportColumn Add(int itemIndex, string caption, int width, bool resizable)
        {
            var column = new ReportColumn(itemIndex, caption, width, resizable);
            Add(column);
            return column;
        }
    }

    public class ReportRecordItem
    {
        internal ReportRecordItem(string value)
        {
            Value = value;
            Icon = -1;
        }

        internal string Value { get; private set; }

        /// <summary>
        /// The id of an icon loaded with ReportImageManager.LoadBitmap; -1 for none.
        /// </summary>
        public int Icon { get; set; }

        public XTPColumnAlignment? Alignment { get; set; }
    }

    public class ReportRecord
    {
        private readonly List<ReportRecordItem> _items = new List<ReportRecordItem>();

        public ReportRecordItem AddItem(string value)
        {
            var item = new ReportRecordItem(value);
            _items.Add(item);
            return item;
        }

        internal IList<ReportRecordItem> Items
        {
            get { return _items; }
        }
    }

    public class ReportRecords : List<ReportRecord>
    {
        public ReportRecord Add()
        {
            var record = new ReportRecord();
            Add(record);
            return record;
        }
    }

    public class ReportPaintManager
    {
        public XTPReportColumnStyle ColumnStyle { get; set; }
    }

    public class ReportImageManager
    {
        private readonly Dictionary<int, Image> _images = new Dictionary<int, Image>();

        /// <summary>
        /// Reads the bitmap file at once, so the file may be deleted after the call.
        /// </summary>
        public void LoadBitmap(string path, int id, XTPImageState state)
        {
            // The state argument is ignored in this stub, so each id holds just one image,
            // whatever state is given; the Codejock image manager keeps separate images per state,
            // such as normal, disabled or hot.
            using (var stream = new MemoryStream(File.ReadAllBytes(path)))
            using (var bitmap = new Bitmap(stream))
            {
                _images[id] = new Bitmap(bitmap);
            }
        }

        internal Image Find(int id)
        {
            Image image;
            return _images.TryGetValue(id, out image) ? image : null;
        }
    }
}
