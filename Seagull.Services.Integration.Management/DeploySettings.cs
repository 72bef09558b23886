namespace Seagull.Services.Integration.Management
{
	/// <summary>
	/// What <see cref="IntegrationService.DeployIntegrationFileFromContent"/> deploys: the content of
	/// an integration file and the path it came from. A test deployment is neither stored nor started
	/// by the service.
	/// </summary>
	public class DeploySettings
	{
		public string SourcePath { get; set; }

		public string XMLContent { get; set; }

		public bool IsTest { get; set; }
	}
}
