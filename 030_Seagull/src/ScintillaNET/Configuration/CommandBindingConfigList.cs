/*
 * Holds a list of command binding configurations plus two three-state flags, for allowing
 * duplicate bindings and for inheriting, each of which can be left null.
 */
using System.Collections.Generic;

namespace ScintillaNET.Configuration
{
    public class CommandBindingConfigList : List<CommandBindingConfig>
    {
        private bool? _allowDuplicateBindings;
        public bool? AllowDuplicateBindings
        {
            get { return _allowDuplicateBindings; }
            set { _allowDuplicateBindings = value; }
        }

        private bool? _inherit;
        public bool? Inherit
        {
            get { return _inherit; }
            set { _inherit = value; }
        }
    }
}
