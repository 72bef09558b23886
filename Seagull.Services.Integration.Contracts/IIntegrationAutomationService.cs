using System.ServiceModel;
using System.ServiceModel.Web;

namespace Seagull.Services.Integration.Contracts
{
	/// <summary>
	/// The integration automation service: runs one integration action request. Reached over net.tcp
	/// (<c>net.tcp://server:port/Integration/Automation[/instance]</c>) and over HTTP
	/// (<c>POST http://server:port/Integration/ExecuteAction</c>).
	/// </summary>
	[ServiceContract]
	public interface IIntegrationAutomationService
	{
		/// <summary>
		/// Runs the action request of <see cref="ExecuteActionRequest.XML"/>.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "ExecuteAction")]
		ExecuteActionResponse ExecuteAction(ExecuteActionRequest request);
	}
}
