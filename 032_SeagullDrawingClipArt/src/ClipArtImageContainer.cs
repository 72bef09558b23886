using System.Drawing;

namespace Seagull.Drawing.ClipArt
{
    /// <summary>
    /// A picture of a result and how far its download is; Image is null unless Valid.
    /// </summary>
    public class ClipArtImageContainer
    {
        public enum State
        {
            Downloading,
            Valid,
            Invalid
        }

        public ClipArtImageContainer(Image image, State state)
        {
            Image = image;
            ImageState = state;
        }

        public Image Image { get; private set; }

        public State ImageState { get; private set; }
    }
}
