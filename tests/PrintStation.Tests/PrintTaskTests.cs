/*
 * Drives the print, preview and open-document tasks through the process-wide task manager and
 * checks what the print engine records. Each test starts the manager with StartInstance, queues a
 * task with QueueTaskAndWait and a limit of 10000, then reads the record file whose lines name the
 * document. Label documents are written into a per-instance temporary folder, and Dispose deletes
 * both the manager and that folder, so each test starts with no manager and no files.
 */
using System;
using System.IO;
using System.Linq;
using PrintStation.Support;
using PrintStation.Tasks;
using Seagull.BarTender.PrintServer;
using Xunit;

namespace PrintStation.Tests
{
    /// <summary>
    /// The station's print tasks on the print engine stand-in, through the task manager the main
    /// window starts. One class, so that the tests never share the task manager at the same time.
    /// </summary>
    public class PrintTaskTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form (32 hex digits, no dashes) keeps each test instance's folder apart
        /// from every other run.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "PrintStationTests-" + Guid.NewGuid().ToString("N"));

        public PrintTaskTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // Clearing the singleton first lets the next test's StartInstance begin from no
            // instance, which the first test asserts with Assert.Null.
            TaskManagerSingleton.DeleteInstance();
            foreach (string file in Directory.GetFiles(_folder))
            {
                // The second test leaves a read-only file here, and resetting every file to Normal
                // lets the recursive delete remove it.
                File.SetAttributes(file, FileAttributes.Normal);
            }
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Every document names "Dock Printer" and one serialized label, and only the identical
        /// copies vary. A test can then tell the document's own count from one set on the task. The
        /// returned full path is also what the print record is matched by.
        /// </summary>
        private string Document(string name, int identicalCopies)
        {
            string path = Path.Combine(_folder, name);
            File.WriteAllText(path, "<LabelFormatDocument Comment=\"Shipping label\"><PrintSetup PrinterName=\"Dock Printer\" IdenticalCopiesOfLabel=\"" + identicalCopies + "\" NumberOfSerializedLabels=\"1\"/></LabelFormatDocument>");
            return path;
        }

        /// <summary>
        /// Returns the lines of the one file in the temp folder's PrintEngineStandIn directory that
        /// has a line exactly equal to "Document: " plus the path. It returns null when that
        /// directory is absent or no file matches, and SingleOrDefault throws if two files name the
        /// same document.
        /// </summary>
        private static string[] PrintRecord(string document)
        {
            string records = Path.Combine(Path.GetTempPath(), "PrintEngineStandIn");
            return Directory.Exists(records)
                ? Directory.GetFiles(records).Select(File.ReadAllLines).Where(lines => lines.Contains("Document: " + document)).SingleOrDefault()
                : null;
        }

        [Fact]
        public void PrintTaskPrintsTheDocumentWithTheCopiesChosenInTheWizard()
        {
            Assert.Null(TaskManagerSingleton.GetInstance());
            // The first argument is 0 here; the open-documents test passes 2, and a third load
            // then closes the oldest document.
            TaskManagerSingleton.StartInstance(0, 0, -1);
            TaskManager manager = TaskManagerSingleton.GetInstance();
            string document = Document("Shipping.btw", 1);

            // The file says 1 copy on "Dock Printer", and the task overrides both values. The
            // record must show 3 copies on "Front Printer", not the file's values.
            BtTask_Print task = new BtTask_Print(document) { IdenticalCopies = 3 };
            task.LabelFormat.PrintSetup.PrinterName = "Front Printer";
            Assert.Equal(TaskStatus.Complete, manager.TaskQueue.QueueTaskAndWait(task, 10000));

            string[] record = PrintRecord(document);
            Assert.Contains("Printer: Front Printer", record);
            Assert.Contains("IdenticalCopiesOfLabel: 3", record);

            // Asserting null here proves DeleteInstance clears the singleton; Dispose then calls
            // it again on an empty singleton.
            TaskManagerSingleton.DeleteInstance();
            Assert.Null(TaskManagerSingleton.GetInstance());
        }

        [Fact]
        public void CopiesOfZeroKeepTheDocumentsOwnAndAReadOnlyDocumentStaysAsItIs()
        {
            TaskManagerSingleton.StartInstance(0, 0, -1);
            string document = Document("Pallet.btw", 2);
            string readOnly = Document("Fixed.btw", 1);
            // The read-only flag makes CanSave false for this file, and its text is kept to show
            // that printing with 5 copies writes nothing back.
            File.SetAttributes(readOnly, FileAttributes.ReadOnly);
            string before = File.ReadAllText(readOnly);

            // IdenticalCopies is left unset, so the record must carry the document's own count of
            // 2.
            Assert.Equal(TaskStatus.Complete, TaskManagerSingleton.GetInstance().TaskQueue.QueueTaskAndWait(new BtTask_Print(document), 10000));
            Assert.Contains("IdenticalCopiesOfLabel: 2", PrintRecord(document));

            Assert.True(SystemSupport.CanSave(document));
            Assert.False(SystemSupport.CanSave(readOnly));
            Assert.False(SystemSupport.CanSave(Path.Combine(_folder, "missing.btw")));
            Assert.Equal(TaskStatus.Complete, TaskManagerSingleton.GetInstance().TaskQueue.QueueTaskAndWait(new BtTask_Print(readOnly) { IdenticalCopies = 5 }, 10000));
            Assert.Contains("IdenticalCopiesOfLabel: 5", PrintRecord(readOnly));
            // The text is unchanged, so the 5 copies existed only in the print job.
            Assert.Equal(before, File.ReadAllText(readOnly));
        }

        [Fact]
        public void OpenDocumentsAreListedForTheNextStartAndTheLimitClosesTheOldest()
        {
            // With a limit of 2 open documents, loading a third drops the one loaded first.
            TaskManagerSingleton.StartInstance(2, 0, -1);
            TaskManager manager = TaskManagerSingleton.GetInstance();
            string first = Document("First.btw", 1);
            string second = Document("Second.btw", 1);
            string third = Document("Third.btw", 1);

            BarTenderTaskHelper.LoadBarTenderDocument(first, manager);
            BarTenderTaskHelper.LoadBarTenderDocument(second, manager);
            BtTask_GetOpenDocument open = new BtTask_GetOpenDocument();
            Assert.Equal(TaskStatus.Complete, manager.TaskQueue.QueueTaskAndWait(open, 10000));
            // Paths are sorted before comparing, so the test does not rely on the collection's
            // order; First, Second and Third happen to sort in load order.
            Assert.Equal(new[] { first, second }, open.OpenDocumentPathsCollection.OrderBy(p => p).ToArray());

            BarTenderTaskHelper.LoadBarTenderDocument(third, manager);
            open = new BtTask_GetOpenDocument();
            Assert.Equal(TaskStatus.Complete, manager.TaskQueue.QueueTaskAndWait(open, 10000));
            // First, loaded earliest, is gone, and Second and Third remain.
            Assert.Equal(new[] { second, third }, open.OpenDocumentPathsCollection.OrderBy(p => p).ToArray());
        }

        [Fact]
        public void PreviewReportsTheSetupTheDocumentWouldPrintWithAndPrintsNothing()
        {
            TaskManagerSingleton.StartInstance(0, 0, -1);
            string document = Document("Preview.btw", 4);

            // The task sets only serialized copies to 6, so the preview should report the
            // document's printer and its 4 identical copies alongside the task's 6.
            BtTask_PrintPreview preview = new BtTask_PrintPreview(document) { SerializedCopies = 6 };
            Assert.Equal(TaskStatus.Complete, TaskManagerSingleton.GetInstance().TaskQueue.QueueTaskAndWait(preview, 10000));

            Assert.Equal("Dock Printer", preview.PrinterName);
            Assert.Equal(4, preview.IdenticalCopies);
            Assert.Equal(6, preview.SerializedCopies);
            // A preview writes no record, so PrintRecord returns null.
            Assert.Null(PrintRecord(document));
        }

        [Fact]
        public void PrintOfAMissingDocumentEndsInErrorWithItsMessage()
        {
            TaskManagerSingleton.StartInstance(0, 0, -1);
            BtTask_Print task = new BtTask_Print(Path.Combine(_folder, "Gone.btw"));

            Assert.Equal(TaskStatus.Error, TaskManagerSingleton.GetInstance().TaskQueue.QueueTaskAndWait(task, 10000));
            // The missing file shows up as a status of Error with at least one message, not as an
            // exception from QueueTaskAndWait.
            Assert.NotEmpty(task.Messages);
        }
    }
}
