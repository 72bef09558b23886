namespace PrintStation.Support
{
    /// <summary>
    /// The station's help file, Help\PrintStation.chm beside the program (or its copy for the user
    /// interface language).
    /// </summary>
    public static class HelpUtility
    {
        public static void ShowHelp(string topic)
        {
            Seagull.Framework.Utility.HelpUtility.HelpPath = Seagull.Framework.Utility.HelpUtility.GetLocalizedHelpFilePath(@"Help\PrintStation.chm");
            Seagull.Framework.Utility.HelpUtility.ShowTopic(null, topic);
        }
    }
}
