using System;
using System.Collections;
using System.Data;
using System.Xml;
using Neo.Core;

namespace cyviRix.FrameworkBO
{
    /// <summary>
    /// Exports business objects as XML for the pages: one element per object, named after its
    /// table, with an attribute per column that holds a value.
    /// </summary>
    public class InterfaceExport
    {
        /// <summary>
        /// A document whose root <paramref name="rootName"/> holds the objects of the list in order.
        /// </summary>
        public XmlDocument Export(string rootName, IList list)
        {
            var document = new XmlDocument();
            XmlElement root = document.CreateElement(rootName);
            document.AppendChild(root);
            foreach (EntityObject entity in list)
            {
                XmlElement element = document.CreateElement(entity.Row.Table.TableName);
                foreach (DataColumn column in entity.Row.Table.Columns)
                {
                    object value = entity.Row[column];
                    if (value != DBNull.Value)
                    {
                        element.SetAttribute(column.ColumnName, value is DateTime ? ((DateTime)value).ToString("s") : Convert.ToString(value));
                    }
                }
                root.AppendChild(element);
            }
            return document;
        }
    }
}
