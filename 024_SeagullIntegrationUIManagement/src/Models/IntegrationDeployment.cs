using Seagull.Services.Deployment;
using Seagull.Wpf.Mvvm;
using Seagull.Framework;
using Seagull.Framework.Extensions;
using Seagull.Framework.Utility;
using Seagull.Repository;
using Seagull.Framework.Services;

namespace Seagull.IntegrationUI.Management.Models
{
    /// <summary>
    /// An instance of an IntegrationDeployment contains all the information needed to
    /// deploy an Integration to a target server.  
    /// </summary>
    public class IntegrationDeployment : Deployment
    {
        public IntegrationDeployment()
        {
        }

        /// <summary>
        /// One server per deployment. Clone leaves this unset, so it has to be assigned after
        /// cloning.
        /// </summary>
        public string TargetServer { get; set; }
    }
}
