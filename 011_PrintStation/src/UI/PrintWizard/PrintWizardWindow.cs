using System;
using System.Windows;
using System.Windows.Controls;
using PrintStation.Support;

namespace PrintStation.UI.PrintWizard
{
    /// <summary>
    /// The print wizard: shows its pages one after another, starting with the first when it opens.
    /// Moving past the last page raises WizardFinished. Closing the window raises WizardCanceled
    /// once the close is done, whoever closed it, so the host always gets its controls back.
    /// </summary>
    public class PrintWizardWindow : Window
    {
        private readonly PrintWizardPageCollection _pages = new PrintWizardPageCollection();
        private readonly ContentControl _host = new ContentControl();
        private int _current = -1;

        public PrintWizardWindow(Window owner, AppData appData)
        {
            Owner = owner;
            // Above a full-screen station as well.
            Topmost = owner != null && owner.Topmost;
            Title = Properties.Resources.Control_MainWindowTitle;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            WindowStartupLocation = owner == null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
            Content = _host;
            Loaded += delegate { ShowPage(0); };
        }

        public event EventHandler WizardCanceled;

        public event EventHandler WizardFinished;

        public event EventHandler WizardPreview;

        public void Add(PrintWizardPageItem page)
        {
            page.Wizard = this;
            _pages.Add(page);
        }

        public void NextPage()
        {
            if (_current + 1 < _pages.Count)
            {
                ShowPage(_current + 1);
            }
            else
            {
                Raise(WizardFinished);
            }
        }

        /// <summary>
        /// Asks the host for a print preview of the document.
        /// </summary>
        public void Preview()
        {
            Raise(WizardPreview);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // A page stays the content of a closed wizard until the next wizard shows it.
            _host.Content = null;
            Dispatcher.BeginInvoke(new Action(() => Raise(WizardCanceled)));
        }

        private void ShowPage(int index)
        {
            if (index >= _pages.Count)
            {
                return;
            }

            _current = index;
            _host.Content = _pages[index];
            _pages[index].PageEntered();
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
