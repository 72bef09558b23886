/*
 * Stores service settings as columns of a single row, the one with ServiceSettingsID 1, and opens
 * a new IntegrationDbContext for every get and set so no context state lives between calls. Each
 * property passes a lambda naming its column to GetDbValue or SetDbValue. Reading before the row
 * exists gives the caller's default, and writing before it exists inserts the row. When a save
 * fails because the database file is gone, the database is recreated and the save retried once.
 */
using System;
using System.IO;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration;
using System.Linq;

using Seagull.Services.Integration.Server;
using Seagull.Framework;
using Seagull.Framework.Extensions;
using Seagull.Services.Integration.Server.Properties;

namespace Seagull.Services.Integration.Server.Data
{
    public class ServiceSettings 
    {


        public ServiceSettings()
        {
        }

        public string Stub
        { 
            set { SetDbValue(e => e.Stub, value); }
            // Any exception while reading, such as an unreachable database, also ends as an empty
            // string, so this getter never throws.
            get
            {
                try
                {
                    object defaultValue = string.Empty;
                    return (string)GetDbValue(e => e.Stub, defaultValue);
                }
                catch
                {
                    return string.Empty;                    
                }
            }
        }
        

        private object GetDbValue(
            System.Linq.Expressions.Expression<Func<ServiceSettingsEntity, object>> property,
            object defaultValue)
        {
            using (var dbContext = new IntegrationDbContext())
            {
                var row = dbContext.Settings.Where(table => table.ServiceSettingsID == 1).FirstOrDefault();
                if (row == null)
                {
                    //It is posible on BD SetUp time,  multi Server process deppending of SetUp paralellism
                    return defaultValue;
                }
                dbContext.Settings.Attach(row);
                var entry = dbContext.Entry(row);
                // The value is read from the change tracker entry for the selected column, which
                // lets one helper serve every settings property.
                return entry.Property(property).CurrentValue;
            }
        }

        private void SetDbValue(
            System.Linq.Expressions.Expression<Func<ServiceSettingsEntity, object>> property, object value)
        {
            using (var dbContext = new IntegrationDbContext())
            {
                var row = dbContext.Settings.Where(table => table.ServiceSettingsID == 1).FirstOrDefault();

                if (row == null)
                {
                    row = new ServiceSettingsEntity();
                    var entry = dbContext.Entry(row);
                    entry.Property(property).CurrentValue = value;
                    dbContext.Settings.Add(row);

                }
                else
                {
                    dbContext.Settings.Attach(row);
                    var entry = dbContext.Entry(row);

                    entry.Property(property).CurrentValue = value;
                    // Flagging only this column as modified limits the UPDATE to it, leaving the
                    // other settings columns untouched.
                    entry.Property(property).IsModified = true;
                }

                try
                {
                    dbContext.SaveChanges();

                }
                catch (Exception)
                {
                    // Only a missing file triggers recreation; any other save failure is rethrown
                    // with its original stack.
                    if (!File.Exists(IntegrationDbConfigurationSingleton.Instance.DatabaseFilePath))
                    {
                        //Recrea la DB si falta...
                        dbContext.Database.CreateIfNotExists();
                        dbContext.SaveChanges();
                        return;
                    }

                    throw;
                }
            }
        }

    }
}
