/*
 * A user control that stacks an optional custom text label, a link label and an optional footer
 * label in a table. Each setter of Link, MainText, FooterText and CustomText reruns SetText, which
 * hides empty labels and turns a {{...}} span of the main text into the clickable area. A click
 * marks the link visited and raises LinkClicked with the control's LinkType, so the host decides
 * what the click does.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace SupportCollector
{
	public partial class HyperLinkTextControl : UserControl
	{
		public enum LinkType
		{
			TechSupportWebSite,
			TechSupportHelp,
			ContactInformationDialog,
			SupportPhoneNumberDialog
		}

		#region member variables
		LinkType m_linkType;

		/// <summary>
		/// Defaults to a resource string, so the link label has text before MainText is ever set.
		/// </summary>
		string m_text = Properties.Resources.supportText;
		#endregion

		#region constructors
		public HyperLinkTextControl()
		{
			InitializeComponent();
			SetText();
		}
		#endregion

		#region properties
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				tableLayoutPanel1.BackColor = value;
				base.BackColor = value;
			}
		}
		#endregion

		#region events
		public event EventHandler<HyperLinkTextControlEventArgs> LinkClicked;
		#endregion

		#region properties
		public LinkType Link
		{
			get
			{
				return m_linkType;
			}
			set
			{
				m_linkType = value;
				SetText();
			}
		}

		public string MainText
		{
			get
			{
				return m_text;
			}
			set
			{
				m_text = value;
				SetText();
			}
		}

		public string FooterText
		{
			get
			{
				return footerTextLabel.Text;
			}
			set
			{
				footerTextLabel.Text = value;
				SetText();
			}
		}

		public string CustomText
		{
			get
			{
				return customTextLabel.Text;
			}
			set
			{
				customTextLabel.Text = value;
				SetText();
			}
		}
		#endregion

		#region events
		protected virtual void OnLinkClicked(HyperLinkTextControlEventArgs e)
		{
			if (LinkClicked != null)
			{
				LinkClicked(this, e);
			}
		}
		#endregion

		#region private functions
		private void SetText()
		{
			// If there is no custom text then hide the label
			if (String.IsNullOrEmpty(CustomText))
			{
				customTextLabel.Height = 0;
			}

			// If there is no footer then hide the label
			if (String.IsNullOrEmpty(FooterText))
			{
				footerTextLabel.Height = 0;
			}

			// set the visibility
			customTextLabel.Visible = !String.IsNullOrEmpty(CustomText);
			footerTextLabel.Visible = !String.IsNullOrEmpty(FooterText);

			//   See Example Text: "If you require technical support please visit our {{support web site}} for assistance.";
			int startLink = m_text.IndexOf("{{"); 
			int endLink = m_text.IndexOf("}}");

			string strippedText = m_text;

			// A marker at index 0 fails the > 0 test, so text that begins with {{ is shown raw,
			// markers included. Only the first pair of markers is used.
			if (startLink > 0 && endLink > 0)
			{
				// remove the markers
				strippedText = strippedText.Remove(endLink, 2);
				strippedText = strippedText.Remove(startLink, 2);

				StringInfo beforeLink = new StringInfo(strippedText.Substring(0, startLink));
				StringInfo linkLabel = new StringInfo(strippedText.Substring(startLink, endLink - startLink - 2));

				hyperLinkLabel.Text = strippedText; 
				// Start and length are counted in text elements rather than UTF-16 chars.
				hyperLinkLabel.LinkArea = new LinkArea(beforeLink.LengthInTextElements, linkLabel.LengthInTextElements);
			}
			else
			{
				hyperLinkLabel.Text = m_text;
			}
		}

		private void hyperLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// Any exception, including one thrown by a LinkClicked subscriber, is swallowed
				// here.
				hyperLinkLabel.Links[hyperLinkLabel.Links.IndexOf(e.Link)].Visited = true;
				OnLinkClicked(new HyperLinkTextControlEventArgs(m_linkType));
			}
			catch (Exception)
			{}
		}
		#endregion
	}
}
