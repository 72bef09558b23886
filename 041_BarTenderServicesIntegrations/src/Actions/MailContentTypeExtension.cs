namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// Extension methods for <see cref="MailContentType"/>.
    /// </summary>
    public static class MailContentTypeExtension
    {
        /// <summary>
        /// Whether content of the type is binary data rather than text: octet streams, PDF, zip
        /// archives and images.
        /// </summary>
        public static bool IsBinaryType(this MailContentType contentType)
        {
            switch (contentType)
            {
                case MailContentType.ApplicationOctet:
                case MailContentType.ApplicationPdf:
                case MailContentType.ApplicationZip:
                case MailContentType.ImageGif:
                case MailContentType.ImageJpeg:
                case MailContentType.ImageTiff:
                    return true;
                default:
                    return false;
            }
        }
    }
}
