namespace Seagull.Scales.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    using Seagull.Framework.Utility;
    using Seagull.Scales.IO;

    using XmlSerialization = Seagull.Framework.Utility.XmlSerializationHelper;

    /// <summary>
    /// XML root "ScalesDepot" holding the list of configured scales. A process-wide instance is
    /// loaded lazily from FileName.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "ScalesDepot")]
    [DesignerCategory("code")]
    public class ScalesDepot : ICloneable, IXmlSerialization
    {
        #region Fields

        /// <summary>Singleton</summary>
        private static ScalesDepot m_instance;

        /// <summary>Saved file name</summary>
        private static string m_fileName;

        #endregion

        #region Properties

        /// <summary>
        /// Getter of the singleton.
        /// </summary>
        public static ScalesDepot Instance
        {
            get
            {
                // FileName must be set before the first read. A failed load throws
                // ScalesDepotLoadException, and m_instance stays null, so the next read tries
                // again.
                if (m_instance == null)
                {
                    m_instance = Load(FileName);
                }
                return m_instance;
            }
            // Assigning null makes the next read of Instance load from FileName again.
            set => m_instance = value;
        }

        /// <summary>
        /// Getter of the saved file name.
        /// </summary>
        public static string FileName
        {
            get => m_fileName;
            set => m_fileName = value;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Load the scales depot settings from a file
        /// </summary>
        /// <param name="scalesDepotFullPath">scales Depot full path</param>
        /// <returns>A new scales depot object with the required settings</returns>
        public static ScalesDepot Load(string scalesDepotFullPath)
        {
            ScalesDepot scalesDepot = null;

            // A missing file or a null path gives an empty depot instead of an error. File.Exists
            // returns false in both cases.
            if (File.Exists(scalesDepotFullPath))
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(scalesDepotFullPath);
                    // A zero-length file is also treated as empty, so only read or parse failures
                    // are wrapped in ScalesDepotLoadException.
                    if (fileInfo.Length > 0)
                    {
                        using (FileStream fileStream = new FileStream(scalesDepotFullPath, FileMode.Open, FileAccess.Read))
                        {
                            scalesDepot = Deserialize(fileStream);
                            fileStream.Close();
                        }
                    }
                }
                catch (Exception exception)
                {
                    throw new ScalesDepotLoadException(exception.Message, exception);
                }
            }

            scalesDepot = scalesDepot ?? new ScalesDepot();

            return scalesDepot;
        }

        /// <summary>
        /// Save the Scales Depot Settings to a file.
        /// </summary>
        public static void Save()
        {
            // Saves the shared instance. If it has not been read yet, it is loaded from FileName
            // first.
            Save(FileName, Instance);
        }

        /// <summary>
        /// Save the Scales Depot settings to a file
        /// </summary>
        /// <param name="scalesDepotFullPath">scales Depot full path</param>
        /// <param name="scalesDepot">scales Depot object to save</param>
        public static void Save(string scalesDepotFullPath, ScalesDepot scalesDepot)
        {
            try
            {
                // FileMode.Create truncates an existing file before writing. Any failure is
                // rethrown as ScalesDepotSaveException with the original as the inner exception.
                using (FileStream fileStream = new FileStream(scalesDepotFullPath, FileMode.Create))
                {
                    Serialize(scalesDepot, fileStream);
                    fileStream.Close();
                }
            }
            catch (Exception exception)
            {
                throw new ScalesDepotSaveException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Method to deserialize a scales Depot settings from a string
        /// </summary>
        /// <param name="xml">string containing the settings</param>
        /// <returns>scales Depot object deserialized</returns>
        public static ScalesDepot Deserialize(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ScalesDepot));
            using (TextReader reader = new StringReader(xml))
            {
                ScalesDepot scalesDepot = (ScalesDepot)serializer.Deserialize(reader);
                // Each deserialization path calls SerializationEpilog so the helper can rebuild
                // state after the raw fields are filled.
                scalesDepot.SerializationEpilog();
                return scalesDepot;
            }
        }

        /// <summary>
        /// Method to deserialize the scales Depot settings from a stream
        /// </summary>
        /// <param name="stream">stream containing the settings</param>
        /// <returns>scales Depot object deserialized</returns>
        public static ScalesDepot Deserialize(Stream stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ScalesDepot));
            ScalesDepot scalesDepot = (ScalesDepot) serializer.Deserialize(stream);
            scalesDepot.SerializationEpilog();
            return scalesDepot;
        }

        /// <summary>
        /// Method to serialize a scales Depot into a string
        /// </summary>
        /// <param name="scalesDepot">scales Depot to serialize</param>
        /// <returns>string containing the scales Depot settings</returns>
        public static string Serialize(ScalesDepot scalesDepot)
        {
            // Do prolog serialization
            scalesDepot.SerializationProlog();

            // Now serialize the rest
            XmlSerializer serializer = new XmlSerializer(typeof(ScalesDepot));
            // Output written through a StringWriter declares encoding utf-16, since that is the
            // writer's encoding.
            TextWriter writer = new StringWriter();
            XmlSerializerNamespaces xmlNs = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops the serializer from adding xsi
            // and xsd declarations to the root element.
            xmlNs.Add("", "");

            serializer.Serialize(writer, scalesDepot, xmlNs);

            return writer.ToString();
        }

        /// <summary>
        /// Method to serialize a scales Depot into a stream
        /// </summary>
        /// <param name="scalesDepot">scales Depot to serialize</param>
        /// <param name="stream">stream containing the scales Depot settings</param>
        public static void Serialize(ScalesDepot scalesDepot, Stream stream)
        {
            // Do prolog serialization
            scalesDepot.SerializationProlog();

            // Now serialize the rest
            XmlSerializer serializer = new XmlSerializer(typeof(ScalesDepot));
            XmlSerializerNamespaces xmlNs = new XmlSerializerNamespaces();
            xmlNs.Add("", "");

            // The stream is left open, and the caller owns it.
            serializer.Serialize(stream, scalesDepot, xmlNs);
        }

        /// <summary>
        /// Update references to a protocol within Scales Depot and Models Depot
        /// </summary>
        /// <param name="oldProtocolName">Witch protocol ?</param>
        /// <param name="newProtocolName">To what value ?</param>
        /// <param name="scalesDepot">Scales Depot : modified too if necessary.</param>
        /// <param name="scaleModelsDepot">Scale Models Depot : modified too if necessary.</param>
        public static void UpdateScaleProtocolReferences(string oldProtocolName, string newProtocolName, ScalesDepot scalesDepot, ScaleModelsDepot scaleModelsDepot)
        {
            // Does nothing for null or empty names or null depots.
            if (string.IsNullOrEmpty(oldProtocolName)) return;
            if (string.IsNullOrEmpty(newProtocolName)) return;
            if (null == scalesDepot) return;
            if (null == scaleModelsDepot) return;

            // This check is ordinal and case-sensitive, while the matches below ignore case. A
            // rename that only changes case therefore still goes through.
            if (oldProtocolName != newProtocolName)
            {
                // Update scale protocols map
                ProtocolBase protocol = null;
                scaleModelsDepot.ScaleProtocolsMap.TryGetValue(oldProtocolName, out protocol);
                if (null != protocol)
                {
                    // The old key is removed before the protocol is renamed and stored under the
                    // new key. The indexer overwrites any protocol already held under the new
                    // name.
                    scaleModelsDepot.ScaleProtocolsMap.Remove(oldProtocolName);
                    protocol.Name = newProtocolName;
                    scaleModelsDepot.ScaleProtocolsMap[newProtocolName] = protocol;
                }

                // Update scales list
                foreach (ScaleDefinition scaleDefinition in scalesDepot.Scales)
                {
                    if (StringUtility.EqualInvariantCultureIgnoreCase(scaleDefinition.ProtocolName, oldProtocolName))
                        scaleDefinition.ProtocolName = newProtocolName;
                }

                // Update ScaleModelsDepot
                foreach (KeyValuePair<string, ScaleModel> modelEntry in scaleModelsDepot.ModelsMap)
                {
                    // Remove protocol name from SupportedProtocols if present
                    List<string> removeList = new List<string>();
                    // Matches are collected first and removed afterwards, because a collection
                    // cannot be changed while it is being enumerated. Example: ["A", "a", "B"]
                    // with old "a" and new "C" becomes ["B", "C"].
                    foreach (string supportedProtocol in modelEntry.Value.SupportedProtocols)
                    {
                        if (string.Compare(supportedProtocol, oldProtocolName, StringComparison.InvariantCultureIgnoreCase) == 0)
                            removeList.Add(supportedProtocol);
                    }
                    foreach (string removeElement in removeList)
                    {
                        modelEntry.Value.SupportedProtocols.Remove(removeElement);
                    }
                    // Add protocolName if at least one element was removed
                    if (removeList.Count > 0)
                    {
                        // The new name is added once at the end, however many case variants were
                        // removed.
                        modelEntry.Value.SupportedProtocols.Add(newProtocolName);
                    }

                    // Update DefaultProtocol if it is now removed
                    if (StringUtility.EqualInvariantCultureIgnoreCase(modelEntry.Value.DefaultProtocol, oldProtocolName))
                        modelEntry.Value.DefaultProtocol = newProtocolName;
                }
            }
        }

        /// <summary>
        /// Update references to a model within Scales Depot and Models Depot
        /// </summary>
        /// <param name="oldModelName">Witch model ?</param>
        /// <param name="newModelName">To what value ?</param>
        /// <param name="scalesDepot">Scales Depot : modified too if necessary.</param>
        /// <param name="scaleModelsDepot">Scale Models Depot : modified too if necessary.</param>
        public static void UpdateScaleModelReferences(string oldModelName, string newModelName, ScalesDepot scalesDepot, ScaleModelsDepot scaleModelsDepot)
        {
            if (string.IsNullOrEmpty(oldModelName)) return;
            if (string.IsNullOrEmpty(newModelName)) return;
            if (null == scalesDepot) return;
            if (null == scaleModelsDepot) return;

            // Only the Name of matching models and the references in scale definitions change.
            // ModelsMap keys stay as they are.
            if (oldModelName != newModelName)
            {
                // Update scales list
                foreach (ScaleDefinition scaleDefinition in scalesDepot.Scales)
                {
                    if (StringUtility.EqualInvariantCultureIgnoreCase(scaleDefinition.ScaleModel, oldModelName))
                        scaleDefinition.ScaleModel = newModelName;
                }

                // Update ScaleModelsDepot
                foreach (KeyValuePair<string, ScaleModel> modelPair in scaleModelsDepot.ModelsMap)
                {
                    if (StringUtility.EqualInvariantCultureIgnoreCase(modelPair.Value.Name, oldModelName))
                        modelPair.Value.Name = newModelName;
                }
            }
        }

        /// <summary>
        /// Is a specified protocol in use in a Scale Depot or a Scale Models Depot ?
        /// </summary>
        /// <param name="protocolName"></param>
        /// <param name="scalesDepot"></param>
        /// <param name="scaleModelsDepot"></param>
        /// <returns>true if in use</returns>
        public static bool IsProtocolInUse(string protocolName, ScalesDepot scalesDepot, ScaleModelsDepot scaleModelsDepot)
        {
            // Returns false for an empty name or null depots.
            if (string.IsNullOrEmpty(protocolName)) return false;
            if (null == scalesDepot) return false;
            if (null == scaleModelsDepot) return false;

            // Check scales list
            foreach (ScaleDefinition scaleDefinition in scalesDepot.Scales)
            {
                if (StringUtility.EqualInvariantCultureIgnoreCase(scaleDefinition.ProtocolName, protocolName))
                {
                    return true;
                }
            }

            // Check ScaleModelsDepot
            foreach (KeyValuePair<string, ScaleModel> modelPair in scaleModelsDepot.ModelsMap)
            {
                if (StringUtility.EqualInvariantCultureIgnoreCase(modelPair.Value.DefaultProtocol, protocolName))
                {
                    return true;
                }
                else
                {
                    // Contains uses the collection's own equality, not the case-insensitive match
                    // used for DefaultProtocol and for scales.
                    if (modelPair.Value.SupportedProtocols.Contains(protocolName))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        #region Serializable fields

        /// <summary> 
        /// Scales
        /// </summary> 
        private List<ScaleDefinition> _scales = new List<ScaleDefinition>();

        #endregion

        #region Serializable properties

        /// <summary> 
        /// Get or set the Scales list.
        /// </summary> 
        [XmlArray("Scales", Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("Scale", typeof(ScaleDefinition), Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<ScaleDefinition> Scales
        {
            get => _scales;
            set => _scales = value;
        }

        #endregion


        public ScalesDepot() { }

        /// <summary>
        /// The match ignores case, and the first match in list order wins. Returns null when
        /// nothing matches.
        /// </summary>
        public ScaleDefinition FindScale(string scaleName)
        {
            foreach (ScaleDefinition scaleDefinition in _scales)
            {
                if (StringUtility.EqualInvariantCultureIgnoreCase(scaleName, scaleDefinition.ScaleName))
                {
                    return scaleDefinition;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true only when the definition, its model and its protocol are all found. On
        /// false, scaleDefinition may still be set while the other outputs are null.
        /// scaleModelsDepot must not be null.
        /// </summary>
        public bool GetScaleProperties(string scaleName, ScaleModelsDepot scaleModelsDepot, out ScaleDefinition scaleDefinition, out ScaleModel scaleModel, out IScale protocol)
        {
            scaleModel = null;
            protocol = null;

            scaleDefinition = FindScale(scaleName);
            if (scaleDefinition != null)
            {
                // These lookups are by map key, not by the model's Name property.
                if (scaleModelsDepot.ModelsMap.TryGetValue(
                    scaleDefinition.ScaleModel,
                    out scaleModel))
                {
                    ProtocolBase scaleProtocol = null;

                    scaleModelsDepot.ScaleProtocolsMap.TryGetValue(
                        scaleDefinition.ProtocolName,
                        out scaleProtocol);

                    protocol = scaleProtocol;
                }
            }

           return (scaleDefinition != null && scaleModel != null && protocol != null);
        }

        public bool IsModelInUse(string modelName)
        {
            foreach (ScaleDefinition scaleDefinition in Scales)
            {
                if (StringUtility.EqualInvariantCultureIgnoreCase(scaleDefinition.ScaleModel, modelName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Validates scale depot and removes scales with missing model and protocol definitions
        /// </summary>
        /// <returns>true - if validateion pass</returns>
        public bool Validate(ScaleModelsDepot scaleModelsDepot)
        {
            // Removes, in place, every scale whose protocol or model is not a key in the models
            // depot, and returns false if any was removed. An empty list returns true. A non-empty
            // list with a null depot or empty maps returns false and removes nothing.
            bool result = true;

            if (Scales != null && Scales.Count > 0)
            {
                if (scaleModelsDepot != null &&
                    scaleModelsDepot.ScaleProtocolsMap != null && scaleModelsDepot.ScaleProtocolsMap.Count > 0 &&
                    scaleModelsDepot.ModelsMap != null && scaleModelsDepot.ModelsMap.Count > 0)
                {
                    // Invalid scales are collected and removed after the loop, because Scales
                    // cannot change while it is enumerated.
                    List<ScaleDefinition> invalidScales = new List<ScaleDefinition>();

                    bool scaleIsValid;
                    foreach (ScaleDefinition scale in Scales)
                    {
                        scaleIsValid = false;
                        // A scale is valid only if both its protocol and its model keys exist,
                        // using each map's own key comparison.
                        if (scaleModelsDepot.ScaleProtocolsMap.ContainsKey(scale.ProtocolName))
                        {
                            scaleIsValid = scaleModelsDepot.ModelsMap.ContainsKey(scale.ScaleModel);
                        }

                        if (!scaleIsValid)
                        {
                            invalidScales.Add(scale);
                            result = false;
                        }
                    }

                    if (invalidScales.Count > 0)
                    {
                        foreach (ScaleDefinition scale in invalidScales)
                        {
                            Scales.Remove(scale);
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }

        #region Implementation of ICloneable

        public object Clone()
        {
            // Each ScaleDefinition is copied through its own Clone, so edits to the copy do not
            // reach this depot's entries.
            ScalesDepot cloned = new ScalesDepot();
            foreach (var scale in Scales)
            {
                cloned.Scales.Add(scale.Clone() as ScaleDefinition);
            }

            return cloned;
        }

        #endregion

        #region Implementation of IXmlSerialization

        /// <summary> 
        /// Called on initial serialization to do pre processing.
        /// </summary> 
        public void SerializationProlog()
        {
            // Pre-processing is delegated to the shared serialization helper.
            XmlSerialization.CallSerializationProlog(this);
        }

        /// <summary>
        /// Called by the parent to clean states in applying the data model.
        /// </summary> 
        public void SerializationEpilog()
        {
            XmlSerialization.CallSerializationEpilog(this);
        }

        #endregion
    }
}
