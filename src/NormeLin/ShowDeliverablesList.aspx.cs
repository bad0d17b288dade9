/*
 * Shows the deliverables list for the project in the ProjectID query value, after requiring a
 * login. Without that value the list is never initialized.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace NormeLin {
	public partial class ShowDeliverablesList : NormeLin.App_Data.BasePage
	{


		protected void Page_Load(object sender, EventArgs e)
		{
			Level= NormeLin.App_Data.BasePage.PageLevel.ProjectLevel;
			RequireLogin();

			if (! IsPostBack)
            {
                if (Request.QueryString["ProjectID"] != null)
				{
					DeliverablesList1.Initialize( Convert.ToInt32(Request.QueryString["ProjectID"]) ); 
				}
			}

		}
	}
}
