using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml;
using System.Xml.XPath;
using Seagull.Framework.Serialization;
using BarTender.Services.Integrations.Properties;
using System.Xml.Schema;
using BarTender.Services.Integrations.Actions;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// An IntegrationActionRequest contains a collection of one or more options that may be performed against a specific target.
    /// </summary>
    [Serializable()]
    [XmlRoot("IntegrationActionRequest")]
	public class IntegrationActionRequest : ActionGroup
	{		
		/// <summary>
		/// Creates an IntegrationActionRequest and assigns a default value
		/// to all properties.
		/// </summary>
		public IntegrationActionRequest()
			: base()
		{
			// Set the default property values.
			WaitForResponse = true; // Make it synchronous by default
			// -1 is the default timeout. The writer leaves the attribute out only for exactly -1,
			// so 0 and every other value are saved.
			WaitForResponseTimeout = -1;
			// Must equal both DefaultValue("1.0") and DefaultVersion, since the writer omits
			// "1.0".
			Version = DefaultVersion;
		}

		/// <summary>
		/// This version string must be set to "1.0".
		/// </summary>
		[XmlAttribute]
		[DefaultValue("1.0")]
		public string Version { get; set; }

		/// <summary>
		/// Flag determining whether or not to wait for
		/// the request to complete before continuing.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(true)]
		public Boolean WaitForResponse { get; set; }

		/// <summary>
        /// Gets or sets the amount of milliseconds to wait for the IntegrationActionRequest to complete.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(-1)]
		public int WaitForResponseTimeout { get; set; }

		#region Run

		/// <summary>
		/// Runs the requested actions, in the background when asynchronous is true. The response is
		/// completed by GetResponse once the run has ended (or the caller stopped waiting).
		/// </summary>
		/// <exception cref="InvalidIntegrationActionException">An action of the request cannot be run.</exception>
		public void Run(IntegrationActionResponse response, bool asynchronous)
		{
			Run(new ActionContext(), asynchronous);
		}

		/// <summary>
		/// Writes the outcome of the run into the response: its status, the responses of the actions and
		/// all their messages.
		/// </summary>
		public IntegrationActionResponse GetResponse(IntegrationActionResponse response)
		{
			FillGroupResponse(response);

			var messages = new List<ActionMessage>();
			response.ForEachActionResponseRecursively(actionResponse => messages.AddRange(actionResponse.Messages));
			response.Messages = messages;
			return response;
		}

		#endregion

		#region Initialization

		/// <summary>
		/// Initializes an IntegrationActionRequest from xml
		/// </summary>
		/// <param name="xml">The xml to use while parsing this object.</param>
		/// <returns>An initialized IntegrationActionRequest.</returns>
		public static IntegrationActionRequest FromXML(string xml)
		{
			// Null and empty input are rejected with ArgumentException before any parsing.
			if (string.IsNullOrEmpty(xml))
			{
				throw new ArgumentException("The xml string must not be empty or null.");
			}

			return Serializer.FromString<IntegrationActionRequest>(xml);
		}

		#endregion

		#region Version Constants

		/// <summary>
		/// Constant for the default IntegrationsActionRequest version.
		/// </summary>
		private static readonly string DefaultVersion = "1.0";
		
		#endregion
		
		/// <summary>
		/// Reads the Version attribute.
		/// </summary>
		protected override void OnSerializeReadDerivedXmlAttributes(XmlReader reader)
		{
			// Get the Version attribute
			Version = reader.GetAttribute("Version");
			// Only a missing attribute falls back to "1.0". An empty attribute value stays an
			// empty string.
			if (Version == null)
			{
				Version = DefaultVersion;
			}

			// WaitForResponse is an assignable property value of IntegrationActionRequest.  Read the value.
			string waitForResponse = reader.GetAttribute("WaitForResponse");

			// A missing attribute leaves the constructor's true in place.
			if (waitForResponse != null) 
			{
				try
				{
					// Boolean.Parse accepts "true" or "false" in any case, so "1" or "yes" throws
					// and falls through to true.
					WaitForResponse = Boolean.Parse(waitForResponse);
				}
				catch
				{
					WaitForResponse = true;
				}
			}

			// WaitForResponseTimeout is an assignable property value of IntegrationActionRequest.  Read the value.
			string waitForResponseTimeout = reader.GetAttribute("WaitForResponseTimeout");

			// A missing attribute leaves the constructor's -1 in place.
			if (waitForResponseTimeout != null) 
			{
				try
				{
					WaitForResponseTimeout = Int32.Parse(waitForResponseTimeout);
				}
				catch
				{
					// Unparsable or overflowing text gives 0, not the -1 default. For example,
					// "abc" or "99999999999" both load as 0.
					WaitForResponseTimeout = 0;
				}
			}
		}

		/// <summary>
		/// Writes the Version attribute to the writer if it is not null.
		/// </summary>
		protected override void OnSerializeWriteDerivedXmlAttributes(XmlWriter writer)
		{
			// For backwards compatibility, only write this attribute if it has some non-default value.
			if (!string.IsNullOrEmpty(Version) && Version != DefaultVersion)
			{
				// Version is written only when it is non-empty and not "1.0". An empty Version is
				// therefore saved as nothing and reloads as "1.0".
				writer.WriteAttributeString("Version", Version);
			}

			// For backwards compatibility, only write this attribute if it is NOT the default.
			if (!WaitForResponse)
			{
				// This branch only runs when WaitForResponse is false, so it always writes
				// "false".
				writer.WriteAttributeString("WaitForResponse", WaitForResponse ? "true" : "false");
			}

			// For backwards compatibility, only write this attribute if it is NOT the default.
			if (WaitForResponseTimeout != -1)
			{
				// Any value other than -1, including 0 and other negatives, is written in decimal.
				writer.WriteAttributeString("WaitForResponseTimeout", WaitForResponseTimeout.ToString());
			}
		}
	}
}
