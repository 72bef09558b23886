#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Mail;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

using Seagull.Framework;
using Seagull.Framework.Extensions;
using Seagull.Framework.Util;

using Seagull.Services.Integration.Contracts;
using Seagull.Services.Integration.Contracts.Exceptions;
using Seagull.Services.Integration.Contracts.Services;

using BarTender.Services.Integrations.Actions.Util;
using BarTender.Services.Integrations.Properties;
using BarTender.Services.Integrations.TargetOperations;
using BarTender.Services.Integrations.Util;
using BarTender.Services.Util;

#endregion

namespace BarTender.Services.Integrations.Actions
{
	/// <summary>
	/// Defines a SendEmailAction, which sends an e-mail message to a Simple Mail Transfer Protocol (SMTP) server for delivery.
	/// </summary>
	[Serializable]
	[XmlRoot("SendEmailAction")]
	public class SendEmailAction : IntegrationAction
	{
		#region Instance Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="SendEmailAction"/> class.
		/// </summary>
		public SendEmailAction()
			: base()
		{
			// The XmlSerializer calls this constructor before reading any XML, so every property
			// starts at its initialized value. A property left out of the XML because it equalled
			// its DefaultValue keeps that value.
			InitializeProperties_SendEmailAction();
		}
		#endregion

		#region Instance Methods
		/// <summary>
		/// These values must stay in step with the DefaultValue attributes below. A property equal
		/// to its DefaultValue is not written, so on reload it only gets its value back from here.
		/// </summary>
		public void InitializeProperties_SendEmailAction()
		{
			To = string.Empty;
			From = string.Empty;
			Sender = string.Empty;
			CC = string.Empty;
			BCC = string.Empty;
			Body = new DataTarget();
			BodyEncoding = ActionTextEncoding.UnicodeUTF8;
			// BodyIsHtml has no field of its own. Setting it to false writes
			// MailMessageFormat.Text, and the next line sets the same value again.
			BodyIsHtml = false;
			MailMessageFormat = MailMessageFormat.Text;
			Subject = string.Empty;
			SubjectEncoding = ActionTextEncoding.UnicodeUTF8;
			EnableSSL = false;
			DeliveryNotificationOptions = MailDeliveryNotificationOptions.None;
			Priority = MailPriority.Normal;
			MailSetup = new MailSetup();
			Attachments = new List<MailAttachmentSource>();
			AlternateViews = new List<MailAlternateBody>();

			// TypeName is derived from Name, so Name must be assigned first.
			this.Name = Resources.DefaultValue_SendEmailAction_Name;
			this.TypeName = this.MakeActionTypeName(this.Name);
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the recipient list.
		/// </summary>
		/// <value>
		/// The recipient list.
		/// </value>
		[XmlElement]
		[DefaultValue("")]
		public string To { get; set; }

		/// <summary>
		/// Gets or sets an e-mail address from which the message is being sent.
		/// </summary>
		/// <value>The "from" address.</value>
		[XmlElement]
		[DefaultValue("")]
		public string From { get; set; }

		/// <summary>
		/// Gets or sets the e-mail address of the sender of the message.
		/// </summary>
		/// <value>The sender's address.</value>
		[XmlElement]
		[DefaultValue("")]
		public string Sender { get; set; }

		/// <summary>
		/// Gets or sets the list of copy recipients.
		/// </summary>
		/// <value>
		/// The list of copy recipients.
		/// </value>
		[XmlElement]
		[DefaultValue("")]
		public string CC { get; set; }

		/// <summary>
		/// Gets or sets the blind carbon copy (BCC) recipient list.
		/// </summary>
		/// <value>
		/// The blind carbon copy (BCC) recipient list.
		/// </value>
		[XmlElement]
		[DefaultValue("")]
		public string BCC { get; set; }
		#endregion

		#region Body

		/// <summary>
		/// Gets or sets the body text of the message.
		/// </summary>
		/// <value>The body text of the message.</value>
		[XmlElement]
		public DataTarget Body { get; set; }

		/// <summary>
		/// Gets or sets a value specifying the body's text encoding.
		/// </summary>
		/// <value>The body text encoding.</value>
		[XmlAttribute]
		[DefaultValue(ActionTextEncoding.UnicodeUTF8)]
		public ActionTextEncoding BodyEncoding { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether <see cref="Body"/> is in HTML format.
		/// </summary>
		/// <value><c>true</c> if the body is an HTML document, otherwise <c>false</c>.</value>
		[XmlAttribute]
		[DefaultValue(false)]
		public bool BodyIsHtml
		{
			// Reads true only when MailMessageFormat is Html; every other format reads as false.
			get
			{
				return MailMessageFormat == MailMessageFormat.Html;
			}
			set
			{
				// Assigning false always resets MailMessageFormat to Text, whatever format was set
				// before.
				MailMessageFormat = value ? MailMessageFormat.Html : MailMessageFormat.Text;
			}
		}

		/// <summary>
		/// Determines whether <see cref="BodyIsHtml"/> should be serialized.
		/// </summary>
		/// <returns><c>true</c> if the body is in HTML format; otherwise <c>false</c>.</returns>
		public bool ShouldSerializeBodyIsHtml()
		{
			// Written only when true. MailMessageFormat is serialized as well, so an HTML body is
			// recorded in both attributes.
			return BodyIsHtml;
		}

		/// <summary>
		/// Gets or sets the format of the mail message.
		/// </summary>
		/// <value>
		/// The format of the mail message.
		/// </value>
		[XmlAttribute]
		[DefaultValue(MailMessageFormat.Text)]
		public MailMessageFormat MailMessageFormat { get; set; }
		#endregion

		#region Subject
		/// <summary>
		/// Gets or sets the subject.
		/// </summary>
		/// <value>
		/// The subject.
		/// </value>
		[XmlElement]
		[DefaultValue("")]
		public string Subject { get; set; }

		/// <summary>
		/// Gets or sets a value specifying the action's text encoding.
		/// </summary>
		/// <value>The text encoding.</value>
		[XmlAttribute]
		[DefaultValue(ActionTextEncoding.UnicodeUTF8)]
		public ActionTextEncoding SubjectEncoding { get; set; }

		#endregion

		#region Advanced Properties

		/// <summary>
		/// Gets or sets a value indicating whether SSL (Secure Sockets Layer) encryption/decryption is to be used when communicating with the SMTP host.
		/// </summary>
		/// <value><c>true</c> if SSL is enabled, otherwise <c>false</c>.</value>
		/// <remarks>
		/// By default, this value is disabled.
		/// </remarks>
		[XmlAttribute]
		[DefaultValue(false)]
		public bool EnableSSL { get; set; }

		/// <summary>
		/// Determines whether [enable SSL] should be serialized.  We do not serialize this field because we can't have it take affect without exposing it as a setting.
		/// </summary>
		/// <returns><c>True</c> if enable SSL should be serialized; otherwise false.</returns>
		public bool ShouldSerializeEnableSSL()
		{
			// EnableSSL is never written. A value set in code is lost on a save/load round trip
			// and comes back false from the initializer.
			return false;
		}

		/// <summary>
		/// Gets or sets the requirements of a delivery notification.
		/// </summary>
		/// <value>The requirements of a delivery notification.</value>
		[XmlAttribute]
		[DefaultValue(MailDeliveryNotificationOptions.None)]
		public MailDeliveryNotificationOptions DeliveryNotificationOptions { get; set; }

		/// <summary>
		/// Gets or sets the priority of a messages that is sent to an SMTP server for delivery..
		/// </summary>
		/// <value>The priority of the message.</value>
		[XmlAttribute]
		[DefaultValue(MailPriority.Normal)]
		public MailPriority Priority { get; set; }

		#endregion

		#region Advanced Tab Properties

		/// <summary>
		/// Gets or sets a value identifying the settings that control how the mail is to be sent.
		/// </summary>
		/// <value>The settings the controls how the mail is to be sent.</value>
		[XmlElement]
		public MailSetup MailSetup { get; set; }

		/// <summary>
		/// Gets or sets a list of optional attachments and where the attachments come from.
		/// </summary>
		/// <value>
		/// The attached.
		/// </value>
		[XmlArray("Attachments")]
		[XmlArrayItem("MailAttachmentDataTarget", typeof(MailAttachmentDataTarget))]
		[XmlArrayItem("MailAttachmentFolderTarget", typeof(MailAttachmentFolderTarget))]
		public List<MailAttachmentSource> Attachments { get; set; }

		/// <summary>
		/// Every item is written under the single element name MailAlternateBody. Attachments
		/// differs: there the element name selects which of the two listed derived types is
		/// created.
		/// </summary>
		[XmlArray("AlternateViews")]
		[XmlArrayItem("MailAlternateBody")]
		public List<MailAlternateBody> AlternateViews { get; set; }

		/// <summary>
		/// Gets the default e-mail encoding.
		/// </summary>
		internal static readonly Encoding DefaultEncoding = Encoding.UTF8;

		/// <summary>
		/// Gets the default e-mail attachment transfer encoding.
		/// </summary>
		internal static readonly System.Net.Mime.TransferEncoding DefaultTransferEncoding = System.Net.Mime.TransferEncoding.Base64;

		#endregion

		#region Run

		/// <summary>
		/// Sends the message through the SMTP server of the mail setup: from its address when the
		/// action names none, to the recipients listed (separated by commas or semicolons), with the
		/// attachments and alternate bodies. Variable references in the addresses, the subject and
		/// text content are replaced by their values.
		/// </summary>
		protected override void OnRun(ActionContext context, CancellationToken token)
		{
			using (var message = new System.Net.Mail.MailMessage())
			using (SmtpClient client = MailSetup.CreateSmtpClient(EnableSSL))
			{
				message.From = new MailAddress(context.Resolve(string.IsNullOrEmpty(From) ? MailSetup.Smtp.EmailAddressFrom : From));
				if (!string.IsNullOrEmpty(Sender))
				{
					message.Sender = new MailAddress(context.Resolve(Sender));
				}

				AddAddresses(message.To, context.Resolve(To));
				AddAddresses(message.CC, context.Resolve(CC));
				AddAddresses(message.Bcc, context.Resolve(BCC));
				message.Subject = context.Resolve(Subject);
				message.SubjectEncoding = SubjectEncoding.ToSystemTextEncoding();
				message.BodyEncoding = BodyEncoding.ToSystemTextEncoding();
				message.Body = Body.ReadText(context);
				message.IsBodyHtml = BodyIsHtml;
				message.Priority = Priority.ToSystemMailPriority();
				message.DeliveryNotificationOptions = DeliveryNotificationOptions.ToDeliveryNotificationOptions();

				foreach (MailAttachmentSource source in Attachments)
				{
					AddAttachments(message, source, context, token);
				}

				foreach (MailAlternateBody alternateBody in AlternateViews)
				{
					message.AlternateViews.Add(CreateAlternateView(alternateBody, context));
				}

				token.ThrowIfCancellationRequested();
				client.Send(message);
			}
		}

		private static void AddAddresses(MailAddressCollection addresses, string list)
		{
			foreach (string address in list.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(address => address.Trim()).Where(address => address.Length > 0))
			{
				addresses.Add(address);
			}
		}

		/// <summary>
		/// Attaches each file of a folder, or the data of a data source under the attachment's name (the
		/// file's name when it has none); text is written in the attachment's content encoding.
		/// </summary>
		private static void AddAttachments(System.Net.Mail.MailMessage message, MailAttachmentSource source, ActionContext context, CancellationToken token)
		{
			var folderTarget = source as MailAttachmentFolderTarget;
			var dataTarget = source as MailAttachmentDataTarget;
			var attachments = new List<Attachment>();
			if (folderTarget != null)
			{
				attachments.AddRange(folderTarget.Folder.GetFolder(context).GetFiles(token).Cast<Seagull.Repository.RepositoryFile>().Select(file =>
					new Attachment(new MemoryStream(file.ReadAllBytes(token)), file.Name, GetMediaType(source.ContentType, file.Name))));
			}
			else if (dataTarget != null)
			{
				var fileDataSystem = dataTarget.Source.DataSystem as FileDataSystem;
				string name = context.Resolve(!string.IsNullOrEmpty(source.Name) || fileDataSystem == null ? source.Name : Path.GetFileName(fileDataSystem.File.Path));
				Encoding encoding = source.ContentEncoding.ToSystemTextEncoding();
				var attachment = new Attachment(new MemoryStream(dataTarget.Source.ReadBytes(context, encoding)), name, GetMediaType(source.ContentType, name));
				if (!source.ContentType.IsBinaryType() && source.ContentEncoding != ActionTextEncoding.Binary)
				{
					attachment.ContentType.CharSet = encoding.WebName;
				}
				attachments.Add(attachment);
			}

			foreach (Attachment attachment in attachments)
			{
				attachment.NameEncoding = source.NameEncoding.ToSystemTextEncoding();
				attachment.TransferEncoding = source.TransferEncoding;
				message.Attachments.Add(attachment);
			}
		}

		/// <summary>
		/// The MIME type of the content type; for Auto, the one the file name's extension stands for.
		/// </summary>
		private static string GetMediaType(MailContentType contentType, string fileName)
		{
			return contentType == MailContentType.Auto ? System.Web.MimeMapping.GetMimeMapping(fileName ?? string.Empty) : contentType.ToUserString();
		}

		/// <summary>
		/// An alternate body: its content (text in its content encoding, or the bytes of a binary type)
		/// with its base URI and linked resources (such as images an HTML body shows by content ID).
		/// </summary>
		private static AlternateView CreateAlternateView(MailAlternateBody alternateBody, ActionContext context)
		{
			Encoding encoding = alternateBody.ContentEncoding.ToSystemTextEncoding();
			string mediaType = GetMediaType(alternateBody.ContentType, null);
			AlternateView view = alternateBody.ContentType.IsBinaryType() || alternateBody.ContentEncoding == ActionTextEncoding.Binary
				? new AlternateView(new MemoryStream(alternateBody.Source.ReadBytes(context, encoding)), mediaType)
				: AlternateView.CreateAlternateViewFromString(alternateBody.Source.ReadText(context), encoding, mediaType);
			view.TransferEncoding = alternateBody.TransferEncoding;
			if (!string.IsNullOrEmpty(alternateBody.BaseUri))
			{
				view.BaseUri = new Uri(context.Resolve(alternateBody.BaseUri));
			}

			foreach (MailLinkedResource resource in alternateBody.LinkedResources)
			{
				var fileDataSystem = resource.Source.DataSystem as FileDataSystem;
				var linkedResource = new LinkedResource(new MemoryStream(resource.Source.ReadBytes(context, encoding)),
					GetMediaType(resource.ContentType, fileDataSystem == null ? null : fileDataSystem.File.Path));
				if (!string.IsNullOrEmpty(resource.ContentId))
				{
					linkedResource.ContentId = context.Resolve(resource.ContentId);
				}
				if (!string.IsNullOrEmpty(resource.ContentLinkUri))
				{
					linkedResource.ContentLink = new Uri(context.Resolve(resource.ContentLinkUri), UriKind.RelativeOrAbsolute);
				}
				view.LinkedResources.Add(linkedResource);
			}

			return view;
		}

		#endregion
	}
}
