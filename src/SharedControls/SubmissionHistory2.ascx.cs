/*
 * Shows a vendor's earlier response histories for one project heading in a repeater, newest first,
 * and lets each one be copied into the current response. Initialize stores the four IDs in hidden
 * fields and then binds. BindSubmissionHistory reads the IDs back from those fields, so Initialize
 * must run before any binding. During binding, each repeater row passes its ResponseHistory to a
 * SubmissionHistoryItem2 in history mode. Each row also either wires or hides its copy button,
 * depending on the approval status of the current response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;

namespace SharedControls
{
    /// <summary>
    /// This control displays the response histories of a vendor for a project heading
    /// and also provides the ability to copy a response history into the current
    /// response.
    /// </summary>
    public partial class SubmissionHistory2 : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
      
        }

        /// <summary>
        /// This function serves as the primary means to interact with the control.
        /// It loads the response histories into the repeater control.
        /// </summary>
        /// <param name="iProjectID">The project ID of the submission history.</param>
        /// <param name="iHeadingID">The heading ID of the submission history.</param>
        /// <param name="iVendorID">The vendor ID of the submission history.</param>
        /// <param name="iCurrentID">The ID of the response this control is being used on.</param>
        public void Initialize(int iProjectID, int iHeadingID, int iVendorID, int iCurrentID)
        {
            // The IDs go into hidden inputs so they survive postbacks; BindSubmissionHistory and
            // the item handler read them from there, not from these parameters.
            hdCurrentID.Value = iCurrentID.ToString();
            hdVendorID.Value = iVendorID.ToString();
            hdProjectID.Value = iProjectID.ToString();
            hdHeadingID.Value = iHeadingID.ToString();
            BindSubmissionHistory();
            
        }

        /// <summary>
        /// This function loads the response histories, sorts them by ID with the newest
        /// first and binds them to the repeater.
        /// </summary>
        private void BindSubmissionHistory()
        {
            // Each ID is parsed with Convert.ToInt32, so every hidden field must already hold an
            // integer string.
            ResponseHistories responses = new ResponseHistories(UserID, true, Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(hdHeadingID.Value),
                Convert.ToInt32(hdVendorID.Value));

            rptNegotiate.DataSource = responses;

            // Sorting on ID in descending order puts the highest ID first. The sort happens before
            // DataBind, which is when the repeater reads the rows.
            responses.SortField = "ID";
            responses.SortOrder = SortOrder.Descending;
            responses.Sort();

            rptNegotiate.DataBind();

        }

        /// <summary>
        /// This function initializes the history item control of each repeater item with
        /// its response history.  The copy button is wired up only when the approval status
        /// of the current response allows it, otherwise it is hidden.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event arguments</param>
        private void rptNegotiate_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator rows have no data item or history controls to set up,
            // so only data rows are handled.
            if (e.Item.ItemType == ListItemType.Item ||
                e.Item.ItemType == ListItemType.AlternatingItem ||
                e.Item.ItemType == ListItemType.SelectedItem)
            {
                ResponseHistory item = (ResponseHistory)e.Item.DataItem;

                SubmissionHistoryItem2 submissionControl = (SubmissionHistoryItem2)
                    e.Item.FindControl("SubmissionHistoryItem21");

                HtmlInputButton btnCopyToCurrent =
                    (HtmlInputButton)e.Item.FindControl("btnCopyToCurrent");

                // The approval check depends only on the current response ID, so every row gets
                // the same outcome, although it is queried once per row.
                if (Project.GetApprovalStatus(Convert.ToInt32(hdCurrentID.Value)) == BeldeRen.ApprovalStatus.Approved)
                {
                    // For an item with ID 42, the handler becomes return
                    // CopyHistoryToSubmission('42'); which passes the history ID to the
                    // client-side copy.
                    btnCopyToCurrent.Attributes.Add("onclick",
                        "return CopyHistoryToSubmission('" + 
                        item.ID.ToString() + "');"+
                        "return false;");
                }
                else
                {
                    btnCopyToCurrent.Visible = false;
                }

                submissionControl.Initialize(item, WorkingMode.History, Convert.ToInt32(hdVendorID.Value));
            }
        }

        protected void rptNegotiate_ItemDataBound1(object sender, RepeaterItemEventArgs e)
        {
            // Forwards unchanged to the private handler, which holds the row logic.
            rptNegotiate_ItemDataBound(sender, e);
        }
    }
}
