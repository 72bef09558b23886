using System;
using System.ComponentModel;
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
    }
}
