namespace Seagull.BtSystem.Wizard.LogDb
{
    /// <summary>
    /// A rule a typed text must keep, with the message shown when it does not.
    /// </summary>
    internal interface ITextValidator
    {
        bool Validate(string text);

        string ErrorMessage { get; }
    }

    /// <summary>
    /// A database name may hold only letters, digits and the characters _ @ # $, so that it can
    /// stand in the scripts between brackets and as a file name.
    /// </summary>
    internal class SqlCharValidator : ITextValidator
    {
        public bool Validate(string text)
        {
            foreach (char c in text ?? string.Empty)
            {
                if (!char.IsLetterOrDigit(c) && "_@#$".IndexOf(c) < 0)
                    return false;
            }
            return true;
        }

        public string ErrorMessage
        {
            get { return Resources.IDS_DBNAME_CHARACTERS; }
        }
    }

    /// <summary>
    /// A database name has 1 to 123 characters (SQL Server adds a suffix of up to five to name
    /// the files) and starts with a letter or an underscore.
    /// </summary>
    internal class SqlNameValidator : ITextValidator
    {
        internal const int cnMaxLength = 123;

        public bool Validate(string text)
        {
            if (string.IsNullOrEmpty(text) || text.Length > cnMaxLength)
                return false;
            return char.IsLetter(text[0]) || text[0] == '_';
        }

        public string ErrorMessage
        {
            get { return string.Format(Resources.IDS_DBNAME_FORM, cnMaxLength); }
        }
    }

    internal static class DatabaseNameValidator
    {
        public static bool IsValid(string name)
        {
            return new SqlNameValidator().Validate(name) && new SqlCharValidator().Validate(name);
        }
    }
}
