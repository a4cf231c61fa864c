// Stand-in for NSpring's pattern parsing: splits a pattern such as "{ts} [{tn}]: {msg}" into tokens.
// A name in braces is the camel-case name of an event or context property ("year", "weekOfYear",
// "threadName", ...), "msg"/"message", "event", or one of the short names "ts" (timestamp) and "tn"
// (thread name); anything else, braces included, stays literal text.
namespace NSpring.Logging.Common.Pattern
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    internal static class PatternParser
    {
        public static Token[] Parse(string _pattern)
        {
            List<Token> tokens = new List<Token>();
            StringBuilder data = new StringBuilder();
            int i = 0;
            while (i < _pattern.Length)
            {
                int close = _pattern[i] == '{' ? _pattern.IndexOf('}', i + 1) : -1;
                Token token = close > i ? CreateToken(_pattern.Substring(i, close - i + 1)) : null;
                if (token == null)
                {
                    data.Append(_pattern[i]);
                    i++;
                    continue;
                }
                if (data.Length > 0)
                {
                    tokens.Add(new DataToken(data.ToString()));
                    data.Length = 0;
                }
                tokens.Add(token);
                i = close + 1;
            }
            if (data.Length > 0)
            {
                tokens.Add(new DataToken(data.ToString()));
            }
            return tokens.ToArray();
        }

        public static string Format(Token[] _tokens, Event _event)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Token token in _tokens)
            {
                token.Format(_event, sb);
            }
            return sb.ToString();
        }

        private static Token CreateToken(string _text)
        {
            string name = _text.Substring(1, _text.Length - 2);
            switch (name)
            {
                case "msg":
                case "message":
                    return new MessageToken(_text, 0, int.MaxValue, Alignment.Default, Case.Default);
                case "event":
                    return new EventToken(_text);
                case "ts":
                    return new EventPropertyToken(EventPropertyType.Timestamp, _text, 0, int.MaxValue, Alignment.Default, Case.Default);
                case "tn":
                    return new ContextPropertyToken(ContextPropertyType.ThreadName, null, _text, 0, int.MaxValue, Alignment.Default, Case.Default);
            }
            foreach (char c in name)
            {
                if (!char.IsLetter(c))
                {
                    return null;
                }
            }
            string enumName = name.Length == 0 ? name : char.ToUpperInvariant(name[0]) + name.Substring(1);
            EventPropertyType eventProperty;
            if (Enum.TryParse(enumName, false, out eventProperty))
            {
                return new EventPropertyToken(eventProperty, _text, 0, int.MaxValue, Alignment.Default, Case.Default);
            }
            ContextPropertyType contextProperty;
            if (Enum.TryParse(enumName, false, out contextProperty) && contextProperty != ContextPropertyType.Property)
            {
                return new ContextPropertyToken(contextProperty, null, _text, 0, int.MaxValue, Alignment.Default, Case.Default);
            }
            return null;
        }
    }
}
