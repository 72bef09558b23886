namespace Seagull.Data.SAPIDocFileClient
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// A rule that consists of several repeating segment rules. These are evaluated according to the specified combining operator.
    /// </summary>
    public class MultilineRule : RepeatingSegmentRule
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the MultilineRule class.
        /// </summary>
        public MultilineRule()
        {
            // Starts with an empty list so that Clone can read Children without a null check.
            this.Children = new List<RepeatingSegmentRule>();
        }
        #endregion
        #region Properties

        #region Public Properties
        /// <summary>
        /// Gets or sets the CombineWith which specifies how the rules specified by the Children collection should be evaluated.
        /// </summary>
        [XmlAttribute]
        public CombiningOperator CombineWith { get; set; }

        /// <summary>
        /// Gets or sets Children.
        /// </summary>
        [XmlElement(typeof(MultilineRule))]
        [XmlElement(typeof(SimpleRule))]
        public List<RepeatingSegmentRule> Children { get; set; }
        #endregion

        #endregion
        #region Methods

        #region Public Methods
        /// <summary>
        /// Clones an instance of the object.
        /// </summary>
        /// <returns>Returns the clone of this object.</returns>
        public override object Clone()
        {
            MultilineRule clone = (MultilineRule)this.MemberwiseClone();
            // MemberwiseClone copies the Children reference, so the clone gets its own list here;
            // otherwise adding or removing children on either rule would change both.
            clone.Children = new List<RepeatingSegmentRule>();

            // Children must not be null here, or reading Count throws. An empty list gives a clone
            // with no children.
            if (this.Children.Count == 0)
            {
                return clone;
            }

            foreach (var child in this.Children)
            {
                // Each child clones itself, so nested MultilineRule trees are copied all the way
                // down. The cast is needed because Clone returns object.
                var cloneChild = (RepeatingSegmentRule)child.Clone();
                clone.Children.Add(cloneChild);
            }

            return clone;
        }
        #endregion

        #endregion
        #region Nested Types

        /// <summary>
        /// The different ways that rules can be combined when we have rule lists.
        /// </summary>
        public enum CombiningOperator
        {
            /// <summary>
            /// The Ands the rules.
            /// </summary>
            And = 0, 

            /// <summary>
            /// The Ors the rules.
            /// </summary>
            Or = 1
        }
        #endregion
    }
}
