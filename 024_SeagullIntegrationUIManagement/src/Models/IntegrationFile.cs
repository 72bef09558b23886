/*
 * A bindable model of one integration file. Each setter passes its backing field and a property
 * expression to SetProperty of the base class, which updates the value and notifies. The string
 * fields start empty, not null, and the GUID starts as Guid.Empty. The constructor gives
 * SourcePath a fixed initial path. Until a non-blank name is set, Name is derived from that path.
 */
using Ninject;
using Seagull.Framework.Conversion;
using Seagull.Framework.Subscription;
using Seagull.Wpf.Mvvm;
using Seagull.Services.Integration.Management;
using System;
using System.Linq.Expressions;
using System.IO;

namespace Seagull.IntegrationUI.Management.Models
{
    public class IntegrationFile : PropertyNotifierBase
    {
        #region Fields

        private bool _isTestInstance;
        private bool _isInteractive;
        private string _name = string.Empty;
        private string _description = string.Empty;
        private Guid _guid = Guid.Empty;
        private string _checksum = string.Empty;
        private string _path = string.Empty;
        private string _status = string.Empty;
        private string _contentXml = string.Empty;
        /// <summary>
        /// Starts as an empty collection, so the getter returns a non-null value unless something
        /// assigns null.
        /// </summary>
        private IntegrationCollection _integrationCollection = new IntegrationCollection();

        #endregion
        
        #region Constructors

        /// <summary>
        /// Marked for Ninject injection. It takes no arguments and only seeds SourcePath.
        /// </summary>
        [Inject]
        public IntegrationFile()
        {
            SourcePath = @"c:\SomeLocation\File.xml";
        }

        #endregion

        #region Public Properties

        public string Name
        {
            get
            {
                // A null, empty or whitespace name falls back to the file name without extension.
                // For example, c:\SomeLocation\File.xml gives "File". Setting Name to blank later
                // brings the fallback back.
                if (string.IsNullOrWhiteSpace(_name))
                {
                    return Path.GetFileNameWithoutExtension(SourcePath);
                }
                return _name;
            }
            set { SetProperty(ref _name, value, () => Name); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, () => Description); }
        }

        public Guid GUID
        {
            get { return _guid; }
            set { SetProperty(ref _guid, value, () => GUID); }
        }

        public string Checksum
        {
            get { return _checksum; }
            set {SetProperty(ref _checksum,value, () => Checksum); }
        }

        public string SourcePath
        {
            get { return _path; }
            set { SetProperty(ref _path, value, () => SourcePath); }
        }

        public string Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value,() => Status); }
        }

        public string ContentXml
        {
            get { return _contentXml; }
            set { SetProperty(ref _contentXml, value, () => ContentXml); }
        }
        public bool IsTestInstance
        {
            get { return _isTestInstance; }
            set { SetProperty(ref _isTestInstance, value, () => IsTestInstance); }
        }

        public bool IsInteractive
        {
            get { return _isInteractive; }
            set { SetProperty(ref _isInteractive, value, () => IsInteractive); }
        }

        public IntegrationCollection IntegrationCollection
        {
            get { return _integrationCollection; }
            set { SetProperty(ref _integrationCollection, value, () => IntegrationCollection); }
        }

        /// <summary>
        /// A plain auto-property. Unlike the others, it raises no change notification when
        /// assigned.
        /// </summary>
        public IntegrationServiceClient ServiceClient { get; set; }
        #endregion                
    }
}
