// Stand-in for the Neo ORM (third-party, not served by any registry): parses qualifier text and
// evaluates it against DataRows, for the object contexts (local rows) and the data store alike.
// Grammar: or := and (OR and)*; and := unary (AND unary)*; unary := NOT unary | ( or ) | operand
// op operand | operand [NOT] LIKE operand | operand IS [NOT] NULL. Operands: column, dotted
// relation path (segment S follows column "SUid" to the row of table S, or of the lookup list
// "ListS" when only that exists), {n}, number, 'text',
// null, true, false. "= null"/"!= null" (or a null parameter) test for DB null; any other
// comparison with a DB null is false. A parameter is converted to the compared column's type, so
// a Guid column matches a Guid given as a string and a bool column matches 0/1.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Neo.Core
{
    /// <summary>
    /// Parameters and relation lookup for evaluating a qualifier.
    /// </summary>
    internal sealed class QualifierScope
    {
        public QualifierScope(object[] parameters, Func<string, object, DataRow> resolve)
        {
            Parameters = parameters ?? new object[] { null };
            Resolve = resolve;
        }

        /// <summary>Values of the {n} placeholders.</summary>
        public object[] Parameters { get; private set; }

        /// <summary>Finds the row of a table by primary key value, or null.</summary>
        public Func<string, object, DataRow> Resolve { get; private set; }
    }

    /// <summary>
    /// A parsed qualifier.
    /// </summary>
    internal abstract class QualifierExpression
    {
        private static readonly ConcurrentDictionary<string, QualifierExpression> Cache = new ConcurrentDictionary<string, QualifierExpression>();

        /// <summary>
        /// True when <paramref name="row"/> satisfies the condition.
        /// </summary>
        public abstract bool Matches(DataRow row, QualifierScope scope);

        /// <summary>
        /// Parses qualifier text (cached); throws NeoException on a syntax error.
        /// </summary>
        public static QualifierExpression Parse(string text)
        {
            if (text == null)
            {
                throw new NeoException("A qualifier needs text.");
            }
            return Cache.GetOrAdd(text, t => new Parser(t).ParseAll());
        }

        /// <summary>
        /// True when <paramref name="row"/> satisfies <paramref name="qualifier"/> (null: always).
        /// </summary>
        public static bool Evaluate(string qualifier, DataRow row, QualifierScope scope)
        {
            return qualifier == null || Parse(qualifier).Matches(row, scope);
        }

        /// <summary>
        /// Converts a value to a column's type; null and DBNull give null.
        /// </summary>
        public static object Coerce(object value, Type type)
        {
            if (value == null || value == DBNull.Value)
            {
                return null;
            }
            if (value is NeoDate)
            {
                value = ((NeoDate)value).Value;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            try
            {
                string text = value as string;
                if (type == typeof(Guid))
                {
                    return text != null ? new Guid(text.Trim()) : (object)new Guid((byte[])value);
                }
                if (type == typeof(bool))
                {
                    if (text != null)
                    {
                        text = text.Trim();
                        return text == "1" || (text != "0" && bool.Parse(text));
                    }
                    return Convert.ToDecimal(value, CultureInfo.InvariantCulture) != 0;
                }
                if (type == typeof(DateTime) && text != null)
                {
                    return DateTime.Parse(text, CultureInfo.InvariantCulture);
                }
                if (type == typeof(string))
                {
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
                }
                if (value is Enum)
                {
                    value = Convert.ToInt64(value, CultureInfo.InvariantCulture);
                }
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw new NeoException("Cannot use the value '" + value + "' (" + value.GetType().Name + ") as " + type.Name + ".", ex);
            }
        }

        private static int Compare(object a, object b)
        {
            string sa = a as string;
            string sb = b as string;
            if (sa != null && sb != null)
            {
                return string.Compare(sa, sb, StringComparison.OrdinalIgnoreCase);
            }
            byte[] ba = a as byte[];
            byte[] bb = b as byte[];
            if (ba != null && bb != null)
            {
                return Convert.ToBase64String(ba) == Convert.ToBase64String(bb) ? 0 : 1;
            }
            IComparable comparable = a as IComparable;
            if (comparable == null)
            {
                throw new NeoException("Values of type " + a.GetType().Name + " cannot be compared.");
            }
            return comparable.CompareTo(b);
        }

        private sealed class Or : QualifierExpression
        {
            private readonly QualifierExpression left;
            private readonly QualifierExpression right;

            public Or(QualifierExpression left, QualifierExpression right)
            {
                this.left = left;
                this.right = right;
            }

            public override bool Matches(DataRow row, QualifierScope scope)
            {
                return left.Matches(row, scope) || right.Matches(row, scope);
            }
        }

        private sealed class And : QualifierExpression
        {
            private readonly QualifierExpression left;
            private readonly QualifierExpression right;

            public And(QualifierExpression left, QualifierExpression right)
            {
                this.left = left;
                this.right = right;
            }

            public override bool Matches(DataRow row, QualifierScope scope)
            {
                return left.Matches(row, scope) && right.Matches(row, scope);
            }
        }

        private sealed class Not : QualifierExpression
        {
            private readonly QualifierExpression inner;

            public Not(QualifierExpression inner)
            {
                this.inner = inner;
            }

            public override bool Matches(DataRow row, QualifierScope scope)
            {
                return !inner.Matches(row, scope);
            }
        }

        private sealed class IsNull : QualifierExpression
        {
            private readonly Operand operand;

            public IsNull(Operand operand)
            {
                this.operand = operand;
            }

            public override bool Matches(DataRow row, QualifierScope scope)
            {
                return operand.Evaluate(row, scope).Value == null;
            }
        }

        private sealed class Like : QualifierExpression
        {
            private readonly Operand left;
            private readonly Operand right;

            public Like(Operand left, Operand right)
            {
                this.left = left;
                this.right = right;
            }

            public override bool Matches(DataRow row, QualifierScope scope)
            {
                object value = left.Evaluate(row, scope).Value;
                object pattern = right.Evaluate(row, scope).Value;
                if (value == null || pattern == null)
                {
                    return false;
                }
                StringBuilder regex = new StringBuilder("^");
                foreach (char c in Convert.ToString(pattern, CultureInfo.InvariantCulture))
                {
                    regex.Append(c == '%' ? ".*" : c == '_' ? "." : Regex.Escape(c.ToString()));
                }
                regex.Append("$");
                return Regex.IsMatch(Convert.ToString(value, CultureInfo.InvariantCulture), regex.ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }
        }

        private sealed class Comparison : QualifierExpression
        {
            private readonly Operand left;
            private readonly string op;
            private readonly Operand right;

            public Comparison(Operand left, string op, Operand right)
            {
                this.left = left;
                this.op = op;
                this.right = right;
            }

            public override bool Matches(DataRow row, QualifierScope scope)
            {
                OperandValue l = left.Evaluate(row, scope);
                OperandValue r = right.Evaluate(row, scope);
                bool equality = op == "=" || op == "!=";
                if (equality && (l.IsNullTest || r.IsNullTest))
                {
                    bool isNull = l.IsNullTest ? r.Value == null : l.Value == null;
                    return op == "=" ? isNull : !isNull;
                }
                if (l.Value == null || r.Value == null)
                {
                    return false;
                }
                object a = l.Value;
                object b = r.Value;
                if (l.ColumnType != null)
                {
                    b = Coerce(b, l.ColumnType);
                }
                else if (r.ColumnType != null)
                {
                    a = Coerce(a, r.ColumnType);
                }
                else
                {
                    a = Coerce(a, a is NeoDate ? typeof(DateTime) : a.GetType());
                    b = Coerce(b, a.GetType());
                }
                int c = Compare(a, b);
                switch (op)
                {
                    case "=":
                        return c == 0;
                    case "!=":
                        return c != 0;
                    case "<":
                        return c < 0;
                    case ">":
                        return c > 0;
                    case "<=":
                        return c <= 0;
                    default:
                        return c >= 0;
                }
            }
        }

        private struct OperandValue
        {
            /// <summary>The value; null for DB null.</summary>
            public object Value;

            /// <summary>The column's type when the operand is a column.</summary>
            public Type ColumnType;

            /// <summary>True for the null literal and for a null parameter.</summary>
            public bool IsNullTest;
        }

        private abstract class Operand
        {
            public abstract OperandValue Evaluate(DataRow row, QualifierScope scope);
        }

        private sealed class Constant : Operand
        {
            private readonly object value;

            public Constant(object value)
            {
                this.value = value;
            }

            public override OperandValue Evaluate(DataRow row, QualifierScope scope)
            {
                return new OperandValue { Value = value, IsNullTest = value == null };
            }
        }

        private sealed class Parameter : Operand
        {
            private readonly int index;

            public Parameter(int index)
            {
                this.index = index;
            }

            public override OperandValue Evaluate(DataRow row, QualifierScope scope)
            {
                if (index >= scope.Parameters.Length)
                {
                    throw new NeoException("The qualifier uses {" + index + "} but has " + scope.Parameters.Length + " parameter(s).");
                }
                object value = scope.Parameters[index];
                if (value == DBNull.Value)
                {
                    value = null;
                }
                return new OperandValue { Value = value, IsNullTest = value == null };
            }
        }

        private sealed class ColumnPath : Operand
        {
            private readonly string[] path;

            public ColumnPath(string path)
            {
                this.path = path.Split('.');
            }

            public override OperandValue Evaluate(DataRow row, QualifierScope scope)
            {
                DataRow current = row;
                for (int i = 0; i < path.Length - 1; i++)
                {
                    object key = Read(current, path[i] + "Uid");
                    current = key == null ? null : scope.Resolve(path[i], key);
                    if (current == null)
                    {
                        return new OperandValue();
                    }
                }
                string column = path[path.Length - 1];
                return new OperandValue { Value = Read(current, column), ColumnType = current.Table.Columns[column].DataType };
            }

            private static object Read(DataRow row, string column)
            {
                if (!row.Table.Columns.Contains(column))
                {
                    throw new NeoException("Table '" + row.Table.TableName + "' has no column '" + column + "'.");
                }
                object value = row.RowState == DataRowState.Deleted ? row[column, DataRowVersion.Original] : row[column];
                return value == DBNull.Value ? null : value;
            }
        }

        private sealed class Parser
        {
            private readonly string text;
            private readonly List<string> tokens = new List<string>();
            private int position;

            public Parser(string text)
            {
                this.text = text;
                Tokenize();
            }

            public QualifierExpression ParseAll()
            {
                QualifierExpression result = ParseOr();
                if (position < tokens.Count)
                {
                    throw Error("unexpected '" + tokens[position] + "'");
                }
                return result;
            }

            private QualifierExpression ParseOr()
            {
                QualifierExpression left = ParseAnd();
                while (IsKeyword(Peek(), "OR"))
                {
                    position++;
                    left = new Or(left, ParseAnd());
                }
                return left;
            }

            private QualifierExpression ParseAnd()
            {
                QualifierExpression left = ParseUnary();
                while (IsKeyword(Peek(), "AND"))
                {
                    position++;
                    left = new And(left, ParseUnary());
                }
                return left;
            }

            private QualifierExpression ParseUnary()
            {
                string token = Peek();
                if (IsKeyword(token, "NOT"))
                {
                    position++;
                    return new Not(ParseUnary());
                }
                if (token == "(")
                {
                    position++;
                    QualifierExpression inner = ParseOr();
                    Expect(")");
                    return inner;
                }
                Operand left = ParseOperand();
                string op = Next();
                if (IsKeyword(op, "IS"))
                {
                    bool negate = IsKeyword(Peek(), "NOT");
                    if (negate)
                    {
                        position++;
                    }
                    if (!IsKeyword(Next(), "NULL"))
                    {
                        throw Error("IS must be followed by NULL or NOT NULL");
                    }
                    QualifierExpression isNull = new IsNull(left);
                    return negate ? new Not(isNull) : isNull;
                }
                if (IsKeyword(op, "NOT") && IsKeyword(Peek(), "LIKE"))
                {
                    position++;
                    return new Not(new Like(left, ParseOperand()));
                }
                if (IsKeyword(op, "LIKE"))
                {
                    return new Like(left, ParseOperand());
                }
                switch (op)
                {
                    case "=":
                    case "==":
                        return new Comparison(left, "=", ParseOperand());
                    case "!=":
                    case "<>":
                        return new Comparison(left, "!=", ParseOperand());
                    case "<":
                    case ">":
                    case "<=":
                    case ">=":
                        return new Comparison(left, op, ParseOperand());
                    default:
                        throw Error(op == null ? "a comparison is incomplete" : "unknown operator '" + op + "'");
                }
            }

            private Operand ParseOperand()
            {
                string token = Next();
                if (token == null)
                {
                    throw Error("an operand is missing");
                }
                if (token.StartsWith("{", StringComparison.Ordinal))
                {
                    return new Parameter(int.Parse(token.Substring(1, token.Length - 2), CultureInfo.InvariantCulture));
                }
                if (token.StartsWith("'", StringComparison.Ordinal))
                {
                    return new Constant(token.Substring(1, token.Length - 2).Replace("''", "'"));
                }
                if (char.IsDigit(token[0]) || token[0] == '-')
                {
                    if (token.Contains("."))
                    {
                        return new Constant(decimal.Parse(token, CultureInfo.InvariantCulture));
                    }
                    return new Constant(long.Parse(token, CultureInfo.InvariantCulture));
                }
                if (IsKeyword(token, "NULL"))
                {
                    return new Constant(null);
                }
                if (IsKeyword(token, "TRUE") || IsKeyword(token, "FALSE"))
                {
                    return new Constant(IsKeyword(token, "TRUE"));
                }
                if (char.IsLetter(token[0]) || token[0] == '_')
                {
                    return new ColumnPath(token);
                }
                throw Error("unexpected '" + token + "'");
            }

            private void Tokenize()
            {
                int i = 0;
                while (i < text.Length)
                {
                    char c = text[i];
                    if (char.IsWhiteSpace(c))
                    {
                        i++;
                        continue;
                    }
                    int start = i;
                    if (c == '{')
                    {
                        i = text.IndexOf('}', i);
                        if (i < 0)
                        {
                            throw Error("a { has no }");
                        }
                        i++;
                    }
                    else if (c == '\'')
                    {
                        i++;
                        while (true)
                        {
                            if (i >= text.Length)
                            {
                                throw Error("a string has no closing quote");
                            }
                            if (text[i] == '\'')
                            {
                                if (i + 1 < text.Length && text[i + 1] == '\'')
                                {
                                    i += 2;
                                    continue;
                                }
                                i++;
                                break;
                            }
                            i++;
                        }
                    }
                    else if (char.IsDigit(c) || (c == '-' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
                    {
                        i++;
                        while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.'))
                        {
                            i++;
                        }
                    }
                    else if (char.IsLetter(c) || c == '_')
                    {
                        while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '.'))
                        {
                            i++;
                        }
                    }
                    else if (c == '(' || c == ')')
                    {
                        i++;
                    }
                    else if (i + 1 < text.Length && (text.Substring(i, 2) == "==" || text.Substring(i, 2) == "!=" || text.Substring(i, 2) == "<>"
                        || text.Substring(i, 2) == "<=" || text.Substring(i, 2) == ">="))
                    {
                        i += 2;
                    }
                    else if (c == '=' || c == '<' || c == '>')
                    {
                        i++;
                    }
                    else
                    {
                        throw Error("unexpected character '" + c + "'");
                    }
                    tokens.Add(text.Substring(start, i - start));
                }
            }

            private static bool IsKeyword(string token, string keyword)
            {
                return token != null && string.Equals(token, keyword, StringComparison.OrdinalIgnoreCase);
            }

            private string Peek()
            {
                return position < tokens.Count ? tokens[position] : null;
            }

            private string Next()
            {
                return position < tokens.Count ? tokens[position++] : null;
            }

            private void Expect(string token)
            {
                if (Next() != token)
                {
                    throw Error("'" + token + "' expected");
                }
            }

            private NeoException Error(string problem)
            {
                return new NeoException("Qualifier \"" + text + "\": " + problem + ".");
            }
        }
    }
}
