/*
 * Supplies the values that SettingsProviderBase needs to locate the settings file: the application
 * name from the resource title, a company folder name and the file name "Settings.config". All
 * three can be overwritten through their setters, but the provider name is fixed.
 */
using Seagull.Wpf.Settings;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// IntegrationBuilderの設定ファイル関連定義クラス。
    /// </summary>
    public class IntegrationBuilderSettingsProvider : SettingsProviderBase
    {
        private string _applicationName = Properties.Resources.ApplicationTitle;
        private string _company = "Seagull";
        private string _fileName = "Settings.config";
        public IntegrationBuilderSettingsProvider()
        {
        }

        public override string ApplicationName
        {
            get{return _applicationName;}
            set{ _applicationName = value;}
        }

        public override string Company
        {
            get { return _company; }
            set { _company = value; }
        }

        public override string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        /// <summary>
        /// A fixed identifier that is returned no matter what the other properties hold.
        /// </summary>
        public override string Name
        {
            get { return "IntegrationBuilderSettingsProvider"; }
        }
    }
}
