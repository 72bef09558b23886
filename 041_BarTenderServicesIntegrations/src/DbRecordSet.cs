/*
 * A DataSet that round-trips its records through XML text: GetXml writes them, and ReadXml loads
 * them into a new instance.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Data;

namespace BarTender.Services.Integrations
{
  [Serializable]
  public class DbRecordSet : DataSet
  {
    #region -- Public Methods (2) 

    public string ToXML()
    {
      return GetXml();
    }

    public static DbRecordSet FromXML(string xml)
    {
      var ds = new DbRecordSet();

      TextReader reader = new StringReader(xml);
      ds.ReadXml(reader);

      return ds;
    }

    #endregion
  }
}
