using Caliburn.Micro;
using DevExpress.Xpf.Docking;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using System;
using System.IO;

namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
    /// <summary>
    /// Manages dock layout storage. If the data file for layout storage does not exist, 
    /// default/initial layout is saved to it.
    /// Otherwise, when DevExpress dock storage is done saving current layout, it will 
    /// restore to the last saved layout at the startup of the application.
    /// </summary>
    public class DockLayoutStorage
    {
        private static Log _log = new Log();

        private DockLayoutManager _dockLayoutManager;
        private string _dockManagerCustomLayoutStoragePath = string.Empty;
        private string _dockManagerDefaultLayoutStoragePath = string.Empty;
        /// <summary>
        /// Part of both file names. Changing it makes earlier layout files ignored.
        /// </summary>
        private string _version = "1";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dockLayoutManager">DevExpress dock layout manager</param>
        public DockLayoutStorage(DockLayoutManager dockLayoutManager, string applicationName)
        {
            _dockLayoutManager = dockLayoutManager;
            _dockManagerCustomLayoutStoragePath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Seagull",
                applicationName);
            // A failure here is only logged; later file errors are caught in Restore and Save.
            try
            {
                Directory.CreateDirectory(_dockManagerCustomLayoutStoragePath);
            }
            catch (Exception e)
            {
                _log.Error("Unable to create folder {0}. Details: {1}", _dockManagerCustomLayoutStoragePath, e.FlattenMessage());
            }
            // Built while the field still holds the folder, before the next line replaces it with
            // the file path.
            _dockManagerDefaultLayoutStoragePath = Path.Combine(_dockManagerCustomLayoutStoragePath, string.Format(@"PanelLayout.Default.{0}.xml", _version));
            _dockManagerCustomLayoutStoragePath = Path.Combine(_dockManagerCustomLayoutStoragePath, string.Format(@"PanelLayout.{0}.xml", _version));
        }

        /// <summary>
        /// Restore to the last saved layout. If the data file for layout storage does not
        /// exist, the default/initial layout is saved to it.
        /// </summary>
        public void Restore()
        {
            // Must run before the user changes the layout, because the current layout is treated
            // as the built-in default. The saved custom layout is restored only when that default
            // matches the copy stored last time. An unreadable stored copy compares as empty and
            // so skips the restore.
            try
            {
                if (File.Exists(_dockManagerCustomLayoutStoragePath))
                {
                    // Assume that the default layout file has not changed if the content is the same
                    string defaultDockLayout = this.GetDefaultDockLayout();
                    string defaultStoredLayout = string.Empty;
                    try
                    {
                        defaultStoredLayout = File.ReadAllText(_dockManagerDefaultLayoutStoragePath);
                    }
                    catch
                    {
                        // Ignore all exceptions
                    }

                    // Written before the comparison so the next start compares against this run's
                    // default.
                    _dockLayoutManager.SaveLayoutToXml(_dockManagerDefaultLayoutStoragePath);
                    if (defaultDockLayout == defaultStoredLayout)
                    {
                        _dockLayoutManager.RestoreLayoutFromXml(_dockManagerCustomLayoutStoragePath);
                    }
                }
                else
                {
                    // First run: only the default is written. The custom file appears on the first
                    // Save.
                    _dockLayoutManager.SaveLayoutToXml(_dockManagerDefaultLayoutStoragePath);
                }
            }
            catch (Exception e)
            {
                _log.Error("An error occurred while loading dock layout manager panel state. Details: {0}", e.FlattenMessage());
            }
        }

        /// <summary>
        /// Save the current layout.
        /// </summary>
        public void Save()
        {
            try
            {
                _dockLayoutManager.SaveLayoutToXml(_dockManagerCustomLayoutStoragePath);
            }
            catch (Exception e)
            {
                _log.Error("An error occurred while saving dock layout manager panel state. Details: {0}", e.FlattenMessage());
            }
        }

        private string GetDefaultDockLayout()
        {
            string layout = string.Empty;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                _dockLayoutManager.SaveLayoutToStream(memoryStream);
                // Rewinds the stream after writing, so reading starts from the beginning.
                memoryStream.Position = 0;
                StreamReader reader = new StreamReader(memoryStream);
                layout = reader.ReadToEnd();
            }
            return layout;
        }
    }
}
