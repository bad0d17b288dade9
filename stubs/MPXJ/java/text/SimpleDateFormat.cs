// Stand-in for the Java runtime's java.text.SimpleDateFormat: parses text by a date pattern, with month names of the current culture.
using System;
using System.Globalization;

namespace java.text
{
    public class SimpleDateFormat : DateFormat
    {
        readonly string m_Pattern;

        /// <summary>
        /// Takes a pattern of the letters d, M, y, H, h, m and s, which mean the same in Java and
        /// .NET patterns, with any other non-letter characters and 'quoted' text between them.
        /// </summary>
        public SimpleDateFormat(string pattern)
        {
            bool quoted = false;
            foreach (char c in pattern)
            {
                if (c == '\'')
                    quoted = !quoted;
                else if (!quoted && char.IsLetter(c) && "dMyHhms".IndexOf(c) < 0)
                    throw new ArgumentException(string.Format("Pattern letter '{0}' is not supported", c), "pattern");
            }
            m_Pattern = pattern;
        }

        public override java.util.Date parse(string source)
        {
            return new java.util.Date(DateTime.ParseExact(source, m_Pattern, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces));
        }
    }
}
