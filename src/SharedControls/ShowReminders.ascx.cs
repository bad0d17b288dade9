/*
 * Shows a project's reminders in a Telerik grid, coloured by status, and lets the user sort them,
 * add one or open one in a client-side reminder dialog. Initialize stores the project, the user
 * context and the default sort in hidden inputs, which carry that state across postbacks. It then
 * calls start, which rebuilds the reminder list from those values and binds it. The sort and add
 * handlers change or extend that state and call start again. ButtonAction_Click acts on a command
 * string the page writes into hdButtonAction before posting back.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using Telerik.Web.UI;

namespace SharedControls
{
    public class ShowRemindersItem : BaseUserControl
    {
        protected RadCodeBlock RadCodeBlock1;
        protected Panel PanelAddReminder;
        protected LinkButton btnAddReminder;
        protected Panel Panel1;
        protected RadGrid RadGrid1;
        /// <summary>
        /// Project ID kept as text; every handler reads it back with Convert.ToInt32, so Initialize
        /// has to run before any postback event that uses it.
        /// </summary>
        protected HtmlInputHidden hdProjectID;
        protected HtmlInputHidden hdUserContextID;
        /// <summary>
        /// SortField and SortOrder keep the grid's sort between requests; SortOrder holds the
        /// integer value of a BeldeRen.SortOrder member.
        /// </summary>
        protected HtmlInputHidden SortField;
        protected HtmlInputHidden SortOrder;
        protected Button ButtonAction;
        /// <summary>
        /// Holds the pipe-separated command and ID that ButtonAction_Click splits apart.
        /// </summary>
        protected HtmlInputHidden hdButtonAction;

        #region Event Handlers
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
               
            }
        }
        #endregion

        #region Public Methods
        public void Initialize(int iProjectID, int iUserContextID)
        {
            hdProjectID.Value = iProjectID.ToString();
            hdUserContextID.Value = iUserContextID.ToString();
            // Default view lists reminders ordered by ReminderStatusID, ascending.
            SortField.Value = "ReminderStatusID";
            SortOrder.Value = ((int)BeldeRen.SortOrder.Ascending).ToString();

            start(iProjectID, iUserContextID);
        }
        #endregion

        #region Private Helper Methods
        /// <summary>
        /// Rebuilds the reminder list from the values in hdProjectID, SortField and SortOrder, so
        /// callers update those hidden inputs first and then call this to rebind the grid.
        /// </summary>
        private void start(int iProjectId, int iUsercontextID)
        {
            RadGrid1.Skin = Skin(false, false);

            BeldeRen.Project pProj = new BeldeRen.Project(Convert.ToInt32(hdProjectID.Value), UserID);
            BeldeRen.ReminderList pReminderlist = new BeldeRen.ReminderList(pProj, UserID, true, pProj.ID);
            pReminderlist.SortField = SortField.Value;
            pReminderlist.SortOrder = (BeldeRen.SortOrder)Convert.ToInt32(SortOrder.Value);
            pReminderlist.Sort();
            RadGrid1.DataSource = pReminderlist;
            RadGrid1.DataBind();
         
        }
        #endregion
        #region RadGrid1 Event Handlers
        protected void RadGrid1_NeedDataSource(object source, GridNeedDataSourceEventArgs e)
        {
        }
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // Only data rows carry a Reminder as their DataItem; header, footer and other item
            // types are skipped before the cast below.
            if (e.Item.ItemType == GridItemType.Item ||
                e.Item.ItemType == GridItemType.AlternatingItem ||  
                e.Item.ItemType == GridItemType.SelectedItem)
            {
                // Colours the row by its status text; a status not listed here keeps the grid's
                // default colour.
                switch(((BeldeRen.Reminder)(e.Item.DataItem)).ReminderStatus)
                {
                    case "Compleated":
                        e.Item.ForeColor = System.Drawing.Color.Black;
                        break;
                    case "Overdue":
                        e.Item.ForeColor = System.Drawing.Color.Red;
                        break;
                    case "Imminent":
                        e.Item.ForeColor = System.Drawing.Color.Brown;
                        break;
                    case "Future":
                        e.Item.ForeColor = System.Drawing.Color.Blue;
                        break;

                    default:
                        break;
                }
            }
        }
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            // hdButtonAction is read as COMMAND|ID, e.g. "REMINDERROWSELECTED|42" gives t =
            // "REMINDERROWSELECTED" and NewID = 42.
            string[] action = hdButtonAction.Value.Split('|');
            string t = action[0];
            int NewID = Convert.ToInt32(action[1]);
            switch (t)
            {
                case "REMINDERROWSELECTED":
                    // The list is reloaded from the project rather than taken from the grid, and
                    // the ID of the reminder found by NewID goes to the client-side
                    // ReminderUIOpen, e.g. ReminderUIOpen('42');.
                    BeldeRen.Project pProj = new BeldeRen.Project(Convert.ToInt32(hdProjectID.Value), UserID);
                    BeldeRen.ReminderList pReminderlist = new BeldeRen.ReminderList(pProj, UserID, true, pProj.ID);
                    pReminderlist.SortField = "ReminderStatusID";
                    pReminderlist.Sort();
                    BeldeRen.Reminder pReminder  = pReminderlist.ItemByID(NewID);
                    RegisterJavaScript(String.Format("ReminderUIOpen('{0}');", pReminder.ID));
                    break;
            }
        }
        protected void RadGrid1_SortCommand(object sender, GridSortCommandEventArgs e)
        {
            SortField.Value = e.SortExpression;
            // Telerik's Descending maps to the BeldeRen descending value; any other new order,
            // including none, is stored as ascending.
            SortOrder.Value = ((int)(e.NewSortOrder == GridSortOrder.Descending ? BeldeRen.SortOrder.Descending : BeldeRen.SortOrder.Ascending)).ToString();
            start(Convert.ToInt32(hdProjectID.Value), UserID);
        }
        #endregion
        protected void btnAddReminder_Click(object sender, EventArgs e)
        {
            BeldeRen.Project pProj = new BeldeRen.Project(Convert.ToInt32(hdProjectID.Value), UserID);
            BeldeRen.ReminderList pReminderlist = new BeldeRen.ReminderList(pProj, UserID, true, pProj.ID);
            // Add creates the new reminder; start then rebinds so it is in the grid before the
            // dialog opens on its ID.
            BeldeRen.Reminder pReminder = pReminderlist.Add();
            start(Convert.ToInt32(hdProjectID.Value), UserID);
            RegisterJavaScript(String.Format("ReminderUIOpen({0})", pReminder.ID));
        }
    }
}
