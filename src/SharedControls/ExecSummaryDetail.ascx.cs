/*
 * Hosts an ExecSummary control on one tab and its history on another, or shows a message when the
 * project has no summary. Initialize keeps the user context, project and summary IDs in hidden
 * fields so the history tab can read them on a later postback.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;

namespace SharedControls
{
    public partial class ExecSummaryDetail1 : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            this.RadTabStrip1.Skin = this.Skin(false, false);
        }

        public void Initialize(int iUserContextID, int iProjectID, int iExecSummaryID)
        {
            UserContextID.Value = iUserContextID.ToString();
            ProjectID.Value = iProjectID.ToString();
            // A summary ID of 0 means open the project's first summary, shown read-only; a real ID
            // is opened editable. With no summaries at all, the panel is hidden, the message
            // shown, and ExecSummaryID stays unset.
            if (iExecSummaryID == 0)
            {
                BeldeRen.ExecSummaries eobjExecSummaries = new BeldeRen.ExecSummaries(iProjectID, iUserContextID, true);
                if (eobjExecSummaries.Count > 0)
                {
                    BeldeRen.ExecSummary eobjExecSummary = eobjExecSummaries[0];
                    this.ExecSummary1.Initialize(iUserContextID, iProjectID, eobjExecSummary.ID, true);
                    ExecSummaryID.Value = eobjExecSummary.ID.ToString();
                    this.ExecSummary1.Initialize(iUserContextID, iProjectID, Convert.ToInt32(ExecSummaryID.Value), true);
                }
                else
                {
                    HideAll();
                    return;
                }
            }
            else
            {
                ExecSummaryID.Value = iExecSummaryID.ToString();
                this.ExecSummary1.Initialize(iUserContextID, iProjectID, Convert.ToInt32(ExecSummaryID.Value), false);
            }
        }

        private void HideAll()
        {
            Panel1.Visible = false;
            lblMsg.Visible = true;
        }

        /// <summary>
        /// The detail tab reloads the page at its raw URL, which ends this response; the history
        /// tab parses the IDs stored by Initialize, so it throws if they were never set.
        /// </summary>
        protected void RadTabStrip1_TabClick(object sender, Telerik.Web.UI.RadTabStripEventArgs e)
        {
            switch (e.Tab.ID)
            {
                case "TabDetail":
                    Response.Redirect(Request.RawUrl);
                    break;
                case "TabHistory":
                    ExecSummaryHistory1.initialize(Convert.ToInt32(ExecSummaryID.Value), Convert.ToInt32(ProjectID.Value));
                    break;
            }
        }
    }
}
