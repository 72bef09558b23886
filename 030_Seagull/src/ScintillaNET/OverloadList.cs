using System.Collections.Generic;

namespace ScintillaNET
{
    public class OverloadList : List<string>
    {
        #region Methods

        public OverloadList() : base()
        {
        }

        public OverloadList(IEnumerable<string> collection) : base(collection)
        {
        }

        public OverloadList(int capacity) : base(capacity)
        {
        }
        #endregion
        
        #region Properties

        /// <summary>
        /// The current item in the list.
        /// </summary>
        public string Current
        {
            get { return this[_currentIndex]; }
            // A value not in the list sets the index to -1, and reading Current after that throws.
            set { _currentIndex = this.IndexOf(value); }
        }

        /// <summary>
        /// The index of the currently item in the list.
        /// </summary>
        public int CurrentIndex
        {
            get { return _currentIndex; }
            internal set { _currentIndex = value; }
        }

        /// <summary>
        /// Starts at 0, so reading Current on an empty list throws.
        /// </summary>
        int _currentIndex;

        #endregion
    }
}
