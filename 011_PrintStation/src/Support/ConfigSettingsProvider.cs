/*
 * Stores .NET settings as XML in two Settings.config files. Application-scoped values go in a file
 * under the common application data folder, and user-scoped values go in one under the current
 * user's application data folder. The constructor resolves both paths from ApplicationName and
 * loads or creates each document once, and both documents stay in memory for the provider's
 * lifetime. GetPropertyValues and SetPropertyValues read and write children of the Settings root
 * element. IsUserSetting picks the document, and the element name comes from the property type's
 * XmlRoot attribute or else the setting name. Writes change only the in-memory documents until
 * SetPropertyValues ends, when each document that received a value is saved.
 */
using System;
using System.Xml;
using System.Linq;
using System.Reflection;
using System.Configuration;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;
using Seagull.Framework.XML;

namespace PrintStation.Support
{
    internal class ConfigSettingsProvider : SettingsProvider
    {
        /// <summary>
        /// Every document keeps its values as direct children of an element named by RootNode, and
        /// the file name is shared by the all-users and per-user locations.
        /// </summary>
        private const string FileName = "Settings.config";
        private const string RootNode = "Settings";
        private XmlDocument _applicationSettings;          // Application configuration settings
        private XmlDocument _userSettings;                 // User configuration settings
        private string _allUsersAppDataPath;
        private string _thisUserAppDataPath;
        /// <summary>
        /// Its backslash-separated segments become nested folders in both settings paths.
        /// </summary>
        private string _applicationName = @"Seagull\Print Station";

        public ConfigSettingsProvider()
        {
            // Paths are fixed here from the current ApplicationName, so assigning ApplicationName
            // later does not move the files already resolved; each path ends in the name's folders
            // followed by Settings.config.
            _allUsersAppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), this.ApplicationName.Replace('\\', Path.DirectorySeparatorChar), FileName);
            _thisUserAppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), this.ApplicationName.Replace('\\', Path.DirectorySeparatorChar), FileName);

            _applicationSettings = LoadOrCreateSettingsDocument(_allUsersAppDataPath);
            _userSettings = LoadOrCreateSettingsDocument(_thisUserAppDataPath);

        }

        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
        {
            // The base is initialized with this provider's ApplicationName instead of the name
            // argument, so the provider registers under its own application name whatever the
            // caller passes.
            base.Initialize(this.ApplicationName, config);
        }

        public override string ApplicationName
        {
            get { return _applicationName; }
            set { _applicationName = value; }
        }

        /// <summary>
        /// Returns the parsed file when it exists and loads. Otherwise it creates the folder, saves
        /// a new document holding only an XML declaration and an empty Settings root, and returns
        /// that. Every exception is swallowed; if the folder cannot be created, the returned
        /// document has no root element.
        /// </summary>
        private XmlDocument LoadOrCreateSettingsDocument(string location)
        {
            XmlDocument xDoc = new SafeXmlDocument();

            bool documentLoaded = false;

            try
            {
                if (System.IO.File.Exists(location))
                {
                    try
                    {
                        xDoc.Load(location);

                        documentLoaded = true;
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            // An existing but unreadable file also reaches this branch, and Save below overwrites
            // it with the fresh empty document.
            if (!documentLoaded)
            {
                try
                {
                    string path = System.IO.Path.GetDirectoryName(location);

                    if (!System.IO.Directory.Exists(path))
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }

                    XmlDeclaration xmldecl = xDoc.CreateXmlDeclaration("1.0", "utf-8", string.Empty);
                    xDoc.AppendChild(xmldecl);

                    XmlNode root = xDoc.CreateNode(XmlNodeType.Element, RootNode, "");
                    xDoc.AppendChild(root);

                    xDoc.Save(location);
                }
                catch
                {
                }
            }

            return xDoc;
        }


        /// <summary>
        /// Builds one value per requested property. A property whose element is absent gets its
        /// DefaultValue as the serialized value, which the settings framework then deserializes
        /// like a stored one.
        /// </summary>
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection settingsCollection)
        {
            SettingsPropertyValueCollection settingValues = new SettingsPropertyValueCollection();
            SettingsPropertyValue value;

            // Iterate through the settings to be retrieved
            foreach (SettingsProperty setting in settingsCollection)
            {
                value = new SettingsPropertyValue(setting);
                // Freshly loaded values are marked clean so that SetPropertyValues skips them
                // unless the application changes them.
                value.IsDirty = false;

                XmlNode settingNode = null;
                XmlDocument config;
                if (IsUserSetting(setting))
                {
                    config = _userSettings;
                }
                else
                {
                    config = _applicationSettings;
                }

                // The element name comes from the type's XmlRoot ElementName when set, else from
                // the setting name. For example, a type marked XmlRoot("Printers") is stored under
                // Settings/Printers whatever the property is called, so two properties of that
                // type share one element.
                XmlRootAttribute xRoot = Attribute.GetCustomAttribute(setting.PropertyType, typeof(XmlRootAttribute))
                    as XmlRootAttribute;
                string nodeName = "";

                if (xRoot != null && !string.IsNullOrEmpty(xRoot.ElementName))
                {
                    nodeName = xRoot.ElementName;
                }
                else
                {
                    nodeName = setting.Name;
                }

                // The relative XPath is evaluated from the document node, so it matches only
                // direct children of the Settings root element.
                settingNode = config.SelectSingleNode(RootNode + @"/" + nodeName);

                if (settingNode != null)
                {
                    // Only String and Xml serialization are handled; for any other mode, a found
                    // element is ignored and SerializedValue is not assigned.
                    if (setting.SerializeAs == SettingsSerializeAs.String)
                    {
                        value.SerializedValue = settingNode.InnerText;
                    }
                    else if (setting.SerializeAs == SettingsSerializeAs.Xml)
                    {
                        // The stored element is named after the setting, so it is handed back
                        // under the root name that XmlSerializer expects for the type.
                        XmlTypeMapping mapping = new XmlReflectionImporter().ImportTypeMapping(setting.PropertyType);
                        // The element is created in the settings document only as a builder and is
                        // never attached to it.
                        XmlElement typedNode = config.CreateElement(mapping.ElementName, mapping.Namespace);
                        typedNode.InnerXml = settingNode.InnerXml;
                        // Attributes of the stored element are carried over so the deserializer
                        // sees the same attributes that SetPropertyValues copied in.
                        foreach (XmlAttribute attr in settingNode.Attributes)
                        {
                            typedNode.SetAttribute(attr.Name, attr.Value);
                        }
                        value.SerializedValue = typedNode.OuterXml;
                    }
                }
                else
                {
                    value.SerializedValue = setting.DefaultValue;
                }

                settingValues.Add(value);
            }

            return settingValues;
        }

        /// <summary>
        /// Returns true for user scope and false for application scope. A property carrying both
        /// scope attributes or neither throws ConfigurationErrorsException, which propagates out of
        /// both GetPropertyValues and SetPropertyValues.
        /// </summary>
        private bool IsUserSetting(SettingsProperty setting)
        {
            var userScoped = setting.Attributes[typeof(UserScopedSettingAttribute)] is UserScopedSettingAttribute;
            var applicationScoped = setting.Attributes[typeof(ApplicationScopedSettingAttribute)] is ApplicationScopedSettingAttribute;
            if (userScoped)
            {
                if (applicationScoped)
                {
                    throw new ConfigurationErrorsException("Both Scope Attributes");
                }
            }

            if (!userScoped && !applicationScoped)
            {
                throw new ConfigurationErrorsException("No Scope Attributes");
            }

            return userScoped;
        }

        /// <summary>
        /// Writes each dirty value into the document for its scope, then saves only the documents
        /// that received one. config holds whichever document the most recently processed value
        /// used.
        /// </summary>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection settingsCollection)
        {
            bool hasUserValues = false;
            bool hasAppValues = false;
            XmlDocument config = null;

            foreach (SettingsPropertyValue setting in settingsCollection)
            {
                // If the setting is dirty (i.e. has changed)
                if (setting.IsDirty || setting.Name == "AdminPassword")
                {
                    // AdminPassword is processed even when not dirty, so every call to this method
                    // handles its element.
                    XmlNode settingNode = null;

                    // Determine if the setting is in the applications setting file or user file
                    if (IsUserSetting(setting.Property))
                    {
                        config = _userSettings;
                        hasUserValues = true;
                    }
                    else
                    {
                        config = _applicationSettings;
                        hasAppValues = true;
                    }

                    XmlRootAttribute xRoot = Attribute.GetCustomAttribute(setting.Property.PropertyType, typeof(XmlRootAttribute))
                        as XmlRootAttribute;
                    string nodeName = "";

                    if (xRoot != null && !string.IsNullOrEmpty(xRoot.ElementName))
                    {
                        nodeName = xRoot.ElementName;
                    }
                    else
                    {
                        nodeName = setting.Name;
                    }

                    settingNode = config.SelectSingleNode(RootNode + @"/" + nodeName);

                    // A missing element is created as a new last child of the Settings root, so
                    // later lookups in the same session find it.
                    if (settingNode == null && !string.IsNullOrEmpty(nodeName))
                    {
                        // The setting doesn't already exist
                        settingNode = config.CreateElement(nodeName);
                        // This relies on the document having a Settings root, which
                        // LoadOrCreateSettingsDocument supplies for loaded or newly created files.
                        config.SelectSingleNode(RootNode).AppendChild(settingNode);
                    }

                    // The AdminPassword element, whether found or just created, is removed from
                    // the root, so its value is never written. This branch also marks the
                    // application file for saving whatever the property's scope.
                    if (settingNode != null && setting.Name == "AdminPassword")
                    {
                        // Remove the password from the settings file
                        config.DocumentElement.RemoveChild(settingNode);
                        hasAppValues = true;
                    }
                    else if (setting.Property.SerializeAs == SettingsSerializeAs.String)
                    {
                        // Set the inner text to the value of the setting (for non-nested XML)
                        settingNode.InnerText = Convert.ToString(setting.SerializedValue);
                    }
                    else if (setting.Property.SerializeAs == SettingsSerializeAs.Xml)
                    {
                        // Set the inner xml to the value of the setting (for nested XML documents)
                        string settingValue = setting.SerializedValue.ToString();
                        // The serialized XML is parsed so that only the children and unprefixed
                        // attributes of its top element are copied; the stored element keeps its
                        // own name, which GetPropertyValues renames back on reading.
                        XmlDocument doc = new SafeXmlDocument();
                        doc.LoadXml(settingValue);

                        settingNode.InnerXml = doc.DocumentElement.InnerXml;

                        // Old attributes are cleared first so that attributes absent from the new
                        // value do not linger from an earlier save.
                        settingNode.Attributes.RemoveAll();

                        // doc.LastChild is taken as the top element; in serializer output it
                        // follows any XML declaration.
                        foreach (XmlAttribute attr in doc.LastChild.Attributes)
                        {
                            // Attributes with a prefix, such as xmlns:xsi namespace declarations,
                            // are not copied.
                            if (string.IsNullOrEmpty(attr.Prefix))
                            {
                                XmlAttribute newAttr = config.CreateAttribute(attr.Name);
                                newAttr.Value = attr.Value;
                                settingNode.Attributes.Append(newAttr);
                            }
                        }
                    }
                }
            }

            // Each file is saved in its own try block, so a failed user save does not stop the
            // application save. Errors are discarded, and the in-memory documents keep the
            // changes.
            try
            {
                // Save the settings files
                if (hasUserValues)
                {
                    _userSettings.Save(_thisUserAppDataPath);
                }
            }
            catch
            {
            }


            try
            {
                if (hasAppValues)
                {
                    _applicationSettings.Save(_allUsersAppDataPath);
                }
            }
            catch
            {
            }
        }
    }
}
