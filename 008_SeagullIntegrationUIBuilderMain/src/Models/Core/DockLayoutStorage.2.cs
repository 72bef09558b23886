/*
 * Saves and restores the docking panel layout as XML files in a per-application folder under local
 * application data. The constructor builds two file paths: one for the user's custom layout and
 * one for a snapshot of the built-in layout. Restore has to run while the manager still shows the
 * built-in layout, because it records that layout as the new default. It applies the custom file
 * only when the built-in layout matches the stored snapshot, so a changed built-in layout drops
 * stale customizations. Save writes the custom file, and failures are logged instead of thrown.
 */
namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
    using System;
    using System.Globalization;
    using System.IO;

    using DevExpress.Xpf.Docking;

    using Seagull.Framework.Extensions;
    using Seagull.Framework.Logging;

    /// <summary>
    /// Provides physical filesystem I/O for the dock layout
    /// </summary>
    public class DockLayoutStorage
    {
        private static readonly Log _log = new Log();
        private DockLayoutManager _dockLayoutManager;
        private string _dockManagerCustomLayoutStoragePath = string.Empty;
        private string _dockManagerDefaultLayoutStoragePath = string.Empty;
        /// <summary>
        /// Part of both file names, so changing it makes files written under another value be
        /// ignored.
        /// </summary>
        private string _version = "1";

        /// <summary>
        /// Initializes a new instance of the <see cref="DockLayoutStorage"/> class.
        /// </summary>
        /// <param name="dockLayoutManager">The dock layout manager.</param>
        /// <param name="applicationName">Name of the application.</param>
        public DockLayoutStorage(DockLayoutManager dockLayoutManager, string applicationName)
        {
            _dockLayoutManager = dockLayoutManager;
            // For now this holds only the folder; the file name is added after the folder is
            // created.
            _dockManagerCustomLayoutStoragePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Seagull", applicationName);

            try
            {
                Directory.CreateDirectory(_dockManagerCustomLayoutStoragePath);
            }
            catch (Exception ex)
            {
                // Only logged; later reads and writes to this folder then fail and are logged by
                // their own handlers.
                _log.Error("Unable to create folder {0}. Details: {1}", _dockManagerCustomLayoutStoragePath, ex.FlattenMessage());
            }

            // With the version "1", the files are PanelLayout.Default.1.xml and PanelLayout.1.xml
            // in the same folder.
            _dockManagerDefaultLayoutStoragePath = Path.Combine(_dockManagerCustomLayoutStoragePath, string.Format(CultureInfo.InvariantCulture, "PanelLayout.Default.{0}.xml", _version));
            _dockManagerCustomLayoutStoragePath = Path.Combine(_dockManagerCustomLayoutStoragePath, string.Format(CultureInfo.InvariantCulture, "PanelLayout.{0}.xml", _version));
        }

        /// <summary>
        /// Attempts to restore layout from the custom dock layout
        /// </summary>
        public void Restore()
        {
            try
            {
                if (File.Exists(_dockManagerCustomLayoutStoragePath))
                {
                    // Captured before the default file is overwritten below, so the comparison
                    // uses the current in-memory layout.
                    string defaultDockLayout = this.GetDefaultDockLayout();
                    string restoredDockLayout = string.Empty;
                    
                    // Get the stored default dock layout
                    // If it fails, the default is still the same
                    try
                    {
                        // If this read fails, the value stays empty, the comparison fails and the
                        // custom layout is not applied.
                        restoredDockLayout = File.ReadAllText(_dockManagerDefaultLayoutStoragePath);
                    }
                    catch
                    {                        
                    }

                    // Always overwritten, so the next start compares against this run's built-in
                    // layout.
                    _dockLayoutManager.SaveLayoutToXml(_dockManagerDefaultLayoutStoragePath);
                    if (defaultDockLayout == restoredDockLayout)
                    {
                        _dockLayoutManager.RestoreLayoutFromXml(_dockManagerCustomLayoutStoragePath);
                    }
                }
                else
                {
                    // With no custom file yet, only the built-in layout is recorded.
                    _dockLayoutManager.SaveLayoutToXml(_dockManagerDefaultLayoutStoragePath);
                }
            }
            catch (Exception ex)
            {
                _log.Error("An error occurred while loading dock layout manager panel state. Details: {0}", ex.FlattenMessage());
            }
        }

        /// <summary>
        /// Saves from the dock layout to a custom layout.
        /// </summary>
        public void Save()
        {
            try
            {
                _dockLayoutManager.SaveLayoutToXml(_dockManagerCustomLayoutStoragePath);
            }
            catch (Exception ex)
            {
                _log.Error("An error occurred while saving dock layout manager panel state. Details: {0}", ex.FlattenMessage());
            }
        }

        private string GetDefaultDockLayout()
        {
            string defaultDockLayout = string.Empty;

            // Stash current default layout to memory stream
            using (MemoryStream stream = new MemoryStream())
            {
                _dockLayoutManager.SaveLayoutToStream(stream);

                // Set position to beginning of stream
                stream.Position = 0;
                // Without rewinding to the start, ReadToEnd would begin at the end of the written
                // data and return an empty string.
                StreamReader reader = new StreamReader(stream);
                defaultDockLayout = reader.ReadToEnd();
            }

            return defaultDockLayout;
        }
    }
}
