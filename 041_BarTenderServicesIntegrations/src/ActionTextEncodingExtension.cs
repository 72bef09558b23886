using System;
using System.Text;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// Conversions between action text encodings, code pages and system encodings
    /// </summary>
    public static class ActionTextEncodingExtension
    {
        /// <summary>
        /// Converts a code page into an action text encoding
        /// </summary>
        public static ActionTextEncoding ToActionTextEncoding(this int codepage)
        {
            // Only code pages that are defined members convert. Any other code page throws
            // ArgumentException, even when it is the system's own code page.
            if (Enum.IsDefined(typeof(ActionTextEncoding), codepage))
            {
                return (ActionTextEncoding)codepage;
            }

            throw new ArgumentException(string.Format(BarTender.Services.Integrations.Properties.Resources.Msg_TextEncoding_Unsupported_CodePage, codepage));
        }

        /// <summary>
        /// Converts an action text encoding into a code page
        /// </summary>
        public static int ToCodePage(this ActionTextEncoding encoding)
        {
            // The zero-valued member stands for the machine's ANSI code page, so the result can
            // differ between machines.
            if (encoding == default(ActionTextEncoding))
            {
                return Encoding.Default.CodePage;
            }

            return (int)encoding;
        }

        /// <summary>
        /// Converts an action text encoding into a system text encoding
        /// </summary>
        public static Encoding ToSystemTextEncoding(this ActionTextEncoding encoding)
        {
            // Binary also maps to Encoding.Default, so it cannot be told apart from the default
            // member after conversion.
            if (encoding == default(ActionTextEncoding) || encoding == ActionTextEncoding.Binary)
            {
                return Encoding.Default;
            }

            return Encoding.GetEncoding((int)encoding);
        }
    }
}
