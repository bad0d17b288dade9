/*
 * Edits the user type named by the usertypeid query value. On first load it hides the permissions
 * control when that value is absent or empty; otherwise it loads that type's permissions and
 * appends the type's name to the heading.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using SharedControls;
using NormeLin.App_Data;
namespace NormeLin
{
   public  partial class EditUserType: NormeLin.App_Data.BasePage
   {
      protected void Page_Load(object sender, EventArgs e)
      {
        this.Level = 2;
	      RequireLogin();
	      if (!this.Page.IsPostBack)
	      {
	          if (Page.Request.QueryString["usertypeid"] == null)
	          {
	              GroupsPermissions1.Visible = false;
	              return;
	          }
           if (Page.Request.QueryString["usertypeid"]=="")
	          {
	              GroupsPermissions1.Visible = false;
	              return;
	          }
		      GroupsPermissions1.Visible = true;
		      // A non-numeric value makes Convert.ToInt32 throw FormatException.
		      int userTypeID = Convert.ToInt32(Page.Request.QueryString["usertypeid"]);
		      GroupsPermissions1.Initialize(userTypeID);
		      UserType t = new UserType(Convert.ToInt32(Request.QueryString["usertypeid"]), "");
		      // Appends the name to the existing heading text; a heading Edit user type becomes
		      // Edit user type: followed by the type's Name.
		      LabelEditUserTypeHeading.Text = String.Format("{0}: {1}", LabelEditUserTypeHeading.Text,t.Name ); 
	      }
      }
   }
}
