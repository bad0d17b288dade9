/*
 * Fills a grid with one response's user links, sorted by update user name, and reapplies the
 * grid's skin on every page load.
 */
using System;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using BeldeRen;

namespace SharedControls
{
    public partial class ResponseScoreDetail : BaseUserControl
    {
        protected Panel PanelMain;
        protected RadGrid RadGrid1;
 
        protected void Page_Load (object sender, EventArgs e)
        {
            bool bIsCallback = Page.IsPostBack;

            RadGrid1.Skin = Skin(false, false);
        }

        /// <summary>
        /// Each call rebuilds the list and rebinds the grid, replacing any rows shown before.
        /// </summary>
        public void Initialize(int iResponseID)
        {
            Response thisResponse = new Response(iResponseID, "");
            UserResponseLinkList thisList = new UserResponseLinkList(thisResponse, true);
            // Set before Sort, which orders the list by this field.
            thisList.SortField = "UpdateUserName";
            thisList.Sort();

            RadGrid1.DataSource = thisList;
            RadGrid1.DataBind();
        }
    }
}
