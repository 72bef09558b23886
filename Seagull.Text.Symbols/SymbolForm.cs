using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Seagull.Framework.Utility;

namespace Seagull.Text.Symbols
{
    /// <summary>
    /// Handles a character picked in the <see cref="SymbolForm"/>.
    /// </summary>
    public delegate void CharacterInsertedHandler(object from, RecentCharacter character);

    /// <summary>
    /// Modeless window that lists the characters of the Basic Multilingual Plane in a font. Double
    /// clicking a character (or pressing Enter on it) raises <see cref="CharacterInsertedEventHandler"/>;
    /// the window stays open for further picks.
    /// </summary>
    public class SymbolForm : Form
    {
        /// <summary>
        /// Which control characters (0-31 and 127) the list offers.
        /// </summary>
        public enum AllowedControlCharactersEnum
        {
            NONE,
            ALL
        }

        private readonly ListView _characterListView;
        private List<int> _characters;

        public SymbolForm()
        {
            var resources = new ResourceManager("Seagull.Text.Symbols.Properties.Resources", typeof(SymbolForm).Assembly);
            Text = resources.GetString("SymbolForm_Title");
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ClientSize = new Size(480, 320);

            _characterListView = new ListView
            {
                Dock = DockStyle.Fill,
                View = View.List,
                VirtualMode = true,
                MultiSelect = false
            };
            _characterListView.RetrieveVirtualItem += CharacterListView_RetrieveVirtualItem;
            _characterListView.ItemActivate += CharacterListView_ItemActivate;
            Controls.Add(_characterListView);
        }

        /// <summary>
        /// Raised for each character the user picks.
        /// </summary>
        public event CharacterInsertedHandler CharacterInsertedEventHandler;

        /// <summary>
        /// Name of the font the characters are shown in; the form's font when null or unknown.
        /// </summary>
        public string InitialFontName { get; set; }

        /// <summary>
        /// Control characters are listed (by their names, such as &lt;CR&gt;) only when ALL.
        /// </summary>
        public AllowedControlCharactersEnum AllowedControlCharacters { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            if (!string.IsNullOrEmpty(InitialFontName))
            {
                _characterListView.Font = new Font(InitialFontName, 12f);
            }

            // Surrogate halves are no characters of their own and are left out.
            _characters = new List<int>();
            for (int code = 0; code <= 0xFFFF; code++)
            {
                bool isControl = code < 32 || code == 127;
                if ((isControl && AllowedControlCharacters != AllowedControlCharactersEnum.ALL) || (code >= 0xD800 && code <= 0xDFFF))
                {
                    continue;
                }
                _characters.Add(code);
            }
            _characterListView.VirtualListSize = _characters.Count;

            base.OnLoad(e);
        }

        private void CharacterListView_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            string text = char.ConvertFromUtf32(_characters[e.ItemIndex]);
            e.Item = new ListViewItem(CharacterAssistantConverter.EscapeControlChars(text, null, false));
        }

        private void CharacterListView_ItemActivate(object sender, EventArgs e)
        {
            if (_characterListView.SelectedIndices.Count == 0 || CharacterInsertedEventHandler == null)
            {
                return;
            }

            CharacterInsertedEventHandler(this, new RecentCharacter(_characters[_characterListView.SelectedIndices[0]]));
        }
    }
}
