// Stand-in for the label print engine SDK: the plain records that stand for printed jobs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Seagull.BarTender.Print
{
    /// <summary>
    /// Each print request becomes one text file of "Key: value" lines in the folder
    /// PrintEngineStandIn under the user's temp folder.
    /// </summary>
    internal static class PrintRecord
    {
        internal static string Folder
        {
            get { return Path.Combine(Path.GetTempPath(), "PrintEngineStandIn"); }
        }

        internal static string Write(IEnumerable<KeyValuePair<string, string>> lines)
        {
            Directory.CreateDirectory(Folder);
            string file = Path.Combine(Folder, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".txt");
            File.WriteAllLines(file, new[] { "Time: " + DateTime.Now.ToString("o") }.Concat(lines.Select(l => l.Key + ": " + l.Value)));
            return file;
        }
    }
}
