using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using System.Xml;
using BarTender.Services.Integrations.Properties;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations;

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
			SmtpSetup smtp = MailSetup.Smtp;
			using (var client = new System.Net.Mail.SmtpClient(smtp.MailServer, smtp.OutgoingPort) { EnableSsl = smtp.EnableSSL, Timeout = MailSetup.Timeout })
			{
				if (smtp.RequireAuthentication)
				{
					client.Credentials = smtp.UsePop3Setting
						? new NetworkCredential(MailSetup.Pop3.UserName, MailSetup.Pop3.Password.Value)
						: new NetworkCredential(smtp.UserName, smtp.Password.Value);
				}

				client.Send(smtp.EmailAddressFrom, MailSetup.Pop3.EmailAddress, subject, subject);
			}
		}

		/// <summary>
		/// Connects to the POP3 server of the mail setup and logs in to the mailbox.
		/// </summary>
		/// <exception cref="InvalidOperationException">The server refused the connection or the login.</exception>
		public void TestConnectPop3Server(CancellationToken token)
		{
			token.ThrowIfCancellationRequested();
			using (new Pop3Connection(MailSetup.Pop3, MailSetup.Timeout))
			{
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
				token.ThrowIfCancellationRequested();
				using (var pop3 = new Pop3Connection(MailSetup.Pop3, MailSetup.Timeout))
				{
					if (pop3.HasMessageWithSubject(subject))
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

		/// <summary>
		/// A logged-in POP3 session (RFC 1939) with the mailbox of a setup; disposing it ends the session.
		/// </summary>
		private sealed class Pop3Connection : IDisposable
		{
			private readonly TcpClient _client;
			private readonly StreamReader _reader;
			private readonly StreamWriter _writer;

			public Pop3Connection(Pop3Setup setup, int timeout)
			{
				_client = new TcpClient { ReceiveTimeout = timeout, SendTimeout = timeout };
				try
				{
					_client.Connect(setup.MailServer, setup.IncomingPort);
					Stream stream = _client.GetStream();
					if (setup.EnableSSL)
					{
						var sslStream = new SslStream(stream);
						sslStream.AuthenticateAsClient(setup.MailServer);
						stream = sslStream;
					}

					_reader = new StreamReader(stream, Encoding.ASCII);
					_writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
					ReadReply();
					Command("USER " + setup.UserName);
					Command("PASS " + setup.Password.Value);
				}
				catch
				{
					_client.Close();
					throw;
				}
			}

			/// <summary>
			/// Whether a message in the mailbox has the subject (read from the headers of each message).
			/// </summary>
			public bool HasMessageWithSubject(string subject)
			{
				int count = int.Parse(Command("STAT").Split(' ')[1]);
				for (int number = count; number >= 1; number--)
				{
					Command("TOP " + number + " 0");
					if (ReadLines().Any(line => line.StartsWith("Subject:", StringComparison.OrdinalIgnoreCase) && line.Substring(8).Trim() == subject))
					{
						return true;
					}
				}

				return false;
			}

			/// <summary>
			/// Sends a command; the reply line when it is positive.
			/// </summary>
			private string Command(string line)
			{
				_writer.WriteLine(line);
				return ReadReply();
			}

			private string ReadReply()
			{
				string reply = _reader.ReadLine();
				if (reply == null || !reply.StartsWith("+OK", StringComparison.Ordinal))
				{
					throw new InvalidOperationException(reply ?? "The POP3 server closed the connection.");
				}
				return reply;
			}

			/// <summary>
			/// The lines of a multi-line reply, up to the line holding a single dot (dot-stuffing undone).
			/// </summary>
			private List<string> ReadLines()
			{
				var lines = new List<string>();
				for (string line = _reader.ReadLine(); line != "."; line = _reader.ReadLine())
				{
					if (line == null)
					{
						throw new InvalidOperationException("The POP3 server closed the connection.");
					}
					lines.Add(line.StartsWith("..", StringComparison.Ordinal) ? line.Substring(1) : line);
				}
				return lines;
			}

			public void Dispose()
			{
				try
				{
					Command("QUIT");
				}
				finally
				{
					_client.Close();
				}
			}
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
