using System;
using System.Collections.Generic;
using System.Text;
using Seagull.Data;
using Seagull.Scales.Configuration.Properties;

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// Writes scale commands and replies as text and reads them back. Control characters are
    /// written by their ASCII names in angle brackets, so the command STX 'W' CR reads
    /// "&lt;STX&gt;W&lt;CR&gt;"; every other character stands for itself (Latin-1).
    /// </summary>
    public static class ScaleStrings
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        /// <summary>
        /// Converts command text to the bytes sent; "&lt;CR&gt;&lt;LF&gt;" gives 13, 10. An unknown name
        /// in brackets is kept as written.
        /// </summary>
        public static byte[] ConvertToByteArray(string text)
        {
            List<byte> bytes = new List<byte>();
            string value = text ?? string.Empty;
            for (int i = 0; i < value.Length; i++)
            {
                int end = value[i] == '<' ? value.IndexOf('>', i + 1) : -1;
                AsciiChars control;
                if (end > i + 1 && Enum.TryParse(value.Substring(i + 1, end - i - 1), false, out control)
                    && !char.IsDigit(value[i + 1]))
                {
                    bytes.Add((byte)control);
                    i = end;
                }
                else
                {
                    bytes.AddRange(Latin1.GetBytes(value.Substring(i, 1)));
                }
            }

            return bytes.ToArray();
        }

        /// <summary>
        /// Converts bytes to command text, naming the control characters.
        /// </summary>
        public static string ConvertToString(byte[] bytes)
        {
            StringBuilder text = new StringBuilder();
            foreach (byte b in bytes ?? new byte[0])
            {
                if (b < 32 || b == 127)
                {
                    text.Append('<').Append((AsciiChars)b).Append('>');
                }
                else
                {
                    text.Append(Latin1.GetString(new[] { b }));
                }
            }

            return text.ToString();
        }

        public static string GetStableWeightMethodName(StableWeightMethod method)
        {
            return Resources.ResourceManager.GetString("StableWeightMethod_" + method) ?? method.ToString();
        }

        public static string GetTareMethodName(TareMethod method)
        {
            return Resources.ResourceManager.GetString("TareMethod_" + method) ?? method.ToString();
        }
    }
}
