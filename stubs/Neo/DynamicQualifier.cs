// Stand-in for the Neo ORM (third-party, not served by any registry): builds a qualifier from
// conditions joined with AND, each a column compared with a parameter.
using System.Collections.Generic;
using System.Text;

namespace Neo.Core.Qualifiers
{
    /// <summary>
    /// A qualifier made of conditions that must all hold.
    /// </summary>
    public class DynamicQualifier
    {
        /// <summary>
        /// How a column is compared with its value.
        /// </summary>
        public enum ComparisonType
        {
            EqualTo,
            NotEqualTo,
            GreaterThan,
            GreaterThanOrEqualTo,
            LessThan,
            LessThanOrEqualTo
        }

        private static readonly string[] Operators = { "=", "!=", ">", ">=", "<", "<=" };

        private readonly StringBuilder text = new StringBuilder();
        private readonly List<object> parameters = new List<object>();

        /// <summary>
        /// Adds "column = value".
        /// </summary>
        public void AppendCondition(string column, object value)
        {
            AppendCondition(column, ComparisonType.EqualTo, value);
        }

        /// <summary>
        /// Adds "column op value".
        /// </summary>
        public void AppendCondition(string column, ComparisonType comparison, object value)
        {
            if (text.Length > 0)
            {
                text.Append(" AND ");
            }
            text.Append(column).Append(' ').Append(Operators[(int)comparison]).Append(" {").Append(parameters.Count).Append('}');
            parameters.Add(value);
        }

        /// <summary>
        /// The conditions as a qualifier; null when there are none.
        /// </summary>
        public Qualifier Qualifer
        {
            get { return text.Length == 0 ? null : new Qualifier(text.ToString(), parameters.ToArray()); }
        }
    }
}
