using System.ServiceModel.Web;
using System.ServiceProcess;
using Seagull.Web.Client.Services;

namespace Seagull.Web.Client.Host
{
    /// <summary>
    /// The service on the client computer that the browser page calls: one web print service object
    /// behind the endpoints of App.config, from start to stop. Its calls run as the page's Windows
    /// user, not as the service's account.
    /// </summary>
    internal class Service : ServiceBase
    {
        private WebServiceHost _host;

        private static void Main()
        {
            Run(new Service());
        }

        protected override void OnStart(string[] args)
        {
            _host = new WebServiceHost(new BarTenderWebPrintService());
            _host.Open();
        }

        protected override void OnStop()
        {
            _host.Close();
        }
    }
}
