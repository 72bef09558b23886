/*
 * Defines a plain list type for radio button group entries and the entry itself, a mutable pair of
 * Name and Value strings.
 */
using System.Collections.Generic;

namespace Seagull.Forms.Controls
{
    public class RadioButtonGroupItemCollection : List<RadioButtonGroupItem>
    {
    }

    public class RadioButtonGroupItem
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _value;
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
