namespace Seagull.Administration.Interfaces
{
    /// <summary>
    /// The categories the administration console groups its module pages under.
    /// </summary>
    public static class AdministrationModuleCategories
    {
        public const string IntegrationServiceCategory = "Integration Service";

        public const string SecurityCategory = "Security";
    }
}
