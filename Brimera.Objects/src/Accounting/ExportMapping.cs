/*
 * Parses the text conditions of the export mapping into a tree of expression nodes and evaluates
 * them against one ExportRow at a time. Parse runs a recursive-descent parser whose levels set
 * precedence, from lowest to highest: ||, &&, prefix !, then a single comparison or "in" test,
 * then primaries (parentheses, quoted text, numbers, true/false, calls, field names). Each node's
 * Eval returns an untyped value, and IsTrue turns it into a condition. Compare coerces mixed types
 * so fields, literals and function results can be compared. The Regime extension resolves a VAT
 * regime from a category code, the mapping and the run context. Every syntax error, unknown
 * function and unknown flag is raised as an ExportMappingException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects.Accounting
{
    /// <summary>
    /// Raised for unreadable expressions, unknown functions in CallNode and unknown flag names in
    /// Flag.
    /// </summary>
    public class ExportMappingException : Exception
    {
        public ExportMappingException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Passed unchanged to every Eval call. Mapping is read only by Regime for its per-category
    /// table, and Context supplies the fallback regime.
    /// </summary>
    internal class ExportEnv
    {
        public ExportMapping Mapping;
        public AccountingRunContext Context;
    }

    /// <summary>
    /// Expressions du mapping : comparaisons, in, &amp;&amp;, ||, !, fonctions (regime,
    /// flag, acompteTicket), champs et littéraux.
    /// </summary>
    internal abstract class ExportExpression
    {
        /// <summary>
        /// May return a bool, a decimal or string literal, whatever row.Get gives for a field, or a
        /// function result.
        /// </summary>
        public abstract object Eval(ExportRow row, ExportEnv env);

        /// <summary>
        /// Only a boxed true counts. Null, numbers and strings, including the text "true", all
        /// count as false.
        /// </summary>
        public bool IsTrue(ExportRow row, ExportEnv env)
        {
            object value = Eval(row, env);
            return value is bool b && b;
        }

        /// <summary>
        /// An empty or blank condition becomes literal true, so it matches every row. ExpectEnd
        /// rejects leftover text, so "a == 1 b" throws instead of ignoring " b".
        /// </summary>
        public static ExportExpression Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return new LiteralNode(true);
            }
            var parser = new Parser(text);
            ExportExpression node = parser.ParseOr();
            parser.ExpectEnd();
            return node;
        }

        /// <summary>
        /// Only these primitive types count as numbers. Any other value falls through to the
        /// DateTime or string branches of Compare.
        /// </summary>
        private static bool IsNumber(object v) => v is int || v is long || v is decimal || v is double || v is float || v is short || v is byte;

        /// <summary>
        /// Returns the sign of a compared to b and reports equality through the out parameter. The
        /// branches are tried in order: null becomes zero against a number, then bools, then number
        /// against number or numeric text, then numeric text against number, then dates, then
        /// ordinal text. For example, 12.50m against '12.5' parses the text, so the two are equal.
        /// </summary>
        internal static int Compare(object a, object b, out bool equal)
        {
            // Un champ absent comparé à un nombre vaut zéro.
            if (a == null && IsNumber(b)) a = 0m;
            // When both sides are null, neither is replaced, and they end up equal as two empty
            // strings.
            if (b == null && IsNumber(a)) b = 0m;
            // Two bools: false sorts before true.
            if (a is bool ab && b is bool bb)
            {
                equal = ab == bb;
                return ab == bb ? 0 : (ab ? 1 : -1);
            }
            if (IsNumber(a) && (IsNumber(b) || b is string) && TryDecimal(b, out decimal bn0))
            {
                decimal an = Convert.ToDecimal(a, CultureInfo.InvariantCulture);
                equal = an == bn0;
                return an.CompareTo(bn0);
            }
            // Handles text on the left and a number on the right. Text that does not parse, such
            // as 'abc' against 5, drops through to the text comparison of "abc" and "5".
            if (IsNumber(b) && a is string && TryDecimal(a, out decimal an0))
            {
                decimal bn = Convert.ToDecimal(b, CultureInfo.InvariantCulture);
                equal = an0 == bn;
                return an0.CompareTo(bn);
            }
            // A date against a value that is not a date treats that value as DateTime.MinValue, so
            // it is equal only to a MinValue date.
            if (a is DateTime || b is DateTime)
            {
                DateTime adt = a is DateTime ad ? ad : DateTime.MinValue;
                DateTime bdt = b is DateTime bd ? bd : DateTime.MinValue;
                equal = adt == bdt;
                return adt.CompareTo(bdt);
            }
            // This comparison is ordinal and case-sensitive, so "B" sorts before "a". A null side
            // compares as "".
            string sa = a == null ? "" : Convert.ToString(a, CultureInfo.InvariantCulture);
            string sb = b == null ? "" : Convert.ToString(b, CultureInfo.InvariantCulture);
            int comparison = string.CompareOrdinal(sa, sb);
            equal = comparison == 0;
            return comparison;
        }

        /// <summary>
        /// Text is parsed with the invariant culture, so '.' is the decimal point. Values of any
        /// other type fail and yield 0.
        /// </summary>
        private static bool TryDecimal(object v, out decimal result)
        {
            if (v is string s)
            {
                return decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out result);
            }
            if (IsNumber(v))
            {
                result = Convert.ToDecimal(v, CultureInfo.InvariantCulture);
                return true;
            }
            result = 0;
            return false;
        }

        /// <summary>
        /// Holds a constant built by the parser: true, false, a decimal or a quoted string.
        /// </summary>
        private sealed class LiteralNode : ExportExpression
        {
            private readonly object _Value;
            public LiteralNode(object value) { _Value = value; }
            public override object Eval(ExportRow row, ExportEnv env) => _Value;
        }

        private sealed class FieldNode : ExportExpression
        {
            private readonly string _Name;
            public FieldNode(string name) { _Name = name; }
            /// <summary>
            /// The name, dots included, is handed to row.Get as written in the expression.
            /// </summary>
            public override object Eval(ExportRow row, ExportEnv env) => row.Get(_Name);
        }

        private sealed class NotNode : ExportExpression
        {
            private readonly ExportExpression _Inner;
            public NotNode(ExportExpression inner) { _Inner = inner; }
            /// <summary>
            /// Uses IsTrue, so negating any value that is not a bool, null included, gives true.
            /// </summary>
            public override object Eval(ExportRow row, ExportEnv env) => !_Inner.IsTrue(row, env);
        }

        private sealed class LogicNode : ExportExpression
        {
            private readonly bool _And;
            private readonly ExportExpression _Left;
            private readonly ExportExpression _Right;

            public LogicNode(bool and, ExportExpression left, ExportExpression right)
            {
                _And = and;
                _Left = left;
                _Right = right;
            }

            /// <summary>
            /// Both &amp;&amp; and || short-circuit, so the right side is not evaluated once the
            /// left side decides the result.
            /// </summary>
            public override object Eval(ExportRow row, ExportEnv env)
            {
                return _And
                    ? _Left.IsTrue(row, env) && _Right.IsTrue(row, env)
                    : _Left.IsTrue(row, env) || _Right.IsTrue(row, env);
            }
        }

        private sealed class CompareNode : ExportExpression
        {
            private readonly string _Op;
            private readonly ExportExpression _Left;
            private readonly ExportExpression _Right;

            public CompareNode(string op, ExportExpression left, ExportExpression right)
            {
                _Op = op;
                _Left = left;
                _Right = right;
            }

            public override object Eval(ExportRow row, ExportEnv env)
            {
                int comparison = Compare(_Left.Eval(row, env), _Right.Eval(row, env), out bool equal);
                switch (_Op)
                {
                    case "==": return equal;
                    case "!=": return !equal;
                    case "<": return comparison < 0;
                    case ">": return comparison > 0;
                    case "<=": return comparison <= 0;
                    // Also serves ">=", because the parser builds only the six operators it lists.
                    default: return comparison >= 0;
                }
            }
        }

        private sealed class InNode : ExportExpression
        {
            private readonly ExportExpression _Left;
            private readonly List<ExportExpression> _Items;

            public InNode(ExportExpression left, List<ExportExpression> items)
            {
                _Left = left;
                _Items = items;
            }

            /// <summary>
            /// Stops at the first item that Compare finds equal, so '10' in (10) matches. The
            /// parser guarantees at least one item.
            /// </summary>
            public override object Eval(ExportRow row, ExportEnv env)
            {
                object value = _Left.Eval(row, env);
                foreach (ExportExpression item in _Items)
                {
                    Compare(value, item.Eval(row, env), out bool equal);
                    if (equal)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        private sealed class CallNode : ExportExpression
        {
            private readonly string _Name;
            private readonly List<ExportExpression> _Args;

            public CallNode(string name, List<ExportExpression> args)
            {
                _Name = name;
                _Args = args;
            }

            public override object Eval(ExportRow row, ExportEnv env)
            {
                // Function names match case-insensitively. regime() without an argument passes
                // null, which leads Regime to the context or default regime.
                switch (_Name.ToLowerInvariant())
                {
                    case "regime":
                        return env.Regime(_Args.Count > 0 ? _Args[0].Eval(row, env) : null);
                    case "flag":
                        return Flag(_Args[0].Eval(row, env), Convert.ToString(_Args[1].Eval(row, env), CultureInfo.InvariantCulture));
                    case "acompteticket":
                        // Numéro de reçu d'acompte tiré de la valeur, vide s'il n'y en a pas.
                        return DepositTicket.TryGetDepositReceiptNumber(Convert.ToString(_Args[0].Eval(row, env), CultureInfo.InvariantCulture)) ?? "";
                    default:
                        throw new ExportMappingException("fonction inconnue : " + _Name);
                }
            }

            /// <summary>
            /// A null flags value counts as 0. The name IsDepositDeduction is checked before either
            /// enum. Order flags are tried before detail flags, so a name present in both enums
            /// resolves as an order flag. A zero-valued enum member never matches, although every
            /// value contains its bits.
            /// </summary>
            private static bool Flag(object flags, string name)
            {
                int value = flags == null ? 0 : Convert.ToInt32(flags, CultureInfo.InvariantCulture);
                if (string.Equals(name, "IsDepositDeduction", StringComparison.OrdinalIgnoreCase))
                {
                    return DepositTicket.IsDepositDeduction(value);
                }
                if (Enum.TryParse<ESalesOrderFlags>(name, true, out ESalesOrderFlags commande))
                {
                    return (value & (int)commande) == (int)commande && commande != 0;
                }
                if (Enum.TryParse<ESalesOrderDetailFlags>(name, true, out ESalesOrderDetailFlags detail))
                {
                    return (value & (int)detail) == (int)detail && detail != 0;
                }
                throw new ExportMappingException("drapeau inconnu : " + name);
            }
        }

        /// <summary>
        /// Reads _Text once, left to right. Each parse method advances _Pos past what it consumed,
        /// and the caller goes on from there.
        /// </summary>
        private sealed class Parser
        {
            private readonly string _Text;
            private int _Pos;

            public Parser(string text)
            {
                _Text = text;
            }

            public void ExpectEnd()
            {
                SkipSpaces();
                if (_Pos < _Text.Length)
                {
                    // The message quotes at most 12 characters starting where parsing stopped.
                    throw new ExportMappingException("expression illisible près de « " + _Text.Substring(_Pos, Math.Min(12, _Text.Length - _Pos)) + " » dans : " + _Text);
                }
            }

            private void SkipSpaces()
            {
                while (_Pos < _Text.Length && char.IsWhiteSpace(_Text[_Pos]))
                {
                    _Pos++;
                }
            }

            /// <summary>
            /// Plain ordinal prefix match after skipping spaces, with no word boundary. That is why
            /// "in" uses TakeWord instead.
            /// </summary>
            private bool Take(string token)
            {
                SkipSpaces();
                if (string.CompareOrdinal(_Text, _Pos, token, 0, token.Length) == 0)
                {
                    _Pos += token.Length;
                    return true;
                }
                return false;
            }

            /// <summary>Mot isolé (in) : ne coupe pas un mot plus long.</summary>
            private bool TakeWord(string word)
            {
                SkipSpaces();
                // The character after the word must not be a letter or digit, so a field named
                // "index" is not split into "in" + "dex". The word itself matches
                // case-insensitively, so "IN" is accepted.
                if (string.Compare(_Text, _Pos, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) == 0
                    && (_Pos + word.Length >= _Text.Length || !char.IsLetterOrDigit(_Text[_Pos + word.Length])))
                {
                    _Pos += word.Length;
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Builds left-associative chains: "a || b || c" becomes ((a || b) || c). &amp;&amp;
            /// binds tighter because each operand comes from ParseAnd.
            /// </summary>
            public ExportExpression ParseOr()
            {
                ExportExpression left = ParseAnd();
                while (Take("||"))
                {
                    left = new LogicNode(false, left, ParseAnd());
                }
                return left;
            }

            private ExportExpression ParseAnd()
            {
                ExportExpression left = ParseNot();
                while (Take("&&"))
                {
                    left = new LogicNode(true, left, ParseNot());
                }
                return left;
            }

            private ExportExpression ParseNot()
            {
                SkipSpaces();
                // A '!' followed by '=' is left for ParseCompare so that "!=" is not read as a
                // negation. The recursion lets "!!a" negate twice.
                if (_Pos < _Text.Length && _Text[_Pos] == '!' && (_Pos + 1 >= _Text.Length || _Text[_Pos + 1] != '='))
                {
                    _Pos++;
                    return new NotNode(ParseNot());
                }
                return ParseCompare();
            }

            /// <summary>
            /// Allows at most one operator, so "a == b == c" stops after the first comparison and
            /// the rest fails in ExpectEnd. Operands are primaries, so "a == !b" or an &amp;&amp;
            /// inside an operand needs parentheses.
            /// </summary>
            private ExportExpression ParseCompare()
            {
                ExportExpression left = ParsePrimary();
                // Two-character operators come first so that "<=" is not consumed as "<" followed
                // by a stray "=".
                foreach (string op in new[] { "==", "!=", "<=", ">=", "<", ">" })
                {
                    if (Take(op))
                    {
                        return new CompareNode(op, left, ParsePrimary());
                    }
                }
                if (TakeWord("in"))
                {
                    if (!Take("("))
                    {
                        throw new ExportMappingException("« in » attend une liste entre parenthèses : " + _Text);
                    }
                    var items = new List<ExportExpression>();
                    // An empty list "x in ()" fails, because ParsePrimary reaches ')' and throws
                    // on an unexpected character.
                    do
                    {
                        items.Add(ParsePrimary());
                    } while (Take(","));
                    if (!Take(")"))
                    {
                        throw new ExportMappingException("liste « in » non fermée : " + _Text);
                    }
                    return new InNode(left, items);
                }
                return left;
            }

            private ExportExpression ParsePrimary()
            {
                SkipSpaces();
                if (_Pos >= _Text.Length)
                {
                    throw new ExportMappingException("expression incomplète : " + _Text);
                }
                char c = _Text[_Pos];
                if (c == '(')
                {
                    _Pos++;
                    // Restarts at the lowest precedence, so a parenthesised operand can hold ||,
                    // && and !.
                    ExportExpression inner = ParseOr();
                    if (!Take(")"))
                    {
                        throw new ExportMappingException("parenthèse non fermée : " + _Text);
                    }
                    return inner;
                }
                if (c == '\'')
                {
                    var sb = new StringBuilder();
                    _Pos++;
                    // There is no escape sequence: the first following quote ends the text, so a
                    // literal cannot contain a quote.
                    while (_Pos < _Text.Length && _Text[_Pos] != '\'')
                    {
                        sb.Append(_Text[_Pos++]);
                    }
                    if (_Pos >= _Text.Length)
                    {
                        throw new ExportMappingException("texte non fermé : " + _Text);
                    }
                    _Pos++;
                    return new LiteralNode(sb.ToString());
                }
                // A '-' counts only when a digit directly follows it, so "- 3" throws on an
                // unexpected character. The value is a decimal, so it is compared through the
                // decimal branches of Compare.
                if (char.IsDigit(c) || (c == '-' && _Pos + 1 < _Text.Length && char.IsDigit(_Text[_Pos + 1])))
                {
                    int start = _Pos++;
                    // Digits and dots are collected without checking their number, so "1.2.3"
                    // reaches decimal.Parse and fails there with a FormatException.
                    while (_Pos < _Text.Length && (char.IsDigit(_Text[_Pos]) || _Text[_Pos] == '.'))
                    {
                        _Pos++;
                    }
                    return new LiteralNode(decimal.Parse(_Text.Substring(start, _Pos - start), CultureInfo.InvariantCulture));
                }
                if (char.IsLetter(c) || c == '_')
                {
                    int start = _Pos;
                    // Dots are part of the identifier, so "commande.flags" stays one field name.
                    while (_Pos < _Text.Length && (char.IsLetterOrDigit(_Text[_Pos]) || _Text[_Pos] == '_' || _Text[_Pos] == '.'))
                    {
                        _Pos++;
                    }
                    string name = _Text.Substring(start, _Pos - start);
                    if (string.Equals(name, "true", StringComparison.OrdinalIgnoreCase))
                    {
                        return new LiteralNode(true);
                    }
                    if (string.Equals(name, "false", StringComparison.OrdinalIgnoreCase))
                    {
                        return new LiteralNode(false);
                    }
                    // Take skips spaces, so "flag (x, 'A')" is still read as a call. An empty
                    // argument list is accepted.
                    if (Take("("))
                    {
                        var args = new List<ExportExpression>();
                        if (!Take(")"))
                        {
                            do
                            {
                                // Each argument is a full expression, so it may itself contain
                                // comparisons or logic.
                                args.Add(ParseOr());
                            } while (Take(","));
                            if (!Take(")"))
                            {
                                throw new ExportMappingException("appel non fermé : " + _Text);
                            }
                        }
                        return new CallNode(name, args);
                    }
                    return new FieldNode(name);
                }
                throw new ExportMappingException("caractère inattendu « " + c + " » dans : " + _Text);
            }
        }
    }

    internal static class ExportEnvExtensions
    {
        /// <summary>
        /// The category is turned into invariant text before lookup, so literal 1 gives "1", while
        /// 1.0 gives "1.0" and does not match the fixed case.
        /// </summary>
        public static string Regime(this ExportEnv env, object category)
        {
            string code = category == null ? null : Convert.ToString(category, CultureInfo.InvariantCulture);
            // Category "1" returns "debits" before the mapping table is consulted.
            if (code == "1")
            {
                return "debits";
            }
            // An entry that is missing or empty in ParCategorie falls through. For example, a
            // category with no entry and a null Context.Regime ends as "debits".
            if (code != null
                && env.Mapping.Regime != null
                && env.Mapping.Regime.ParCategorie != null
                && env.Mapping.Regime.ParCategorie.TryGetValue(code, out string regime)
                && !string.IsNullOrEmpty(regime))
            {
                return regime;
            }
            return env.Context.Regime ?? "debits";
        }
    }
}
