/*
 * Shows the saved versions of one paragraph detail in a Telerik grid, newest first, and lets the
 * user open a version, see its content and date, and roll back to it. Initialize stores the detail
 * ID in a hidden field and binds the grid. A row click stores the chosen version ID in a second
 * hidden field and shows the action panel. Rollback reads both hidden fields, calls AddToHistory
 * on the current detail, restores the chosen version, rebinds the grid and raises HistoryRollback.
 * A posted action string can rebind the list, and the close handler raises ItemClosed for the
 * host.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data .SqlClient ;
using BeldeRen;
using Telerik.Web.UI;
using System.Collections;

namespace SharedControls
{
    public class ParagraphDetailHistory : SharedControls.BaseUserControl
    {
        protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl History_DIV;
        protected System.Web.UI.WebControls.Panel PanelHistoryGrid;
        protected System.Web.UI.WebControls.Label LabelHistoryInfoText;
        protected Telerik.Web.UI.RadGrid dgDetailHistory;
        protected System.Web.UI.WebControls.LinkButton btnCloseHistory;
        protected System.Web.UI.WebControls.Panel PanelHistoryAction;
        protected System.Web.UI.WebControls.Label lblHistoricalData;
        protected System.Web.UI.WebControls.LinkButton btnCompare;
        protected System.Web.UI.WebControls.LinkButton btnRollBack;
        protected System.Web.UI.WebControls.Label lblHistory;
        /// <summary>
        /// Holds the paragraph detail ID across postbacks; rollback and refresh read it, so
        /// Initialize must have run on an earlier request.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden ItemID;
        /// <summary>
        /// Set when a grid row is selected and read by rollback to pick the version to restore.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden HistoryID;
        protected System.Web.UI.WebControls.Button ButtonAction;
        /// <summary>
        /// Carries an "ACTION|number" string that ButtonAction_Click splits and dispatches.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;

        public event OnChangeEventHandler ItemClosed;
        protected virtual void OnItemClosed(ChangeEventArgs e)
        {
            // The null check lets the control work when the host attaches no handler.
            if (ItemClosed != null)
            {
                ItemClosed(this, e);
            }
        }

        public event OnChangeEventHandler HistoryRollback;
        protected virtual void OnHistoryRollback(ChangeEventArgs e)
        {
            if (HistoryRollback != null)
            {
                HistoryRollback(this, e);
            }
        }



        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs the client-side Compare function, and returning false stops the link from
            // posting back.
            btnCompare.Attributes.Add("onClick", "Compare();return false;");  


            dgDetailHistory.Skin = Skin(false, true);



        }


		public void Initialize(int iParagraphDetailID)
		{
			this.ItemID.Value = iParagraphDetailID.ToString();
			// Only the TrackID of this detail is used, to find all of its versions.
			BeldeRen.ParagraphDetail oItem = new BeldeRen.ParagraphDetail(iParagraphDetailID, "");
			BindHistoryList(oItem);
		}

        private void BindHistoryList(BeldeRen.ParagraphDetail oParagraphDetail)
        {

            BeldeRen.ParagraphDetailHistories oHistories = new ParagraphDetailHistories();
            oHistories.Clear();
            // Rebinding drops the grid selection, so the action panel for a selected version is
            // hidden too.
            this.PanelHistoryAction.Visible = false;

            oHistories.Load(oParagraphDetail.TrackID);
            oHistories.setTrackID(oParagraphDetail.TrackID);



            oHistories.SortField = "ID";
            oHistories.SortOrder = BeldeRen.SortOrder.Descending;
            dgDetailHistory.DataSource = oHistories;

            // Sorting happens before DataBind, so the grid shows descending IDs; versions 4, 12
            // and 9 appear as 12, 9, 4.
            oHistories.Sort();
            dgDetailHistory.DataBind();
        }




        protected void btnRollBack_Click(object sender, EventArgs e)
        {
            ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(this.ItemID.Value), "", this.UserID);
           
            // The current content is added to history before the rollback, so the state being
            // replaced can itself be restored later.
            saveHistory(oParagraphDetail);

            //revert
            BeldeRen.ParagraphDetailHistory oParagraphDetailHistory = new BeldeRen.ParagraphDetailHistory(Convert.ToInt32(this.HistoryID.Value), this.UserID);
            oParagraphDetailHistory.RollBack(oParagraphDetail.ID);

            // Rebinding shows the newly added version and hides the action panel.
            BindHistoryList(oParagraphDetail);
            OnHistoryRollback(new ChangeEventArgs());
        }

        private void saveHistory(ParagraphDetail oParagraphDetail)
        {
            oParagraphDetail.AddToHistory();
        }
        
        protected void LinkButton2_Click(object sender, EventArgs e)
        {
            this.PanelHistoryAction.Visible = false;
            OnItemClosed(new ChangeEventArgs());
        }


        //history grid select
        private void dgDetailHistory_OnSelect(int iItemID)
        {
            BeldeRen.ParagraphDetailHistory oDetailHistory = new BeldeRen.ParagraphDetailHistory(iItemID, this.UserID);

            this.HistoryID.Value = iItemID.ToString();
           
            // An empty or null DetailHtml clears the label instead of showing formatted output.
            if (oDetailHistory.DetailHtml == "" || oDetailHistory.DetailHtml == null)
            {
                this.lblHistory.Text = "";
            }
            else
            {
                this.lblHistory.Text = oDetailHistory.DetailHtmlFormatted;
            }
           
            this.PanelHistoryAction.Visible = true;
            // The localized format string receives the update date as argument 0 and the time
            // string as argument 1.
            this.lblHistoricalData.Text = String.Format(GetLocalResourceObject("LabelMsg.Version").ToString(), oDetailHistory.UpdateDate, oDetailHistory.UpdateTimeString);
        }

        private void HistoryRefresh()
        {
          
            ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(this.ItemID.Value), "", this.UserID);
            BindHistoryList(oParagraphDetail);
        }

        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string sValue = hdButtonAction.Value;
            string[] aValue = sValue.Split('|');

            string sAction = aValue[0];
            // For "HISTORYREFRESH|42" the action is HISTORYREFRESH and the number is 42; a value
            // without "|" throws here, and refresh uses ItemID rather than this number.
            int iDetailID = Convert.ToInt32(aValue[1]);

            // Actions other than HISTORYREFRESH are ignored.
            switch (sAction)
            {
                case "HISTORYREFRESH":
                    this.HistoryRefresh();
                    break;
             
            }

        }


       

        /*Telerik grid handlers*/

        

        

        protected void dgDetailHistory_ItemCommand(object sender, GridCommandEventArgs e)
        {

            if (e.CommandName == "RowClick")
            {
                // Header, footer and other non-data rows are skipped.
                if (e.Item is GridDataItem)
                {
                    e.Item.Selected = true;
                    // Reads the clicked row's "ID" data key by its item index.
                    int iItemID = Convert.ToInt32(((Hashtable)e.Item.OwnerTableView.DataKeyValues[e.Item.ItemIndex])["ID"]);

                    dgDetailHistory_OnSelect(iItemID);
                  
                }
                
            }



        }

        

	
    }
}
