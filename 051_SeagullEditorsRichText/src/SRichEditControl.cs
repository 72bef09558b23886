namespace Seagull.Editors.RichText
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using DevExpress.XtraRichEdit;

    /// <summary>
    /// How merge fields are shown: by name («Name»), as field codes ({ MERGEFIELD Name }), or as
    /// the values of the current record.
    /// </summary>
    public enum MergeFieldView
    {
        FieldNames,
        FieldCodes,
        MergedData
    }

    /// <summary>
    /// The rich text editor of the dialog, with mail-merge fields. The document is kept with its
    /// fields by name; the field codes and merged data views are made from it, and the merged data
    /// view is read-only.
    /// </summary>
    public class SRichEditControl : RichEditControl
    {
        private static readonly Regex NameField = new Regex("\u00ab([^\u00ab\u00bb\r\n]+)\u00bb");
        private static readonly Regex CodeField = new Regex(@"\{ MERGEFIELD ([^{}\r\n]+?) \}");
        // The fields in RTF text. Mono's rich text box escapes the reserved characters of a run
        // after its non-ASCII ones and within the run's first length only, so it may double the
        // backslash of \'xx and leave a brace near the end unescaped.
        private static readonly Regex RtfNameField = new Regex(@"\\\\?'ab((?:[^\\{}\r\n]|\\\\?'[0-9a-f]{2})+?)\\\\?'bb", RegexOptions.IgnoreCase);
        private static readonly Regex RtfCodeField = new Regex(@"\\?\{ MERGEFIELD ((?:[^\\{}\r\n]|\\\\?'[0-9a-f]{2})+?) \\?\}", RegexOptions.IgnoreCase);

        private MergeFieldView _fieldView = MergeFieldView.FieldNames;
        private IDictionary<string, string> _mergeRecord = new Dictionary<string, string>();
        private string _namesRtf;

        /// <summary>
        /// True while a view is being made, so that the change is no edit.
        /// </summary>
        public bool ChangingView { get; private set; }

        public MergeFieldView FieldView
        {
            get { return _fieldView; }
            set
            {
                if (value == _fieldView)
                {
                    return;
                }
                ChangingView = true;
                try
                {
                    ShowFieldNames();
                    if (value == MergeFieldView.FieldCodes)
                    {
                        ReplaceFields(RtfNameField, name => "{ MERGEFIELD " + name + " }");
                    }
                    else if (value == MergeFieldView.MergedData)
                    {
                        _namesRtf = Rtf;
                        ReplaceFields(RtfNameField, FieldValue);
                        ReadOnly = true;
                    }
                    _fieldView = value;
                }
                finally
                {
                    ChangingView = false;
                }
            }
        }

        /// <summary>
        /// The field values that the merged data view shows; a field without a value shows empty.
        /// </summary>
        public IDictionary<string, string> MergeRecord
        {
            get { return _mergeRecord; }
            set
            {
                _mergeRecord = value ?? new Dictionary<string, string>();
                if (_fieldView == MergeFieldView.MergedData)
                {
                    FieldView = MergeFieldView.FieldNames;
                    FieldView = MergeFieldView.MergedData;
                }
            }
        }

        /// <summary>
        /// The document in RTF with its fields by name, whatever the view.
        /// </summary>
        public string DocumentRtf
        {
            get
            {
                MergeFieldView view = FieldView;
                FieldView = MergeFieldView.FieldNames;
                string rtf = Rtf;
                FieldView = view;
                return rtf;
            }
            set
            {
                FieldView = MergeFieldView.FieldNames;
                Rtf = value;
            }
        }

        /// <summary>
        /// True when the document holds a merge field.
        /// </summary>
        public bool HasFields
        {
            get { return (_fieldView == MergeFieldView.MergedData ? NameField.IsMatch(_namesRtf ?? string.Empty) : NameField.IsMatch(Text) || CodeField.IsMatch(Text)); }
        }

        /// <summary>
        /// Puts a merge field in place of the selection, in the form of the current view.
        /// </summary>
        public void InsertMergeField(string name)
        {
            if (!ReadOnly)
            {
                SelectedText = _fieldView == MergeFieldView.FieldCodes ? "{ MERGEFIELD " + name + " }" : "\u00ab" + name + "\u00bb";
            }
        }

        /// <summary>
        /// The places of the fields as shown now (none in the merged data view).
        /// </summary>
        public IEnumerable<CharacterRange> FieldRanges()
        {
            if (_fieldView != MergeFieldView.MergedData)
            {
                foreach (Match m in (_fieldView == MergeFieldView.FieldCodes ? CodeField : NameField).Matches(Text))
                {
                    yield return new CharacterRange(m.Index, m.Length);
                }
            }
        }

        private void ShowFieldNames()
        {
            if (_fieldView == MergeFieldView.FieldCodes)
            {
                ReplaceFields(RtfCodeField, name => "\u00ab" + name + "\u00bb");
            }
            else if (_fieldView == MergeFieldView.MergedData)
            {
                ReadOnly = false;
                Rtf = _namesRtf;
            }
            _fieldView = MergeFieldView.FieldNames;
        }

        private string FieldValue(string name)
        {
            string value;
            return _mergeRecord.TryGetValue(name, out value) ? value ?? string.Empty : string.Empty;
        }

        /// <summary>
        /// Replaces each field in the RTF text, keeping the formatting around it; a field whose
        /// name is formatted in parts is left as it is.
        /// </summary>
        private void ReplaceFields(Regex rtfField, Func<string, string> replacement)
        {
            Rtf = rtfField.Replace(Rtf, m => ToRtf(replacement(Regex.Replace(m.Groups[1].Value, @"\\\\?'([0-9a-f]{2})",
                h => Encoding.GetEncoding(1252).GetString(new[] { Convert.ToByte(h.Groups[1].Value, 16) }), RegexOptions.IgnoreCase))));
        }

        private static string ToRtf(string text)
        {
            StringBuilder rtf = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}')
                    rtf.Append('\\').Append(c);
                else if (c == '\n')
                    rtf.Append(@"\line ");
                else if (c > 127)
                    rtf.Append(@"\u").Append((short)c).Append('?');
                else
                    rtf.Append(c);
            }
            return rtf.ToString();
        }
    }
}
