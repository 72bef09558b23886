namespace BarTender.Services.Integrations
{
    /// <summary>
    /// The environment actions run in: the variables they read and set. One context is shared by the
    /// actions of one run, or of one event of an integration.
    /// </summary>
    public class ActionContext
    {
        /// <summary>
        /// Initializes a new context with no variables.
        /// </summary>
        public ActionContext()
        {
            Variables = new VariableDictionary();
        }

        /// <summary>
        /// Initializes a new context that starts with the variables of another one.
        /// </summary>
        internal ActionContext(ActionContext parent)
            : this()
        {
            Variables.MergeFrom(parent.Variables);
        }

        /// <summary>
        /// Gets the variables.
        /// </summary>
        public VariableDictionary Variables { get; private set; }

        /// <summary>
        /// Replaces each reference to a set variable in the text by the variable's value; references to
        /// unset variables stay as they are.
        /// </summary>
        internal string Resolve(string text)
        {
            return Variables.Substitute(text);
        }
    }
}
