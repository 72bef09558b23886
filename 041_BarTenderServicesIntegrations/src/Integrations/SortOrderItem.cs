/*
 * One sort key, a field and a direction, both written as XML attributes; a new item sorts by
 * creation time, ascending.
 */
using System;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations.Integrations
{
    [Serializable]
    public class SortOrderItem
    {
        public SortOrderItem()
        {
            Field = SortOrderField.CreationTime;
            Direction = SortOrderDirection.Ascending;
        }

        [XmlAttribute]
        public SortOrderField Field { get; set; }

        [XmlAttribute]
        public SortOrderDirection Direction { get; set; }
    }
}
