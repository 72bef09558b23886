using System.Collections.Generic;

namespace PrintStation.Support
{
    /// <summary>
    /// Holds print setups for the life of the process, keyed by document description or file name.
    /// Keys use the default case-sensitive comparer, so the same document stored under its
    /// description and under its file name gives two entries.
    /// </summary>
    class PrintSetupCacheSingleton
        {
            private static PrintSetupCacheSingleton _printSetupCache;

            private Dictionary<string, PrintSetupItem> _printSetupDictionary = new Dictionary<string, PrintSetupItem>();

            /// <summary>
            /// Instances built with this constructor do not share entries with the one returned by
            /// GetInstance.
            /// </summary>
            public PrintSetupCacheSingleton()
            {
            }

            public static PrintSetupCacheSingleton GetInstance()
            {
                if (_printSetupCache == null)
                {
                    _printSetupCache = new PrintSetupCacheSingleton();
                }
                return _printSetupCache;
            }

            /// <summary>
            /// docName is used to look for a PrintSetupItem
            /// </summary>
            /// <param name="documentName">"BTDocument.Description"  -or-  file name</param>
            /// <param name="printSetupItem"></param>
            public void Add(string documentName, PrintSetupItem printSetupItem)
            {
                PrintSetupItem pSetupItem = Find(documentName);
                //If a printSetupItem already exists with a given key then overwrite it, according to semantics of Dictionary
                if (pSetupItem != null)
                {
                    _printSetupDictionary[documentName] = printSetupItem;
                    pSetupItem = null;
                }
                else
                {
                    _printSetupDictionary.Add(documentName, printSetupItem);
                }
            }

            /// <summary>
            /// Find does not remove
            /// </summary>
            /// <param name="documentName"></param>
            /// <returns></returns>
            public PrintSetupItem Find(string documentName)
            {
                PrintSetupItem printSetupItem = null;
                // A null documentName throws ArgumentNullException from the dictionary; a missing
                // name returns null.
                if (_printSetupDictionary.TryGetValue(documentName, out printSetupItem))
                {
                    return printSetupItem;
                }
                else
                {
                    return null;
                }

            }
        }
}
