// Stand-in for the Neo ORM (third-party, not served by any registry): compares two entity objects
// by one property (or column) for sorting entity lists and fetch results.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace Neo.Core
{
    /// <summary>
    /// Orders objects by the value of one property; nulls sort first when ascending.
    /// </summary>
    public class PropertyComparer : IComparer
    {
        /// <summary>
        /// Compares by <paramref name="propertyName"/> in <paramref name="direction"/>.
        /// </summary>
        public PropertyComparer(string propertyName, SortDirection direction)
        {
            PropertyName = propertyName;
            Direction = direction;
        }

        /// <summary>
        /// The property (or column) compared.
        /// </summary>
        public string PropertyName { get; private set; }

        /// <summary>
        /// The sort order.
        /// </summary>
        public SortDirection Direction { get; private set; }

        /// <summary>
        /// Compares the property values of <paramref name="x"/> and <paramref name="y"/>.
        /// </summary>
        public int Compare(object x, object y)
        {
            int result = CompareValues(ValueOf(x), ValueOf(y));
            return Direction == SortDirection.Descending ? -result : result;
        }

        internal static int CompareValues(object a, object b)
        {
            if (a == null || a == DBNull.Value)
            {
                return b == null || b == DBNull.Value ? 0 : -1;
            }
            if (b == null || b == DBNull.Value)
            {
                return 1;
            }
            string sa = a as string;
            string sb = b as string;
            if (sa != null && sb != null)
            {
                return string.Compare(sa, sb, StringComparison.CurrentCultureIgnoreCase);
            }
            if (a is NeoDate)
            {
                a = ((NeoDate)a).Value;
            }
            if (b is NeoDate)
            {
                b = ((NeoDate)b).Value;
            }
            if (a.GetType() != b.GetType() && a is IConvertible && b is IConvertible && !(a is string) && !(b is string))
            {
                return Convert.ToDecimal(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(b, CultureInfo.InvariantCulture));
            }
            IComparable comparable = a as IComparable;
            if (comparable != null)
            {
                return comparable.CompareTo(b);
            }
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        private object ValueOf(object item)
        {
            EntityObject entity = item as EntityObject;
            if (entity != null)
            {
                return entity.GetProperty(PropertyName);
            }
            if (item == null)
            {
                return null;
            }
            PropertyInfo property = item.GetType().GetProperty(PropertyName);
            if (property == null)
            {
                throw new NeoException("Type '" + item.GetType().FullName + "' has no property '" + PropertyName + "' to sort by.");
            }
            return property.GetValue(item, null);
        }
    }
}
