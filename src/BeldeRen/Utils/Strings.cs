using System;

namespace BeldeRen.Utils
{
	/// <summary>
	/// Utility class for string operations
	/// </summary>
	public class Strings
	{
		public static string HtmlEscape(string strString, bool bEscapeTags)
		{
			string szRet;
			szRet = strString;

			// Line breaks are converted after tag escaping, so "a\r\nb" becomes
			// "a<BR>b". Only CR LF pairs are converted, not a lone "\n". A null strString
			// throws.
			szRet = strString.Replace("&", "&amp;");
			szRet = szRet.Replace(@"\", "&bsol;");
			szRet = szRet.Replace("+", "&plus;");
			szRet = szRet.Replace("*", "&ast;");
			szRet = szRet.Replace("\"", "&quot;");
			szRet = szRet.Replace("'", "&apos;");
			szRet = szRet.Replace("#", "&num;");
			if (bEscapeTags)
			{
				szRet = szRet.Replace("<", "&lt;");
				szRet = szRet.Replace(">", "&gt;");
				szRet = szRet.Replace("/", "&sol;");
			}
			szRet = szRet.Replace("\r\n", "<BR>");
			return szRet;
		}

		/// <summary>
		/// Escape all the HTML special tags characters
		/// </summary>
		/// <param name='strString'>
		///     string to modify
		/// </param>
		public static string HtmlEscape(string strString)
		{
			return HtmlEscape(strString, true);
		}
	}
}
