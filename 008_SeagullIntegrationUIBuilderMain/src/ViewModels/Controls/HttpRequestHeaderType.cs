using Seagull.Framework.Extensions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    /// <summary>
    /// Each UserString is read as comma-separated parts: the header name, an optional editor type
    /// from HttpRequestHeaderControlType, and an optional default value. With no editor given, the
    /// text editor is used. For example, "Content-Type,ComboBox,text/xml" is a combo with the
    /// default "text/xml".
    /// </summary>
    public enum HttpRequestHeaderType
    {
        /// <summary>
        /// "Accept"
        /// Accept text/html
        /// </summary>
        [UserString(@"Accept")]
        Accept = 0,

        /// <summary>
        /// "Accept-Charset"
        /// Accept-Charset: iso-8859-5
        /// </summary>
        [UserString("Accept-Charset")]
        AcceptCharset = 1,

        /// <summary>
        /// "Accept-Encoding"
        /// Accept-Encoding: compress, gzip
        /// </summary>
        [UserString("Accept-Encoding")]
        AcceptEncoding = 2,

        /// <summary>
        /// "Accept-Language"
        /// Accept-Language: en, mi
        /// </summary>
        [UserString("Accept-Language")]
        AcceptLanguage = 3,

        /// <summary>
        /// "Accept-Ranges"
        /// </summary>
        [UserString("Accept-Ranges")]
        AcceptRanges = 4,

        /// <summary>
        /// "Age"
        /// </summary>
        [UserString("Age,SpinEdit")]
        Age = 5,

        /// <summary>
        /// "Allow"
        /// </summary>
        [UserString("Allow")]
        Allow = 6,

        /// <summary>
        /// "Authorization"
        /// </summary>
        [UserString("Authorization")]
        Authorization = 7,

        /// <summary>
        /// "Cache-Control"
        /// </summary>
        [UserString("Cache-Control")]
        CacheControl = 8,

        /// <summary>
        /// "Connection"
        /// </summary>
        [UserString("Connection,ComboBox,Close")]
        Connection = 9,

        /// <summary>
        /// "Content-Encoding"
        /// </summary>
        [UserString("Content-Encoding")]
        ContentEncoding = 10,

        /// <summary>
        /// "Content-Language"
        /// </summary>
        [UserString("Content-Language")]
        ContentLanguage = 11,

        /// <summary>
        /// "Content-Length"
        /// </summary>
        [UserString("Content-Length,SpinEdit")]
        ContentLength = 12,

        /// <summary>
        /// "Content-Location"
        /// </summary>
        [UserString("Content-Location")]
        ContentLocation = 13,

        /// <summary>
        /// "Content-MD5"
        /// </summary>
        [UserString("Content-MD5")]
        ContentMD5 = 14,

        /// <summary>
        /// "Content-Range"
        /// </summary>
        [UserString("Content-Range")]
        ContentRange = 15,

        /// <summary>
        /// "Content-Type"
        /// </summary>
        [UserString("Content-Type,ComboBox,text/xml")]
        ContentType = 16,

        /// <summary>
        /// "Date"
        /// </summary>
        [UserString("Date,DateEdit")]
        Date = 17,

        /// <summary>
        /// "ETag"
        /// </summary>
        [UserString("ETag")]
        ETag = 18,

        /// <summary>
        /// "Expect"
        /// </summary>
        [UserString("Expect")]
        Expect = 19,

        /// <summary>
        /// "Expires"
        /// </summary>
        [UserString("Expires,DateEdit")]
        Expires = 20,

        /// <summary>
        /// "From"
        /// </summary>
        [UserString("From")]
        From = 21,

        /// <summary>
        /// "Host"
        /// </summary>
        [UserString("Host")]
        Host = 22,

        /// <summary>
        /// "If-Match"
        /// </summary>
        [UserString("If-Match")]
        IfMatch = 23,

        /// <summary>
        /// "If-Modified-Since"
        /// </summary>
        [UserString("If-Modified-Since,DateEdit")]
        IfModifiedSince = 24,

        /// <summary>
        /// "If-None-Match"
        /// </summary>
        [UserString("If-None-Match")]
        IfNoneMatch = 25,

        /// <summary>
        /// "If-Range"
        /// </summary>
        [UserString("If-Range")]
        IfRange = 26,

        /// <summary>
        /// "If-Unmodified-Since"
        /// </summary>
        [UserString("If-Unmodified-Since,DateEdit")]
        IfUnmodifiedSince = 27,

        /// <summary>
        /// "Last-Modified"
        /// </summary>
        [UserString("Last-Modified,DateEdit")]
        LastModified = 28,

        /// <summary>
        /// "Location"
        /// </summary>
        [UserString("Location")]
        Location = 29,

        /// <summary>
        /// "Max-Forwards"
        /// </summary>
        [UserString("Max-Forwards")]
        MaxForwards = 30,

        /// <summary>
        /// "Pragma"
        /// </summary>
        [UserString("Pragma")]
        Pragma = 31,

        /// <summary>
        /// "Proxy-Authenticate"
        /// </summary>
        [UserString("Proxy-Authenticate")]
        ProxyAuthenticate = 32,

        /// <summary>
        /// "Proxy-Authorization"
        /// </summary>
        [UserString("Proxy-Authorization")]
        ProxyAuthorization = 33,

        /// <summary>
        /// "Range"
        /// </summary>
        [UserString("Range")]
        Range = 34,

        /// <summary>
        /// "Referer"
        /// </summary>
        [UserString("Referer")]
        Referer = 35,

        /// <summary>
        /// "Retry-After"
        /// </summary>
        [UserString("Retry-After")]
        RetryAfter = 36,

        /// <summary>
        /// "Server"
        /// </summary>
        [UserString("Server")]
        Server = 37,

        /// <summary>
        /// "TE"
        /// </summary>
        [UserString("TE")]
        TE = 38,
        /// <summary>
        /// "Trailer"
        /// </summary>
        [UserString("Trailer")]
        Trailer = 39,

        /// <summary>
        /// "Transfer-Encoding"
        /// </summary>
        [UserString("Transfer-Encoding")]
        TransferEncoding = 40,

        /// <summary>
        /// "Upgrade"
        /// </summary>
        [UserString("Upgrade")]
        Upgrade = 41,

        /// <summary>
        /// "User-Agent"
        /// </summary>
        [UserString("User-Agent")]
        UserAgent = 42,

        /// <summary>
        /// "Vary"
        /// </summary>
        [UserString("Vary")]
        Vary = 43,

        /// <summary>
        /// "Via"
        /// </summary>
        [UserString("Via")]
        Via = 44,

        /// <summary>
        /// "Warning"
        /// </summary>
        [UserString("Warning")]
        Warning = 45,

        /// <summary>
        /// "WWW-Authenticate"
        /// </summary>
        [UserString("WWW-Authenticate")]
        WWWAuthenticate = 46
    };
}
