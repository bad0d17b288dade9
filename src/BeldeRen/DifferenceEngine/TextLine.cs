namespace DifferenceEngine
{
    using System;
    /*
     * Class representing a line in a file.
     */
    public class TextLine : IComparable {
        public string Line;
        public int _hash;

        public TextLine (string str)
        {
            // Make tabs into 4 space chars
            Line = str.Replace("\t","    ");
            // The hash comes from the raw text, so a tab and four spaces need not compare equal.
            _hash = str.GetHashCode ();
        }

        public int CompareTo(object obj)
        {
            return _hash.CompareTo (((TextLine)obj)._hash);
        }
    }
}
