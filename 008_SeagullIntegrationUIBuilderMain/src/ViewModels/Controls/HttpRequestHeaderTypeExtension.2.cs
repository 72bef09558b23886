/*
 * Lists the HTTP request headers offered by the header editor, each with comma-separated settings
 * text in its Description: the header name, the editor kind, then further fields. The extension
 * methods split the value's user string on commas. GetHeaderName takes part 0; GetControlType maps
 * part 1 to an editor kind; GetDefaultValue returns part 2 or, when there is none, a default
 * chosen by editor kind. StringToHttpRequestHeaderType maps a header name back to its member by
 * scanning every member. Each call splits the string again; nothing is cached.
 */
#region Using Directives
using Seagull.Framework.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
#endregion

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    /// <summary>
    /// Default HttpRequestHeaders that want to be pointed by descriptions on the description item.
    /// 
    /// For adding unique items in the drop down list order, you can define custom description & choice item type.
    /// Please refer to 
    /// Seagull.IntegrationUI.Builder.Main.ViewModels.Controls.HttpRequestHeaderTypeExtension
    /// </summary>
    public enum HttpRequestHeaderType
    {
        /*** Default HTTP Headers ***/

        [Description("Accept,DropDownList,,application/json|application/x-www-form-urlencoded|application/xml|application/atom+xml")]
        Accept,

        /// <summary>
        /// This description has only two parts and so no part 2, which means its default comes from
        /// the editor kind: an empty string for a drop-down list.
        /// </summary>
        [Description("Accept-Charset,DropDownList")]
        AcceptCharset,

        [Description("Authorization,TextEdit")]
        Authorization,

        [Description("Cache-Control,DropDownList,,private,no-cache")]
        CacheControl,

        [Description("Connection,DropDownList,,close|Keep-Alive")]
        Connection,

        [Description("Content-Length,SpinEdit,,0")]
        ContentLength,

        [Description("Content-MD5,TextEdit")]
        ContentMD5,

        [Description("Content-Type,DropDownList,,application/atom+xml|application/atom+xml;type=entry|application/atom+xml;type=feed|application/octet-stream|application/rss+xml|application/x-www-form-urlencoded|application/xhtml+xml|application/xml|multipart/form-data|text/plain|text/sgml|text/xml|text/html|text/ecmascript|text/java")]
        ContentType,

        [Description("Cookie,DropDownList,,SAMPLECOOKIE=ALUE")]
        Cookie,

        [Description("Date,DateEdit,,")]
        Date,

        [Description("Expect,TextEdit,,0")]
        Expect,

        [Description("Expires,DateEdit,,")]
        Expires,

        [Description("From,TextEdit,,someone@mail.example")]
        From,

        [Description("Host,TextEdit")]
        Host,

        [Description("If-Match,TextEdit,,")]
        IfMatch,

        [Description("If-Modified-Since,DateEdit,,")]
        IfModifiedSince,

        [Description("If-None-Match,TextEdit,,")]
        IfNoneMatch,

        [Description("If-Range,TextEdit,,")]
        IfRange,

        [Description("If-Unmodified-Since,DateEdit,,")]
        IfUnmodifiedSince,

        [Description("Max-Forwards,SpinEdit,,0")]
        MaxForwards,

        [Description("Pragma,DropDownList,,no-cache,no-store")]
        Pragma,

        [Description("Proxy-Authorization,DropDownList,,")]
        ProxyAuthorization,

        [Description("Range,DropDownList,,")]
        Range,

        [Description("Referer,TextEdit,,http://support.microsoft.com")]
        Referer,

        [Description("TE,DropDownList,,trailers,bytes,sha1,x-chunked")]
        TE,

        [Description("Transfer-Encoding,DropDownList,,chunked,time_delta")]
        TransferEncoding,

        [Description("Upgrade,DropDownList,,HTTP/2.0|SHTTP/1.3|IRC/6.9|RTA/X11|!|HTTP/2.0,SHTTP/1.3,IRC/6.9,RTA/X11")]
        Upgrade,

        [Description("User-Agent,TextEdit,,Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.2; WOW64; Trident/6.0)")]
        UserAgent,

        [Description("Via,DropDownList,,1.1 www.microsoft.com,1.0 proxy,FORWARD XP-BRP01 (OC-Router1)")]
        Via,

        [Description("Warning,TextEdit,,Authentication token has expired. Please follow ID32C151D093-2606-4fbd-9457-A54D6B071924 to generate one.")]
        Warning
    }

    /// <summary>
    /// Help class for HttpRequestHeaderType
    /// </summary>
    public static class HttpRequestHeaderTypeExtension
    {
        /// <summary>
        /// Get HttpRequest header by description property
        /// </summary>
        public static String GetHeaderName(this HttpRequestHeaderType value)
        {
            // Returns part 0 of the split; if the string has no comma, the whole string is
            // returned.
            List<string> desProperties = value.ToUserString().Split(',').ToList();
            return desProperties[0];
        }

        /// <summary>
        /// Get HttpRequest header control type by description property
        /// </summary>
        public static HttpRequestHeaderControlType GetControlType(this HttpRequestHeaderType value)
        {
            List<string> desProperties = value.ToUserString().Split(',').ToList();
            // A string with no comma gives a single part and falls through to the TextEdit branch
            // below.
            if (desProperties.Count > 1)
            {
                // The editor name is matched case-insensitively. Only ComboBox (or DropDownList),
                // SpinEdit and DateEdit are recognised; every other name maps to TextEdit.
                if (String.Compare(desProperties[1], "ComboBox", true) == 0
                    || String.Compare(desProperties[1], "DropDownList", true) == 0)
                {
                    return HttpRequestHeaderControlType.ComboBox;
                }
                else if (String.Compare(desProperties[1], "SpinEdit", true) == 0)
                {
                    return HttpRequestHeaderControlType.SpinEdit;
                }
                else if (String.Compare(desProperties[1], "DateEdit", true) == 0)
                {
                    return HttpRequestHeaderControlType.DateEdit;
                }
                else
                {
                    return HttpRequestHeaderControlType.TextEdit;
                }
            }
            else
            {
                return HttpRequestHeaderControlType.TextEdit;
            }
        }


        /// <summary>
        /// Get HttpRequest header default value by description property
        /// </summary>
        public static string GetDefaultValue(this HttpRequestHeaderType value)
        {
            // Any part 2 is returned as it is, even when empty. "Date,DateEdit,," splits into four
            // parts with an empty part 2, so it gets an empty string and not the DateEdit fallback
            // below; the fallbacks run only for strings of two parts or fewer.
            List<string> desProperties = value.ToUserString().Split(',').ToList();
            if (desProperties.Count > 2)
            {
                return desProperties[2];
            }

            HttpRequestHeaderControlType controlType = value.GetControlType();
            switch (controlType)
            {
                case HttpRequestHeaderControlType.TextEdit:
                    return string.Empty;

                case HttpRequestHeaderControlType.SpinEdit:
                    return "0";

                case HttpRequestHeaderControlType.DateEdit:
                    // The current UTC time in the RFC 1123 pattern, which is the form HTTP uses
                    // for date headers.
                    return DateTime.UtcNow.ToString("r");

                case HttpRequestHeaderControlType.ComboBox:
                    return string.Empty;
                    

                default:
                    return string.Empty;
            }
        }


        /// <summary>
        /// Get HttpRequest header from header name
        /// </summary>
        /// <param name="str">string</param>
        public static HttpRequestHeaderType? StringToHttpRequestHeaderType (string str)
        {
            // Enum.GetValues yields the members in ascending value order, which here is
            // declaration order; the first member whose header name matches is returned.
            foreach (HttpRequestHeaderType v in Enum.GetValues(typeof(HttpRequestHeaderType)))
            {
                // String.Compare with two arguments is case-sensitive, so "content-type" matches
                // no member and the method returns null.
                if (String.Compare(v.GetHeaderName(), str) == 0)
                {
                    return v;
                }
            }

            return null;
        }
    }
}
