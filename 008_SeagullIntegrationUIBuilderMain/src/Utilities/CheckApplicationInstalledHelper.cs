/*
 * Indexer reporting whether an application is installed; a null or empty name gives false,
 * otherwise only the text before the first space is checked.
 */
using Seagull.BtSystem.Support;
using System;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    class CheckApplicationInstalledHelper
    {
        public bool this[string applicationName]
        {
            get
            {
                if (string.IsNullOrEmpty(applicationName))
                {
                    return false;
                }
                return SeagullAppManager.IsInstalled(applicationName.Split(' ')[0]);
            }
        }
    }
}
