using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PrintStation.DocumentLibrary.FileTypes;
using PrintStation.Support;
using PrintStation.Tasks;
using Seagull.BarTender.PrintServer;
using Seagull.BarTender.PrintServer.Tasks;

namespace PrintStation.UI.Windows
{
    /// <summary>
    /// The print preview over the main window: the document's thumbnail and the printer and copy
    /// counts it would print with, as the print engine reports them. Close raises PreviewFinished.
    /// </summary>
    public partial class PrintPreviewPanel : UserControl
    {
        public PrintPreviewPanel()
        {
            InitializeComponent();
        }

        public event EventHandler PreviewFinished;

        /// <summary>
        /// Shows the panel from the given offset in pixels and runs the preview task.
        /// </summary>
        public void ShowPrintPreview(BtTask_PrintPreview task, int left, int top)
        {
            Margin = new Thickness(left, top, 0, 0);
            _documentText.Text = System.IO.Path.GetFileName(task.DocumentName);
            _setupText.Text = string.Empty;
            _messagesText.Text = string.Empty;

            bool usingDefaultImage;
            Exception exception;
            _previewImage.Source = new FileTypeBtw().CreateImage(task.DocumentName, out usingDefaultImage, out exception);
            Visibility = Visibility.Visible;

            TaskManager taskManager = TaskManagerSingleton.GetInstance();
            if (taskManager != null)
            {
                task.Completed += (sender, e) => Dispatcher.BeginInvoke(new Action(() => ShowResult(task)));
                taskManager.TaskQueue.QueueTask(task);
            }
        }

        private void ShowResult(BtTask_PrintPreview task)
        {
            if (task.Status == TaskStatus.Complete)
            {
                _setupText.Text = string.Format("Printer: {0}\nIdentical copies: {1}\nSerialized copies: {2}", task.PrinterName, task.IdenticalCopies, task.SerializedCopies);
            }
            _messagesText.Text = string.Join(Environment.NewLine, task.Messages.Select(m => m.Text));
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            if (PreviewFinished != null)
            {
                PreviewFinished(this, EventArgs.Empty);
            }
        }
    }
}
