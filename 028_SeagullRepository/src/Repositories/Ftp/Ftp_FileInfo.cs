/*
 * Turns one line of an FTP directory listing into file metadata. The parser tries the Microsoft
 * layout (date, time, <DIR> or size, name) before the Unix layout (type letter, permission
 * triplets, file code, owner, group, size, timestamp, name). Lines that describe a directory or
 * fit neither layout leave Supported false, and Unix-only fields are read through the
 * IFtp_FileInfo interface.
 */
using System;
using System.Text.RegularExpressions;

namespace Seagull.Repository.Repositories.Ftp
{
    internal class Ftp_FileInfo : RepositoryFileInfo, Interfaces.IFtp_FileInfo
    {
        private static readonly string _microsoftStylePattern = @"^(?<Timestamp>(?<Date>\d{2}-\d{2}-\d{2})\s+(?<Time>\d{2}:\d{2}[A|P]M))\s+(?<Dir>[\s+|<DIR>]+)\s+(?<Size>[\s+|\d+]+)\s+(?<Name>.+)$";
        private static readonly string _unixStylePattern = @"^(?<Dir>[\-ld])(?<Permission>([\-r][\-w][\-xs]){3})\s+(?<FileCode>\d+)\s+(?<Owner>[\w-\.]+)\s+(?<Group>\w+)\s+(?<Size>\d+)\s+(?<Timestamp>((?<Month>\w{3})\s+(?<Day>\d{1,2})\s+(?<Hour>\d{1,2}):(?<Minute>\d{2}))|((?<Month>\w{3})\s+(?<Day>\d{1,2})\s+(?<Year>\d{4})))\s+(?<Name>.+)$";
        /// <summary>
        /// Assigned in the string constructor and shared by every instance; ParseFileDetails needs
        /// them, so it relies on that constructor having run at least once.
        /// </summary>
        private static Regex _microsoftStyle;
        private static Regex _unixStyle;
        private bool _supported;
        /// <summary>
        /// Stays 0 when the size group is blank or not a valid long, since TryParse writes 0 on
        /// failure.
        /// </summary>
        private long _length;
        /// <summary>
        /// DateTime.MinValue marks that no timestamp was parsed; LastWriteTime throws in that
        /// state.
        /// </summary>
        private DateTime _lastWriteTime;
        private Style _style;
        private string _permissions;
        private string _fileCode;
        private string _owner;
        private string _group;

        public Ftp_FileInfo()
        {
        }

        public Ftp_FileInfo(string fileDetails)
        {
            _supported = true;

            _microsoftStyle = new Regex(_microsoftStylePattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            _unixStyle = new Regex(_unixStylePattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            UpdateFileDetails(fileDetails);

            Ftp = this;
        }

        /// <summary>
        /// Reparses into the existing fields without resetting them: once a line clears _supported,
        /// a later good line does not set it back, and fields a line does not set keep old values.
        /// </summary>
        internal void UpdateFileDetails(string fileDetails)
        {
            ParseFileDetails(fileDetails);
        }

        public override string Name
        {
            get
            {
                return base.Name;
            }

            protected set
            {
                base.Name = value;
            }
        }

        public override long Length
        {
            get { return _length; }
        }

        public override DateTime LastWriteTime
        {
            get
            {
                if (_lastWriteTime == DateTime.MinValue)
                    throw new NotSupportedException();
                return _lastWriteTime;
            }
            set { throw new NotSupportedException(); }
        }

        bool Interfaces.IFtp_FileInfo.Supported
        {
            get { return _supported; }
        }

        Style Interfaces.IFtp_FileInfo.FtpStyle
        {
            get { return _style; }
        }

        string Interfaces.IFtp_FileInfo.Permissions
        {
            get { return _permissions; }
        }

        string Interfaces.IFtp_FileInfo.FileCode
        {
            get { return _fileCode; }
        }

        string Interfaces.IFtp_FileInfo.Owner
        {
            get { return _owner; }
        }

        string Interfaces.IFtp_FileInfo.Group
        {
            get { return _group; }
        }

        private void ParseFileDetails(string fileDetails)
        {
            // Microsoft layout is tried first, so a line fitting both patterns is read as
            // Microsoft style.
            if (_microsoftStyle.IsMatch(fileDetails))
            {
                var match = _microsoftStyle.Match(fileDetails);
                // A <DIR> entry is a folder: parsing stops with Supported false and no name, size
                // or time.
                if (match.Groups["Dir"].Value.Trim() == "<DIR>")
                {
                    _supported = false;
                    return;
                }

                _lastWriteTime = FtpUtilities.ParseDateTimeString(match.Groups["Timestamp"].Value);
                if (!string.IsNullOrWhiteSpace(match.Groups["Size"].Value))
                {
                    long.TryParse(match.Groups["Size"].Value, out _length);
                }

                Name = match.Groups["Name"].Value;
                _style = Style.Micorsoft;
            }
            else if (_unixStyle.IsMatch(fileDetails))
            {
                var match = _unixStyle.Match(fileDetails);
                // Only "d" marks a folder; "-" and "l" entries, including symbolic links, are
                // parsed as files.
                if (match.Groups["Dir"].Value == "d")
                {
                    _supported = false;
                    return;
                }

                // These four fields exist only in the Unix layout, so they stay null for
                // Microsoft-style lines.
                _permissions = match.Groups["Permission"].Value;
                _fileCode = match.Groups["FileCode"].Value;
                _owner = match.Groups["Owner"].Value;
                _group = match.Groups["Group"].Value;
                if (!string.IsNullOrWhiteSpace(match.Groups["Size"].Value))
                {
                    long.TryParse(match.Groups["Size"].Value, out _length);
                }

                _lastWriteTime = FtpUtilities.ParseDateTimeString(match.Groups["Timestamp"].Value);
                Name = match.Groups["Name"].Value;
                // A symlink line names its target after "->"; for "log -> /var/log" the name
                // becomes "log". An index of 0 keeps a name that starts with the arrow.
                var symlinkIndex = Name.IndexOf("->");

                if (symlinkIndex > 0)
                {
                    Name = Name.Remove(symlinkIndex).Trim();
                }
                _style = Style.Unix;
            }
            else
            {
                // Neither layout matched, so only style and the support flag are touched.
                _style = Style.Unknown;
                _supported = false;
            }
        }
    }
}
