/*
 * Shows a user-activity log in a Telerik grid, filtered by date range and by checked action types.
 * The Initialize overloads store the scope (one user, one unit, or all users) and the default sort
 * in hidden fields, so the values survive postbacks and the handlers can read them back as
 * integers. Call one of them before any search, sort or paging request. Search checks the inputs,
 * builds a UserLogList for the stored scope, applies the stored sort and binds it to the grid.
 * Sorting saves the new sort and reruns the search, while page changes rebuild the list directly.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using BeldeRen;
using BeldeRen.Utils;

namespace SharedControls
{
    public partial class UserLog : BaseUserControl
    {
        #region event handlers

        protected void Page_Load(object sender, EventArgs e)
        {
            // The print image and its onclick script are set only on the first request and are
            // kept on postbacks through view state.
            if (!Page.IsPostBack)
            {
                Image1.ImageUrl = Page.ResolveUrl(string.Format("~/App_Themes/{0}/img/printer.gif", Page.Theme));
                HlPrint.Attributes.Add("onclick", "return PrintTest();");
            }
            // Skins are reapplied on every request, postbacks included.
            CalendarFrom.Skin = Skin(false, false);
            CalendarTo.Skin = Skin(false, false);
            RadGridUserLog.Skin = Skin(false, false);
        }
        #endregion

        #region methods

        /// <summary>
        /// This method is used to Initialize 
        /// </summary>
        /// <param name="iUserContextID"></param>
        /// <param name="iUserID"></param>
        public void Initialize(int iUserContextID, int iUserID)
        {
            // Hidden fields hold the scope between requests, because the handlers read UnitID and
            // UserID back on each postback.
            UserContextID.Value = iUserContextID.ToString();
            UserID.Value = iUserID.ToString();
            UnitID.Value = "0";
            SortField.Value = "LoginDate";
            // The sort order is stored as the integer of GridSortOrder and later cast to
            // BeldeRen.SortOrder, so the two enums must share numeric values.
            SortOrder.Value = ((int)Telerik.Web.UI.GridSortOrder.Descending).ToString();
            // With a single user selected, every row belongs to that user, so the FullName column
            // is hidden.
            if (iUserID > 0)
            {
                RadGridUserLog.Columns.FindByUniqueName("FullName").Visible = false;
            }
            
        }
        /// <summary>
        /// This method is used to Initialize 
        /// </summary>
        /// <param name="iUnitID"></param>
        public void Initialize(int iUnitID)
        {
            // UserID 0 with a positive UnitID sends searches into the unit branch. This overload
            // leaves UserContextID unchanged.
            UserID.Value = "0";
            UnitID.Value = iUnitID.ToString();
            SortField.Value = "LoginDate";
            SortOrder.Value = ((int)Telerik.Web.UI.GridSortOrder.Descending).ToString();
        }
        /// <summary>
        /// This method is used to Check if all the check boxes are Unchecked.
        /// </summary>
        /// <returns></returns>
        private bool isAllUnCheck()
        {
            // Returns true for an empty list as well as for a list with nothing checked.
            bool IsAllUncheck = true;
            for (int i = 0; i < chkListAction.Items.Count; i++)
            {
                if (chkListAction.Items[i].Selected == true)
                {
                    IsAllUncheck = false;
                    break;
                }
            }
            return IsAllUncheck;
        }

        /// <summary>
        /// Dummy method.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnSearch_Click1(object sender, EventArgs e)
        {
            // Forwards to the private handler, which ignores its arguments, so the sort handler
            // can also call it with nulls.
            btnSearch_Click(sender, e);
        }
        /// <summary>
        /// This method is used to Selects the resulting data for the user log
        /// </summary>
        private void btnSearch_Click(object sender, System.EventArgs e)
        {

            // SelectedDate is a nullable DateTime, so if either date is empty the comparison is
            // false and the check passes; empty dates are filled in below.
            if(CalendarTo.SelectedDate < CalendarFrom.SelectedDate)
            {
                // Apostrophes are escaped so the resource text cannot close the JavaScript string
                // literal.
                RegisterJavaScript(string.Format("alert('{0}'); ", GetLocalResourceObject("LabelSelectDate").ToString().Replace("'", "\\'")));
                this.PanelShowLog.Visible = false;
                return;
            }
            // At least one action must be checked; otherwise the log panel is hidden and nothing
            // is loaded.
            if (isAllUnCheck())
            {
                RegisterJavaScript(string.Format("alert('{0}'); ", GetLocalResourceObject("LabelSelectUser").ToString().Replace("'", "\\'")));
                this.PanelShowLog.Visible = false;
                return;
            }
            // An empty bound becomes the picker's MaxDate or MinDate, which leaves that end of the
            // range open, and the value is written back into the picker.
            if (CalendarTo.SelectedDate == null)
                CalendarTo.SelectedDate = CalendarTo.MaxDate;

            if (CalendarFrom.SelectedDate == null)
                CalendarFrom.SelectedDate = CalendarFrom.MinDate;
           
            this.PanelShowLog.Visible = true;

            UserLogList userLog = null;
            // Unit scope takes precedence over user scope. For example, after Initialize(5) UnitID
            // is 5 and the unit branch runs even though UserID is 0.
            if (Convert.ToInt32(this.UnitID.Value) > 0)
            {
                userLog = new UserLogList(Convert.ToInt32(this.UnitID.Value));
                // The first six items map to SetAction's parameters in order, so the list needs at
                // least six items in that order.
                userLog.SetAction(chkListAction.Items[0].Selected, 
                    chkListAction.Items[1].Selected, 
                    chkListAction.Items[2].Selected, 
                    chkListAction.Items[3].Selected, 
                    chkListAction.Items[4].Selected,
                    chkListAction.Items[5].Selected);
                userLog.Load(CalendarFrom.SelectedDate.Value, CalendarTo.SelectedDate.Value);
            }
            else if (Convert.ToInt32(this.UserID.Value) > 0)
            {
                userLog = new UserLogList();
                userLog.SetAction(chkListAction.Items[0].Selected,
                    chkListAction.Items[1].Selected, 
                    chkListAction.Items[2].Selected, 
                    chkListAction.Items[3].Selected, 
                    chkListAction.Items[4].Selected,
                    chkListAction.Items[5].Selected);
                userLog.Load(Convert.ToInt32(this.UserID.Value), CalendarFrom.SelectedDate.Value, CalendarTo.SelectedDate.Value);
            }
            else
            {
                userLog = new UserLogList();
                userLog.SetAction(chkListAction.Items[0].Selected, 
                    chkListAction.Items[1].Selected, 
                    chkListAction.Items[2].Selected, 
                    chkListAction.Items[3].Selected, 
                    chkListAction.Items[4].Selected,
                    chkListAction.Items[5].Selected);
                // With neither a unit nor a user stored, Load is called with user 0 for the
                // all-users query.
                userLog.Load(0,CalendarFrom.SelectedDate.Value, CalendarTo.SelectedDate.Value);
            }

            // The stored sort is set on the list after Load and before binding.
            userLog.SortField = SortField.Value;
            userLog.SortOrder = (BeldeRen.SortOrder)Convert.ToInt32(SortOrder.Value);


            this.RadGridUserLog.DataSource = userLog;
            this.RadGridUserLog.DataBind();
        }

        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {

        }

        protected void RadGrid1_SortCommand(object source, GridSortCommandEventArgs e)
        {

            // Saves the grid's new sort expression so later searches reuse it.
            SortField.Value = e.SortExpression; 
            // Any new order other than Ascending, None included, is stored as Descending.
            SortOrder.Value = e.NewSortOrder== GridSortOrder.Ascending? ((int)Telerik.Web.UI.GridSortOrder.Ascending).ToString() :( (int)Telerik.Web.UI.GridSortOrder.Descending).ToString();
            // Reruns the full search, including its validation, with the new sort.
            btnSearch_Click(null, null);
            
        }

        

        protected void RadGridUserLog_PageIndexChanged(object source, GridPageChangedEventArgs e)
        {
            // Paging rebuilds the list without the date and action checks and without setting
            // SortField or SortOrder. Any non-unit scope passes the stored UserID, which is 0 for
            // all users.
            UserLogList userLog = Convert.ToInt32(this.UnitID.Value) > 0 ? new UserLogList(Convert.ToInt32(this.UnitID.Value)) : new UserLogList();
            userLog.SetAction(chkListAction.Items[0].Selected, 
                chkListAction.Items[1].Selected, 
                chkListAction.Items[2].Selected, 
                chkListAction.Items[3].Selected,
                chkListAction.Items[4].Selected,
                chkListAction.Items[5].Selected);
            if (CalendarTo.SelectedDate == null)
                CalendarTo.SelectedDate = CalendarTo.MaxDate;
            if (CalendarFrom.SelectedDate == null)
                CalendarFrom.SelectedDate = CalendarFrom.MinDate;
            if (Convert.ToInt32(this.UnitID.Value) > 0)
                userLog.Load(CalendarFrom.SelectedDate.Value, CalendarTo.SelectedDate.Value);
            else
                userLog.Load(Convert.ToInt32(this.UserID.Value), CalendarFrom.SelectedDate.Value, CalendarTo.SelectedDate.Value);

            this.RadGridUserLog.DataSource = userLog;
            this.RadGridUserLog.DataBind();
        }

        /// <summary>
        /// Same rebuild as the page-index handler, run when the page size changes.
        /// </summary>
        protected void RadGridUserLog_PageSizeChanged(object source, GridPageSizeChangedEventArgs e)
        {
            UserLogList userLog = Convert.ToInt32(this.UnitID.Value) > 0 ? new UserLogList(Convert.ToInt32(this.UnitID.Value)) : new UserLogList();
            userLog.SetAction(chkListAction.Items[0].Selected, 
                chkListAction.Items[1].Selected, 
                chkListAction.Items[2].Selected,
                chkListAction.Items[3].Selected,
                chkListAction.Items[4].Selected,
                chkListAction.Items[5].Selected);
            if (CalendarTo.SelectedDate == null)
                CalendarTo.SelectedDate = CalendarTo.MaxDate;
            if (CalendarFrom.SelectedDate == null)
                CalendarFrom.SelectedDate = CalendarFrom.MinDate;
            if (Convert.ToInt32(this.UnitID.Value) > 0)
                userLog.Load(CalendarFrom.SelectedDate.Value, CalendarTo.SelectedDate.Value);
            else
                userLog.Load(Convert.ToInt32(this.UserID.Value), CalendarFrom.SelectedDate.Value, CalendarTo.SelectedDate.Value);

            this.RadGridUserLog.DataSource = userLog;
            this.RadGridUserLog.DataBind();
        }

        #endregion
    }
}
