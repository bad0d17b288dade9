/*
 * Opens one executive summary for a project named in the query string. A signed-in user is
 * required. On the first GET the project and summary IDs are kept in hidden fields, each newly
 * opened document is logged once, and the IDs are handed to the ExecSummaryDetail1 control.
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
    public partial class ShowExecSummaryTable : NormeLin.App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Level = 3;
            RequireLogin();

            RadWindowManager1.Skin = Skin(false, false);

            // Without ProjectID in the query string, nothing is initialized.
            if (!this.IsPostBack && Request.QueryString["ProjectID"] != null)
            {
                (ProjectID.Value) = Request.QueryString["ProjectID"];

                if (Request.QueryString["ExecSummaryID"] != null)
                {
                    (ExecSummaryID.Value) = Request.QueryString["ExecSummaryID"];

                    
                    try 
                    {
                        // A document-open log entry is written only when the ID differs from
                        // Session["DocumentID"], so reloading the same summary does not log it
                        // again. Any exception during loading or logging is discarded and the page
                        // carries on.
                        if (Convert.ToInt32(Session["DocumentID"]) != Convert.ToInt32(Request.QueryString["ExecSummaryID"]))
                        {
                            BeldeRen.Document doc = new BeldeRen.Document(Convert.ToInt32(Request.QueryString["ExecSummaryID"]), this.UserID);
                            BeldeRen.UserLog.Add(BeldeRen.LogType.Document, BeldeRen.ActionWith.Document, this.UserID, "User opened document", doc, Request);
                            Session["DocumentID"] = Convert.ToInt32(Request.QueryString["ExecSummaryID"]);
                        }
                    }
                    catch
                    {
                            
                    }

                    
                }
                else
                {
                    (ExecSummaryID.Value) = "0";
                }

                // With no ExecSummaryID, 0 is passed. A non-numeric ProjectID throws here, because
                // this conversion sits outside the try.
                ExecSummaryDetail1.Initialize(this.UserID, Convert.ToInt32(Request.QueryString["ProjectID"]), Convert.ToInt32(ExecSummaryID.Value));
            }
        }


    }
}
