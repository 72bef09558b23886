using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Seagull.Framework.Logging;
using Seagull.Services.Hosts.Integration.Properties;

namespace Seagull.Services.Hosts.Integration
{
    /// <summary>
    /// Installer class for registering the Integration Builder file extension .btin.
    /// </summary>
    [System.ComponentModel.RunInstaller(true)]
    public class IntegrationBuilderFileAssociationInstaller : Installer
    {
        private static Log _log = new Log();

        #region Constants

        /// <summary>
        /// The file extension.
        /// </summary>
        private const string FileExtension = ".btin";

        /// <summary>
        /// The file type.
        /// </summary>
        private const string FileType = "BarTender.IntegrationBuilder";

        /// <summary>
        /// The executable used to open the documents.
        /// </summary>
        private const string Executable = "IntegrationBuilder.exe";

        /// <summary>
        /// The executable that contains the icon that will be used for the file type.
        /// </summary>
        private const string ExecutableIconDLL = "Seagull.Interop.dll";

        /// <summary>
        /// The icon identifier in the executable.
        /// </summary>
        private const int IconID = 202;

        #endregion

        #region DDECommand

        /// <summary>
        /// The type of DDE command to register.
        /// </summary>
        [Flags]
        private enum DDECommand
        {
            /// Registers an "open" DDE command for the file type.
            Open = 0x01,

            /// Registers a "print" DDE command for the file type
            Print = 0x02
        } ;

        #endregion


        #region Installer Overrides

        /// <summary>
        /// Performs the installation. Called by the framework.
        /// </summary>
        /// <param name="savedState">The saved state.</param>
        public override void
            Install(IDictionary savedState)
        {
            // base.Install runs first so any child installers and saved state are handled before
            // the registry is written. Only the open command is registered, and no PerceivedType
            // value is written because null is passed.
            _log.Info("Installing Integration Builder file association...");
            base.Install(savedState);

            RegisterShellFileTypes(
                FileType,
                Resources.IDS_IntegrationBuilderFileDescription,
                FileExtension,
                IconID,
                null,
                DDECommand.Open,
                DDECommand.Open);
        }

        /// <summary>
        /// Rolls back the installation. Called by the framework.
        /// </summary>
        /// <param name="savedState">The saved state.</param>
        public override void
            Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);
            // Removal runs after the base rollback. Unregister swallows its own errors, so a
            // missing or partly written registration never turns a rollback into a second failure.
            Unregister();
        }

        /// <summary>
        /// Uninstalls the installer. Called by the framework.
        /// </summary>
        /// <param name="savedState">The saved state.</param>
        public override void
            Uninstall(IDictionary savedState)
        {
            _log.Info("Uninstalling Integration Builder file association...");
            base.Uninstall(savedState);
            // This is the same removal as rollback. It deletes the whole extension and file type
            // trees, including the DefaultIcon and shell command keys written at install.
            Unregister();
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Unregister the file extension.
        /// </summary>
        private void Unregister()
        {
            try
            {
                // DeleteSubKeyTree throws when a key does not exist; any such error is swallowed
                // below.
                Registry.ClassesRoot.DeleteSubKeyTree(FileExtension);
                Registry.ClassesRoot.DeleteSubKeyTree(FileType);
            }
            catch (Exception)
            {
                // Not fatal
            }
        }

        /// <summary>
        /// Registers the file type in the given way.
        /// </summary>
        /// <param name="fileTypeId">The file type identifier.</param>
        /// <param name="fileTypeDescription">The file type description.</param>
        /// <param name="extension">The file extension.</param>
        /// <param name="iconIndex">The icon index.</param>
        /// <param name="ddeCommands">The dde commands to register.</param>
        /// <param name="defaultDdeCommand">The default DDE command. Only one command can be the default.</param>
        private void RegisterShellFileTypes(
            string fileTypeId,
            string fileTypeDescription,
            string extension,
            int iconIndex,
            string perceivedType,
            DDECommand ddeCommands,
            DDECommand defaultDdeCommand)
        {
            // Get the full path of the executable used to open documents.
            String openDocExecutableFullPath = Assembly.GetExecutingAssembly().Location;
            // Both paths come from the folder of this installer assembly, so
            // IntegrationBuilder.exe and Seagull.Interop.dll are expected beside it, giving for
            // example <dir>\IntegrationBuilder.exe.
            openDocExecutableFullPath = Path.GetDirectoryName(openDocExecutableFullPath);
            String btPath = Path.Combine(openDocExecutableFullPath, Executable);

            // Get the full path of the executable used to show the icon.
            String iconExecutableFullPath = Path.Combine(openDocExecutableFullPath, ExecutableIconDLL);

            // Register for documents.
            if (!String.IsNullOrEmpty(fileTypeId))
            {
                // An empty description falls back to the identifier, so the shell shows
                // BarTender.IntegrationBuilder rather than a blank type name.
                if (String.IsNullOrEmpty(fileTypeDescription))
                {
                    fileTypeDescription = fileTypeId;
                }

                // Set the default value of the file type.
                using (RegistryKey fileType = Registry.ClassesRoot.CreateSubKey(fileTypeId))
                {
                    fileType.SetValue(string.Empty, fileTypeDescription);
                }

                // Register the file icon.
                try
                {
                    // LoadFrom throws when the DLL is absent or cannot load. That skips only the
                    // icon; the file type, open command and extension keys are still written.
                    Assembly assembly = Assembly.LoadFrom(iconExecutableFullPath);
                    // The shell reads a negative number after the comma in a DefaultIcon value as
                    // a resource ID, not an index. 202 gives "<dir>\Seagull.Interop.dll,-202".
                    iconIndex = -iconIndex;
                    String defaultIconValue = assembly.Location + "," + iconIndex.ToString();
                    using (
                        RegistryKey defaultIcon =
                            Registry.ClassesRoot.CreateSubKey(fileTypeId + @"\DefaultIcon"))
                    {
                        defaultIcon.SetValue(string.Empty, defaultIconValue);
                    }
                }
                catch (Exception)
                {
                    // If Seagull.Interop.dll does not live in the same directory
                    // as the executable, it fails to register correctly with the
                    // registry. However, it will still function, so we will
                    // swallow the error and go on.
                }

                // Register "open' if has been requested.
                if ((ddeCommands & DDECommand.Open) != 0)
                {
                    RegisterDdeCommand(fileTypeId, "open", btPath + @" /IntegrationFile=""%L""");
                }

                // Register the file extension.
                if (!String.IsNullOrEmpty(extension))
                {
                    // The extension's default value names the file type key written above, which
                    // links .btin to its description, icon and open command.
                    using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(extension))
                    {
                        key.SetValue(string.Empty, fileTypeId);
                        if (!String.IsNullOrEmpty(perceivedType))
                        {
                            key.SetValue("PerceivedType", perceivedType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers the given DDE command.
        /// </summary>
        /// <param name="fileTypeId">The file type identifier.</param>
        /// <param name="commandName">The command identifier.</param>
        /// <param name="btCommandLine">The BarTender command line.</param>
        private void RegisterDdeCommand(string fileTypeId, string commandName, string btCommandLine)
        {
            // CreateSubKey opens the key when it already exists, so running the installer again
            // overwrites the command rather than failing.
            RegistryKey ddeCommand = Registry.ClassesRoot.CreateSubKey(fileTypeId + @"\shell\" + commandName + @"\command");
            ddeCommand.SetValue(string.Empty, btCommandLine);
            ddeCommand.Close();
        }

        #endregion
    }
}
