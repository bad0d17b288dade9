/*
 * Shows one executive summary of a project as six multi-line text fields with project, currency
 * and last-update labels, and lets a permitted user edit them. Initialize stores the project and
 * summary IDs in hidden fields and sets the save button from a role check. It also decides from
 * the project's approval status and its filtered vendor-unit links whether the pricing documents
 * panel appears. bindDataToControl and the save handler read those hidden fields back on later
 * requests. In read-only mode the text boxes are hidden and their text is shown through HTML
 * labels.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;

namespace SharedControls
{
    public partial class ExecSummary : BaseUserControl
    {
        protected System.Data.DataTable dt;
        protected System.Data.DataTable dtVendorName;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public void Initialize(int iUserContextID, int iProjectID, int iExecSummaryID, bool isReadOnly)
        {
            txtDescription.Attributes.Add("OnKeyUp", "fitTheArea(this.id);");
            txtTenderProcess.Attributes.Add("OnKeyUp", "fitTheArea(this.id);");
            txtReview.Attributes.Add("OnKeyUp", "fitTheArea(this.id);");
            txtClarified.Attributes.Add("OnKeyUp", "fitTheArea(this.id);");
            txtFinalResult.Attributes.Add("OnKeyUp", "fitTheArea(this.id);");
            txtRecommendation.Attributes.Add("OnKeyUp", "fitTheArea(this.id);");

            // A summary is loaded here only to read its HeadingID, which is the key for the Update
            // permission that enables the save button.
            BeldeRen.ExecSummary eobjTemp = new BeldeRen.ExecSummary(iExecSummaryID, "");
            this.btnSaveChange.Enabled = BeldeRen.RoleManager.IsEnable(UserID, eobjTemp.HeadingID, BeldeRen.Permisson.Update);

            if (isReadOnly)
                SetControlReadOnly();
            // These hidden fields carry the IDs across postbacks; bindDataToControl and
            // btnSaveChange_Click parse them with Convert.ToInt32, which throws if they were never
            // filled.
            hdProjectID.Value = iProjectID.ToString();
            hdExecSummaryID.Value = iExecSummaryID.ToString();

            //Check if there is pricing required for this project. ExecSummary will only show up if
            //  project is priced or waiving pricing.
            //
            BeldeRen.Project eobjProject = new BeldeRen.Project(iProjectID, iUserContextID);

            BeldeRen.UnitProjectLinkList eobjUnitProjectLinks = new BeldeRen.UnitProjectLinkList(iUserContextID, iProjectID, false);
            eobjUnitProjectLinks.LoadVendorUnitsByProject();
            // The two pending-vendor statuses drop no-bid links; the approval statuses also drop
            // no-bid-and-TPI links; any other status keeps every loaded link.
            switch (eobjProject.ApprovalStatus)
            {
                case BeldeRen.ApprovalStatus.TSPPendingVendor:
                case BeldeRen.ApprovalStatus.TSPPendingAddressed:
                    eobjUnitProjectLinks.FilterNoBids();
                    break;
                case BeldeRen.ApprovalStatus.TSPPendingApproval:
                case BeldeRen.ApprovalStatus.TSPApproved:
                case BeldeRen.ApprovalStatus.TSPRejected:
                    eobjUnitProjectLinks.FilterNoBids();
                    eobjUnitProjectLinks.FilterNoBidsAndTPI();
                    break;
            }


            // The panel needs at least one remaining link and a status at or beyond Priced in the
            // enum's order; with zero links left it stays hidden whatever the status.
            if (eobjUnitProjectLinks.Count > 0 && eobjProject.ApprovalStatus >= BeldeRen.ApprovalStatus.Priced)
            {
                Panel1.Visible = true;
                PricingDocumentsTable1.Initialize(Convert.ToInt32(hdProjectID.Value), eobjProject.CurrencyID);
            }
            else
            {
                Panel1.Visible = false;
            }

            bindDataToControl();
        }

        /// <summary>
        /// Swaps each text box for its label, using whatever text the box holds at the moment of
        /// the call, and hides the save button.
        /// </summary>
        public void SetControlReadOnly()
        {
            btnSaveChange.Visible = false;
            LabeltxtDescription.Text = ToMultilineHtml(txtDescription.Text);
            txtDescription.Visible = false;

            LabeltxtTenderProcess.Text = ToMultilineHtml(txtTenderProcess.Text);
            txtTenderProcess.Visible = false;

            LabeltxtReview.Text = ToMultilineHtml(txtReview.Text);
            txtReview.Visible = false;

            LabeltxtClarified.Text = ToMultilineHtml(txtClarified.Text);
            txtClarified.Visible = false;

            LabeltxtFinalResult.Text = ToMultilineHtml(txtFinalResult.Text);
            txtFinalResult.Visible = false;

            LabeltxtRecommendation.Text = ToMultilineHtml(txtRecommendation.Text);
            txtRecommendation.Visible = false;
        }

        /// <summary>
        /// Encodes first and only then turns CRLF pairs into &lt;br/&gt;, so user text cannot add
        /// markup while the inserted breaks survive; null becomes empty. Example: "a&lt;b\r\nc"
        /// gives "a&amp;lt;b&lt;br/&gt;c", and a lone "\n" is left as is.
        /// </summary>
        private static string ToMultilineHtml(string text)
        {
            return HttpUtility.HtmlEncode(text ?? string.Empty).Replace("\r\n", "<br/>");
        }

        public void SetDtNull()
        {
            dtVendorName = null;
            dt = null;
        }

        /// <summary>
        /// Reloads the summary by the hidden-field ID for the current user and overwrites all six
        /// text boxes and the info labels; the update time shows day, abbreviated month and
        /// four-digit year.
        /// </summary>
        public void bindDataToControl()
        {
            BeldeRen.ExecSummary eobjExecSummary = new BeldeRen.ExecSummary(Convert.ToInt32(hdExecSummaryID.Value), "", this.UserID);

            txtDescription.Text = eobjExecSummary.Description;
            txtTenderProcess.Text = eobjExecSummary.TenderProcess;
            txtReview.Text = eobjExecSummary.Review;
            txtClarified.Text = eobjExecSummary.Clarified;
            txtFinalResult.Text = eobjExecSummary.FinalResult;
            txtRecommendation.Text = eobjExecSummary.Recommendation;


            lblCurrency.Text = eobjExecSummary.Currency;
            lblProjectName.Text = eobjExecSummary.ProjectName;
            lblUpdateby.Text = eobjExecSummary.UserName;
            lblUpdateTime.Text = eobjExecSummary.UpdateTime.ToString("dd MMM yyyy");
        }

        /// <summary>
        /// History is recorded while the object still holds the values just loaded, before the form
        /// text is copied onto it; the form is then rebound from a fresh load by ID.
        /// </summary>
        protected void btnSaveChange_Click(object sender, EventArgs e)
        {
            BeldeRen.ExecSummary eobjExecSummary = new BeldeRen.ExecSummary(Convert.ToInt32(hdExecSummaryID.Value), "", this.UserID);

            saveHistory(eobjExecSummary);

            
            eobjExecSummary.UpdateTime = BeldeRen.Utils.Globals.TimeZoneOffSet;
            eobjExecSummary.UpdateUserID = this.UserID;
            eobjExecSummary.ProjectID = Convert.ToInt32(hdProjectID.Value);
            eobjExecSummary.Description = txtDescription.Text;
            eobjExecSummary.TenderProcess = txtTenderProcess.Text;
            eobjExecSummary.Review = txtReview.Text;
            eobjExecSummary.Clarified = txtClarified.Text;
            eobjExecSummary.FinalResult = txtFinalResult.Text;
            eobjExecSummary.Recommendation = txtRecommendation.Text;

            bindDataToControl();
        }

        private void saveHistory(BeldeRen.ExecSummary oExecSummary)
        {
            oExecSummary.AddToHistory();
        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit so designer wiring is in place before the
        /// Init event is raised.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }
    }
}
