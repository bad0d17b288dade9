/*
 * Emits startup JavaScript that turns browser editing on or off for an element. The script is
 * registered only when the page has a server control with that ID.
 */
namespace BeldeRen.Utils
{
	/// <summary>
	/// Utility class to produce JavaScript code
	/// </summary>
	public class ScriptUtils
	{
		public static void SetContentEditable(System.Web.UI.Page page, string ObjectID, bool bFlag)
		{
			string strAdd = "";
			if( page.FindControl(ObjectID) != null )
			{
				if( bFlag == true )
					strAdd = " { document.getElementById('" + ObjectID + "').contentEditable=true;  document.getElementById('" + ObjectID + "').style.borderWidth='1px'; } ";
				else
					strAdd = " { document.getElementById('" + ObjectID + "').contentEditable=false;  document.getElementById('" + ObjectID + "').style.borderWidth='0px'; } ";

				// The script checks on the client that the element exists, because the server ID
				// and the rendered client ID can differ inside naming containers.
				string script = "<script> if (document.getElementById('" + ObjectID + "')) "  + strAdd + " </script>";
				// RegisterStartupScript keeps only the first script for each key, so a second call
				// for the same ID in one request is ignored.
				page.RegisterStartupScript("SetEdit_" + ObjectID, script);
			}
		}

		public static void SetNoEdit(System.Web.UI.Page page, string ObjectID)
		{
			if( page.FindControl(ObjectID) != null )
			{
				string script = "<script> if (document.getElementById('" + ObjectID + "')) { document.getElementById('" + ObjectID + "').contentEditable=false; }</script>";
				page.RegisterStartupScript("noEdit_" + ObjectID, script);
			}
		}
	}
}
