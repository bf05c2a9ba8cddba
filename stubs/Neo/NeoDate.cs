// Stand-in for the Neo ORM (third-party, not served by any registry): a date value that
// converts to and from DateTime. Serializable, because it is passed as an argument of named
// fetches and qualifiers that cross .NET Remoting to the data store.
using System;

namespace Neo.Core
{
    /// <summary>
    /// A date as Neo passes it to the database.
    /// </summary>
    [Serializable]
    public class NeoDate : IComparable
    {
        /// <summary>
        /// Wraps <paramref name="value"/>.
        /// </summary>
        public NeoDate(DateTime value)
        {
            Value = value;
        }

        /// <summary>
        /// The date.
        /// </summary>
        public DateTime Value { get; private set; }

        /// <summary>
        /// Wraps a DateTime.
        /// </summary>
        public static implicit operator NeoDate(DateTime value)
        {
            return new NeoDate(value);
        }

        /// <summary>
        /// Unwraps to a DateTime.
        /// </summary>
        public static implicit operator DateTime(NeoDate value)
        {
            return value.Value;
        }

        /// <summary>
        /// Compares with another NeoDate or a DateTime; null sorts first.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }
            NeoDate other = obj as NeoDate;
            return Value.CompareTo(other != null ? other.Value : (DateTime)obj);
        }

        /// <summary>
        /// The date as DateTime.ToString gives it.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// The date <paramref name="days"/> days later.
        /// </summary>
        public NeoDate AddDays(double days)
        {
            return new NeoDate(Value.AddDays(days));
        }

        /// <summary>
        /// The date in the DateTime format <paramref name="format"/>.
        /// </summary>
        public string ToString(string format)
        {
            return Value.ToString(format);
        }
    }
}
