// Stand-in for the Neo ORM (third-party, not served by any registry): a fetch condition written
// as text with {0}, {1}, ... placeholders and the values bound to them, for example
// Qualifier.Format("PatientUid = {0} AND (InactiveDate = null OR InactiveDate > {1})", uid, date).
// The text is checked when the qualifier is made and evaluated against rows by QualifierExpression.
using System;

namespace Neo.Core
{
    /// <summary>
    /// A condition on the rows of a table, with its parameter values.
    /// </summary>
    [Serializable]
    public class Qualifier
    {
        internal Qualifier(string text, object[] parameters)
        {
            Text = text;
            Parameters = parameters ?? new object[] { null };
        }

        /// <summary>
        /// The condition text with its {n} placeholders.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// The values bound to the placeholders.
        /// </summary>
        public object[] Parameters { get; private set; }

        /// <summary>
        /// Makes a qualifier of <paramref name="format"/> with <paramref name="parameters"/> bound to
        /// its {n} placeholders. Supported: column or dotted relation path (Patient.PersonUid
        /// follows the PatientUid column to the Patient row), =, ==, !=, &lt;&gt;, &lt;, &gt;,
        /// &lt;=, &gt;=, LIKE, null, numbers, 'strings', true/false, AND, OR (AND binds tighter),
        /// NOT and parentheses.
        /// </summary>
        public static Qualifier Format(string format, params object[] parameters)
        {
            QualifierExpression.Parse(format);
            return new Qualifier(format, parameters);
        }

        /// <summary>
        /// The text with the parameter values written in, for reading.
        /// </summary>
        public override string ToString()
        {
            string result = Text;
            for (int i = 0; i < Parameters.Length; i++)
            {
                result = result.Replace("{" + i + "}", Parameters[i] == null ? "null" : "'" + Parameters[i] + "'");
            }
            return result;
        }
    }
}
