/*
 * Checks the e-mail action and the e-mail trigger against a MailServer on the loopback. Each test
 * instance owns one server, created with the instance and stopped in Dispose before the base
 * cleanup. The send test points SMTP at the server's port and inspects the messages it parsed. The
 * trigger test fills the POP3 mailbox with raw text, deploys an EmailTriggerIntegration, and
 * checks the folders named from each event's variables and what is left in the mailbox.
 */
using System;
using System.IO;
using System.Linq;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using MimeKit;
using Xunit;

namespace Seagull.Services.Integration.Server.Tests
{
	using Integration = global::BarTender.Services.Integrations.Integration;

	/// <summary>
	/// The e-mail action sends through an SMTP server and the e-mail trigger takes messages from a POP3
	/// mailbox, both of the test's own server on the loopback.
	/// </summary>
	public class MailTests : IntegrationFileRun
	{
		private readonly MailServer _mail = new MailServer();

		/// <summary>
		/// The mail server stops first, then the base cleanup runs.
		/// </summary>
		public override void Dispose()
		{
			_mail.Dispose();
			base.Dispose();
		}

		[Fact]
		public void AnEmailGoesToTheSmtpServerWithItsAttachmentAndHtmlBodyAndAMissingRecipientIsRefused()
		{
			var input = new SetVariablesAction();
			input.Private_VariableDictionary["Item"] = "widget";
			// The two addresses separated by "; " are expected to arrive as two To mailboxes, and
			// High priority as High importance.
			var send = new SendEmailAction { To = "labels@localhost; office@localhost", From = "orders@localhost", Subject = "Order %Item%", Priority = MailPriority.High, Body = { Value = "Print %Item%" } };
			send.Attachments.Add(new MailAttachmentDataTarget { Name = "order.txt", Source = { Value = "item=%Item%" } });
			send.AlternateViews.Add(new MailAlternateBody { ContentType = MailContentType.TextHtml, Source = { Value = "<b>%Item%</b>" } });
			// With no To, the server answers DATA with 503. IgnoreErrors lets the run complete
			// while this action faults with that code in its error.
			var noRecipient = new SendEmailAction { From = "orders@localhost", Subject = "none", IgnoreErrors = true };
			foreach (SendEmailAction action in new[] { send, noRecipient })
			{
				action.MailSetup.Smtp.MailServer = "127.0.0.1";
				action.MailSetup.Smtp.OutgoingPort = _mail.SmtpPort;
			}

			Integration integration = Deploy(OneEvent(), input, send, noRecipient);

			Assert.Equal(WaitStatus.Completed, integration.Wait(20000));
			// Single holds because the refused message never reaches Sent.
			MimeMessage sent = _mail.Sent.Single();
			Assert.Equal("Order widget", sent.Subject);
			Assert.Equal(new[] { "labels@localhost", "office@localhost" }, sent.To.Mailboxes.Select(mailbox => mailbox.Address));
			Assert.Equal(MessageImportance.High, sent.Importance);
			Assert.Equal("item=widget", ((TextPart)sent.Attachments.Single()).Text);
			Assert.Equal("order.txt", sent.Attachments.Single().ContentDisposition.FileName);
			Assert.Equal("<b>widget</b>", sent.HtmlBody);
			Assert.Equal(IntegrationActionStatus.Faulted, integration.Actions.Actions[2].Status);
			Assert.Contains("503", integration.Actions.Actions[2].LastErrorMessage);
		}

		[Fact]
		public void EachAttachmentOfAMatchingMessageIsAnEventAndTheMessageIsDeleted()
		{
			var message = new MimeMessage { Subject = "Order 7" };
			message.From.Add(MailboxAddress.Parse("orders@localhost"));
			var body = new BodyBuilder { TextBody = "see attached" };
			body.Attachments.Add("a.txt", System.Text.Encoding.UTF8.GetBytes("first"));
			body.Attachments.Add("b.txt", System.Text.Encoding.UTF8.GetBytes("second"));
			message.Body = body.ToMessageBody();
			// This first message's subject does not match "Order*", so it raises no event and is
			// expected to be the only message left at the end.
			_mail.Mailbox.Add("Subject: Hello\r\n\r\nnot an order\r\n");
			// Dos line endings give the CRLF text that the server's TOP split on a blank line and
			// its terminator check depend on.
			FormatOptions crlf = FormatOptions.Default.Clone();
			crlf.NewLineFormat = NewLineFormat.Dos;
			var text = new MemoryStream();
			message.WriteTo(crlf, text);
			_mail.Mailbox.Add(System.Text.Encoding.ASCII.GetString(text.ToArray()));
			// MaxTriggerCount 2 matches the two attachments, so the integration completes after
			// both events. Attachments as the content source makes each attachment one event, with
			// its content as EventData.
			var trigger = new EmailTriggerIntegration { CheckInterval = 100, MaxTriggerCount = 2, Subject = "Order*", ContentSource = MailContentSource.Attachments };
			trigger.MailSetup.Pop3.MailServer = "127.0.0.1";
			trigger.MailSetup.Pop3.IncomingPort = _mail.Pop3Port;
			trigger.MailSetup.Pop3.UserName = "reader";
			trigger.MailSetup.Pop3.Password.Value = "pw";

			// Each event's folder name joins subject, attachment name and content, for example
			// "Order 7 a.txt first".
			Integration integration = Deploy(trigger, MakeFolder("%EmailSubject% %CurrentEmailAttachmentName% %EventData%"));

			Assert.Equal(WaitStatus.Completed, integration.Wait(20000));
			Assert.True(Directory.Exists(Path.Combine(Folder, "Order 7 a.txt first")));
			Assert.True(Directory.Exists(Path.Combine(Folder, "Order 7 b.txt second")));
			// The matching message is deleted after its events; the non-matching one stays.
			Assert.StartsWith("Subject: Hello", _mail.Mailbox.Single());
		}
	}
}
