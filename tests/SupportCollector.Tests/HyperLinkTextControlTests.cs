/*
 * Tests HyperLinkTextControl through its inner LinkLabel, found by child control names. It checks
 * that the part of MainText between double braces becomes the link area with the braces removed.
 * It also checks that a click marks the link visited and is reported with the control's Link
 * setting.
 */
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SupportCollector.Tests
{
	public class HyperLinkTextControlTests
	{
		private static LinkLabel LinkLabelOf(HyperLinkTextControl control)
		{
			// Child controls are looked up by their Name, so renaming either of them makes this
			// lookup fail.
			return (LinkLabel)control.Controls["tableLayoutPanel1"].Controls["hyperLinkLabel"];
		}

		[Fact]
		public void TheMarkedPartOfTheTextBecomesTheLink()
		{
			using (var control = new HyperLinkTextControl())
			{
				LinkLabel label = LinkLabelOf(control);
				Assert.StartsWith("For faster resolution when submitting a support ticket", label.Text);
				Assert.False(control.Controls["tableLayoutPanel1"].Controls["customTextLabel"].Visible);
				Assert.False(control.Controls["tableLayoutPanel1"].Controls["footerTextLabel"].Visible);

				control.MainText = "If you require technical support please visit our {{support web site}} for assistance.";
				Assert.Equal("If you require technical support please visit our support web site for assistance.", label.Text);
				// The braces are dropped. The link starts at 50, the index of "support" in the
				// plain text, and runs for 16 characters, the length of "support web site".
				Assert.Equal(new LinkArea(50, 16), label.LinkArea);

				// A marker at the very start counts as none: the text is shown as given.
				control.MainText = "{{Help}} is available.";
				Assert.Equal("{{Help}} is available.", label.Text);
			}
		}

		[Fact]
		public void ClickingTheLinkMarksItVisitedAndReportsTheControlsLinkType()
		{
			using (var control = new HyperLinkTextControl())
			{
				control.MainText = "Call {{Support}} now.";
				control.Link = HyperLinkTextControl.LinkType.SupportPhoneNumberDialog;
				HyperLinkTextControlEventArgs clicked = null;
				control.LinkClicked += (sender, e) => clicked = e;

				LinkLabel label = LinkLabelOf(control);
				// OnLinkClicked is not public, so it is invoked by reflection to simulate a click
				// without a mouse.
				typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(label, new object[] { new LinkLabelLinkClickedEventArgs(label.Links[0]) });

				Assert.NotNull(clicked);
				Assert.Equal(HyperLinkTextControl.LinkType.SupportPhoneNumberDialog, clicked.Link);
				Assert.True(label.Links[0].Visited);
			}
		}
	}
}
