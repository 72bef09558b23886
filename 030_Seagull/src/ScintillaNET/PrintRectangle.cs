namespace ScintillaNET
{
    /// <summary>
    /// Describes a rectangle by its left, top, right and bottom edges.
    /// </summary>
    public struct PrintRectangle
    {
        #region Fields

        /// <summary>
        /// The fields hold edges, not a size. Nothing checks that Right &gt;= Left or Bottom &gt;=
        /// Top. For example (10, 20, 110, 220) spans 100 wide by 200 high.
        /// </summary>
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        #endregion Fields


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintRectangle"/> struct.
        /// </summary>
        /// <param name="iLeft">The left edge.</param>
        /// <param name="iTop">The top edge.</param>
        /// <param name="iRight">The right edge.</param>
        /// <param name="iBottom">The bottom edge.</param>
        public PrintRectangle(int iLeft, int iTop, int iRight, int iBottom)
        {
            Left = iLeft;
            Top = iTop;
            Right = iRight;
            Bottom = iBottom;
        }

        #endregion Constructors
    }
}
