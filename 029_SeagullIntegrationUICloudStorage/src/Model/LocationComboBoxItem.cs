/*
 * One entry of the add-location list: its name, description, image URI and the account template it
 * contributes.
 */
using Seagull.Services.StorageSite.Accounts;

namespace Seagull.IntegrationUI.CloudStorage.Model
{
    public class LocationComboBoxItem
    {
        public string Image { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public StorageAccount Account { get; set; }
    }
}
