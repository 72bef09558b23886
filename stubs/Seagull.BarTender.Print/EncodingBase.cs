// Stand-in for the label print engine SDK: text encodings.
namespace Seagull.BarTender.Encoding
{
    public abstract class EncodingBase
    {
        public enum EncodingType
        {
            UTF8WithBOM
        }
    }
}
