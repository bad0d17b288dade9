/*
 * Orders FileInfo objects by Name using string.CompareTo; if either argument is not a FileInfo,
 * the pair compares as equal and 0 is returned.
 */
using System;
using System.Collections;
using System.IO;

namespace BeldeRen
{
	public class CompareFiles: IComparer
	{
		public CompareFiles()
		{
		
		}


		public int Compare( Object x, Object y )  
		{
            int result = 0;
			if( x is FileInfo && y is FileInfo )
			{
				FileInfo fileX = ( FileInfo ) x;
			    FileInfo fileY = ( FileInfo ) y;
                result = fileX.Name.CompareTo(fileY.Name);
			}
			
			return result;
			
		}
	}
}
