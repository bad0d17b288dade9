/*
 * Adapts a string to IDiffList so the difference engine can compare text character by character:
 * Count is the string length, and GetByIndex returns each char as an IComparable.
 */
namespace DifferenceEngine
{
    public class DiffList_CharData : IDiffList
    {

        #region Vars
        private char[] _charList;
        #endregion

        #region Constructor
        public DiffList_CharData(string charData)
        {
            _charList = charData.ToCharArray();
        }
        #endregion

        #region Implementation of IDiffList
        public int Count()
        {
            return _charList.Length;
        }

        public System.IComparable GetByIndex(int index)
        {
            return _charList[index];
        }
        #endregion
    }
}
