namespace Seagull.Editors.RichText
{
    using DevExpress.XtraBars;
    using DevExpress.XtraRichEdit;

    /// <summary>
    /// A line spacing item of the paragraph spacing menu; the form's handler sets the spacing.
    /// </summary>
    public class CommandLineSpacing : BarButtonItem
    {
        /// <summary>
        /// The command the item stands for; none here.
        /// </summary>
        public object Command { get; set; }

        /// <summary>
        /// The editor whose paragraphs the item spaces.
        /// </summary>
        public RichEditControl RichEditControl { get; set; }
    }
}
