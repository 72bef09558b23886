/*
 * Lists HTTP request headers as enum members, each tagged with a UserString holding the header's
 * name and, for some, extra comma-separated parts. A second part names a member of
 * HttpRequestHeaderControlType, and a third part holds a value, as in Connection's "Close" or
 * ContentType's "text/xml". HttpRequestHeaderConnectionType lists the two Connection values, and
 * HttpRequestHeaderControlType fixes the four control kinds as 0 to 3.
 */
using System;
using System.Text;
using Seagull.Framework.Extensions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public enum HttpRequestHeaderType
    {
        /// <summary>
        /// Members with a one-part string, such as Accept, carry no control part; TextEdit is the
        /// one control kind no string names.
        /// </summary>
        [UserString("Accept")]Accept,
        [UserString("Accept-Charset")]AcceptCharset,
        [UserString("Accept-Encoding")]AcceptEncoding,
        [UserString("Accept-Language")]AcceptLanguage,
        [UserString("Accept-Ranges")]AcceptRanges,
        /// <summary>
        /// "Age,SpinEdit" splits at its comma into the header name Age and the control name
        /// SpinEdit.
        /// </summary>
        [UserString("Age,SpinEdit")]Age,
        [UserString("Allow")]Allow,
        [UserString("Authorization")]Authorization,
        [UserString("Cache-Control")]CacheControl,
        /// <summary>
        /// The third part, Close, equals the UserString of HttpRequestHeaderConnectionType.Close.
        /// </summary>
        [UserString("Connection,ComboBox,Close")]Connection,
        [UserString("Content-Encoding")]ContentEncoding,
        [UserString("Content-Language")]ContentLanguage,
        [UserString("Content-Length,SpinEdit")]ContentLength,
        [UserString("Content-Location")]ContentLocation,
        [UserString("Content-MD5")]ContentMD5,
        [UserString("Content-Range")]ContentRange,
        [UserString("Content-Type,ComboBox,text/xml")]ContentType,
        [UserString("Date,DateEdit")]Date,
        [UserString("ETag")]ETag,
        [UserString("Expect")]Expect,
        [UserString("Expires,DateEdit")]Expires,
        [UserString("From")]From,
        [UserString("Host")]Host,
        [UserString("If-Match")]IfMatch,
        [UserString("If-Modified-Since,DateEdit")]IfModifiedSince,
        [UserString("If-None-Match")]IfNoneMatch,
        [UserString("If-Range")]IfRange,
        [UserString("If-Unmodified-Since,DateEdit")]IfUnmodifiedSince,
        [UserString("Last-Modified,DateEdit")]LastModified,
        [UserString("Location")]Location,    
        [UserString("Max-Forwards")]MaxForwards,
        [UserString("Pragma")]Pragma,
        [UserString("Proxy-Authenticate")]ProxyAuthenticate,
        [UserString("Proxy-Authorization")]ProxyAuthorization,
        [UserString("Range")]Range,
        [UserString("Referer")]Referer,
        [UserString("Retry-After")]RetryAfter,
        [UserString("Server")]Server,
        [UserString("TE")]TE,
        [UserString("Trailer")]Trailer,
        [UserString("Transfer-Encoding")]TransferEncoding,
        [UserString("Upgrade")]Upgrade,
        [UserString("User-Agent")]UserAgent,
        [UserString("Vary")]Vary,
        [UserString("Via")]Via,
        [UserString("Warning")]Warning,
        [UserString("WWW-Authenticate")]WWWAuthenticate,
    }
    public enum HttpRequestHeaderConnectionType {
        [UserString("Keep-Alive")]KeepAlive,
        [UserString("Close")]Close
    }
    /// <summary>
    /// Explicit values keep each control kind's number fixed even if members are reordered.
    /// </summary>
    public enum HttpRequestHeaderControlType { TextEdit=0,SpinEdit=1,DateEdit=2,ComboBox=3}
}
