using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using System.Xml;
using BarTender.Services.Integrations.Properties;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations;
using System.Net.Mail;
using System.Text.RegularExpressions;
using MailKit.Net.Pop3;
using MimeKit;

namespace BarTender.Services.Integrations.Integrations
{
	/// <summary>
	/// Contains settings for an email based integration.
	/// </summary>
	[Serializable()]
	[XmlRoot("EmailTriggerIntegration")]
	public class EmailTriggerIntegration : Integration
	{
		/// <summary>
		/// Contains settings for an email based integration
		/// and assigns the corresponding default intial values.
		/// </summary>
		public EmailTriggerIntegration()
			: base()
		{
			// Runs after the base constructor, so the defaults set here replace any Name or
			// TypeName the base assigns.
			InitializeProperties_EmailTriggerIntegration();
		}

		/// <summary>
		/// Assigns the initial values of all properties to their defaults.
		/// </summary>
		public void InitializeProperties_EmailTriggerIntegration()
		{
			// MailSetup has no DefaultValue, so this instance is always written out.
			this.MailSetup = new MailSetup();
			// 60000 ms is one minute between mailbox checks. Each default here must equal its
			// DefaultValue attribute, because XmlSerializer omits a value equal to that attribute,
			// and on load the omitted value comes back as whatever this method set.
			CheckInterval = 60000;
			Subject = "*";
			SubjectFilterType = FilterType.Wildcard;
			EnableSSL = false;
			EmailDetectionAction = EmailArrivalAction.Delete;
			ForwardTo = string.Empty;
			ContentSource = MailContentSource.Body;
			// Both targets start null, which matches DefaultValue(null), so neither element is
			// written until one is assigned.
			AttachmentFolder = null;
			BodyFile = null;
			BodyFileEncoding = ActionTextEncoding.UnicodeUTF8;
			AttachmentInputEncoding = ActionTextEncoding.UnicodeUTF8;		
			OverwriteFileOperation = OverwriteFileOperation.Replace;
			UseEmailContentEncoding = false;

			Name = Resources.DefaultValue_EmailTriggerIntegration_Name;
			// TypeName is derived from Name, so Name must be assigned first.
			TypeName = MakeIntegrationTypeName(this.Name);
		}

		/// <summary>
		/// Interval rate to check for new email in milliseconds.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(60000)]
		public int CheckInterval
		{
			get;
			set;
		} 

		/// <summary>
		/// Gets or sets the string that the subject is filtered by.
		/// </summary>
		[XmlAttribute]
		[DefaultValue("*")]
		public string Subject { get; set; }

		/// <summary>
		/// Gets or sets how the subject should be filtered.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(FilterType.Wildcard)]
		public FilterType SubjectFilterType
		{
			get;
			set;
		}

		/// <summary>
		/// Flag to communicate using an SSL secure connection
        /// </summary>
        [XmlAttribute]
		[DefaultValue(false)]
		public bool EnableSSL
		{
			get;
			set;
		}
        /// <summary>
        /// Returning false means EnableSSL is never written, whatever its value. On load it keeps
        /// the constructor's false unless the XML itself carries the attribute.
        /// </summary>
        public bool ShouldSerializeEnableSSL()
        {
            return false;
        }

        /// <summary>
        /// Action to perform on detection of an email matching the filter criteria.
        /// </summary>
        [XmlAttribute]
		[DefaultValue(EmailArrivalAction.Delete)]
		public EmailArrivalAction EmailDetectionAction
		{
			get;
			set;
		}

		/// <summary>
		/// The email address to forward the email to.
		/// </summary>
		[XmlAttribute]
		[DefaultValue("")]
		public string ForwardTo
		{
			get;
			set;
		}		

		/// <summary>
		/// Mail server information for a specific Integration.
		/// </summary>
		[XmlElement]
		public MailSetup MailSetup { get; set; }

		/// <summary>
		/// Gets or sets the content source such as body, attachment or both.
		/// </summary>
		[XmlElement]
		[DefaultValue(MailContentSource.Body)]
		public MailContentSource ContentSource
		{
			get;
			set;
		}

		/// <summary>
		/// Folder to which to save mail attachments.
		/// </summary>
		[XmlElement]
		[DefaultValue(null)]
		public FolderTarget AttachmentFolder
		{
			get;
			set;
		}

		/// <summary>
		/// File to which to save the body of the email.
		/// </summary>
		[XmlElement]
		[DefaultValue(null)]
		public FileTarget BodyFile
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets how to record the email body in a text file.
		/// </summary>
		[DefaultValue(ActionTextEncoding.UnicodeUTF8)]
		[XmlAttribute]
		public ActionTextEncoding BodyFileEncoding
		{
			get;
			set;
		}

		/// <summary>
		/// Encoding type to use when recording attachment contents in a text file.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(ActionTextEncoding.UnicodeUTF8)]
		public ActionTextEncoding AttachmentInputEncoding
		{
			get;
			set;
		}

		/// <summary>
		/// <para>Gets or sets the action to take when overwriting an existing file
		/// that exists in the destination folder.</para>
		/// </summary>
		[XmlAttribute]
		[DefaultValue(OverwriteFileOperation.Replace)]
		public OverwriteFileOperation OverwriteFileOperation { get; set; }

		/// <summary>
		/// Use the encoding specified in the email message's Content-Type field.
		/// </summary>
		/// <value>False to not use the encoding specified
		/// in the email message's Content-Type field.</value>
		[DefaultValue(false)]
		[XmlAttribute]
		public bool UseEmailContentEncoding { get; set; } 

		#region Mail setup test

		/// <summary>
		/// Sends a message with the subject through the SMTP server of the mail setup, from its address
		/// to the address of the POP3 mailbox.
		/// </summary>
		public void TestSendMessage(string subject, CancellationToken token)
		{
			token.ThrowIfCancellationRequested();
			using (var client = MailSetup.CreateSmtpClient(false))
			{
				client.Send(MailSetup.Smtp.EmailAddressFrom, MailSetup.Pop3.EmailAddress, subject, subject);
			}
		}

		/// <summary>
		/// Connects to the POP3 server of the mail setup and logs in to the mailbox.
		/// </summary>
		public void TestConnectPop3Server(CancellationToken token)
		{
			using (var client = MailSetup.ConnectPop3(false, token))
			{
				client.Disconnect(true, token);
			}
		}

		/// <summary>
		/// Waits until a message with the subject is in the POP3 mailbox, looking again every second.
		/// </summary>
		/// <param name="subject">The subject of the message sent.</param>
		/// <param name="token">Stops the wait.</param>
		/// <param name="timeout">How long to wait at most, in milliseconds.</param>
		/// <exception cref="TimeoutException">No such message arrived in time.</exception>
		public void TestCheckSentTestMessage(string subject, CancellationToken token, int timeout)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (true)
			{
				using (var client = MailSetup.ConnectPop3(false, token))
				{
					bool found = Enumerable.Range(0, client.Count).Any(index => client.GetMessageHeaders(index, token)[HeaderId.Subject] == subject);
					client.Disconnect(true, token);
					if (found)
					{
						return;
					}
				}

				long remaining = timeout - watch.ElapsedMilliseconds;
				if (remaining <= 0)
				{
					throw new TimeoutException(string.Format("No message with the subject {0} arrived at {1}.", subject, MailSetup.Pop3.EmailAddress));
				}

				token.WaitHandle.WaitOne((int)Math.Min(1000, remaining));
			}
		}

		#endregion

		#region Run

		/// <summary>
		/// The events of the last message taken that have not run yet: the message, or each of its
		/// attachments.
		/// </summary>
		[NonSerialized]
		private Queue<VariableDictionary> _pendingEvents = new Queue<VariableDictionary>();

		/// <summary>
		/// Hands on the next event of the last message taken; else looks in the mailbox every check
		/// interval (the first time at once) until a message whose subject matches the filter is there,
		/// and takes it: its content is saved when a file or folder is set, it is forwarded when asked,
		/// and it is deleted from the mailbox.
		/// </summary>
		protected override bool WaitForEvent(ActionContext context, int eventCount, CancellationToken token)
		{
			while (_pendingEvents.Count == 0)
			{
				if (!TakeMessage(context, token))
				{
					token.WaitHandle.WaitOne(Math.Max(0, CheckInterval));
					token.ThrowIfCancellationRequested();
				}
			}

			context.Variables.MergeFrom(_pendingEvents.Dequeue());
			return true;
		}

		/// <summary>
		/// Takes the first message in the mailbox whose subject matches; false when there is none.
		/// </summary>
		private bool TakeMessage(ActionContext context, CancellationToken token)
		{
			using (Pop3Client client = MailSetup.ConnectPop3(EnableSSL, token))
			{
				for (int index = 0; index < client.Count; index++)
				{
					if (!SubjectMatches(client.GetMessageHeaders(index, token)[HeaderId.Subject]))
					{
						continue;
					}

					MimeMessage message = client.GetMessage(index, token);
					AddEvents(message, context, token);
					if (EmailDetectionAction == EmailArrivalAction.ForwardAndDelete)
					{
						Forward(message, context);
					}

					client.DeleteMessage(index, token);
					client.Disconnect(true, token);
					return true;
				}

				client.Disconnect(true, token);
				return false;
			}
		}

		/// <summary>
		/// Whether the subject matches the filter: a wildcard pattern (* and ?) for the whole subject, or
		/// a regular expression found in it; case is ignored.
		/// </summary>
		private bool SubjectMatches(string subject)
		{
			string pattern = SubjectFilterType == FilterType.RegularExpression ? Subject : "^" + Regex.Escape(Subject ?? string.Empty).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
			return Regex.IsMatch(subject ?? string.Empty, pattern, RegexOptions.IgnoreCase);
		}

		/// <summary>
		/// Queues the events of the message: one with its body as the event data, or one for each
		/// attachment with its content, each with the message's header fields. The body is saved to the
		/// body file, the attachments into the attachment folder, when they are set.
		/// </summary>
		private void AddEvents(MimeMessage message, ActionContext context, CancellationToken token)
		{
			var fields = new VariableDictionary();
			string body = message.TextBody ?? message.HtmlBody ?? string.Empty;
			fields[VariableNames.EmailBody] = body;
			fields[VariableNames.EmailSubject] = message.Subject ?? string.Empty;
			fields[VariableNames.EmailFrom] = message.From.ToString();
			fields[VariableNames.EmailTo] = message.To.ToString();
			fields[VariableNames.EmailCC] = message.Cc.ToString();
			fields[VariableNames.EmailBCC] = message.Bcc.ToString();
			fields[VariableNames.EmailSender] = message.Sender == null ? string.Empty : message.Sender.ToString();
			fields[VariableNames.EmailContentDescription] = message.Body.Headers[HeaderId.ContentDescription] ?? string.Empty;
			fields[VariableNames.EmailContentLocation] = message.Body.ContentLocation == null ? string.Empty : message.Body.ContentLocation.ToString();
			fields[VariableNames.EmailContentType] = message.Body.ContentType.MimeType;
			fields[VariableNames.EmailImportance] = message.Importance.ToString();
			fields[VariableNames.EmailDateReceived] = DateTime.Now.ToString();
			fields[VariableNames.EmailDateSent] = message.Date.LocalDateTime.ToString();
			fields[VariableNames.EmailMimeVersion] = message.MimeVersion == null ? string.Empty : message.MimeVersion.ToString();
			fields[VariableNames.EmailReplyTo] = message.ReplyTo.ToString();

			if (ContentSource == MailContentSource.Body)
			{
				if (!FileTarget.IsPathNullOrWhiteSpace(BodyFile))
				{
					Save(BodyFile.FileSystem, context.Resolve(BodyFile.Path), BodyFileEncoding.ToSystemTextEncoding().GetBytes(body), context, token);
				}

				fields[VariableNames.EventData] = body;
				_pendingEvents.Enqueue(fields);
				return;
			}

			foreach (MimePart attachment in message.Attachments.OfType<MimePart>())
			{
				var content = new MemoryStream();
				attachment.Content.DecodeTo(content);
				if (!FolderTarget.IsPathNullOrWhiteSpace(AttachmentFolder))
				{
					Save(AttachmentFolder.FileSystem, Seagull.Repository.Path.Combine(context.Resolve(AttachmentFolder.Path), Path.GetFileName(attachment.FileName)), content.ToArray(), context, token);
				}

				Encoding encoding = UseEmailContentEncoding && attachment.ContentType.Charset != null ? attachment.ContentType.CharsetEncoding : AttachmentInputEncoding.ToSystemTextEncoding();
				var attachmentEvent = new VariableDictionary();
				attachmentEvent.MergeFrom(fields);
				attachmentEvent[VariableNames.CurrentEmailAttachmentName] = attachment.FileName ?? string.Empty;
				attachmentEvent[VariableNames.EventData] = encoding.GetString(content.ToArray());
				_pendingEvents.Enqueue(attachmentEvent);
			}
		}

		/// <summary>
		/// Forwards the message, attached as it came, through the SMTP server of the mail setup.
		/// </summary>
		private void Forward(MimeMessage message, ActionContext context)
		{
			string from = string.IsNullOrEmpty(MailSetup.Smtp.EmailAddressFrom) ? MailSetup.Pop3.EmailAddress : MailSetup.Smtp.EmailAddressFrom;
			var original = new MemoryStream();
			message.WriteTo(original);
			original.Position = 0;
			using (SmtpClient client = MailSetup.CreateSmtpClient(EnableSSL))
			using (var forward = new MailMessage(from, context.Resolve(ForwardTo), "FW: " + message.Subject, message.TextBody ?? string.Empty))
			{
				forward.Attachments.Add(new System.Net.Mail.Attachment(original, "message.eml", "message/rfc822"));
				client.Send(forward);
			}
		}

		/// <summary>
		/// Writes saved content to the file at the path; when a file is there already, the overwrite
		/// operation decides: Replace overwrites it, Serialize and Timestamp give the new file a free name,
		/// and any other operation fails.
		/// </summary>
		private void Save(FileSystem fileSystem, string path, byte[] content, ActionContext context, CancellationToken token)
		{
			Seagull.Repository.RepositorySettings settings = FileTargetAccess.Resolve(fileSystem, context).Settings;
			path = FileTargetAccess.GetFreePath(path, OverwriteFileOperation, free => Seagull.Repository.RepositoryFile.FromPath(free, settings).Exists(token));
			Seagull.Repository.RepositoryFile file = Seagull.Repository.RepositoryFile.FromPath(path, settings);
			if (OverwriteFileOperation != OverwriteFileOperation.Replace && file.Exists(token))
			{
				throw new IOException(string.Format("The file {0} exists already.", path));
			}
			file.WriteAllBytes(content, token);
		}

		#endregion

        /// <summary>
        /// The e-mail received: its content (the event data), its header fields and the current attachment.
        /// </summary>
        protected override string[] TriggerVariableNames
        {
            get
            {
                return new[]
                {
                    VariableNames.EventData,
                    VariableNames.EmailBody,
                    VariableNames.EmailSubject,
                    VariableNames.EmailFrom,
                    VariableNames.EmailTo,
                    VariableNames.EmailCC,
                    VariableNames.EmailBCC,
                    VariableNames.EmailSender,
                    VariableNames.EmailContentDescription,
                    VariableNames.EmailContentLocation,
                    VariableNames.EmailContentType,
                    VariableNames.EmailImportance,
                    VariableNames.EmailDateReceived,
                    VariableNames.EmailDateSent,
                    VariableNames.EmailMimeVersion,
                    VariableNames.EmailReplyTo,
                    VariableNames.CurrentEmailAttachmentName,
                };
            }
        }
    }
}
