namespace ScintillaNET
{
    /// <summary>
    /// Provides information about a change of styles in the document.
    /// </summary>
    public class StyleChangedEventArgs : ModifiedEventArgs
    {
        #region Fields

        int _length;
        int _position;

        #endregion Fields


        #region Properties

        /// <summary>
        /// Gets a value that identifies the length of the changed styles.
        /// </summary>
        /// <value>
        /// The length, in characters, of the changed styles.
        /// </value>
        public int Length
        {
            get { return _length; }
        }

        /// <summary>
        /// Gets a value that identifies position of the first changed style.
        /// </summary>
        /// <value>
        /// The zero-based character position in the document of the first style that changed.
        /// </value>
        public int Position
        {
            get { return _position; }
        }

        #endregion Properties


        #region Constructors

        /// <summary>
        /// The modification type goes to the base class. Position is the zero-based index of the
        /// first restyled character, and length is how many characters follow from there.
        /// </summary>
        internal StyleChangedEventArgs(int position, int length, int modificationType)
            : base(modificationType)
        {
            _position = position;
            _length = length;
        }

        #endregion Constructors
    }
}
