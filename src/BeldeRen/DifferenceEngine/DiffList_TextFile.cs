using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using BeldeRen;


namespace DifferenceEngine
{
	/// <summary>
	/// This takes a text file and turns it into an Collection of .NET IComparable object.
	/// </summary>
	public class DiffList_TextFile : IDiffList
	{
	
		/// <summary>
		/// Lines longer than this abort the file constructor with InvalidOperationException. The
		/// database constructor applies no length limit.
		/// </summary>
		private const int MaxLineLength = 1024;
		
		private ArrayList _lines;

		public DiffList_TextFile(string fileName)
		{
			_lines = new ArrayList();

			// The reader is disposed even when the length check throws partway through the file.
			using (StreamReader reader = new StreamReader(fileName))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (line.Length > MaxLineLength)
					{
						throw new InvalidOperationException(string.Format("File contains a line greater than {0} characters.", MaxLineLength.ToString()));
					}
					_lines.Add(new TextLine(line));
				}
			}
		}
		/// <summary>
		/// Creates Diff List from DB.
		/// </summary>
		public DiffList_TextFile(int iItemID, CompareItem ItemToLoad)
		{
			_lines = new ArrayList();
			string[] stringSeparators = new string[]{"\n"};
			string sParHTML = "";
			if (ItemToLoad == CompareItem.Current)
			{
				ParagraphDetail oParDet = new ParagraphDetail(iItemID,"");
				sParHTML = oParDet.DetailHtmlFormatted;
			}
			else
			{
				ParagraphDetailHistory oParDet = new ParagraphDetailHistory(iItemID,1);
				sParHTML = oParDet.DetailHtmlFormatted;
			}
			// Existing line breaks are removed first so that only the tag-based breaks below split
			// lines. For example, "a\r\nb<p>c" becomes "ab\nc", which gives two lines.
			sParHTML=  sParHTML.Replace("\r\n","").Replace("\n","") ;
			
			//Divide the memo field into Lines based on <p>,<table> tags
			sParHTML = sParHTML.Replace("<P>","\n").Replace("<p>","\n").Replace("</P>","\n").Replace("</p>","\n");
			sParHTML = sParHTML.Replace("</table>","</table>\n").Replace("</TABLE>","</TABLE>\n")
				.Replace("<table","\n<table").Replace("<TABLE","\n<TABLE");

			//fix for textarea, bring the text before it
			sParHTML = sParHTML.Replace("<TEXTAREA","\n<TEXTAREA").Replace("<textarea","\n<textarea")
				.Replace("</TEXTAREA>","</TEXTAREA>\n").Replace("</textarea>","</textarea>\n");

			//<BR> fix for bringing the text before <br>
			sParHTML = sParHTML.Replace("<BR>","\n").Replace("<br>","\n");
			sParHTML = sParHTML.Replace("<BR/>","\n").Replace("<br/>","\n");
			sParHTML = sParHTML.Replace("<BR />","\n").Replace("<br />","\n");

			//bring <h1> NewLine
			sParHTML = sParHTML.Replace("<H1>","\n<H1>").Replace("<h1>","\n<h1>")
				.Replace("</H1>","</H1>\n").Replace("</h1>","</h1>\n");
			//bring <h2> NewLine
			sParHTML = sParHTML.Replace("<H2>","\n<H2>").Replace("<h2>","\n<h2>")
				.Replace("</H2>","</H2>\n").Replace("</h2>","</h2>\n");
			//bring <h3> NewLine
			sParHTML = sParHTML.Replace("<H3>","\n<H3>").Replace("<h3>","\n<h3>")
				.Replace("</H3>","</H3>\n").Replace("</h3>","</h3>\n");
			//bring <h4> NewLine
			sParHTML = sParHTML.Replace("<H4>","\n<H4>").Replace("<h4>","\n<h4>")
				.Replace("</H4>","</H4>\n").Replace("</h4>","</h4>\n");
			//bring <h5> NewLine
			sParHTML = sParHTML.Replace("<H5>","\n<H5>").Replace("<h5>","\n<h5>")
				.Replace("</H5>","</H5>\n").Replace("</h5>","</h5>\n");

			//INPUT FIX
			sParHTML = sParHTML.Replace("<INPUT","\n<INPUT");

			System.Text.StringBuilder sbSB1 = new StringBuilder ();
			for (int iP = 0 ; iP < sParHTML.Length ; iP++)
			{
				sbSB1.Append(sParHTML[iP]);
			}

			// StringSplitOptions.None keeps empty entries. Adjacent breaks such as "</p><p>"
			// produce an empty line, and a leading tag produces an empty first line. Both are
			// counted by Count() and take part in the comparison.
			string[] result = sbSB1.ToString().Split (stringSeparators, StringSplitOptions.None);
			foreach (string s in result)
			{
				_lines.Add(new TextLine(s));
			}
		}
		
		public int Count()
		{   
			return _lines.Count;
		}
		

		/// <summary>
		/// ArrayList throws ArgumentOutOfRangeException when index is outside 0..Count()-1.
		/// </summary>
		public IComparable GetByIndex(int index)
		{
			return (TextLine)_lines[index];
		}

	}
}
