/*
 * Immutable message pairing a location type with a caption column width; the constructor sets both
 * values, and the private setters keep them fixed after that.
 */
namespace Seagull.Administration.Module.FileLocations.Messages
{
    #region Using Directives

    using Seagull.Librarian.LocationSetup;

    #endregion  // Using Directives

    public class CaptionColumnWidthChangeMessage
    {
        #region Constructors

        public CaptionColumnWidthChangeMessage(LocationType locationType, double captionColumnWidth)
        {
            LocationType = locationType;
            CaptionColumnWidth = captionColumnWidth;
        }

        #endregion  // Constructors

        #region Public Properties

        public LocationType LocationType { get; private set; }
        public double CaptionColumnWidth { get; private set; }

        #endregion  // Public Properties
    }
}
