using System;
using System.Xml.Serialization;
using Seagull.Framework.Utility;

namespace BarTender.Services.Integrations.Integrations
{
    /// <summary>
    /// A data event that is met once a given number of characters has been read
    /// </summary>
    [Serializable]
    [XmlRoot("CharacterNumberStreamDataEvent")]
    public class CharacterNumberStreamDataEvent : StreamDataEvent
    {
        #region ... Constructors ...
        /// <summary>
        /// Initializes a new instance of the <see cref="CharacterNumberStreamDataEvent"/> class.
        /// </summary>
        public CharacterNumberStreamDataEvent()
            : base()
        {
            // int.MaxValue means the condition is practically never met until CharacterCount is
            // set.
            CharacterCount = int.MaxValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CharacterNumberStreamDataEvent"/> class.
        /// </summary>
        /// <param name="charCount">The number of characters to read.</param>
        public CharacterNumberStreamDataEvent(int charCount)
            : base()
        {
            CharacterCount = charCount;
        }

        #endregion

        /// <summary>
        /// Gets or sets the number of characters to read.
        /// </summary>
        [XmlAttribute()]
        public int CharacterCount { get; set; }

        internal override bool ProcessData(bool bIsConnected)
        {
            int charsTaken = 0;
            lock (StringBuffer)
            {
                // Characters move only up to CharacterCount; the rest stay buffered. Example: with
                // CharacterCount 5, StringRead holding 3 and a buffer of "abcd", "ab" is taken and
                // "cd" remains.
                while (charsTaken < StringBuffer.Length && StringRead.Length < CharacterCount)
                {
                    StringRead.Append(StringBuffer[charsTaken]);
                    charsTaken++;
                }
                StringBuffer.Remove(0, charsTaken);
            }
            // A CharacterCount of zero or less is met at once without taking anything.
            ConditionMet = StringRead.Length >= CharacterCount;
            return ConditionMet;
        }
    }

    /// <summary>
    /// A data event for a disconnected stream
    /// </summary>
    [Serializable]
    [XmlRoot("DisconnectedStreamDataEvent")]
    public class DisconnectedStreamDataEvent : StreamDataEvent
    {

        #region ... Constructors ...
        /// <summary>
        /// Initializes a new instance of the <see cref="DisconnectedStreamDataEvent"/> class.
        /// </summary>
        public DisconnectedStreamDataEvent()
            : base()
        {
        }

        #endregion

        internal override bool ProcessData(bool isConnected)
        {
            lock (StringBuffer)
            {
                // The whole buffer is drained on every call. The condition holds only once the
                // stream is no longer connected.
                StringRead.Append(StringBuffer);
                StringBuffer.Clear();
            }
            ConditionMet = !isConnected;
            return ConditionMet;
        }
    }
}
