namespace Seagull.Text.Symbols
{
    /// <summary>
    /// A character picked in the <see cref="SymbolForm"/>.
    /// </summary>
    public class RecentCharacter
    {
        public RecentCharacter(int character)
        {
            Character = character;
        }

        /// <summary>
        /// The Unicode code point of the character.
        /// </summary>
        public int Character { get; private set; }
    }
}
