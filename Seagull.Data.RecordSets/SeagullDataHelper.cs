using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Seagull.Data.Core;
using Seagull.Data.XmlSerialization;
using Seagull.Framework.Serialization;
using BarTender.Services.Integrations;

namespace Seagull.Data.RecordSets
{
	/// <summary>
	/// The fields of a database setup's primary record set, named as the integrations name them: by the
	/// column alone when the fields come from one table, else by table and column, without brackets.
	/// </summary>
	public static class SeagullDataHelper
	{
		/// <summary>
		/// The names of the fields, in record set order; empty when the setup is empty or its record set
		/// cannot be read.
		/// </summary>
		public static List<string> GetTableFieldList(string connectionInfo)
		{
			DataTable schema;
			return GetFieldNames(connectionInfo, out schema).Select(fieldName => fieldName.DisplayNameWithoutBrackets).ToList();
		}

		/// <summary>
		/// A variable for each field, in record set order, typed by the field: named by the field's
		/// alias when the setup gives it one, else by the field's name. Empty when the setup is empty or
		/// its record set cannot be read.
		/// </summary>
		public static List<VariableInfo> GetTableFieldVariableList(string connectionInfo)
		{
			DataTable schema;
			List<FieldName> fieldNames = GetFieldNames(connectionInfo, out schema);
			var variables = new List<VariableInfo>();
			if (fieldNames.Count == 0)
			{
				return variables;
			}

			List<AliasData> aliases = Serializer.FromString<DatabaseSetupData>(connectionInfo).GetPrimaryRecordSetData().AliasList ?? new List<AliasData>();
			for (int i = 0; i < fieldNames.Count; i++)
			{
				AliasData alias = aliases.Find(item => item.Type == AliasType.FieldName && string.Equals(item.Target, fieldNames[i].ToString(), StringComparison.OrdinalIgnoreCase));
				variables.Add(new VariableInfo(alias != null ? alias.Name : fieldNames[i].DisplayNameWithoutBrackets, schema.Columns[i].DataType, null));
			}

			return variables;
		}

		/// <summary>
		/// Whether the fields all come from the same table (or none names its table).
		/// </summary>
		public static bool IsSingleTable(List<FieldName> fieldNames)
		{
			return fieldNames.Select(fieldName => fieldName.TableName ?? string.Empty).Distinct(StringComparer.OrdinalIgnoreCase).Count() <= 1;
		}

		/// <summary>
		/// The fields of the primary record set, with the relevant part of their names set; empty when
		/// they cannot be read.
		/// </summary>
		private static List<FieldName> GetFieldNames(string connectionInfo, out DataTable schema)
		{
			schema = null;
			List<FieldName> fieldNames = new List<FieldName>();
			if (string.IsNullOrEmpty(connectionInfo))
			{
				return fieldNames;
			}

			try
			{
				using (var recordSet = new SeagullDataRecordSet(connectionInfo, string.Empty))
				{
					if (recordSet.PrimaryRecordSet == null || recordSet.PrimaryRecordSet.HasError)
					{
						return fieldNames;
					}

					schema = recordSet.PrimaryRecordSet.GetSchema(out fieldNames);
				}
			}
			catch (Exception)
			{
				return new List<FieldName>();
			}

			RelevantFieldNamePart relevantPart = IsSingleTable(fieldNames) ? RelevantFieldNamePart.ColumnNameWithoutBrackets : RelevantFieldNamePart.TableNameAndColumnNameWithoutBrackets;
			fieldNames.ForEach(fieldName => fieldName.RelevantPart = relevantPart);
			return fieldNames;
		}
	}
}
