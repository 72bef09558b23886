/*
 * Checks the exact SQL Server text that the SQL assistant builds for insert, update, delete and
 * select from an entity's set, selected, key and where-flagged fields, with values written inline
 * as typed literals. It also checks name bracketing, quoting, and how AssignValues copies a
 * DataRow back into the selected fields. Whenever no column is left to write or no row filter
 * exists, the assistant returns an empty string instead of a statement.
 */
using System;
using System.Data;
using Xunit;

namespace Seagull.BtSystem.DataAccess.Tests
{
    /// <summary>
    /// The SQL Server text the emitter builds from an entity's fields, as the entity operations
    /// send it.
    /// </summary>
    public class SqlTextTests
    {
        /// <summary>
        /// The same assistant the factory hands to the entity operations.
        /// </summary>
        static readonly ISqlAssistant Sql = EntityFactory.SqlAssistant;

        [Fact]
        public void InsertListsTheFieldsSetInDeclarationOrderAndAsksForTheIdentity()
        {
            var status = new BtJobStatusEntity { UTC = 638000000000000000, PrintJobID = 12, PrinterStatusID = 3, ChangeDaylightSavings = true };

            // Columns follow the entity's field order, not the initializer's order; true is
            // written as 1, and passing true appends SELECT SCOPE_IDENTITY() to read back the new
            // key.
            Assert.Equal("INSERT INTO  dbo.BtJobStatus([ChangeDaylightSavings],[PrinterStatusID],[PrintJobID],[UTC]) VALUES(1,3,12,638000000000000000); SELECT SCOPE_IDENTITY()",
                Sql.EmitInsert(status, true));
            Assert.Equal("INSERT INTO  dbo.BtJobStatus([ChangeDaylightSavings],[PrinterStatusID],[PrintJobID],[UTC]) VALUES(1,3,12,638000000000000000)",
                Sql.EmitInsert(status, false));
        }

        [Fact]
        public void ValuesAreWrittenAsLiteralsOfTheirColumnType()
        {
            var data = new BtGlobalDataEntity
            {
                Name = "O'Brien's",
                DataGuid = new Guid("0f8fad5b-d9cb-469f-a165-70867728950e"),
                LockTimeUTC = new DateTime(2024, 2, 29, 13, 5, 9, 45),
                Blob = new byte[] { 0x0A, 0xFF, 0x00 },
                IsLocked = false,
            };

            // Text becomes N'...' with each quote doubled, a Guid a quoted lower-case string, 45
            // ms becomes .045 in an ISO time, bytes become 0x hex, and false becomes 0; IsLocked
            // is still written because it was set, even to false.
            Assert.Equal("INSERT INTO  dbo.BtGlobalData([Name],[DataGuid],[IsLocked],[LockTimeUTC],[Blob]) VALUES(N'O''Brien''s','0f8fad5b-d9cb-469f-a165-70867728950e',0,'2024-02-29T13:05:09.045',0x0AFF00)",
                Sql.EmitInsert(data, false));
        }

        [Fact]
        public void NullFieldsAreLeftOutOfAnInsertAndAnInsertOfNothingIsEmpty()
        {
            // A field set to null is left out, leaving only SecondaryKey.
            var names = new BtObjectNamesEntity { Name = null, SecondaryKey = new byte[] { 1 } };
            Assert.Equal("INSERT INTO  dbo.BtObjectNames([SecondaryKey]) VALUES(0x01)", Sql.EmitInsert(names, false));

            // With no column to write the result is empty, not an INSERT with empty lists.
            Assert.Equal(string.Empty, Sql.EmitInsert(new BtObjectNamesEntity { Name = null }, true));
            Assert.Equal(string.Empty, Sql.EmitInsert(new BtObjectNamesEntity(), true));
        }

        [Fact]
        public void UpdateSetsTheSelectedFieldsWhereTheKeyMatches()
        {
            var job = new BtPrintJobsEntity { PrintJobID = 12, CurrentJobStatusID = 9, CurrentJobStateID = 4, ErrorOccurred = true };

            // PrintJobID is the key, so it goes into WHERE; the other set fields go into SET.
            Assert.Equal("UPDATE  dbo.BtPrintJobs SET [CurrentJobStatusID] = 9,[CurrentJobStateID] = 4,[ErrorOccurred] = 1 WHERE [PrintJobID] = 12",
                Sql.EmitUpdate(job, DbFlags.Key));
        }

        [Fact]
        public void UpdateWithoutSetColumnsOrWithoutWhereIsEmpty()
        {
            var job = new BtPrintJobsEntity { PrintJobID = 12 };
            // Only the key is set, so there is nothing to SET and the text is empty.
            Assert.Equal(string.Empty, Sql.EmitUpdate(job, DbFlags.Key));

            // Nothing is flagged for the where list, so the update would touch every row.
            var all = new BtPrintJobsEntity { ErrorOccurred = true };
            Assert.Equal(string.Empty, Sql.EmitUpdate(all, DbFlags.Where));
        }

        [Fact]
        public void SelectedFieldsMovedToTheWhereListRestrictDeleteAndUpdate()
        {
            var strings = new StringResourcesEntity { CategoryID = 4, ResourceName = "IDS_X" };
            // Flagging moves the fields that are set now into the where list, joined with AND.
            strings.FlagSelectedForWhere(true);

            Assert.Equal("DELETE  FROM  dbo.StringResources WHERE [CategoryID] = 4 AND [ResourceName] = N'IDS_X'",
                Sql.EmitDelete(strings, DbFlags.Where));

            strings.String = "text";
            // String is set after the flagging, so it goes to SET while the flagged fields stay in
            // WHERE.
            Assert.Equal("UPDATE  dbo.StringResources SET [String] = N'text' WHERE [CategoryID] = 4 AND [ResourceName] = N'IDS_X'",
                Sql.EmitUpdate(strings, DbFlags.Where));
        }

        [Fact]
        public void DeleteWithNoWhereFieldIsEmptyRatherThanWholeTable()
        {
            // No field is flagged for WHERE, so an empty string comes back instead of a delete of
            // every row.
            Assert.Equal(string.Empty, Sql.EmitDelete(new StringResourcesEntity { String = "x" }, DbFlags.Where));
        }

        [Fact]
        public void SelectAllReadsWholeRowsByKeyOrBySelectedFieldsWithTheLockHint()
        {
            var data = new SystemDataEntity { Name = "cfg" };

            // The last argument picks the WHERE fields; here it is the set Name.
            Assert.Equal("SELECT *  FROM  dbo.SystemData WHERE [Name] = N'cfg'",
                Sql.EmitSelect(data, ESqlSelect.All, ETableLockType.None, DbFlags.Key, DbFlags.Selected));
            // With Key last, the unset DataID is used, and an unset int reads int.MinValue, so the
            // filter is -2147483648.
            Assert.Equal("SELECT *  FROM  dbo.SystemData WITH (NOLOCK)  WHERE [DataID] = -2147483648",
                Sql.EmitSelect(data, ESqlSelect.All, ETableLockType.NoLock, DbFlags.Selected, DbFlags.Key));
            // Nothing is set, so no WHERE follows the exclusive lock hint.
            Assert.Equal("SELECT *  FROM  dbo.SystemData WITH (TABLOCKX,XLOCK) ",
                Sql.EmitSelect(new SystemDataEntity(), ESqlSelect.All, ETableLockType.Exclusive, DbFlags.Key, DbFlags.Selected));
        }

        [Fact]
        public void KeyLookupsSelectTheKeyColumnWhereTheSelectedFieldsMatch()
        {
            var job = new BtPrintJobsEntity { GUID = new Guid("0f8fad5b-d9cb-469f-a165-70867728950e") };

            // Fields mode selects the columns flagged by the fourth argument, here the key.
            Assert.Equal("SELECT [PrintJobID] FROM  dbo.BtPrintJobs WHERE [GUID] = '0f8fad5b-d9cb-469f-a165-70867728950e'",
                Sql.EmitSelect(job, ESqlSelect.Fields, ETableLockType.None, DbFlags.Key, DbFlags.Selected));
            Assert.Equal("SELECT  MAX([PrintJobID]) FROM  dbo.BtPrintJobs WHERE [GUID] = '0f8fad5b-d9cb-469f-a165-70867728950e'",
                Sql.EmitSelect(job, ESqlSelect.Max, ETableLockType.None, DbFlags.Key, DbFlags.Selected));
            // Count ignores the fourth argument and counts the matching rows.
            Assert.Equal("SELECT Count(*)  FROM  dbo.BtPrintJobs WHERE [GUID] = '0f8fad5b-d9cb-469f-a165-70867728950e'",
                Sql.EmitSelect(job, ESqlSelect.Count, ETableLockType.None, DbFlags.Key, DbFlags.Selected));
        }

        [Fact]
        public void NamesAreBracketedOnceAndTextIsQuoted()
        {
            Assert.Equal("[BarTender]", Sql.ConformEntityName("BarTender"));
            // A name that already has brackets is not bracketed again.
            Assert.Equal("[BarTender]", Sql.ConformEntityName("[BarTender]"));
            Assert.Equal("'it''s'", Sql.QuoteValue("it's"));
            // Null quotes to an empty literal.
            Assert.Equal("''", Sql.QuoteValue(null));
            Assert.Equal("N'it''s'", Sql.MakeVarcharConstant("it's"));
        }

        [Fact]
        public void RowValuesGoToTheSelectedFieldsConvertedToTheirTypes()
        {
            var table = new DataTable();
            table.Columns.Add("DataID", typeof(decimal));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Value", typeof(byte[]));
            table.Columns.Add("ModifiedTime", typeof(long));
            // DataID comes as a decimal and must be converted to the entity's int field.
            table.Rows.Add(7m, "cfg", DBNull.Value, 99L);

            var data = new SystemDataEntity { Value = new byte[] { 5 } };
            // Every field is selected, so every column with a matching field is considered.
            data.ToggleAllSelected(true);
            int assigned = Sql.AssignValues(data, table.Rows[0]);

            // Three values are assigned: DataID, Name and ModifiedTime; the DBNull in Value is
            // skipped, so Value keeps { 5 }.
            Assert.Equal(3, assigned);
            Assert.Equal(7, data.DataID);
            Assert.Equal("cfg", data.Name);
            Assert.Equal(new byte[] { 5 }, data.Value);
            Assert.Equal(99L, data.ModifiedTime);

            var unselected = new SystemDataEntity();
            // With no field selected nothing is assigned and DataID stays at int.MinValue.
            Assert.Equal(0, Sql.AssignValues(unselected, table.Rows[0]));
            Assert.Equal(int.MinValue, unselected.DataID);
        }
    }
}
