/*
 * Lets Entity Framework drop and recreate the settings database whenever the model no longer
 * matches it, then seeds it; the base Seed adds nothing before SaveChanges.
 */
using System.Data.Entity;

namespace Seagull.Services.PrintScheduler.Server.Data
{
    public class PrintSchedulerDbInitializer : DropCreateDatabaseIfModelChanges<PrintSchedulerDbContext>
    {
        protected override void Seed(PrintSchedulerDbContext context)
        {
            base.Seed(context);
            context.SaveChanges();
        }

        private void CreateIndex(string tableName, string field, DbContext context)
        {
            // Doubling ']' keeps names intact inside brackets, so "a]b" becomes "[a]]b]".
            string quotedField = field.Replace("]", "]]");
            string quotedTable = tableName.Replace("]", "]]");
            context.Database.ExecuteSqlCommand(string.Format("CREATE INDEX [IX_{0}] ON [{1}] ([{0}])", quotedField, quotedTable));
        }
    }
}
