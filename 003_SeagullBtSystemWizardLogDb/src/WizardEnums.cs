namespace Seagull.BtSystem.Wizard.LogDb
{
    /// <summary>
    /// The steps of the wizard; WizardFactory builds the step and page of each.
    /// </summary>
    internal enum EWizardSteps
    {
        Welcome,
        SQLSelectServer,
        SQLInstallInstance,
        SQLConnectOrInstall,
        SQLDownload,
        SQLInstallFail,
        SelectDB,
        NewDBName,
        Upgrade,
        UnprivilegedUpgrader,
        UnprivilegedUser,
        Maintenance,
        RemoteMaintenance,
        ReadyToSetup,
        SetupProgress
    }

    /// <summary>
    /// The direction a step or page is entered or left in. None is used when steps run inline.
    /// </summary>
    public enum ENavigation
    {
        Forward,
        Backward,
        None
    }

    public enum ENavigationButtons
    {
        Forward,
        Backward,
        Cancel
    }

    /// <summary>
    /// Events of the wizard form handed on to the current page.
    /// </summary>
    public enum EFormNotification
    {
        Activate,
        Deactivate,
        MoveBegin,
        MoveEnd
    }

    /// <summary>
    /// How the wizard logs in to SQL Server. The values are the item indexes of the
    /// authentication list of the server page.
    /// </summary>
    internal enum ESqlAuthenticationType
    {
        Windows = 0,
        SqlServer = 1
    }
}
