/*
 * Stores three check-in and check-out flags as XML, saved as UTF-16 bytes in the system data row
 * whose Name is VaultSettingsName. Load finds that row, decodes the bytes and deserializes them.
 * If the row is missing, empty or fails to load, it returns a new object whose flags are all true.
 * Save serializes the flags, finds the same row and writes the bytes back, and swallows any error.
 */
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using Seagull.Librarian.Core.DataAccess;

namespace Seagull.Librarian.Core
{
	public class VaultSettings
	{
		private const string VaultSettingsName = "Seagull.LabelVault";

		private bool _confirmOnCheckOut = true;
		private bool _requireCommentOnCheckIn = true;
		private bool _promptForCheckIn = true;

		public bool ConfirmOnCheckOut
		{
			get { return _confirmOnCheckOut; }
			set { _confirmOnCheckOut = value; }
		}

		public bool RequireCommentOnCheckIn
		{
			get { return _requireCommentOnCheckIn; }
			set { _requireCommentOnCheckIn = value; }
		}

		public bool PromptForCheckIn
		{
			get { return _promptForCheckIn; }
			set { _promptForCheckIn = value; }
		}

		/// <summary>
		/// Loads the settings.
		/// </summary>
		public static VaultSettings Load()
		{
            VaultSettings settings = null;

            // Every exception, including a database or XML error, is swallowed, so Load falls back
            // to defaults instead of throwing.
            try
            {
                string xml = null;

                using (var conn = new VaultConnection())
                {
                    // load xml from database
                    SystemDataEntity entity = SystemDataEntity.Create(conn);
                    entity.Name = VaultSettingsName;
                    entity.Find(new string[] { "Name" });

                    // A DataID of int.MinValue is taken to mean that Find matched no row.
                    if (entity.DataID != int.MinValue)
                    {
                        // This must be Encoding.Unicode to match the encoding Save uses; any other
                        // encoding would garble the XML.
                        xml = Encoding.Unicode.GetString(entity.Value);
                    }
                }

                // convert xml to memory, if anything 
                if (!string.IsNullOrEmpty(xml))
                {
                            settings = VaultSettings.Deserialize(xml);
                }
            }
            catch
            {
            }

            // Both a missing row and a failed load reach this point, and both give the defaults.
            if (settings == null)
            {
                settings = new VaultSettings();
            }

			return settings;
		}

		public void Save()
		{
                try
                {
                    string xml = VaultSettings.Serialize(this);

                    using (var conn = new VaultConnection())
                    {
                        // load VaultSettings entity from database
                        SystemDataEntity entity = SystemDataEntity.Create(conn);
                        entity.Name = VaultSettingsName;
                        // The row is looked up by Name just as in Load, so Save writes to the same
                        // record that Load reads.
                        entity.Find(new string[] { "Name" });

                        // save xml to database
                        entity.Value = Encoding.Unicode.GetBytes(xml);
                        entity.Save();
                    }
                }
                catch
                {
                    // cannot save vault settings. this should fail silently.
                }
		}

		/// <summary>
		/// Deserializes from xml.
		/// </summary>
		/// <param name="xml">The xml.</param>
		private static VaultSettings Deserialize(string xml)
		{
			XmlSerializer xs = new XmlSerializer(typeof(VaultSettings));
			TextReader tr = new StringReader(xml);

			// XmlSerializer builds the object with the parameterless constructor, so any flag
			// missing from the XML keeps its default of true. Only the public properties
			// round-trip.
			return (VaultSettings)xs.Deserialize(tr);
		}

		/// <summary>
		/// Serializes to xml.
		/// </summary>
		/// <param name="settings">The settings.</param>
		private static string Serialize(VaultSettings settings)
		{
			XmlSerializer xs = new XmlSerializer(typeof(VaultSettings));
			TextWriter tw = new StringWriter();

			xs.Serialize(tw, settings);

			return tw.ToString();
		}
	}
}
