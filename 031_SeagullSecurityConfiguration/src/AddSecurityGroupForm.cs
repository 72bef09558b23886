using Seagull.Security.Configuration.Properties;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Seagull.Framework.Controls;

namespace Seagull.Security.Configuration
{
    public partial class AddSecurityGroupForm : FrameworkForm
    {
        /// <summary>
        /// Filled only when the dialog is accepted, either by OK or by activating a single item. It
        /// stays empty on Cancel.
        /// </summary>
        private List<UserAccount> _selectedAccounts = new List<UserAccount>();
        private bool _multiSelect = true;
        private const double DOMAINTIMEOUT = 1.0;
        private const double LOCALTIMEOUT = 0.5;

        private string _searchName = String.Empty;
        private object _listLock = new object();

        // we have master dictionary that uses a special key format of:
        // {L|D}{Group Name}
        // The dictionary of BkgrndWorkers is protected by a separate lock,
        // because it could be needed to access in situations where we don't
        // want to access a list view control.
        private Dictionary<string, BackgroundWorker> _searchThreads = new Dictionary<string, BackgroundWorker>();

        public AddSecurityGroupForm()
        {
            InitializeComponent();
            // The order of these adds sets image indices 0, 1 and 2. bw_DoWork uses the numeric
            // AccountType as the image index, so this order must follow that enum's values.
            imageList.Images.Add(Resources.GroupIcon);
            imageList.Images.Add(Resources.UserIcon);
            imageList.Images.Add(Resources.ComputerIcon);
        }

        public void SetTitle(String title)
        {
            Text = title;
        }

        public void SetDescription(String description)
        {
            labelDescription.Text = description;
        }

        public Boolean MultiSelect
        {
            get { return _multiSelect; }
            set { _multiSelect = value; }
        }

        private void UpdateOKButton()
        {
            buttonOK.Enabled = listViewUsers.SelectedItems.Count > 0;
        }

        /// <summary>
        /// buttonOK has DialogResult.OK set in the designer, so the form closes after this. The
        /// handler only collects the selection and asks the workers to stop.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem lvitem in listViewUsers.SelectedItems)
            {
                _selectedAccounts.Add(lvitem.Tag as UserAccount);
            }

            ShutDownSearchThreads();
        }

        private void AddSecurityGroupForm_Load(object sender, EventArgs e)
        {
            Control.CheckForIllegalCrossThreadCalls = false;
            // When the domain can't be reached, local search is forced and both radio buttons are
            // locked, so the user cannot switch back to domain.
            if (ActiveDirectoryManager.CanConnect())
            {
                radioButtonDomain.Checked = true;
            }
            else
            {
                // Unchecking the domain button fires radioButtonDomain_CheckedChanged, which
                // already starts a local search. With an empty text box, the StartSearch below
                // then builds the same key "L" and does nothing.
                radioButtonLocal.Checked = true;
                radioButtonDomain.Enabled = false;
                radioButtonLocal.Enabled = false;
            }

            listViewUsers.MultiSelect = _multiSelect;
            StartSearch(String.Empty);
        }

        /// <summary>
        /// Runs on the worker thread. The source is read from the radio button at that moment, not
        /// from the first character of the key.
        /// </summary>
        private List<UserAccount> FindAccounts(String name)
        {
            List<UserAccount> accounts = null;
            if (name == null)
            {
                name = "";
            }

            if (radioButtonDomain.Checked)
            {
                accounts = ActiveDirectoryManager.Find(name);
            }
            else
            {
                accounts = LocalAccountManager.Find(name);
            }
            return accounts;
        }

        /// <summary>
        /// Start a new background worker thread that performs account search.
        /// Create and add a backround worker to our master list, keyed off
        /// the type of search and name requested for.
        /// </summary>
        /// <param name="name"></param>
        private void StartSearch(String name)
        {

            String searchType = String.Empty;
            if (radioButtonDomain.Checked)
                searchType = "D";
            else
                searchType = "L";

            // The key is one type character plus the typed text. For example, a domain search for
            // "smi" gives "Dsmi", and bw_DoWork strips the first character to get the name back.
            String key = searchType + name;

            // Only start a search thread, if the request isn't the same as
            // what was just searched for. This check can save work when the
            // use is alt-tabbing back to the app, because the leave event fires.
            if (key != _lastNameSearched)
            {
                /**
                 * Kill off any active search threads for the last name that was 
                 * searched for. After performing the kill, drop the worker thread
                 * from the master search list.
                 */
                lock (_searchThreads)
                {
                    // Only the worker for the previous key is cancelled. Workers that finish
                    // normally remove themselves in searchCompleted.
                    if (_lastNameSearched != null && _searchThreads.ContainsKey(_lastNameSearched))
                    {
                        _searchThreads[_lastNameSearched].CancelAsync();
                        _searchThreads.Remove(_lastNameSearched);
                    }
                }
                // This is set before the new worker starts, so any older worker that completes
                // later no longer matches and cannot overwrite the list.
                _lastNameSearched = key;

                BackgroundWorker searchWorker = new BackgroundWorker();
                searchWorker.WorkerReportsProgress = false;
                searchWorker.WorkerSupportsCancellation = true;
                // A BackgroundWorker created on the UI thread raises RunWorkerCompleted back on
                // that thread, so searchCompleted may touch the list view.
                searchWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(searchCompleted);
                searchWorker.DoWork += new DoWorkEventHandler(bw_DoWork);

                // put the worker thread into our master list
                try
                {
                    lock (_searchThreads)
                    {
                        // Add throws if a worker with the same key is still registered. The catch
                        // below then leaves this worker unstarted.
                        _searchThreads.Add(key, searchWorker);
                    }

                    // pass the key. So it can be located when the worker is completed.
                    searchWorker.RunWorkerAsync(key);
                }
                catch
                {
                    // ignore exceptions. These search threads are expected to be
                    // cancelled and aborted. 
                }
            }
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            // Cancellation may already be requested before the worker gets to run.
            if (bw.CancellationPending == true)
            {
                e.Cancel = true;
                return;
            }
            String key = e.Argument as String;
            String name = key.Substring(1);

            // A call already in progress here is not interrupted. Cancellation is seen only before
            // and after it, while the items are built.
            List<UserAccount> accounts = FindAccounts(name);
            Int32 size = 0;
            ListViewItem[] items = new ListViewItem[accounts.Count];
            foreach (UserAccount account in accounts)
            {
                if (bw.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }
                ListViewItem listViewItem = new ListViewItem(account.Name, (Int32)account.AccountType);
                listViewItem.Tag = account;
                items[size] = listViewItem;
                size++;
            }
            // The key travels with the items so that searchCompleted can compare it against
            // _lastNameSearched.
            e.Result = new object[] { e.Argument, items };
        }

        private void searchCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            // only add to our list if the search wasn't cancelled via an abort.
            if (e.Cancelled == false)
            {
                // If an error did occur, don't remove it from the dictionary, 
                if (e.Error != null)
                {
                    return;
                }

                // Reading e.Result throws when the work was cancelled or failed, so both checks
                // above must come first.
                object[] info = e.Result as object[];
                string key = info[0] as string;
                ListViewItem[] items = info[1] as ListViewItem[];

                // For at search thread to make an update to the UI, it must be the same thread
                // that most recently wanted to be in the UI.
                if (_lastNameSearched.Equals(key, StringComparison.CurrentCultureIgnoreCase))
                {
                    lock (_listLock)
                    {
                        listViewUsers.Items.Clear();
                        listViewUsers.Items.AddRange(items);

                        // If we found only a single account, automatically mark it as selected. 
                        // This is nice for usability.
                        if (items.Length == 1)
                        {
                            listViewUsers.Items[0].Selected = true;
                        }
                    }


                    UpdateOKButton();
                }

                // Cancelled workers never reach this point. StartSearch has already removed the
                // one it cancelled.
                lock (_searchThreads)
                {
                    if (_searchThreads.ContainsKey(key))
                    {
                        _searchThreads.Remove(key);
                    }
                }
            }
        }

        /// <summary>
        /// This only requests cancellation, and entries stay in the dictionary. Each worker stops
        /// at its next CancellationPending check.
        /// </summary>
        private void ShutDownSearchThreads()
        {
            lock (_searchThreads)
            {
                foreach (BackgroundWorker bkThread in _searchThreads.Values)
                {
                    bkThread.CancelAsync();
                }
            }
        }

        // When the text box gets the focus, start the search name timer
        private void textBoxNewUser_Enter(object sender, EventArgs e)
        {
            // The timer ticks every 75 ms and polls _lastTextChange.
            searchNameTimer.Start();
        }

        // When the focus leaves the text box, stop the search name timer and
        // search now for the final time
        private void textBoxNewUser_Leave(object sender, EventArgs e)
        {
            searchNameTimer.Stop();
            // Clearing the pending change keeps a later tick from repeating the search started
            // here.
            _lastTextChange = 0;
            String name = textBoxUser.Text;
            StartSearch(name);
        }

        // When the text changes, remember the time of the change
        // Remember, this could happen when using drag/drop or copy/paste 
        // yes you can do that in a text box
        private void textBoxNewUser_TextChanged(object sender, EventArgs e)
        {
            // Only whether this is nonzero is used. The tick never compares it with the clock, so
            // a search starts on the first tick after any change.
            _lastTextChange = DateTime.UtcNow.Ticks;
        }

        private void radioButtonDomain_CheckedChanged(object sender, EventArgs e)
        {
            // With this cleared, StartSearch skips cancelling the previous worker. That worker's
            // results are dropped because its key no longer matches.
            _lastNameSearched = null;
            StartSearch(textBoxUser.Text);
        }

        public List<UserAccount> SelectedAccounts
        {
            get { return _selectedAccounts; }
        }

        /// <summary>
        /// Activation of the list view, means to select and close dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listViewUsers_ItemActivate(object sender, EventArgs e)
        {
            // Activation accepts only when exactly one item is selected. With several selected,
            // only OK takes them.
            if (listViewUsers.SelectedItems.Count == 1)
            {
                UserAccount selectedAccount = listViewUsers.SelectedItems[0].Tag as UserAccount;
                if (_selectedAccounts.Contains(selectedAccount) == false)
                {
                    _selectedAccounts.Add(selectedAccount);
                }

                ShutDownSearchThreads();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Raising HelpRequested routes to AddSecurityGroupForm_HelpRequested, the same path F1
            // takes.
            this.OnHelpRequested(new HelpEventArgs(Control.MousePosition));            
        }

        private void AddSecurityGroupForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpUtility.ShowTopic(this, "SecCenterAddSecurityUser.html");
            hlpevent.Handled = true;
        }

        private void listViewUsers_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            UpdateOKButton();
        }

        private void searchNameTimer_Tick(object sender, EventArgs e)
        {
            // Zero means the text has not changed since the last search was started.
            if (_lastTextChange == 0)
            {
                return;
            }

            _lastTextChange = 0;
            StartSearch(textBoxUser.Text);
        }
    }

    public static class HelpUtility
    {
        public static void ShowTopic(Control parent, string url)
        {
            // The help file is located in the Help folder beside the running executable.
            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetEntryAssembly();
            // The path depends on a managed entry assembly. The topic is looked up in "<exe
            // folder>\Help\AdminConsole.chm".
            string directory = System.IO.Path.GetDirectoryName(myAssembly.Location);
            string file = System.IO.Path.Combine(directory, ("Help\\" + "AdminConsole.chm"));


            Help.ShowHelp(parent, file, url);
        }
    }
}
