using System;

namespace ScintillaNET
{
    /// <summary>
    /// Provides mouse coordinates and the matching document position.
    /// </summary>
    public class ScintillaMouseEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// X and Y are coordinates in the document window, while Position is a character index in
        /// the document. The setters change each value on its own and never recompute the others.
        /// </summary>
        int _position;
        int _x;
        int _y;

        #endregion Fields


        #region Properties

        /// <summary>
        /// Gets or sets the position of the <see cref="ScintillaMouseEventArgs"/>.
        /// </summary>
        /// <value>A <see cref="System.Int32">int</see> that represents the current position.</value>
        public int Position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// Gets or sets the x-coordinate of the <see cref="ScintillaMouseEventArgs"/>.
        /// </summary>
        /// <value>A <see cref="System.Int32">int</see> that represents the x-coordinate within the document window.</value>
        public int X
        {
            get { return _x; }
            set { _x = value; }
        }

        /// <summary>
        /// Gets or sets the y-coordinate of the <see cref="ScintillaMouseEventArgs"/>.
        /// </summary>
        /// <value>A <see cref="System.Int32">int</see> that represents the y-coordinate within the document window.</value>
        public int Y
        {
            get { return _y; }
            set { _y = value; }
        }

        #endregion Properties


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScintillaMouseEventArgs"/> class.
        /// </summary>
        /// <param name="x">The x-coordinate within the document window.</param>
        /// <param name="y">The y-coordinate within the document window.</param>
        /// <param name="position">A <see cref="System.Int32">int</see> that represents the current position.</param>
        public ScintillaMouseEventArgs(int x, int y, int position)
        {
            // The parameters come in the order x, y, position, which differs from the field order.
            // Callers must pass the document position last.
            _x = x;
            _y = y;
            _position = position;
        }

        #endregion Constructors
    }
}
