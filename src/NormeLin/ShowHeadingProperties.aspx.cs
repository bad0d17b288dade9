/*
 * Shows the name of one heading and, when the heading may still be edited, its property editor in
 * Editor mode. Both ProjectID and HeadingID must be present in the query string, and a signed-in
 * user is required.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace NormeLin
{
    public partial class ShowHeadingProperties : NormeLin.App_Data.BasePage
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();

            if (!this.IsPostBack && Request.QueryString["ProjectID"] != null && Request.QueryString["HeadingID"] != null)
            {
              
                int headingID = Convert.ToInt32(Request.QueryString["HeadingID"]);
                int projectID = Convert.ToInt32(Request.QueryString["ProjectID"]);

                BeldeRen.Heading head = new BeldeRen.Heading(headingID, this.UserID);

                this.lblHeadingName.Text = head.Name;

                // The editor is set up only when the heading has paragraphs and its project's
                // approval status is below InProgress. It uses the heading's own ProjectID and
                // DocumentID.
                if (head.Paragraphs.Count>0 && BeldeRen.Project.GetApprovalStatus(head.ProjectID) < BeldeRen.ProjectApprovalProcessStatus.InProgress)
                {
                    this.HeadingProperties1.Initialize(headingID, head.DocumentID, head.ProjectID, BeldeRen.WorkingMode.Editor, true);
                }

            }
        }
    }
}
