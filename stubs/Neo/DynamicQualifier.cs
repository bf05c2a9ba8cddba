// Stand-in for the Neo ORM (third-party, not served by any registry): builds a qualifier from
// conditions "column = value" put together in nested groups, each joined by AND or OR.
using System.Collections.Generic;

namespace Neo.Core.Qualifiers
{
    public class DynamicQualifier
    {
        private readonly Stack<KeyValuePair<ConjunctorType, List<string>>> groups = new Stack<KeyValuePair<ConjunctorType, List<string>>>();
        private readonly List<object> parameters = new List<object>();
        private readonly List<string> top = new List<string>();

        /// <summary>How the conditions of a group are joined.</summary>
        public enum ConjunctorType
        {
            And,
            Or
        }

        /// <summary>Opens a group whose conditions are joined by <paramref name="conjunctor"/>.</summary>
        public void BeginGroupCondition(ConjunctorType conjunctor)
        {
            groups.Push(new KeyValuePair<ConjunctorType, List<string>>(conjunctor, new List<string>()));
        }

        /// <summary>Adds the condition "column = value" (a null value tests for DB null) to the open group.</summary>
        public void AppendCondition(string column, object value)
        {
            parameters.Add(value);
            Current.Add(column + " = {" + (parameters.Count - 1) + "}");
        }

        /// <summary>Closes the open group; it becomes one condition of the group around it.</summary>
        public void EndGroupCondition()
        {
            KeyValuePair<ConjunctorType, List<string>> group = groups.Pop();
            if (group.Value.Count > 0)
            {
                Current.Add("(" + string.Join(group.Key == ConjunctorType.And ? " AND " : " OR ", group.Value) + ")");
            }
        }

        /// <summary>The qualifier of the conditions (groups still open are left out); null when there are none.</summary>
        public Qualifier Qualifer
        {
            get { return top.Count == 0 ? null : Qualifier.Format(string.Join(" AND ", top), parameters.ToArray()); }
        }

        private List<string> Current
        {
            get { return groups.Count == 0 ? top : groups.Peek().Value; }
        }
    }
}
