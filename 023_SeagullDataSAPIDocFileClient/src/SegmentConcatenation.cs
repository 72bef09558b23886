namespace Seagull.Data.SAPIDocFileClient
{
    /// <summary>
    /// Describes how repeated segments are concatenated when multiple segment values are concatenated in a compound repeating segment rule in a SapIDoc
    /// </summary>
    public enum SegmentConcatenation
    {
        /// <summary>
        /// When concatenating multiple segment values, only the data from the first will be used 
        /// </summary>
        UseFirstSegmentOnly, 

        /// <summary>
        /// When concatenating multiple segment values, all the data from all segments will directly 
        /// be concatenated in the order they are given
        /// </summary>
        Concatenate, 

        /// <summary>
        /// When concatenating multiple segment values, all the data from all segments will be concatenated and separated with spaces, in the order given
        /// </summary>
        ConcatenateWithSpaces
    }
}
