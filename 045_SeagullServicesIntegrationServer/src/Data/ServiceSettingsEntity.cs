/*
 * Entity mapped to the Integration_ServiceSettings table, keyed by ServiceSettingsID, with one
 * string column, Stub.
 */
using global::System;
using global::System.ComponentModel.DataAnnotations;
using global::System.ComponentModel.DataAnnotations.Schema;

namespace Seagull.Services.Integration.Server.Data
{
	[Table("Integration_ServiceSettings")]
	public class ServiceSettingsEntity
	{
		[Key()]
		public long ServiceSettingsID { get; set; }
		public string Stub { get; set; }
	}
}
