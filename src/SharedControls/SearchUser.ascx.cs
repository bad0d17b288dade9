/*
 * Searches users by free text and shows the matches in a grid. Both the search button and the
 * grid's sort command follow the same path. They build a User for the current UserID, check two
 * Show permissions through GroupManager.IsEnable and pass both flags with the search text to
 * LoadBySomeString. They then sort the list and bind it to RadGrid1. Initialize hides the grid,
 * and a search with non-empty text makes it visible again.
 */
namespace SharedControls
{
	#region Using Directive
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using BeldeRen.BaseClasses;
	using Telerik.Web.UI;
	#region Events args
	
	#endregion
	#region Events handler delegate
    public delegate void OnSearch(object sender);
    public delegate void OnSelect(object sender);
	#endregion
	#endregion
	public class SearchUser : BaseUserControl
	{
		#region Controls
		protected TextBox txtSearch;
		protected Button btnSearch;
		protected RadGrid RadGrid1;
		#endregion
		#region Events declaration

		#endregion
		#region Public Methods
		
		public void Initialize()
		{
			RadGrid1.Visible = false;
		}
		
		#endregion
		#region Event Handlers
		
		#endregion
		#region Data Binding Methods
		#endregion
		#region Build Docs Methods
        #endregion

        public void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            BeldeRen.User oUser = new BeldeRen.User(UserID, "");

            // Only non-empty text runs a query. An empty box registers an alert with the localized
            // "LabelMsg.NotEmpty" text and leaves the grid as it was.
            if (txtSearch.Text != "" )
            {
                BeldeRen.Users oUsers = new BeldeRen.Users(UserID);
                // A fresh search always sorts by LoginName, with no sort order set here.
                oUsers.SortField = "LoginName";

                // The UserManagement and VendorManagement Show permissions reach LoadBySomeString
                // as its isUser and isGroup arguments.
                bool isUser = BeldeRen.GroupManager.IsEnable(oUser.ID, (int)BeldeRen.Function.UserManagement, (int)BeldeRen.Permisson.Show);
                bool isGroup = BeldeRen.GroupManager.IsEnable(oUser.ID, (int)BeldeRen.Function.VendorManagement, (int)BeldeRen.Permisson.Show);
                oUsers.LoadBySomeString(oUser, txtSearch.Text, isUser, isGroup);
               
                oUsers.Sort();
                RadGrid1.DataSource = oUsers;
                RadGrid1.DataBind();
                RadGrid1.Visible = true;
            }
            else
                RegisterJavaScript(string.Format("<script>alert('{0}');</script>",GetLocalResourceObject("LabelMsg.NotEmpty").ToString()));
            
        }

        /// <summary>
        /// Runs the search again with the current txtSearch.Text instead of reordering the bound
        /// rows. The field and direction come from the grid event, and this path skips the
        /// empty-text check.
        /// </summary>
        protected void RadGrid1_SortCommand(object source, Telerik.Web.UI.GridSortCommandEventArgs e)
        {
            BeldeRen.User oUser = new BeldeRen.User(UserID, "");

            BeldeRen.Users oUsers = new BeldeRen.Users(UserID);
            oUsers.SortField = e.SortExpression;
            // Ascending maps to Asc, and every other grid order, including None, maps to Desc.
            oUsers.SortOrder = e.NewSortOrder == GridSortOrder.Ascending ? BeldeRen.SortOrder.Asc : BeldeRen.SortOrder.Desc;

            bool isUser = BeldeRen.GroupManager.IsEnable(oUser.ID, (int)BeldeRen.Function.UserManagement, (int)BeldeRen.Permisson.Show);
            bool isGroup = BeldeRen.GroupManager.IsEnable(oUser.ID, (int)BeldeRen.Function.VendorManagement, (int)BeldeRen.Permisson.Show);
            oUsers.LoadBySomeString(oUser, txtSearch.Text, isUser, isGroup);

            oUsers.Sort();
            RadGrid1.DataSource = oUsers;
            RadGrid1.DataBind();
        }
    }

	#region Events Argument
	
	#endregion

}
