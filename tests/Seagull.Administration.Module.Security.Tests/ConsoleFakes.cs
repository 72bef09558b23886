/*
 * Test doubles for the machine state and console services that the security pages read. Machine
 * puts the local security file aside and clears the licensing registry key when constructed, and
 * Dispose restores the file. Its static members write security settings and set the edition,
 * refreshing the cached licensing info after each change. The other classes stand in for the
 * service and database status models, message boxes, file-name dialogs and the window manager.
 * They let a test script the answers and record what the pages asked for.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Caliburn.Micro;
using Microsoft.Win32;
using Seagull.Administration.Common.Models;
using Seagull.BtSystem.Support;
using Seagull.Security;
using Seagull.Wpf.Mvvm.Services;

namespace Seagull.Administration.Modules.Tests
{
    /// <summary>
    /// The machine-wide state the console pages read: the security settings file (under
    /// CommonApplicationData, /usr/share on Mono), put aside when created and put back when
    /// disposed, and the licensed edition, kept in a registry of the test process's own (Mono
    /// keeps the registry in the folder that MONO_REGISTRY_PATH names).
    /// </summary>
    public sealed class Machine : IDisposable
    {
        /// <summary>
        /// Read once from SecurityManager, so tests write exactly the file the security manager
        /// reads.
        /// </summary>
        public static readonly string SecurityFile = SecurityManager.LocalSecurityFile;

        /// <summary>
        /// The process id in the name keeps test processes that run at the same time from sharing
        /// one registry folder.
        /// </summary>
        private static readonly string RegistryFolder = Path.Combine(Path.GetTempPath(), "ConsoleTestRegistry" + Process.GetCurrentProcess().Id);
        /// <summary>
        /// Static, so write times keep increasing across every Machine and test in the process.
        /// </summary>
        private static int _writes;
        /// <summary>
        /// Recorded at construction, so Dispose deletes the folder only when it did not exist
        /// before the tests.
        /// </summary>
        private readonly bool _folderExisted = Directory.Exists(Path.GetDirectoryName(SecurityFile));

        static Machine()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", RegistryFolder);
        }

        public Machine()
        {
            if (File.Exists(SecurityFile))
            {
                // Overwrites any leftover ".tests" copy, then removes the file so each test starts
                // without security settings.
                File.Copy(SecurityFile, SecurityFile + ".tests", true);
                File.Delete(SecurityFile);
            }

            // The false argument means no exception when the key is absent; Refresh then drops the
            // cached edition, leaving none licensed.
            Registry.LocalMachine.DeleteSubKeyTree(BarTenderLicensingRegistryInfo.RegistryPath, false);
            BarTenderLicensingRegistryInfo.Refresh();
        }

        /// <summary>
        /// Security enabled, with the given settings (children of the Security element).
        /// </summary>
        public static void WriteSecurity(string settings)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SecurityFile));
            // The settings are inserted as raw text, so the caller must pass well-formed XML for
            // the element's children.
            File.WriteAllText(SecurityFile, "<Security Enabled=\"True\">" + settings + "</Security>");
            // Each write gets its own time, so the security manager reads the file again.
            File.SetLastWriteTimeUtc(SecurityFile, new DateTime(2022, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMinutes(++_writes));
        }

        public static void SetEdition(string edition)
        {
            // CreateSubKey opens or creates the key; disposing it before Refresh ensures the value
            // is written when the licensing info is read again.
            using (var key = Registry.LocalMachine.CreateSubKey(BarTenderLicensingRegistryInfo.RegistryPath))
            {
                key.SetValue("Edition", edition);
            }

            BarTenderLicensingRegistryInfo.Refresh();
        }

        public void Dispose()
        {
            // Deletes the test's file, then restores the put-aside copy or, when there was none,
            // removes a folder the tests created along with everything in it.
            File.Delete(SecurityFile);
            if (File.Exists(SecurityFile + ".tests"))
            {
                File.Move(SecurityFile + ".tests", SecurityFile);
            }
            else if (!_folderExisted && Directory.Exists(Path.GetDirectoryName(SecurityFile)))
            {
                Directory.Delete(Path.GetDirectoryName(SecurityFile), true);
            }
        }
    }

    public class ServiceStatus : PropertyChangedBase, ISystemServiceStatusModel
    {
        /// <summary>
        /// Starts as Running, so IsInstalled and IsRunning are true until a test changes Status.
        /// </summary>
        private SystemServiceStatus _status = SystemServiceStatus.Running;

        public SystemServiceStatus Status
        {
            get { return _status; }
            set { _status = value; NotifyOfPropertyChange(() => Status); }
        }

        /// <summary>
        /// The derived flags are computed from Status on each read; only Status raises a change
        /// notification.
        /// </summary>
        public bool IsInstalled { get { return Status != SystemServiceStatus.NotInstalled; } }
        public bool IsRunning { get { return Status == SystemServiceStatus.Running; } }
        public bool IsStopped { get { return Status == SystemServiceStatus.Stopped; } }
        public bool IsStarting { get { return Status == SystemServiceStatus.StartPending; } }
        public bool IsStopping { get { return Status == SystemServiceStatus.StopPending; } }
        public bool IsStarted { get { return true; } }
        public Task Start() { return Task.FromResult(0); }
        public void Cancel() { }
        public void StartSystemService() { }
        public void StopSystemService() { }
    }

    public class DbStatus : PropertyChangedBase, ISystemDbStatusModel
    {
        /// <summary>
        /// Starts connected, so IsConfigured and IsConnected are true by default.
        /// </summary>
        private SystemDatabaseStatus _status = SystemDatabaseStatus.SystemDbConnected;

        /// <summary>
        /// Records "Start" and "Cancel" in call order, each added under a lock on the list itself.
        /// </summary>
        public readonly List<string> Calls = new List<string>();

        public SystemDatabaseStatus Status
        {
            get { return _status; }
            set { _status = value; NotifyOfPropertyChange(() => Status); }
        }

        public string ConnectionErrorMessage { get; set; }
        public bool IsServiceRunning { get { return true; } }
        public bool IsServiceInErrorState { get { return false; } }
        public bool IsConfigured { get { return Status != SystemDatabaseStatus.SystemDbNotConfigured; } }
        public bool IsConnected { get { return Status == SystemDatabaseStatus.SystemDbConnected; } }
        public bool IsUpgradeRequired { get { return Status == SystemDatabaseStatus.SystemDbUpgradeNeeded; } }
        public bool IsStarted { get { return true; } }
        public Task Start() { lock (Calls) Calls.Add("Start"); return Task.FromResult(0); }
        public void Cancel() { lock (Calls) Calls.Add("Cancel"); }
    }

    /// <summary>
    /// Answers each message box with the next queued answer (Cancel when none is left).
    /// </summary>
    public class Notifications : INotification
    {
        /// <summary>
        /// Answers are used first in, first out; Messages keeps every message text, including those
        /// answered with Cancel.
        /// </summary>
        public readonly Queue<NotificationResult> Answers = new Queue<NotificationResult>();
        public readonly List<string> Messages = new List<string>();

        public NotificationResult Notify(string notificationMessage, string title = null, NotificationResultOption option = NotificationResultOption.Ok,
                                         NotificationImage resultImage = NotificationImage.None, NotificationResult defaultResult = NotificationResult.None)
        {
            Messages.Add(notificationMessage);
            // An unscripted message box gets Cancel, so any confirmation a test did not queue is
            // refused.
            return Answers.Count > 0 ? Answers.Dequeue() : NotificationResult.Cancel;
        }
    }

    /// <summary>
    /// The file dialogs: answer with <see cref="Answer"/> and record the folder they open in.
    /// </summary>
    public class FileNames : IFileNameService
    {
        /// <summary>
        /// Returned unchanged by both the open and save dialogs; null until a test sets it.
        /// </summary>
        public string Answer;
        public readonly List<string> Folders = new List<string>();

        public string GetSingleFileNameForOpen(string title, string fileName, bool checkFileExists, string defaultExtension, string filter, string initialDirectory, bool checkPathExists)
        {
            Folders.Add(initialDirectory);
            return Answer;
        }

        public string GetSingleFileNameForSave(string title, string fileName, bool checkFileExists, string defaultExtension, string filter, string initialDirectory, bool checkPathExists, bool createPrompt, bool overwritePrompt)
        {
            Folders.Add(initialDirectory);
            return Answer;
        }
    }

    /// <summary>
    /// Dialogs: <see cref="User"/> plays the user on the shown model and gives the result.
    /// </summary>
    public class Windows : IWindowManager
    {
        /// <summary>
        /// By default every dialog returns false, as if the user cancelled; ShowWindow and
        /// ShowPopup do nothing.
        /// </summary>
        public Func<object, bool?> User = model => false;

        public bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            return User(rootModel);
        }

        public void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
        }

        public void ShowPopup(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
        }
    }
}
