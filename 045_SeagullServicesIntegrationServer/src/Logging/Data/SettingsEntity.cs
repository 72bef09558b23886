using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Seagull.Services.Integration.Server.Logging.Data
{
    /// <summary>
    /// A row of the IntegrationMessageSettings table: the message log's settings
    /// (<see cref="SettingsProperties"/> as XML).
    /// </summary>
    [Table("IntegrationMessageSettings")]
    public class SettingsEntity
    {
        [Key]
        public long SettingsID { get; set; }

        public string Settings { get; set; }
    }
}
