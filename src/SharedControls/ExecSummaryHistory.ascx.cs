/*
 * Shows the saved history entries of one executive summary in a grid, lets the user open one entry
 * read-only and lets the user roll the summary back to it. The hosting page calls initialize,
 * which stores the summary and project IDs in hidden fields, loads the summary and binds its
 * histories sorted by ID descending. Later postbacks read the summary again from hdItemID and
 * rebuild the same sorted list. They then map the row chosen on the client, held in
 * hdSelectedIndex, plus the grid page onto that list.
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
public partial class ExecSummaryHistory : BaseUserControl
{

    protected void Page_Load(object sender, EventArgs e)
    {
        // Enabled follows the edit permission on every load, while Editable only toggles Visible,
        // so the rollback button can be shown but still disabled.
        lblRollBack.Enabled = GroupManager.IsEnable(UserID, Function.MonthlyReport, Permisson.Edit);
        this.dgExecSummaryHistory.Skin = Skin();
    }


    public void initialize(int iExecSummaryID, int iProjectID)
    {

        // A non-positive ID leaves hdItemID holding whatever value it already had, and Edit then
        // loads the summary from that value.
        if (iExecSummaryID > 0)
            this.hdItemID.Value = iExecSummaryID.ToString();
        this.hdProjectID.Value = iProjectID.ToString();

        this.Edit();
        PanelExecSummaryDetail.Visible = false;
        // Editing is on by default; the three-argument overload calls this method first and then
        // overrides the setting.
        this.Editable(true);
       

    }

    public void initialize(int iExecSummaryID, int iProjectID, bool Editable)
    {
        initialize(iExecSummaryID, iProjectID);
        this.Editable(Editable);
    }

    private void Editable(bool Editable)
    {
        if (Editable)
            lblRollBack.Visible = true;
        else
            lblRollBack.Visible = false;

    }

    #region Edit Save

    private void Edit()
    {
        BeldeRen.ExecSummary oES = new BeldeRen.ExecSummary(Convert.ToInt32(this.hdItemID.Value),"",UserID);
        BindHistoryList(oES);
    }

    private void BindHistoryList(BeldeRen.ExecSummary oExecSummary)
    {
        ExecSummaryHistories oExecSummaryHistories = new ExecSummaryHistories();
        oExecSummaryHistories.Clear();
        // Histories are looked up by the summary's TrackID, not by its own ID.
        oExecSummaryHistories.Load(oExecSummary.TrackID);

        // Descending ID order must match the order used in lblRollBack_Click and
        // dgExecSummaryHistory_OnSelect, because both turn a grid row position back into an index
        // into a freshly built list sorted the same way.
        oExecSummaryHistories.SortField = "ID";
        oExecSummaryHistories.SortOrder = BeldeRen.SortOrder.DESC;
        dgExecSummaryHistory.DataSource = oExecSummaryHistories;
        oExecSummaryHistories.Sort();
        dgExecSummaryHistory.DataBind();
    }
    #endregion
    #region Web Form Designer generated code
    protected override void OnInit(EventArgs e)
    {
        //
        // CODEGEN: This call is required by the ASP.NET Web Form Designer.
        //
        InitializeComponent();
        base.OnInit(e);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
    }
    #endregion

    protected void lblRollBack_Click(object sender, EventArgs e)
    {

        //
        // Backup the temp
        //
        BeldeRen.ExecSummary oExecSummary = new BeldeRen.ExecSummary(Convert.ToInt32(this.hdItemID.Value), "", UserID);
        ExecSummaryHistories oHistories = new ExecSummaryHistories();
        oHistories.Load(oExecSummary.TrackID);
        oHistories.setTrackID(oExecSummary.TrackID);
        oHistories.SortField = "ID";
        oHistories.SortOrder = BeldeRen.SortOrder.DESC;
        oHistories.Sort();
        // AddToHistory runs after the list was loaded and sorted, so the index below still points
        // at the rows the user saw, not at an entry this call adds.
        oExecSummary.AddToHistory();

        // Row within the page plus the page offset gives the list index; for example with PageSize
        // 10, page index 2 and selected row 3, the entry taken is 3 + 2 * 10 = 23.
        BeldeRen.ExecSummaryHistory oHistory = oHistories[Convert.ToInt32(this.hdSelectedIndex.Value) + dgExecSummaryHistory.CurrentPageIndex * dgExecSummaryHistory.PageSize];

        oHistory.RollBack(oExecSummary.ID);
        // Raises the client-side ExecutiveSave event with '0' as its argument so script on the
        // page can react to the changed summary.
        RegisterJavaScript("EventManager.RaiseEvent('ExecutiveSave', ['0'])");
        Edit();
        BindHistoryList(oExecSummary);

    }

    #region AjaxButton
    protected void ButtonAction_Click(object sender, EventArgs e)
    {
        string[] oAction;
        string[] oParameters;
        string action;
        // hdButtonAction holds "ACTION|p1,p2"; the action picks the case below and the parameters
        // are split on commas, and a value without '|' makes oAction[1] throw
        // IndexOutOfRangeException.
        oAction = this.hdButtonAction.Value.Split('|');
        string sPara = oAction[1];
        oParameters = sPara.Split(',');
        action = oAction[0];
        switch (action)
        {
            case "HISTORYGRID":
                dgExecSummaryHistory_OnSelect();
                break;
            case "HISTORYREFRESH":
                
                break;
            default:
                break;

        }

    }
    #endregion
    private void dgExecSummaryHistory_OnSelect()
    {
        BeldeRen.ExecSummary oExecSummary = new BeldeRen.ExecSummary(Convert.ToInt32(this.hdItemID.Value));
        ExecSummaryHistories oHistories = new ExecSummaryHistories();
        oHistories.Load(oExecSummary.TrackID);
        oHistories.setTrackID(oExecSummary.TrackID);
        oHistories.SortField = "ID";
        oHistories.SortOrder = BeldeRen.SortOrder.DESC;
        oHistories.Sort();
        // Same page-offset mapping as in lblRollBack_Click, so the detail panel shows the entry
        // that a rollback on that row would use.
        BeldeRen.ExecSummaryHistory oHistory = oHistories[Convert.ToInt32(this.hdSelectedIndex.Value) + dgExecSummaryHistory.CurrentPageIndex * dgExecSummaryHistory.PageSize];
        this.hdHistoryID.Value = oExecSummary.ID.ToString();
        // Encoding first makes the stored text display literally, and the <br/> tags added
        // afterwards still render as line breaks because they are not encoded.
        txtDescription.Text = HttpUtility.HtmlEncode(oHistory.Description).Replace("\r\n", "<br/>");
        txtTenderProcess.Text = HttpUtility.HtmlEncode(oHistory.TenderProcess).Replace("\r\n", "<br/>");        
        txtReview.Text = HttpUtility.HtmlEncode(oHistory.Review).Replace("\r\n", "<br/>");
        txtClarified.Text = HttpUtility.HtmlEncode(oHistory.Clarified).Replace("\r\n", "<br/>");                                                 
        txtFinalResult.Text = HttpUtility.HtmlEncode(oHistory.FinalResult).Replace("\r\n", "<br/>");
        txtRecommendation.Text = HttpUtility.HtmlEncode(oHistory.Recommendation).Replace("\r\n", "<br/>");
        lblProjectName.Text = HttpUtility.HtmlEncode(oHistory.ProjectName);
        lblUpdateby.Text = HttpUtility.HtmlEncode(oHistory.UserName);
        // Only the date is shown, as day, abbreviated month name and four-digit year.
        lblUpdateTime.Text = oHistory.UpdateTime.ToString("dd MMM yyyy");          
        lblCurrency.Text = HttpUtility.HtmlEncode(oHistory.Currency);      		
        PanelExecSummaryDetail.Visible = true;
        RegisterJavaScript("FitText();");
    }

    protected void LinkButton3_Click(object sender, EventArgs e)
    {
        PanelExecSummaryDetail.Visible = false;
    }


    protected void txtDescription_TextChanged(object sender, EventArgs e)
    {

    }
}
}
