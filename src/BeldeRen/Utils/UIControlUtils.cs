using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BeldeRen.Utils
{
	/// <summary>
	/// Utility class for UI related operations
	/// </summary>
	public class UIControlUtils
	{
		/// <summary>
		/// Set display and visiblity attributes of the main control and 
		/// any output control.
		/// </summary>
		/// <param name="control">The control object to set attributes for</param>
		/// <param name="bVisible">indicate if the control is visible or invisible</param>
		public static void SetControlVisibility(System.Web.UI.HtmlControls.HtmlControl control, bool bVisible)
		{
			// Both branches clear every inline style on the control first, so any other inline
			// style set earlier is lost. Display and visibility are always set as a pair.
			if (bVisible)
			{
				control.Style.Clear();
				control.Style.Add("DISPLAY", "block"); 
				control.Style.Add("VISIBILITY", "visible"); 
			}
			else
			{
				control.Style.Clear();
				control.Style.Add("DISPLAY", "none"); 
				control.Style.Add("VISIBILITY", "hidden"); 
			}
		}

		/// <summary>
		/// Set display and visiblity attributes of the main control and 
		/// any output control.
		/// </summary>
		/// <param name="control">The control object to set attributes for</param>
		/// <param name="bVisible">indicate if the control is visible or invisible</param>
		public static void SetControlVisibility(System.Web.UI.WebControls.WebControl control, bool bVisible)
		{
			// This follows the same rule as the HtmlControl overload, for server web controls
			// whose Style collection renders as the inline style attribute.
			if (bVisible)
			{
				control.Style.Clear();
				control.Style.Add("DISPLAY", "block"); 
				control.Style.Add("VISIBILITY", "visible"); 
			}
			else
			{
				control.Style.Clear();
				control.Style.Add("DISPLAY", "none"); 
				control.Style.Add("VISIBILITY", "hidden"); 
			}
		}
	}
}
