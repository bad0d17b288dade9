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

			// This runs before tag escaping, so with bEscapeTags true "a\r\nb" becomes
			// "a&lt;BR&gt;b". Only CR LF pairs are converted, not a lone "\n". A null strString
			// throws.
			szRet = strString.Replace("\r\n", "<BR>");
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
