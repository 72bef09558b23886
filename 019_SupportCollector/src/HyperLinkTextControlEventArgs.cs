/*
 * Event data for HyperLinkTextControl.LinkClicked that carries the clicked control's LinkType. The
 * constructor sets it, and the public setter lets a handler change it.
 */
using System;
using System.Windows.Forms;

namespace SupportCollector
{
	public class HyperLinkTextControlEventArgs : EventArgs
	{
		#region member variables
		private HyperLinkTextControl.LinkType m_linkType;
		#endregion

		#region properties
		public HyperLinkTextControl.LinkType Link
		{
			get
			{
				return m_linkType;
			}

			set
			{
				m_linkType = value;
			}
		}
		#endregion

		#region constructor, destructor
		public HyperLinkTextControlEventArgs(HyperLinkTextControl.LinkType link)
		{
			m_linkType = link;
		}
		#endregion
	}
}
