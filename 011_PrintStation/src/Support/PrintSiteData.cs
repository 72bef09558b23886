using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PrintStation.Support
{
    /// <summary>
    /// The settings of one print site (a document library), kept as a DocumentLibrary element of
    /// the PublicLibraries setting. A new site is visible to all users and counts as changed until
    /// a site has been built from it.
    /// </summary>
    [Serializable]
    public class PrintSiteData : ICloneable
    {
        public PrintSiteData()
        {
            Id = Guid.NewGuid();
            IsPublicRootFolder = true;
            ValidVisibleUsers = new List<UserAccountInfo>();
            HasChanged = true;
        }

        [XmlAttribute]
        public Guid Id { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// The root folder: a file system path or a library path.
        /// </summary>
        [XmlAttribute]
        public string Location { get; set; }

        /// <summary>
        /// The file name patterns the site shows (see FileTypeFilterer.FirstPassFilterString).
        /// </summary>
        [XmlAttribute]
        public string FilterString { get; set; }

        /// <summary>
        /// True: every user sees the site; false: only the users and groups in ValidVisibleUsers.
        /// </summary>
        [XmlAttribute]
        public bool IsPublicRootFolder { get; set; }

        [XmlElement("VisibleUser")]
        public List<UserAccountInfo> ValidVisibleUsers { get; set; }

        /// <summary>
        /// Set when the settings were changed and the site must be built again; not saved.
        /// </summary>
        [XmlIgnore]
        public bool HasChanged { get; set; }

        /// <summary>
        /// A copy with its own list of visible users.
        /// </summary>
        public object Clone()
        {
            PrintSiteData copy = (PrintSiteData)MemberwiseClone();
            copy.ValidVisibleUsers = new List<UserAccountInfo>(ValidVisibleUsers ?? new List<UserAccountInfo>());
            return copy;
        }
    }
}
