/*
 * Drives the "Files and Folders" page through its view models, with a console built the way the
 * administration program builds it. The constructor moves the user's location and file dialog
 * files aside as ".tests" copies, and Dispose deletes whatever the tests wrote and moves the
 * copies back. Each test seeds locations with WriteUserLocations, opens the page with OpenPage,
 * and then waits with WaitFor, because rows resolve and update their paths in the background. File
 * dialogs are answered by a WinForms timer that fills in the dialog while the action is blocked
 * inside it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Caliburn.Micro;
using Ninject;
using Seagull.Administration.Interfaces;
using Seagull.Administration.Messages;
using Seagull.Administration.Module.FileLocations.ViewModels;
using Seagull.Administration.ViewModels;
using Seagull.Librarian.LocationSetup;
using Xunit;

namespace Seagull.Administration.Module.FileLocations.Tests
{
    /// <summary>
    /// The "Files and Folders" page as the console runs it, without its WPF views (followed
    /// through the code only, as is choosing a path, which takes the console's WPF window as
    /// owner). The file dialogs are answered under Xvfb. The user's location and file dialog
    /// settings are put aside for the tests and put back afterwards.
    /// </summary>
    public class FileLocationsPageTests : IDisposable
    {
        /// <summary>
        /// Path of the file dialog settings, which the tests put aside along with the location
        /// settings.
        /// </summary>
        private static readonly string DialogFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Seagull", "Librarian", "FileDialog.xml");
        private static readonly string[] UserFiles = { DotNetLocationManager.SettingsFile, DialogFile };
        private static readonly string Documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        /// <summary>
        /// A fresh folder per test instance, so paths written by one test never show up in another.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "FileLocationsTests-" + Guid.NewGuid().ToString("N"));

        public FileLocationsPageTests()
        {
            Directory.CreateDirectory(_folder);
            // Only files that exist are moved aside; Dispose deletes the file in every case and
            // restores a copy only where one was made.
            foreach (string file in UserFiles.Where(File.Exists))
            {
                File.Copy(file, file + ".tests", true);
                File.Delete(file);
            }
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
            foreach (string file in UserFiles)
            {
                File.Delete(file);
                if (File.Exists(file + ".tests"))
                    File.Move(file + ".tests", file);
            }
        }

        /// <summary>
        /// Takes name/value pairs in order: ("Label Formats", folder, "Pictures", missing) becomes
        /// two Location elements. The count is halved with integer division, so an odd last
        /// argument is dropped.
        /// </summary>
        private static void WriteUserLocations(params string[] nameValues)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(DotNetLocationManager.SettingsFile));
            new XDocument(new XElement("Locations", Enumerable.Range(0, nameValues.Length / 2).Select(i => new XElement("Location",
                new XAttribute("Application", "BarTender"), new XAttribute("Name", nameValues[2 * i]), new XAttribute("Value", nameValues[2 * i + 1])))))
                .Save(DotNetLocationManager.SettingsFile);
        }

        /// <summary>
        /// Names come back in file order, and the tests compare them as an ordered array.
        /// </summary>
        private static string[] SavedLocationNames()
        {
            return XDocument.Load(DotNetLocationManager.SettingsFile).Root.Elements("Location").Select(l => (string)l.Attribute("Name")).ToArray();
        }

        /// <summary>
        /// Polls every 20 ms for up to 10 seconds, then checks the condition once more, so a
        /// timeout fails the test rather than passing silently.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(10))
                Thread.Sleep(20);
            Assert.True(condition());
        }

        /// <summary>
        /// The page built by the module's bindings, taken into an active console and shown by
        /// navigating to it; its rows have resolved their paths.
        /// </summary>
        private static MainViewModel OpenPage()
        {
            // Each call builds a new kernel and console, so tests share no page state.
            MainViewModel page = new StandardKernel(new NinjectBindings()).Get<MainViewModel>();
            EventAggregator events = new EventAggregator();
            AdministrationViewModel console = new AdministrationViewModel(events, new AdministrationModuleContext("AdminConsole", null));
            ((IActivate)console).Activate();
            console.Items.Add(page);
            // The page is shown by publishing its page id, the way the console navigates, not by
            // activating it directly.
            events.Publish(new NavigationRequestMessage("FileLocations"));
            Assert.Same(page, console.ActiveItem);
            // Rows resolve ActualPath asynchronously; callers can rely on every row having a path
            // once this returns.
            foreach (FileLocationViewModel row in page.Folders.Locations.Concat(page.Files.Locations))
                WaitFor(() => row.ActualPath != null);
            return page;
        }

        private static FileLocationViewModel Row(FileLocationsViewModel grid, string caption)
        {
            return grid.Locations.Single(l => l.Caption == caption);
        }

        /// <summary>
        /// Runs the action, answering the file dialog it shows with the file name.
        /// </summary>
        private static void AnswerFileDialog(string fileName, System.Action action)
        {
            // A WinForms timer ticks on the thread's message loop, and the modal dialog's own loop
            // keeps it ticking while action is blocked inside the dialog.
            using (System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                answerer.Tick += (sender, e) =>
                {
                    // Only a visible dialog is answered; ticks that come before it shows simply
                    // return and poll again 50 ms later.
                    Form dialog = Application.OpenForms.OfType<Seagull.Librarian.FileDialog>().FirstOrDefault(f => f.Visible);
                    if (dialog == null)
                        return;
                    // Stopped before answering, so one call answers exactly one dialog.
                    answerer.Stop();
                    dialog.Controls.Find("textBoxFileName", true).Single().Text = fileName;
                    ((Button)dialog.Controls.Find("buttonOK", true).Single()).PerformClick();
                };
                answerer.Start();
                action();
            }
        }

        [Fact]
        public void ConsoleOffersThePageInEveryEdition_AndShowsEachLocationWithItsDefault()
        {
            StandardKernel kernel = new StandardKernel(new NinjectBindings());
            // The location manager is bound as a single instance, shared by everything the kernel
            // builds.
            Assert.Same(kernel.Get<DotNetLocationManager>(), kernel.Get<DotNetLocationManager>());
            AdministrationViewModel console = new AdministrationViewModel(new EventAggregator(), new AdministrationModuleContext("AdminConsole", null));
            // No edition is licensed on this computer; the page names none.
            Assert.True(console.RegisterModule(kernel.Get<MainViewModel>()));

            MainViewModel page = OpenPage();

            Assert.Equal("Files and Folders", page.DisplayName);
            Assert.Equal(new[]
            {
                "Background Pictures folder", "BarTender Batch Files folder", "Label Formats folder", "XML Scripts folder",
                "Toolbox Components folder", "Database Connections folder", "Pictures folder", "RFID Antenna Images folder",
                "Script Libraries folder", "Integrations folder"
            }, page.Folders.Locations.Select(l => l.Caption));
            Assert.Equal(new[]
            {
                "Advanced Printer Setup.xml File", "License Management.ini File", "Message Setup.btm File", "Custom Stocks.stk File",
                "Custom Print Systems.xml File", "SAP IDoc Definition Setup.itd File", "Scale Models Setup.xml File", "Scale Setup.xml File"
            }, page.Files.Locations.Select(l => l.Caption));
            Assert.Equal("Folder", page.Folders.LocationCaption);
            Assert.Equal("File", page.Files.LocationCaption);
            // Only the Files grid offers importing and exporting settings.
            Assert.False(page.Folders.ImportExportSettingsAllowed);
            Assert.True(page.Files.ImportExportSettingsAllowed);
            Assert.True(page.CanSave);

            // Defaults lie in the program's folder of the documents, shown with the folder's name.
            FileLocationViewModel labelFormats = Row(page.Folders, "Label Formats folder");
            Assert.True(labelFormats.IsUsingDefault);
            // Path shows the documents folder by name, while ActualPath holds the full resolved
            // path.
            Assert.Equal(Path.Combine("Documents", "BarTender", "Label Formats"), labelFormats.Path);
            Assert.Equal(Path.Combine(Documents, "BarTender", "Label Formats"), labelFormats.ActualPath);
            FileLocationViewModel messages = Row(page.Files, "Message Setup.btm File");
            Assert.Equal(Path.Combine(Documents, "BarTender", "Message Setup.btm"), messages.ActualPath);
            Assert.Equal(LocationType.Files, messages.LocationType);
        }

        [Fact]
        public void ResettingARowToItsDefault_IsKeptForTheUserOnSave()
        {
            // The folder is never created, so the Pictures row reports NotFound.
            string missing = Path.Combine(_folder, "missing");
            WriteUserLocations("Label Formats", _folder, "Pictures", missing);
            MainViewModel page = OpenPage();
            FileLocationViewModel labelFormats = Row(page.Folders, "Label Formats folder");
            FileLocationViewModel pictures = Row(page.Folders, "Pictures folder");

            Assert.False(labelFormats.IsUsingDefault);
            Assert.Equal(_folder, labelFormats.Path);
            Assert.Equal(LocationStatus.Exists, labelFormats.Status);
            Assert.Equal(LocationStatus.NotFound, pictures.Status);

            // The commands follow the selection.
            Assert.False(page.Folders.CanResetToDefault);
            page.Folders.SelectedLocations.Add(labelFormats);
            Assert.True(page.Folders.CanChoosePath);
            Assert.True(page.Folders.CanResetToDefault);

            page.Folders.ResetToDefault();
            WaitFor(() => labelFormats.IsUsingDefault);
            Assert.Equal(Path.Combine(Documents, "BarTender", "Label Formats"), labelFormats.ActualPath);
            Assert.True(labelFormats.CanSave);
            // Pictures was never changed, so only the reset row is pending.
            Assert.False(pictures.CanSave);
            // Nothing is kept before the page is saved.
            Assert.Equal(new[] { "Label Formats", "Pictures" }, SavedLocationNames());

            page.Save();

            Assert.False(labelFormats.CanSave);
            // Saving removes the entry of the row reset to default and keeps the Pictures entry
            // that was not touched.
            Assert.Equal(new[] { "Pictures" }, SavedLocationNames());
        }

        [Fact]
        public void AllLocationsExportedToAFile_AreTakenBackByImport()
        {
            string exported = Path.Combine(_folder, "locations.xml");
            WriteUserLocations("Label Formats", _folder);
            MainViewModel page = OpenPage();

            AnswerFileDialog(exported, page.ExportLocations);

            XElement labelFormats = XDocument.Load(exported).Root.Elements("Location").Single(l => (string)l.Attribute("Name") == "Label Formats");
            Assert.Equal(_folder, (string)labelFormats.Attribute("Value"));

            // Back to the default, then the exported value is imported as a pending choice.
            FileLocationViewModel row = Row(page.Folders, "Label Formats folder");
            page.Folders.SelectedLocations.Add(row);
            page.Folders.ResetToDefault();
            WaitFor(() => row.IsUsingDefault);
            // After this save the file holds no entries, so the import below is the only source of
            // the value.
            page.Save();
            Assert.Empty(SavedLocationNames());

            AnswerFileDialog(exported, page.ImportLocations);

            // The import is applied asynchronously and only as a pending change until the page is
            // saved.
            WaitFor(() => row.Path == _folder);
            Assert.True(row.CanSave);
            page.Save();
            Assert.Equal(new[] { "Label Formats" }, SavedLocationNames());
        }

        [Fact]
        public void SettingsOfTheSelectedFiles_AreExportedAndImportedWithTheirContent()
        {
            string stocks = Path.Combine(_folder, "stocks.stk");
            string exported = Path.Combine(_folder, "settings.xml");
            File.WriteAllText(stocks, "stock list");
            WriteUserLocations("Custom Stocks", stocks);
            MainViewModel page = OpenPage();
            FileLocationViewModel row = Row(page.Files, "Custom Stocks.stk File");
            Assert.Equal(LocationStatus.Exists, row.Status);
            page.Files.SelectedLocations.Add(row);

            AnswerFileDialog(exported, page.Files.ExportSettings);
            // The file is deleted so the assertion below can pass only if the import restores the
            // content from the export.
            File.Delete(stocks);
            AnswerFileDialog(exported, page.Files.ImportSettings);

            Assert.Equal("stock list", File.ReadAllText(stocks));
        }

        [Fact]
        public void AfterAnImport_TheRowsShowTheirPaths()
        {
            // No user locations are written here, so every row starts at its default before the
            // export and import.
            string exported = Path.Combine(_folder, "settings.xml");
            MainViewModel page = OpenPage();
            page.Files.SelectedLocations.Add(Row(page.Files, "Custom Stocks.stk File"));
            AnswerFileDialog(exported, page.Files.ExportSettings);

            AnswerFileDialog(exported, page.Files.ImportSettings);

            foreach (FileLocationViewModel row in page.Files.Locations)
                WaitFor(() => row.ActualPath != null);
        }
    }
}
