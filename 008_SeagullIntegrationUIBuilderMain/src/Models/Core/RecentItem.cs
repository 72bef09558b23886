/*
 * Holds one recently used entry as an XML-serializable object, storing its path and pinned flag,
 * and raises Caliburn.Micro change notifications whenever either is set so bound views refresh.
 */
using System;
using Caliburn.Micro;
using System.IO;
using System.Xml.Serialization;

namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
    [Serializable]
    public class RecentItem : PropertyChangedBase
    {
        string _path = string.Empty;
        bool _isPinned;

        [XmlIgnore]
        public string DisplayPath
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Path))
                    return string.Empty;

                // Shows only the file name without folder or extension: a path ending in ship.btw
                // gives ship. A blank path gives an empty string. The value is never written to
                // XML.
                return System.IO.Path.GetFileNameWithoutExtension(Path);
            }
        }

        [XmlElement]
        public string Path
        {
            get { return _path; }
            set
            {
                _path = value;
                NotifyOfPropertyChange(() => Path);
            }
        }

        [XmlElement]
        public bool IsPinned
        {
            get { return _isPinned; }
            set
            { 
                _isPinned = value;
                NotifyOfPropertyChange(() => IsPinned);
            }
        }
    }
}
