using global::System;
using global::System.ComponentModel.DataAnnotations;
using global::System.ComponentModel.DataAnnotations.Schema;

namespace Seagull.Services.Integration.Server.Data
{
	/// <summary>
	/// A row of the Integration_IntegrationFiles table, keyed by the integration file's ID.
	/// </summary>
	[Table("Integration_IntegrationFiles")]
	public class IntegrationFileEntity
	{
		[Key()]
		public Guid IntegrationFileGUID { get; set; }
	}
}
