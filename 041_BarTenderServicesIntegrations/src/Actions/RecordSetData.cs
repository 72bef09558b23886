#region

using System;
using System.Xml.Serialization;
using Seagull.Framework.Extensions;
using Seagull.Framework.Util;
using BarTender.Services.Integrations.Actions.Util;
using BarTender.Services.Integrations.TargetOperations;
using System.ComponentModel;

#endregion

namespace BarTender.Services.Integrations.Actions
{
	/// <summary>
	/// Defines a RecordSetActionData class.
	/// </summary>
	[Serializable]
	public class RecordSetData
	{

		#region Instance Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RecordSetData"/> class.
		/// </summary>
		public RecordSetData()
		{
			// FileName reads and writes through FileTarget, so FileTarget must exist before
			// FileName is used.
			FileTarget = new FileTarget();
			// Matches DefaultValue(true), so an unchanged value is not written.
			AddIfNone = true;
		}

		#endregion

		#region Instance Methods
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the record set name.
		/// </summary>
		/// <value>
		/// The record set name.
		/// </value>
		[XmlAttribute]
		[DefaultValue("")]
		public string Name { get; set; }
		#endregion
		
		#region RecordSetType
		/// <summary>
		/// Gets or sets the digital information source to use.
		/// </summary>
		/// <value>
		/// The record set type.
		/// </value>
		[XmlAttribute]
		[DefaultValue(RecordSetType.TextFile)]
		public RecordSetType Type { get; set; }


		/// <summary>
		/// Gets or sets a value indicating whether [add if none].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [add if none]; otherwise, <c>false</c>.
		/// </value>
		[XmlAttribute]
		[DefaultValue(true)]
		public bool AddIfNone { get; set; }

		/// <summary>
		/// Determines whether [add if none] should be serialized.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeAddIfNone()
		{
			// Type decides which attributes are written. Settings that belong to other record set
			// types stay in memory but are dropped on save.
			return (Type == RecordSetType.TextFile) || (Type == RecordSetType.VariableName);
		}
		#endregion

		#region TextFile Type

		/// <summary>
		/// Gets or sets a value specifying the method of delimitation for the text file.
		/// </summary>
		/// <value>The type of delimitation.</value>
		[XmlAttribute]
		[DefaultValue(DelimitationType.MixedQuoteAndComma)]
		public DelimitationType Delimitation { get; set; }

		/// <summary>
		/// Determines whether [Delimitation] should be serialized.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeDelimitation()
		{
			return (Type == RecordSetType.TextFile);
		}

		/// <summary>
		/// Gets or sets the field delimiter.
		/// </summary>
		/// <value>The field delimiter.</value>
		[XmlAttribute]
		[DefaultValue("")]
		public string FieldDelimiter { get; set; }

		/// <summary>
		/// Determines whether [Delimitation] should be serialized.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeFieldDelimiter()
		{
			return (Type == RecordSetType.TextFile);
		}

		#endregion

		#region FileName Type

		/// <summary>
		/// Gets or sets the file where the data lives on this machine, not the client.
		/// </summary>
		/// <value>
		/// The file path.
		/// </value>
		[XmlAttribute]
		[DefaultValue("")]
		public string FileName
		{
			get
			{
				// FileName has no storage of its own; it is a view over FileTarget.Path.
				return FileTarget.Path;
			}
			set
			{
				FileTarget.Path = value;
			}
		}

		/// <summary>
		/// Determines whether [File Name] should be serialized.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeFileName()
		{
			// FileName is never written. The path is saved only through the FileTarget element,
			// and only for TextFile and SAPIDoc types.
			return false;
		}

		/// <summary>
		/// Gets or sets the file target.
		/// </summary>
		/// <value>The file target.</value>
		[XmlElement]
		public FileTarget FileTarget { get; set; }

		/// <summary>
		/// Determines whether [File Target] should be serialized.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeFileTarget()
		{
			// For any other type the FileTarget element is left out. On load, the constructor's
			// empty FileTarget then remains.
			return (Type == RecordSetType.TextFile) || (Type == RecordSetType.SAPIDoc);
		}

		/// <summary>
		/// Gets or sets the number of fields.
		/// </summary>
		/// <value>
		/// The number of fields.
		/// </value>
		[XmlAttribute]
		[DefaultValue(0)]
		public Int32 NumberOfFields { get; set; }

		/// <summary>
		/// Determines whether [number of fields] should be serialized.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeNumberOfFields()
		{
			return (Type == RecordSetType.TextFile);
		}

		/// <summary>
		/// Gets or sets a value indicating whether [use field names from first record].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [use field names from first record]; otherwise, <c>false</c>.
		/// </value>
		[XmlAttribute]
		[DefaultValue(false)]
		public bool UseFieldNamesFromFirstRecord { get; set; }

		/// <summary>
		/// Determines whether [use field names from first record] should be serialized.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeUseFieldNamesFromFirstRecord()
		{
			return (Type == RecordSetType.TextFile);
		}
		#endregion

		#region DatabaseType
		/// <summary>
		/// Gets or sets the user id.
		/// </summary>
		/// <value>
		/// User ID.
		/// </value>
		[XmlAttribute]
		[DefaultValue("")]
		public string UserId { get; set; }

		/// <summary>
		/// Determines whether [User Id] should be serialized.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeUserId()
		{
			// UserId, Password and SQLStatement are written only for the OLEDB and ODBC types.
			return (Type == RecordSetType.OLEDB) || (Type == RecordSetType.ODBC);
		}

		/// <summary>
		/// Gets or sets the password.
		/// </summary>
		/// <value>
		/// The password.
		/// </value>
		[XmlAttribute]
		[DefaultValue("")]
		public string Password { get; set; }

		/// <summary>
		/// Determines whether [password] should be serialized.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializePassword()
		{
			return (Type == RecordSetType.OLEDB) || (Type == RecordSetType.ODBC);
		}

		/// <summary>
		/// Gets or sets the SQL statement.
		/// </summary>
		/// <value>
		/// The SQL statement.
		/// </value>
		[XmlAttribute]
		[DefaultValue("")]
		public string SQLStatement { get; set; }

		/// <summary>
		/// Determines whether [SQL Statement] should be serialized.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeSQLStatement()
		{
			return (Type == RecordSetType.OLEDB) || (Type == RecordSetType.ODBC);
		}
		#endregion

		#region VariableNameType
		/// <summary>
		/// Gets or sets the name of the data source variable.
		/// </summary>
		/// <value>
		/// The name of the data source variable name.
		/// </value>
		[XmlAttribute]
		[DefaultValue("")]
		public string DataSourceVariableName { get; set; }

		/// <summary>
		/// Determines whether [data source variable name] should be serialized.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeDataSourceVariableName()
		{
			// Written only for the VariableName type. The same type also causes AddIfNone to be
			// written.
			return (Type == RecordSetType.VariableName);
		}
		#endregion

	}
}
