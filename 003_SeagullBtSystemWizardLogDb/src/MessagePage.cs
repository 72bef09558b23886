/*
 * Shows a wizard page with a heading, an optional title image and a message, and sets the wizard's
 * navigation buttons when the page is activated. On the last page it hides Back and Next and
 * relabels Cancel as an exit button whose dialog result depends on whether the page reports a
 * failure, so IsFailure must be set before activation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Seagull.BtSystem.BtStringResources;
namespace Seagull.BtSystem.Wizard.LogDb
{
	public partial class MessagePage : BaseWizardPage
	{
		private bool m_bFailure;

		public Image TitleImage
		{
			set { _picBoxTitle.Image = value; }
		}

		public bool ShowTitleImage
		{
			set
			{
				_picBoxTitle.Visible = value;
			}
		}

		public override string Title
		{
			get
			{
				return base.Title;
			}
			set
			{
				// Keeps the base title and the heading label in step, so setting Title after
				// construction also changes what the page shows.
				base.Title = value;
				_lblTitle.Text = value;
			}
		}

		public string Message
		{
			set	{ _lblMessage.Text = value; }
		}

		public bool IsFailure
		{
			set { m_bFailure = value; }
		}

		public MessagePage()
		{
			BasicInitialization();
		}

		#region Constructors
		internal MessagePage(String sTitle, bool bIsStartPage, bool bIsEndPage,
							 IWizardController parent, WizardConfiguration config)
            : base(sTitle, bIsStartPage, bIsEndPage, parent, config)
		{
			BasicInitialization();
			_lblTitle.Text = sTitle;
		}
		#endregion

		#region Public methods
		public override bool Activate(ENavigation direction, bool bRefresh)
		{
			if (!base.Activate(direction, bRefresh))
			{
				return false;
			}

			// A refresh activation returns success without touching the navigation buttons, so
			// they keep their current state.
			if (bRefresh)
			{
				return true;
			}

			UpdateButtons();

			return true;
		}

		protected override void UpdateButtons()
		{
			if (m_parent == null)
			{
				return;
			}

			// Pages that are not last keep the base class button behaviour.
			if (!m_bLastPage)
			{
				base.UpdateButtons();
			}
			else
			{
				NavigationButtonMessage backButtonMsg = BackButtonMessage;
				backButtonMsg.Visible = new Nullable<bool>(false);

				NavigationButtonMessage nextButtonMsg = NextButtonMessage;
				nextButtonMsg.Visible = new Nullable<bool>(false);

				NavigationButtonMessage cancelButtonMsg = CancelButtonMessage;
				cancelButtonMsg.Text = BtStrings.IDS_EXIT;
				// Exiting returns Cancel after a failure and OK otherwise, so the wizard's caller
				// can tell the two outcomes apart.
				if (m_bFailure)
				{
					cancelButtonMsg.Result = DialogResult.Cancel;
				}
				else
				{
					cancelButtonMsg.Result = DialogResult.OK;
				}

				NavigationButtonEventArgs args = NavigationEventArgs;
				// The shared event args are cleared first so that only these three button messages
				// reach the parent.
				args.Clear();
				args.Messages.Add(backButtonMsg);
				args.Messages.Add(nextButtonMsg);
				args.Messages.Add(cancelButtonMsg);
				m_parent.UpdateNavigationButtons(args);
			}
		}


		#endregion

		#region Private methods
		private void BasicInitialization()
		{
			InitializeComponent();
		}
		#endregion
	}
}
