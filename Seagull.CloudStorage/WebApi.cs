using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web.Script.Serialization;

namespace Seagull.CloudStorage
{
    /// <summary>
    /// Calls of the cloud drives' web APIs (HTTPS with a bearer token, JSON replies).
    /// </summary>
    internal static class WebApi
    {
        internal static readonly JavaScriptSerializer Json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };

        /// <summary>
        /// Sends a request and returns the reply body. A reply of 404, or one whose text tells of a
        /// missing path, throws FileNotFoundException; other failures throw IOException with the
        /// reply text. A null token sends no authorization; <paramref name="checkRevocation"/> has
        /// the server's certificate chain checked online for revoked certificates (CRL or OCSP).
        /// </summary>
        internal static byte[] Send(string method, string url, string accessToken, string contentType, byte[] body, IDictionary<string, string> headers = null, bool checkRevocation = false)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            if (accessToken != null)
            {
                request.Headers[HttpRequestHeader.Authorization] = "Bearer " + accessToken;
            }
            if (checkRevocation)
            {
                request.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
                {
                    chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                    return errors == SslPolicyErrors.None && chain.Build(new X509Certificate2(certificate));
                };
            }
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> header in headers)
                {
                    request.Headers[header.Key] = header.Value;
                }
            }

            if (body != null)
            {
                request.ContentType = contentType;
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }

            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    return ReadAll(response);
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                var response = (HttpWebResponse)ex.Response;
                string text = Encoding.UTF8.GetString(ReadAll(response));
                if (response.StatusCode == HttpStatusCode.NotFound || text.Contains("not_found"))
                {
                    throw new FileNotFoundException(text, url);
                }
                throw new IOException(string.Format("{0} {1}: {2}", (int)response.StatusCode, response.StatusDescription, text), ex);
            }
        }

        /// <summary>
        /// Sends an object as JSON and reads the JSON reply.
        /// </summary>
        internal static Dictionary<string, object> SendJson(string method, string url, string accessToken, object body, bool checkRevocation = false)
        {
            byte[] data = body == null ? null : Encoding.UTF8.GetBytes(Json.Serialize(body));
            return ReadJson(Send(method, url, accessToken, "application/json", data, null, checkRevocation));
        }

        /// <summary>
        /// Posts form fields without a token (as a sign-in service's token endpoint takes them) and
        /// reads the JSON reply.
        /// </summary>
        internal static Dictionary<string, object> PostForm(string url, IDictionary<string, string> fields, bool checkRevocation)
        {
            string form = string.Join("&", fields.Select(field => field.Key + "=" + Uri.EscapeDataString(field.Value)));
            return ReadJson(Send("POST", url, null, "application/x-www-form-urlencoded", Encoding.UTF8.GetBytes(form), null, checkRevocation));
        }

        private static Dictionary<string, object> ReadJson(byte[] reply)
        {
            return reply.Length == 0 ? new Dictionary<string, object>() : Json.Deserialize<Dictionary<string, object>>(Encoding.UTF8.GetString(reply));
        }

        private static byte[] ReadAll(WebResponse response)
        {
            using (Stream stream = response.GetResponseStream())
            using (var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }
    }
}
