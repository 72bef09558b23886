/*
 * A serializable list of LastFieldValueItem entries, with a shortcut that builds and adds one, and
 * lookups by variable or field name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework;
using Seagull.Framework.Controls.Design;
using Seagull.Framework.Localization;
using Seagull.Services.Integration.Contracts;
using Seagull.Framework.Serialization;

namespace BarTender.Services.Integrations.Integrations
{
  [Serializable]
  public class LastFieldValueList : List<LastFieldValueItem>
  {
    #region [ Public Methods ]

    public void Add(string variableName, string fieldName, string defaultValue)
    {
      Add(new LastFieldValueItem(variableName, fieldName, defaultValue));
    }

    /// <summary>
    /// Finds the LastFieldValueItem whose VariableName property matches the 
    /// specified name.
    /// </summary>
    /// <param name="variableName"></param>
    /// <returns></returns>
    public LastFieldValueItem FindByVariableName(string variableName)
    {
      // Returns the first item in list order whose name is equal by ordinal, case-sensitive
      // comparison, or the type's default when none matches. Duplicates after the first are never
      // returned.
      return Find(x => x.VariableName == variableName);
    }

    public LastFieldValueItem FindByFieldName(string fieldName)
    {
      return Find(x => x.FieldName == fieldName);
    }

    #endregion
  }
}
