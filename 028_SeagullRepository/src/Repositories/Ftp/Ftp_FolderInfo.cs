/*
 * Turns one line of an FTP directory listing into folder metadata, using the same two layouts as
 * Ftp_FileInfo but keeping only lines marked as directories. The public Name, FullName and
 * LastWriteTime setters throw, so values flow in through base.Name and the internal backing
 * properties; parsing never sets FullName_Internal.
 */
using System;
using System.Text.RegularExpressions;

namespace Seagull.Repository.Repositories.Ftp
{
    internal class Ftp_FolderInfo : RepositoryFolderInfo, Interfaces.IFtp_FolderInfo
    {
        /// <summary>
        /// Identical to Ftp_FileInfo's patterns; the two parsers differ only in which Dir value
        /// they accept.
        /// </summary>
        private static readonly string _microsoftStylePattern = @"^(?<Timestamp>(?<Date>\d{2}-\d{2}-\d{2})\s+(?<Time>\d{2}:\d{2}[A|P]M))\s+(?<Dir>[\s+|<DIR>]+)\s+(?<Size>[\s+|\d+]+)\s+(?<Name>.+)$";
        private static readonly string _unixStylePattern = @"^(?<Dir>[\-ld])(?<Permission>([\-r][\-w][\-xs]){3})\s+(?<FileCode>\d+)\s+(?<Owner>[\w-\.]+)\s+(?<Group>\w+)\s+(?<Size>\d+)\s+(?<Timestamp>((?<Month>\w{3})\s+(?<Day>\d{1,2})\s+(?<Hour>\d{1,2}):(?<Minute>\d{2}))|((?<Month>\w{3})\s+(?<Day>\d{1,2})\s+(?<Year>\d{4})))\s+(?<Name>.+)$";
        /// <summary>
        /// Reassigned by every string constructor and shared across instances; the parameterless
        /// constructor leaves them as they are.
        /// </summary>
        private static Regex _microsoftStyle;
        private static Regex _unixStyle;
        private bool _supported;
        private Style _style;
        private string _permissions;
        private string _fileCode;
        private string _owner;
        private string _group;

        /// <summary>
        /// Leaves Supported false, style at its enum default and the name unset.
        /// </summary>
        public Ftp_FolderInfo()
        { }

        /// <summary>
        /// Supported starts true. It is cleared when a line matches a known layout but describes a
        /// file, and for a line matching neither layout, which keeps style Unknown and no name.
        /// </summary>
        public Ftp_FolderInfo(string folderDetails)
        {
            _supported = true;

            _microsoftStyle = new Regex(_microsoftStylePattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            _unixStyle = new Regex(_unixStylePattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            ParseFolderDetails(folderDetails);
            Ftp = this;
        }

        public override string Name 
        { 
            get { return base.Name; }
            protected set { throw new NotSupportedException(); }
        }
        
        public override string FullName
        {
            // Returns FullName_Internal, which stays null until other internal code sets it.
            get { return FullName_Internal; }
            protected set { throw new NotSupportedException(); }
        }

        internal string FullName_Internal { get; set; }

        public override DateTime LastWriteTime
        {
            // Unlike the file parser, an unparsed time is returned as default(DateTime) instead of
            // throwing.
            get { return LastWriteTime_Internal; }
            set { throw new NotSupportedException(); }
        }

        internal DateTime LastWriteTime_Internal { get; set; }

        bool Interfaces.IFtp_FolderInfo.Supported
        {
            get { return _supported; }
        }

        Style Interfaces.IFtp_FolderInfo.FtpStyle
        {
            get { return _style; }
        }

        string Interfaces.IFtp_FolderInfo.Permissions
        {
            get { return _permissions; }
        }

        string Interfaces.IFtp_FolderInfo.FileCode
        {
            get { return _fileCode; }
        }

        string Interfaces.IFtp_FolderInfo.Owner
        {
            get { return _owner; }
        }

        string Interfaces.IFtp_FolderInfo.Group
        {
            get { return _group; }
        }

        /// <summary>
        /// Parse the raw response string and recovers the details of the object
        /// </summary>
        private void ParseFolderDetails(string folderDetails)
        {
            if (_microsoftStyle.IsMatch(folderDetails))
            {
                var match = _microsoftStyle.Match(folderDetails);
                // Any Dir value other than <DIR>, after trimming padding, means a file: parsing
                // stops with Supported false and no name or time.
                if (match.Groups["Dir"].Value.Trim() != "<DIR>")
                {
                    _supported = false;
                    return;
                }

                LastWriteTime_Internal = FtpUtilities.ParseDateTimeString(match.Groups["Timestamp"].Value);
                // Writes base.Name directly because the override's setter throws.
                base.Name = match.Groups["Name"].Value;
                _style = Style.Micorsoft;
            }
            else if (_unixStyle.IsMatch(folderDetails))
            {
                var match = _unixStyle.Match(folderDetails);
                // Only "d" is a folder; "l" lines are rejected whatever the link points to.
                if (match.Groups["Dir"].Value != "d")
                {
                    _supported = false;
                    return;
                }

                // Permission, file code, owner and group are set only here, so Microsoft-style
                // folders leave them null.
                _permissions = match.Groups["Permission"].Value;
                _fileCode = match.Groups["FileCode"].Value;
                _owner = match.Groups["Owner"].Value;
                _group = match.Groups["Group"].Value;
                LastWriteTime_Internal = FtpUtilities.ParseDateTimeString(match.Groups["Timestamp"].Value);
                base.Name = match.Groups["Name"].Value;
                _style = Style.Unix;
            }
            else
            {
                // Neither layout matched: the name and time stay unset.
                _style = Style.Unknown;
                _supported = false;
            }
        }
    }
}
