using System.Windows.Forms;
using System.Drawing.Design;
using System.Security.Permissions;

namespace ScintillaNET
{
    /// <summary>
    /// Implements a <see cref="ToolStripIncrementalSearcher"/> control within a <see cref="ToolStrip"/>, <see cref="StatusStrip"/>, or <see cref="ContextMenuStrip"/>.
    /// </summary>
    public class ToolStripIncrementalSearcher : ToolStripControlHost
    {
        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="Scintilla"/> control to search.
        /// </summary>
        public Scintilla Scintilla
        {
            // Both accessors forward to the hosted searcher, so the editor to search is stored on
            // the IncrementalSearcher and not on this tool strip item.
            get { return this.Searcher.Scintilla; }
            set { this.Searcher.Scintilla = value; }
        }

        /// <summary>
        /// Gets the <see cref="IncrementalSearcher"/> control within an <see cref="ToolStripIncrementalSearcher"/>.
        /// </summary>
        public IncrementalSearcher Searcher
        {
            // The cast gives null if Control were some other type; the constructor always hosts an
            // IncrementalSearcher, so this holds unless Control is replaced.
            get { return this.Control as IncrementalSearcher; }
        }

        #endregion Properties


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolStripIncrementalSearcher"/> class.
        /// </summary>
        public ToolStripIncrementalSearcher()
            : base(new IncrementalSearcher(true))
        {
        }

        #endregion Constructors
    }
}
