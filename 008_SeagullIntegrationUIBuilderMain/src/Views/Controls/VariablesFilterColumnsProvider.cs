/*
 * Gives a filter editor one filter column per variable, keyed by the tagged variable name. Columns
 * are added or retyped through SetVariableFilterColumn. Every lookup tags the name the same way
 * before searching, so stored and queried names are compared in one form.
 */
using System;
using System.Collections.Generic;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpf.Editors.Filtering;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
  internal class VariablesFilterColumnsProvider : IFilteredComponent
  {
    /// <summary>
    /// This same list is returned by CreateFilterColumnCollection, so later additions show up in
    /// it.
    /// </summary>
    private List<FilterColumn> _filterColumnList = new List<FilterColumn>();

    public VariablesFilterColumnsProvider(string defaultVariableName, Type defaultVariableType)
    {
      SetVariableFilterColumn(defaultVariableName, defaultVariableType);
    }

    public IEnumerable<FilterColumn> CreateFilterColumnCollection()
    {
      return _filterColumnList;
    }

    public event EventHandler PropertiesChanged;

    public event EventHandler RowFilterChanged;

    public CriteriaOperator RowCriteria { get; set; }

    /// <summary>
    /// Returns true only when a column was added or its type was changed. Blank names or a null
    /// type change nothing and return false.
    /// </summary>
    public bool SetVariableFilterColumn(string variableName, Type variableType)
    {
      variableName = VariableNameHelper.AddTags(variableName);

      if (!string.IsNullOrWhiteSpace(variableName) && variableType != null)
      {
        FilterColumn column = _filterColumnList.Find(x => x.FieldName == variableName);

        if (column == null)
        {
          _filterColumnList.Add(new VariableColumn
          {
            FieldName = variableName,
            ColumnType = variableType
          });
          return true;
        }

        if (column.ColumnType != variableType)
        {
          column.ColumnType = variableType;
          return true;
        }
      }

      return false;
    }

    public bool IsValidClauseType(string variableName, ClauseType clauseType)
    {
      variableName = VariableNameHelper.AddTags(variableName);
      var column = _filterColumnList.Find(x => x.FieldName == variableName);

      return (column != null) && column.IsValidClause(clauseType);
    }

    public Type GetVariableType(string variableName)
    {
      variableName = VariableNameHelper.AddTags(variableName);
      var column = _filterColumnList.Find(x => x.FieldName == variableName);

      return column != null ? column.ColumnType : null;
    }

    public ClauseType GetDefaultNoSecondOperandClauseType(Type type)
    {
      // Strings get IsNotNullOrEmpty, so empty text also fails the check; all other types use
      // IsNotNull.
      return (type == typeof(string)) ? ClauseType.IsNotNullOrEmpty : ClauseType.IsNotNull;
    }

    #region INNER CLASSES

    private class VariableColumn : FilterColumn
    {
      public override bool IsValidClause(ClauseType clause)
      {
        // AnyOf and NoneOf are rejected for every variable column, whatever its type.
        if (clause == ClauseType.AnyOf || clause == ClauseType.NoneOf)
          return false;

        return base.IsValidClause(clause);
      }
    }

    #endregion
  }
}
