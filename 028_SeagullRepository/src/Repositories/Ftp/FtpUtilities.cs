/*
 * Gathers the FTP plumbing shared by the FTP items: building and sending FtpWebRequest objects
 * from repository settings, downloading, uploading, listing and turning web errors into repository
 * exceptions. Send builds one request and returns its response. Download, Upload, List and Run
 * wrap Send in Call, so a 550 reply becomes a not-found exception and other web failures a
 * RepositoryException, and they dispose the response. NormalizePath and ServerPath shape FTP
 * paths, and ParseDateTimeString reads the time field of a listing line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Properties;

namespace Seagull.Repository.Repositories.Ftp
{
    /// <summary>
    /// The layout of an FTP directory listing line.
    /// </summary>
    public enum Style
    {
        Unknown,
        Unix,
        Micorsoft
    }

    /// <summary>
    /// FTP requests with the login and connection of the repository settings.
    /// </summary>
    internal static class FtpUtilities
    {
        /// <summary>
        /// Dash dates with a 12-hour clock, and month-name dates carrying either a time without a
        /// year or a year.
        /// </summary>
        private static readonly string[] _timestampFormats =
        {
            "MM-dd-yy  hh:mmtt", "MM-dd-yy hh:mmtt", "MMM d HH:mm", "MMM dd HH:mm", "MMM d H:mm", "MMM d yyyy", "MMM dd yyyy"
        };

        /// <summary>
        /// The time of a listing line: "03-12-24  09:15AM", "Mar 12 09:15" (this year, or last year
        /// when that would lie ahead) or "Mar 12 2023". DateTime.MinValue when it cannot be read.
        /// </summary>
        public static DateTime ParseDateTimeString(string timestamp)
        {
            // Collapses runs of spaces, since listings pad their columns, e.g. "Mar  2 09:15"
            // becomes "Mar 2 09:15".
            string text = string.Join(" ", timestamp.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            DateTime time;
            // The invariant culture lets English month names and AM/PM parse on any machine.
            if (!DateTime.TryParseExact(text, _timestampFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out time))
            {
                return DateTime.MinValue;
            }
            // Only the form with a time and no year (no dash, a colon) gets this guess: parsing
            // gives it the current year, and a result more than a day ahead moves back a year,
            // e.g. "Dec 30 10:00" read on 5 January becomes the last December.
            if (!text.Contains("-") && text.Contains(":") && time > DateTime.Now.AddDays(1))
            {
                time = time.AddYears(-1);
            }
            return time;
        }

        /// <summary>
        /// The path without a trailing "/" (the server root keeps it), with escapes undone.
        /// </summary>
        public static string NormalizePath(string path)
        {
            Uri uri;
            // Only absolute URIs are accepted; anything else throws ArgumentException.
            if (!Uri.TryCreate(path, UriKind.Absolute, out uri))
            {
                throw new ArgumentException(string.Format(Resources.Msg_FTP_InvalidPath, path));
            }
            string local = Uri.UnescapeDataString(uri.AbsolutePath).TrimEnd('/');
            // The scheme is always written as ftp; Authority keeps the host and any non-default
            // port.
            return string.Format("ftp://{0}{1}", uri.Authority, local.Length == 0 ? "/" : local);
        }

        public static FtpWebResponse Send(string path, string method, RepositorySettings settings, Action<FtpWebRequest> prepare = null)
        {
            var request = (FtpWebRequest)WebRequest.Create(new Uri(path));
            request.Method = method;
            ConnectionSettings connection = settings == null ? null : settings.Connection;
            AuthorizationSettings login = settings == null ? null : settings.Authorization;
            // Credentials are set only when a user name is given; otherwise the request keeps its
            // default login.
            if (login != null && !string.IsNullOrEmpty(login.UserName))
            {
                // A null password becomes empty.
                request.Credentials = new NetworkCredential(login.UserName, login.Password == null ? string.Empty : login.Password.Value);
            }
            if (connection != null)
            {
                // EnableSsl is copied from the setting as it stands.
                request.EnableSsl = connection.UseSecureConnectionIfPossible;
                request.UsePassive = connection.PassiveMode;
                // TimeOut is in seconds, e.g. 30 gives 30000 ms; zero or less keeps the request's
                // default.
                if (connection.TimeOut > 0)
                {
                    request.Timeout = connection.TimeOut * 1000;
                }
            }
            // prepare runs after every setting and before GetResponse, so it can still set
            // RenameTo or write the request body, as Upload does.
            if (prepare != null)
            {
                prepare(request);
            }
            // GetResponse throws WebException on an error reply, which is why the callers go
            // through Call; the caller owns the returned response.
            return (FtpWebResponse)request.GetResponse();
        }

        public static byte[] Download(string path, RepositorySettings settings)
        {
            // The request only goes out inside Send, so Call has to wrap it; the whole file is
            // buffered in memory.
            using (FtpWebResponse response = Call(() => Send(path, WebRequestMethods.Ftp.DownloadFile, settings), path))
            using (var buffer = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(buffer);
                return buffer.ToArray();
            }
        }

        public static void Upload(string path, string method, byte[] data, RepositorySettings settings)
        {
            // The data is written in prepare, before GetResponse completes the transfer; the
            // response is disposed at once because only success matters.
            Call(() => Send(path, method, settings, request =>
            {
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }), path).Dispose();
        }

        public static void Run(string path, string method, RepositorySettings settings, Action<FtpWebRequest> prepare = null)
        {
            Call(() => Send(path, method, settings, prepare), path).Dispose();
        }

        /// <summary>
        /// The lines of the directory listing of the folder.
        /// </summary>
        public static List<string> List(string folderPath, RepositorySettings settings)
        {
            using (FtpWebResponse response = Call(() => Send(folderPath.TrimEnd('/') + "/", WebRequestMethods.Ftp.ListDirectoryDetails, settings), folderPath))
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                // Both CRLF and LF line ends are split, and empty lines are dropped.
                return reader.ReadToEnd().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
        }

        /// <summary>
        /// The server's "file unavailable" (550) becomes RepositoryFileNotFoundException; other
        /// failures RepositoryException.
        /// </summary>
        public static T Call<T>(Func<T> func, string path)
        {
            try
            {
                return func();
            }
            catch (WebException ex)
            {
                // A WebException without an FTP response, such as a failed connection, goes to the
                // general case.
                var response = ex.Response as FtpWebResponse;
                if (response != null && response.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
                {
                    throw new RepositoryFileNotFoundException(string.Format(Resources.Msg_FileSystem_FileNotFound, path), ex);
                }
                throw new RepositoryException(ex.Message, ex);
            }
        }

        /// <summary>
        /// The destination as a path on the same server, for a rename; another server throws.
        /// </summary>
        public static string ServerPath(string source, string destination)
        {
            Uri from = new Uri(source);
            Uri to = new Uri(destination);
            // Hosts are compared ignoring case, as host names are case-insensitive.
            if (!string.Equals(from.Authority, to.Authority, StringComparison.OrdinalIgnoreCase))
            {
                throw new RepositoryException(string.Format(Resources.Msg_FTP_DifferentAuthority, source, destination));
            }
            return Uri.UnescapeDataString(to.AbsolutePath);
        }
    }
}
