/*
 * Reads JSON text into Dictionary, List, string, boxed int, double, bool or null values, and
 * writes such object graphs back to JSON text. Deserialize runs a single-pass Parser that peeks
 * with Next and branches on that character into ParseObject, ParseArray, ParseString, ParseNumber
 * or ParseWord, which recurse back into ParseValue for nested values. Serialize walks the value
 * recursively through SerializeValue, with SerializeString handling quoting and escapes. The Json
 * and MiniJSON.Json classes forward both calls here unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// MiniJSON-style reader and writer of the protocol's and the data files' JSON. Objects read as
/// Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;, integers as boxed int (the parsers
/// cast with (int)), other numbers as double.
/// </summary>
public class MyJson
{
    /// <summary>
    /// Null input and any FormatException from the parser both give null, so callers cannot tell
    /// empty from malformed.
    /// </summary>
    public static object Deserialize(string json)
    {
        if (json == null)
        {
            return null;
        }
        Parser parser = new Parser(json);
        try
        {
            // Only the first value is read; text after it is never checked, so "[1] xyz" returns a
            // one-item list.
            return parser.ParseValue();
        }
        catch (FormatException)
        {
            return null;
        }
    }

    public static string Serialize(object obj)
    {
        StringBuilder builder = new StringBuilder();
        SerializeValue(obj, builder);
        return builder.ToString();
    }

    sealed class Parser
    {
        readonly string m_json;
        int m_index;

        public Parser(string json)
        {
            m_json = json;
        }

        void SkipWhite()
        {
            // A byte-order mark is skipped like whitespace, wherever it appears between tokens.
            while (m_index < m_json.Length && (char.IsWhiteSpace(m_json[m_index]) || m_json[m_index] == '\uFEFF'))
            {
                m_index++;
            }
        }

        /// <summary>
        /// Next only peeks: it skips whitespace and returns the current character without consuming
        /// it, so each caller advances m_index itself.
        /// </summary>
        char Next()
        {
            SkipWhite();
            if (m_index >= m_json.Length)
            {
                throw new FormatException("unexpected end");
            }
            return m_json[m_index];
        }

        public object ParseValue()
        {
            char c = Next();
            switch (c)
            {
                case '{':
                    return ParseObject();
                case '[':
                    return ParseArray();
                case '"':
                    return ParseString();
                default:
                    if (c == '-' || char.IsDigit(c))
                    {
                        return ParseNumber();
                    }
                    // Anything that is not an object, array, string or number start must be true,
                    // false or null, or ParseWord throws.
                    return ParseWord();
            }
        }

        Dictionary<string, object> ParseObject()
        {
            Dictionary<string, object> table = new Dictionary<string, object>();
            // Consumes the '{' that ParseValue peeked.
            m_index++;
            if (Next() == '}')
            {
                m_index++;
                return table;
            }
            while (true)
            {
                // A trailing comma such as {"a":1,} fails here, because a key is required after
                // every ','.
                if (Next() != '"')
                {
                    throw new FormatException("key expected");
                }
                string key = ParseString();
                if (Next() != ':')
                {
                    throw new FormatException(": expected");
                }
                m_index++;
                // A repeated key overwrites the earlier value, so {"a":1,"a":2} gives a = 2.
                table[key] = ParseValue();
                char c = Next();
                // The separator is consumed before it is checked, so on '}' the index already
                // points past the object.
                m_index++;
                if (c == '}')
                {
                    return table;
                }
                if (c != ',')
                {
                    throw new FormatException(", expected");
                }
            }
        }

        List<object> ParseArray()
        {
            List<object> array = new List<object>();
            m_index++;
            if (Next() == ']')
            {
                m_index++;
                return array;
            }
            while (true)
            {
                // A trailing comma such as [1,] reaches ParseValue with ']', which falls to
                // ParseWord and throws.
                array.Add(ParseValue());
                char c = Next();
                m_index++;
                if (c == ']')
                {
                    return array;
                }
                if (c != ',')
                {
                    throw new FormatException(", expected");
                }
            }
        }

        string ParseString()
        {
            StringBuilder s = new StringBuilder();
            m_index++;
            while (true)
            {
                if (m_index >= m_json.Length)
                {
                    throw new FormatException("unterminated string");
                }
                // Characters are copied raw with no whitespace skipping, so control characters
                // inside a string are kept as they are.
                char c = m_json[m_index++];
                if (c == '"')
                {
                    return s.ToString();
                }
                if (c != '\\')
                {
                    s.Append(c);
                    continue;
                }
                // A backslash at the very end of the text indexes past the end, which throws an
                // exception other than FormatException, so Deserialize does not catch it.
                char e = m_json[m_index++];
                switch (e)
                {
                    case 'b': s.Append('\b'); break;
                    case 'f': s.Append('\f'); break;
                    case 'n': s.Append('\n'); break;
                    case 'r': s.Append('\r'); break;
                    case 't': s.Append('\t'); break;
                    case 'u':
                        s.Append((char)int.Parse(m_json.Substring(m_index, 4), NumberStyles.HexNumber));
                        m_index += 4;
                        break;
                    // Any other escaped character is appended as itself, which covers \", \\ and
                    // \/; "\q" gives 'q'.
                    default: s.Append(e); break;
                }
            }
        }

        object ParseNumber()
        {
            int start = m_index;
            // Takes any run of these characters, so "1-2" becomes one token and double.Parse
            // throws FormatException, making Deserialize return null.
            while (m_index < m_json.Length && "+-0123456789.eE".IndexOf(m_json[m_index]) >= 0)
            {
                m_index++;
            }
            string number = m_json.Substring(start, m_index - start);
            int i;
            // "42" gives boxed int 42. "3000000000" overflows int and "1.0" or "1e2" contain '.',
            // 'e' or 'E', so each of those becomes a double (3e9, 1.0, 100).
            if (number.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && int.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
            {
                return i;
            }
            return double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        object ParseWord()
        {
            foreach (KeyValuePair<string, object> word in new[] {
                new KeyValuePair<string, object>("true", true),
                new KeyValuePair<string, object>("false", false),
                new KeyValuePair<string, object>("null", null) })
            {
                // Only a prefix is compared, so "nullx" reads null and leaves m_index on 'x' for
                // the caller to reject.
                if (string.CompareOrdinal(m_json, m_index, word.Key, 0, word.Key.Length) == 0)
                {
                    m_index += word.Key.Length;
                    return word.Value;
                }
            }
            throw new FormatException("unexpected character at " + m_index);
        }
    }

    /// <summary>
    /// The order of the checks matters: string and IDictionary are both IEnumerable, so they are
    /// tested before the generic sequence branch.
    /// </summary>
    static void SerializeValue(object value, StringBuilder builder)
    {
        if (value == null)
        {
            builder.Append("null");
        }
        else if (value is string || value is char)
        {
            // A char is written as a one-character JSON string.
            SerializeString(value.ToString(), builder);
        }
        else if (value is bool)
        {
            builder.Append((bool)value ? "true" : "false");
        }
        else if (value is IDictionary)
        {
            IDictionary table = (IDictionary)value;
            builder.Append('{');
            bool first = true;
            foreach (DictionaryEntry entry in table)
            {
                if (!first)
                {
                    builder.Append(',');
                }
                // Keys go through ToString, so an int key 5 is written as "5". Entries follow the
                // dictionary's own enumeration order.
                SerializeString(entry.Key.ToString(), builder);
                builder.Append(':');
                SerializeValue(entry.Value, builder);
                first = false;
            }
            builder.Append('}');
        }
        else if (value is IEnumerable)
        {
            builder.Append('[');
            bool first = true;
            foreach (object item in (IEnumerable)value)
            {
                if (!first)
                {
                    builder.Append(',');
                }
                SerializeValue(item, builder);
                first = false;
            }
            builder.Append(']');
        }
        else if (value is float)
        {
            // "R" with the invariant culture round-trips the value with '.' as the decimal point,
            // e.g. 0.1f gives 0.1.
            builder.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
        }
        else if (value is double || value is decimal)
        {
            builder.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
        }
        else if (value is Enum)
        {
            // An enum is written as its numeric value, not its name.
            builder.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
        }
        else if (value is IConvertible)
        {
            // Integers and other convertible values are written unquoted in the invariant culture.
            builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
        else
        {
            // Any other object is written as its quoted ToString text.
            SerializeString(value.ToString(), builder);
        }
    }

    static void SerializeString(string s, StringBuilder builder)
    {
        builder.Append('"');
        foreach (char c in s)
        {
            switch (c)
            {
                case '"': builder.Append("\\\""); break;
                case '\\': builder.Append("\\\\"); break;
                case '\b': builder.Append("\\b"); break;
                case '\f': builder.Append("\\f"); break;
                case '\n': builder.Append("\\n"); break;
                case '\r': builder.Append("\\r"); break;
                case '\t': builder.Append("\\t"); break;
                default:
                    if (c < ' ')
                    {
                        builder.Append("\\u").Append(((int)c).ToString("x4"));
                    }
                    else
                    {
                        builder.Append(c);
                    }
                    break;
            }
        }
        builder.Append('"');
    }
}

/// <summary>The same JSON reader and writer under the name the game's scripts call.</summary>
public class Json
{
    /// <summary>
    /// Forwards unchanged, so null and malformed input also give null here.
    /// </summary>
    public static object Deserialize(string json)
    {
        return MyJson.Deserialize(json);
    }

    public static string Serialize(object obj)
    {
        return MyJson.Serialize(obj);
    }
}

namespace MiniJSON
{
    /// <summary>The same JSON reader and writer under the name the data loaders call.</summary>
    public class Json
    {
        public static object Deserialize(string json)
        {
            return MyJson.Deserialize(json);
        }

        public static string Serialize(object obj)
        {
            return MyJson.Serialize(obj);
        }
    }
}
