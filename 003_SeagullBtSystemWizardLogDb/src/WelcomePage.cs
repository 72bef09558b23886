/*
 * Wizard page that shows a large title and a message in a centred table layout. Setting Title
 * updates both the base page and the title label; Message and IsFailure can only be written. When
 * activated without refresh, it rebuilds the navigation buttons. On a page the base marks as last,
 * Back and Next are hidden and Cancel becomes an exit button whose dialog result depends on the
 * failure flag.
 */
using System.Windows.Forms;

namespace Seagull.BtSystem.Wizard.LogDb
{
    public partial class WelcomePage : BaseWizardPage
    {
        /// <summary>
        /// Read only by UpdateButtons, so IsFailure must be set before the buttons are updated to
        /// affect the exit result.
        /// </summary>
        bool m_bFailure = false;

        public override string Title
        {
            get
            {
                return base.Title;
            }

            set
            {
                base.Title = value;
                // Keeps the label showing the same text that the base class stores.
                this._lblTitle.Text = value;
            }
        }

        public string Message
        {
            set
            {
                this._lblMessage.Text = value;
            }
        }

        public bool IsFailure
        {
            set
            {
                this.m_bFailure = value;
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public WelcomePage() :base()
        {
            this.BasicInitialization();
        }

        /// <summary>
        /// Initializes a new instance of the WelcomePage class with the specified
        /// title.
        /// </summary>
        /// <param name="sTitle">Title of page.</param>
        /// <param name="bIsStartPage">True if this page is the start page.</param>
        /// <param name="bIsEndPage">True if this page is the end page.</param>
        /// <param name="parent">Wizard view controller.</param>
        /// <param name="config">wizard config.</param>
        internal WelcomePage(string sTitle, bool bIsStartPage, bool bIsEndPage, IWizardController parent,
            WizardConfiguration config)
            : base(sTitle, bIsStartPage, bIsEndPage, parent, config)
        {
            this.BasicInitialization();

            // The title is written to the label directly because the constructor does not go
            // through the Title setter.
            this._lblTitle.Text = sTitle;
        }

        public override bool Activate(ENavigation direction, bool bRefresh)
        {
            if (base.Activate(direction, bRefresh) == false)
            {
                return false;
            }

            // A refresh leaves the navigation buttons as they are.
            if (bRefresh == true)
            {
                return true;
            }
            else
            {
                // Set navigation buttons
                this.UpdateButtons();
            }

            return true;
        }
         
        protected override void UpdateButtons()
        {
            // With no wizard controller to receive the update, there is nothing to change.
            if (BaseWizardPage.m_parent == null)
            {
                return;
            }

            if (this.m_bLastPage == false)
            {
                base.UpdateButtons();
                return;
            }
            else
            {
                NavigationButtonMessage back = this.BackButtonMessage;
                back.Visible = false;
                NavigationButtonMessage next = this.NextButtonMessage;
                next.Visible = false;
                NavigationButtonMessage close = this.CancelButtonMessage;
                close.Text = Seagull.BtSystem.BtStringResources.BtStrings.IDS_EXIT;

                // リザルト設定
                if (this.m_bFailure == true)
                {
                    // A failed run closes with Cancel and a successful one with OK.
                    close.Result = DialogResult.Cancel;
                }
                else
                {
                    close.Result = DialogResult.OK;
                }

                NavigationButtonEventArgs args = this.NavigationEventArgs;
                // Cleared first so that only these three button messages reach the controller.
                args.Clear();

                args.Messages.Add(back);
                args.Messages.Add(next);
                args.Messages.Add(close);
                m_parent.UpdateNavigationButtons(args);
            }

        }
        
        /// <summary>
        /// 初期化
        /// </summary>
        private void BasicInitialization()
        {
            this.InitializeComponent();
        }
    }
}
