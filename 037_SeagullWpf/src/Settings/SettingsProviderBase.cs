using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Seagull.Wpf.Settings {
    /// <summary>
    /// Settings provider that keeps the values of one user in an XML file of the user's local
    /// application data: &lt;Company&gt;\&lt;ApplicationName&gt;\&lt;FileName&gt;, as
    /// &lt;Settings&gt;&lt;Setting Name="..."&gt;value&lt;/Setting&gt;...&lt;/Settings&gt;.
    /// </summary>
    public abstract class SettingsProviderBase : SettingsProvider {
        /// <summary>
        /// Gets or sets the company folder of the settings file.
        /// </summary>
        public abstract string Company { get; set; }

        /// <summary>
        /// Gets or sets the name of the settings file.
        /// </summary>
        public abstract string FileName { get; set; }

        /// <summary>
        /// Gets the full path of the settings file.
        /// </summary>
        public string SettingsFilePath {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Company, ApplicationName, FileName); }
        }

        /// <summary>
        /// The stored value of each property; a property not stored keeps its default.
        /// </summary>
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection) {
            XElement root = File.Exists(SettingsFilePath) ? XDocument.Load(SettingsFilePath).Root : new XElement("Settings");
            var values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection) {
                var value = new SettingsPropertyValue(property);
                XElement stored = root.Elements("Setting").FirstOrDefault(e => (string)e.Attribute("Name") == property.Name);
                if (stored != null) {
                    value.SerializedValue = stored.Value;
                    value.IsDirty = false;
                }
                values.Add(value);
            }
            return values;
        }

        /// <summary>
        /// Writes the values given into the settings file, keeping the others stored.
        /// </summary>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection) {
            XElement root = File.Exists(SettingsFilePath) ? XDocument.Load(SettingsFilePath).Root : new XElement("Settings");
            foreach (SettingsPropertyValue value in collection) {
                root.Elements("Setting").Where(e => (string)e.Attribute("Name") == value.Name).Remove();
                root.Add(new XElement("Setting", new XAttribute("Name", value.Name), Convert.ToString(value.SerializedValue)));
            }
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFilePath));
            new XDocument(root).Save(SettingsFilePath);
        }
    }
}
