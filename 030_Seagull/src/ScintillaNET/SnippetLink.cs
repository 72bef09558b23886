namespace ScintillaNET
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a snippet linkage.
    /// </summary>
    public class SnippetLink
    {
        private string _key;

        /// <summary>
        /// Gets the snippet link key.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> object representing the snippet link key.
        /// </returns>
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        /// <summary>
        /// Gets a list of the snippet link ranges.
        /// </summary>
        /// <returns>
        /// A <see cref="List{SnippetLinkRange}" /> object representing a list of the snippet link ranges.
        /// </returns>
        public List<SnippetLinkRange> Ranges
        {
            get { return _ranges; }
            set { _ranges = value; }
        }

        private List<SnippetLinkRange> _ranges = new List<SnippetLinkRange>();

        /// <summary>
        /// The key is stored as given, with no null or duplicate check.
        /// </summary>
        public SnippetLink( string key )
        {
            _key = key;
        }
    }
}
