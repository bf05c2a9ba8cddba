// Stand-in for the Neo ORM (third-party, not served by any registry): builds a qualifier from
// conditions added one by one (joined by AND, or by the conjunctor of the group they are in).
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Neo.Core.Qualifiers
{
    /// <summary>
    /// A qualifier put together from conditions.
    /// </summary>
    public class DynamicQualifier
    {
        private readonly StringBuilder text = new StringBuilder();

        private readonly List<object> parameters = new List<object>();

        private readonly Stack<string> conjunctors = new Stack<string>();

        private bool groupStart = true;

        /// <summary>How a property is compared with a value.</summary>
        public enum ComparisonType
        {
            Equal,
            NotEqual,
            IsLessThan,
            IsLessThanOrEqualTo,
            IsGreaterThan,
            IsGreaterThanOrEqualTo,
            NotEqualTo,
            GreaterThanOrEqualTo,
        }

        /// <summary>How the conditions of a group are joined.</summary>
        public enum ConjunctorType
        {
            And,
            Or,
        }

        /// <summary>The qualifier of the conditions added.</summary>
        public Qualifier Qualifer
        {
            get { return Qualifier.Format(text.ToString(), parameters.ToArray()); }
        }

        /// <summary>Adds "property = value" (a null value tests for null).</summary>
        public void AppendCondition(string property, object value)
        {
            AppendCondition(property, ComparisonType.Equal, value);
        }

        /// <summary>Adds a comparison of the property with the value.</summary>
        public void AppendCondition(string property, ComparisonType comparison, object value)
        {
            Append(Condition(property, comparison, value));
        }

        /// <summary>Adds the comparisons of the property with each value, joined by OR.</summary>
        public void AppendMultipleOrCondition(string property, ComparisonType comparison, object[] values)
        {
            Append("(" + string.Join(" or ", values.Select(v => Condition(property, comparison, v))) + ")");
        }

        /// <summary>Starts a group whose conditions are joined by <paramref name="conjunctor"/>.</summary>
        public void BeginGroupCondition(ConjunctorType conjunctor)
        {
            Append("(");
            conjunctors.Push(conjunctor == ConjunctorType.Or ? " or " : " and ");
            groupStart = true;
        }

        /// <summary>Ends the group begun last.</summary>
        public void EndGroupCondition()
        {
            conjunctors.Pop();
            text.Append(")");
            groupStart = false;
        }

        private void Append(string condition)
        {
            if (!groupStart)
            {
                text.Append(conjunctors.Count > 0 ? conjunctors.Peek() : " and ");
            }
            text.Append(condition);
            groupStart = condition == "(";
        }

        private string Condition(string property, ComparisonType comparison, object value)
        {
            string[] operators = { "=", "!=", "<", "<=", ">", ">=", "!=", ">=" };
            parameters.Add(value);
            return property + " " + operators[(int)comparison] + " {" + (parameters.Count - 1) + "}";
        }
    }
}
