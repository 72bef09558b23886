using Caliburn.Micro;
using Seagull.IntegrationUI.Management.Models;

namespace Seagull.IntegrationUI.Management.ViewModels
{
    /// <summary>
    /// An integration file in the file list.
    /// </summary>
    public class IntegrationFileViewModel : Screen
    {
        public IntegrationFileViewModel(IntegrationFile integrationFile)
        {
            IntegrationFile = integrationFile;
        }

        public IntegrationFile IntegrationFile { get; private set; }
    }
}
