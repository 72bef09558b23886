namespace Seagull.Administration.Interfaces
{
    /// <summary>
    /// Names of the administration console's command-line options, as keys of
    /// <see cref="AdministrationModuleContext.Args"/>.
    /// </summary>
    public static class GlobalCommandLineOptions
    {
        /// <summary>
        /// --unlocksecurity: lets the security permissions page be edited without the permission.
        /// </summary>
        public const string UnlockSecurity = "unlocksecurity";
    }
}
