using System;
using System.Text;
using System.Xml.Serialization;
using Seagull.Framework.Serialization;

namespace BarTender.Services.Integrations.Integrations
{
    /// <summary>
    /// The condition is met when CharacterSequence appears in the stream. Text before it passes
    /// into StringRead, and the sequence itself is kept only when IncludeInStreamData is true.
    /// </summary>
    [Serializable, XmlRoot("CharacterSequenceStreamDataEvent")]
    public class CharacterSequenceStreamDataEvent : StreamDataEvent
    {
        [XmlElement]
        public SerializableString CharacterSequence { get; set; }

        /// <summary>
        /// A partial match is carried across ProcessData calls, so a sequence split between reads
        /// still matches. This field is not serialized.
        /// </summary>
        private StringBuilder _matchedString = new StringBuilder();

        [XmlAttribute]
        public bool IncludeInStreamData { get; set; }
 
        // Must have parameterless constructor for serialization.
        public CharacterSequenceStreamDataEvent()
        {
            // With an empty sequence, every character is passed through and the condition is met
            // on the first ProcessData call.
            CharacterSequence = string.Empty;
            IncludeInStreamData = false;
        }

        public CharacterSequenceStreamDataEvent(string characterSequence, bool includeInStreamData)
        {
            CharacterSequence = characterSequence;
            IncludeInStreamData = includeInStreamData;
        }

        public override object Clone()
        {
            // The copy gets its own builder holding the same partial match, so matching on one
            // does not change the other.
            var sdeToReturn = (CharacterSequenceStreamDataEvent)base.Clone();
            (sdeToReturn)._matchedString = new StringBuilder(_matchedString.ToString());
            return sdeToReturn;
        }

        #region StreamDataEvent Overrides

        internal override bool ProcessData(bool bIsConnected)
        {
            // StringBuffer is locked while it is scanned and trimmed.
            lock (StringBuffer)
            {
                var index = 0;

                // Once met, the method returns true and leaves the buffered data untouched.
                if (ConditionMet)
                {
                    return true;
                }

                var characterSequence = (string)CharacterSequence;
                while (index < StringBuffer.Length)
                {
                    var character = StringBuffer[index];

                    if (characterSequence.Length == 0)
                    {
                        StringRead.Append(character);
                    }
                    // Does the character match the current character in the characterSequence?
                    else if (character == characterSequence[_matchedString.Length])
                    {
                        // Matched characters go to StringRead only when the sequence is to be kept
                        // in the stream.
                        if (IncludeInStreamData)
                        {
                            // Move the character from the buffer to the read buffer.
                            StringRead.Append(character);
                        }

                        _matchedString.Append(character);

                        // Have we matched all the characters in the character sequence?
                        if (_matchedString.Length == characterSequence.Length)
                        {
                            // We matched all the characters in characterSequence.
                            index++;
                            // index is advanced first so the last matched character is removed
                            // from StringBuffer. Anything after the sequence stays there for the
                            // next call.
                            break;
                        }
                    }
                    else if (_matchedString.Length == 0)
                    {
                        // Move non-matching character from the buffer to the read buffer.
                        StringRead.Append(character);
                    }
                    else
                    {
                        // The _matchedString contains at least one character, so we have to now search for
                        // another possible starting point for the beginning of character sequence.
                        _matchedString.Append(character);

                        // See if we can find the matching characters in ChR at some other point in the string.
                        // Always start at 1 because we know the first character of possibleRead won't match.
                        var possibleRead = _matchedString.ToString();
                        // Example: with sequence "abc", partial match "ab" and next character 'a',
                        // possibleRead is "aba". At count 1, "ba" does not match "ab"; at count 2,
                        // "a" matches "a". The partial match then becomes "a". If no shift
                        // matches, count ends at possibleRead.Length and the whole string is
                        // discarded from the match.
                        var count = 1;
                        for (; possibleRead.Length > count; count++)
                        {
                            // Keep testing one character at a time to see if we find another matching section of the string.

                            // Compare the substring of possibleRead with a length of possibleRead.Length - count against
                            // characterSequence starting with the first character of characterSequence.
                            // Thus, compare the characters in characterSequiece with the characters in possibleRead
                            // string starting at count character position of possibleRead.  Stop as soon as we find
                            // a match.  This logic works whether possibleRead is longer than, equal to, or shorter than
                            // characterSequence.
                            if (string.Compare(
                                possibleRead,
                                count,
                                characterSequence,
                                0,
                                Math.Min(possibleRead.Length - count, characterSequence.Length)) == 0)
                            {
                                // A match was found.
                                break;
                            }
                        }

                        // Move all unmatching content starting from first character to read buffer.
                        // In the case we do not include the event string in the stream to read, do not include any appropriate number of event characters.

                        if (!IncludeInStreamData)
                        {
                            // The count characters that can no longer start a match go to
                            // StringRead.
                            StringRead.Append(possibleRead.Substring(0, count));
                        }
                        else
                        {
                            // In this mode the earlier matched characters were already appended,
                            // so only the new character is added.
                            StringRead.Append(character);
                        }

                        // The matched string still has the unmatching begin content (the count number of characters).
                        // Delete these unmatching characters from the beginning of the matched string.
                        _matchedString.Remove(0, count);
                    }
                    index++;
                }

                // Remove the processed data from the read buffer.
                StringBuffer.Remove(0, index);

                // A full match clears the partial state for the next search.
                if (_matchedString.ToString() == characterSequence)
                {
                    _matchedString.Clear();
                    ConditionMet = true;
                }
            }

            return ConditionMet;
        }
        #endregion
    }
}
