/*
 * Reads a whole file into a byte array so that a difference engine can compare it one element at a
 * time through IDiffList. Count gives the byte length, and GetByIndex returns a single byte as
 * IComparable.
 */
using System;
using System.IO;

namespace DifferenceEngine
{
	public class DiffList_BinaryFile : IDiffList
	{
		private		byte[]		_byteList;
		/* constructor */
		public DiffList_BinaryFile(string fileName)
		{		
			FileStream fs = null;
			BinaryReader br = null;

			try
			{
				fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
				int length = (int)fs.Length;
				br = new BinaryReader(fs);
				_byteList = br.ReadBytes(length);
			}
			catch (Exception e) 
			{
				throw (e);
			}
			finally 
			{
				if (null != br)
					br.Close();
				if (null != fs)
					fs.Close();
			}
		}
		/* properties */
		public int Count()
		{ 
			return _byteList.Length; 
		}
		/* methods */
		public IComparable GetByIndex(int index)
		{
			return _byteList[index];
		}
	}
}
