// Stand-in for the Java runtime's java.text.DateFormat: turns text into a java.util.Date.
namespace java.text
{
    public abstract class DateFormat
    {
        /// <summary>Reads a date from the whole text; throws FormatException when it does not fit.</summary>
        public abstract java.util.Date parse(string source);
    }
}
