using System;
using System.Linq;
using System.Xml.Serialization;
using Seagull.Framework;
using Seagull.Framework.Serialization;
using Seagull.Framework.Utility;
using BarTender.Services.Integrations.Integrations;
using BarTender.Services.Integrations.Printer;
using BarTender.Services.Integrations.Email;
using System.IO.Compression;
using Seagull.Framework.Xml.Schema;
using BarTender.Services.Integrations.Actions;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// This is the <see cref="Actions.IntegrationAction"/> for 
    /// moving a file from one location to another
    /// </summary>
    [Serializable]
    [XmlRoot("MoveFileAction")]
    public class MoveFileAction : CopyFileAction
    {

        /// <summary>
        /// The method used to initialize the object's properties.
        /// It is used by the default constructor, but never called at all for the built-in
        /// types after they are deserialized. This approach improves deserialization performance.
        /// </summary>
        public void InitializeProperties_MoveFileAction()
        {
            // TypeName is derived from Name, so Name must be assigned first.
            this.Name = Properties.Resources.DefaultValue_MoveFileAction_Name;
            this.TypeName = MakeActionTypeName(this.Name);
        }

        /// <summary>
        /// The file is moved: it is no longer at the source afterwards.
        /// </summary>
        internal override bool MovesFile
        {
            get { return true; }
        }

        /// <summary>
        /// Constructor that allows us to initialize data
        /// </summary>
        public MoveFileAction()
            : base()
        {
            // Runs after the CopyFileAction constructor, so the move name and type name replace
            // any the base set.
            InitializeProperties_MoveFileAction();
        }
        
    }
}
