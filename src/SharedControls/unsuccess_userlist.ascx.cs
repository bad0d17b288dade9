/*
 * Lists vendor units whose bids on a project were unsuccessful, excluding units that did not bid,
 * with each unit's users in a detail table. Checking or unchecking a user posts back through
 * hdButtonAction and ButtonAction. The selected user IDs are then kept as a comma-separated list
 * in hdUserList. LinkButton1 sends an unsuccessful-bid letter to each selected user and appends a
 * per-unit sent record to the matching project link. It then reloads the page and clears the
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using Telerik.Web.UI;
using BeldeRen.Utils;

namespace SharedControls
{
    public partial class UnsuccessUserList : BaseUserControl
    {
        #region Property

        /// <summary>
        /// Exposes the hidden action button and its argument field to the hosting page.
        /// </summary>
        public Button ub_ButtonAction
        {
            get { return ButtonAction; }
        }
        public HtmlInputHidden ub_hdButtonAction
        {
            get { return hdButtonAction; }
        }

        /// <summary>
        /// Stored in a hidden field so the selection survives postbacks. Appending to an empty list
        /// gives a leading comma, so "" plus user 12 becomes ",12".
        /// </summary>
        private string UserList
        {
            get
            {
                return hdUserList.Value;
            }
            set { this.hdUserList.Value = value; }
        }

        #endregion

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            dgUserUnSuccess.Skin = this.Skin();
        }

        #endregion

        #region Method
        /// <summary>
        /// Hides the send link until a user is checked, and keeps the project ID in a hidden field
        /// for the send step.
        /// </summary>
        public void Initialize(int iProject)
        {
            ProjectID.Value = iProject.ToString();
            LinkButton1.Visible = false;

            //UserProjectLinkListの初期化
            BeldeRen.UnitProjectLinkList CRT_UnitProjectLink = new BeldeRen.UnitProjectLinkList(UserID, iProject, false);
            CRT_UnitProjectLink.LoadUnsuccessVendorUnitsByProject();
            CRT_UnitProjectLink.FilterNoBids();

            //最後にリストに戻る。
            dgUserUnSuccess.DataSource = CRT_UnitProjectLink;
            dgUserUnSuccess.DataBind();
        }

        /// <summary>
        /// Only data rows of the VendorLinkDetail table get the onClick handler, which passes that
        /// row's user ID to the client.
        /// </summary>
        protected void dgUserUnSuccess_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem && e.Item.OwnerTableView.Name == "VendorLinkDetail")
            {
                GridDataItem item = (GridDataItem)e.Item;
                CheckBox cb = (CheckBox)((GridEditableItem)item)["TempCol"].FindControl("CheckBox1");
                BeldeRen.User user = new BeldeRen.User(((BeldeRen.User)e.Item.DataItem).ID, "");

                cb.Attributes.Add("onClick", "UserSelected('" + user.ID + "',this)");
            }
        }

        /// <summary>
        /// Skipped for parent rows in edit mode. Otherwise the parent's ID key selects a
        /// UnitProjectLink, and that link's unit supplies the users, sorted by fullName descending.
        /// </summary>
        protected void dgUserUnSuccess_DetailTableDataBind(object source, GridDetailTableDataBindEventArgs e)
        {
            GridDataItem dataItem = e.DetailTableView.ParentItem;
            if (!((Telerik.Web.UI.GridItem)dataItem).Edit)
            {
                int parentDataKeyValue = (int)((GridEditableItem)e.DetailTableView.ParentItem).GetDataKeyValue("ID");
                BeldeRen.UnitProjectLink UnitLink = new BeldeRen.UnitProjectLink(parentDataKeyValue, UserID);
                BeldeRen.Users CRT_Users = new BeldeRen.Users(UserID, UnitLink.UnitID, true);                
                CRT_Users.SortField = "fullName";
                CRT_Users.SortOrder = BeldeRen.SortOrder.Descending;
                CRT_Users.Sort();
                e.DetailTableView.DataSource = CRT_Users;
            }
        }


        protected void dgUserUnSuccess_NeedDataSource(object source, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
        }
        #endregion

        #region LinkButton (toLetter)
        /// <summary>
        /// Users are sorted by UnitID so that users of the same unit are adjacent. The loop can
        /// then detect the end of each unit by comparing the next user's UnitID.
        /// </summary>
        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            //UserList
            BeldeRen.Project CRT_Project = new BeldeRen.Project(Convert.ToInt32(ProjectID.Value), "");
            BeldeRen.Users CRT_Users = new BeldeRen.Users(UserID);
            CRT_Users.LoadByList(this.UserList);
            CRT_Users.SortField = "UnitID";
            CRT_Users.SortOrder = BeldeRen.SortOrder.Descending;
            CRT_Users.Sort();

            //Universalize Process
            bool bCheck = true;
            int iLoopIndex = 0;
            int iUnitPointer = 0;
            string strMails = string.Empty;

            foreach (BeldeRen.User User in CRT_Users)
            {
                //Body update 
                if (BeldeRen.TSMail.SendUnsuccessLetterToBidders(User, CRT_Project) == false)
                {
                    // Stops at the first failed letter. Users already processed keep their
                    // updates, and the alert reports an error.
                    bCheck = false; break;
                }

                //#UnitLink1001# Update UnitProjectLink, & Sent Flag reseting
                iUnitPointer = User.UnitID;
                strMails = strMails + ", " + User.fullName;

                //Last user, or the next user belongs to another unit
                if (CRT_Users.Count == iLoopIndex + 1 || CRT_Users[((iLoopIndex + 1))].UnitID != iUnitPointer)
                {
                    // Reloads the unsuccessful, bid-placing links at each unit boundary to find
                    // the link whose UnitID matches the current user.
                    BeldeRen.UnitProjectLinkList CRT_UnitProjectLink = new BeldeRen.UnitProjectLinkList(UserID, CRT_Project.ID, false);
                    CRT_UnitProjectLink.LoadUnsuccessVendorUnitsByProject();
                    CRT_UnitProjectLink.FilterNoBids();

                    foreach (BeldeRen.UnitProjectLink LinkItem in CRT_UnitProjectLink)
                    {
                        if (LinkItem.UnitID == User.UnitID)
                        {
                            //make mails name list
                            string strSendMail = strMails.Remove(0, 1);

                            LinkItem.MailSent = Globals.TimeZoneOffSet;
                            // Appends a "date - names" line with a <BR>, so SentDetail builds up a
                            // history of every send for that unit.
                            LinkItem.SentDetail = LinkItem.SentDetail + LinkItem.MailSentDateString + " - " + strSendMail + "<BR>";
                            strMails = string.Empty;
                            break;
                        }
                    }
                }
                iLoopIndex++;
            }

            if (!bCheck)
            {
                Alert(GetLocalResourceObject("AlertMSG.MailSendingError").ToString());
            }
            else
            {
                Alert(GetLocalResourceObject("AlertMSG.MailSent").ToString());
            }

            // Reloads the page on the client and clears the selection, so the next send starts
            // from an empty list.
            RegisterJavaScript(" window.location=window.location;");
            this.UserList = "";

        }

        #endregion

        /// <summary>
        /// Expects hdButtonAction to hold "action|userID|flag". For CHECKBOXCHECKED all three parts
        /// must be present.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            //Before Click - （CheckBoxCount) a|action
            string strEventArg = hdButtonAction.Value;
            char[] charDelimiters1 = new char[] { '|' };
            string[] strUIMessage = strEventArg.Split(charDelimiters1);

            string strTarget = strUIMessage[1];

            char[] charDelimiters2 = new char[] { ',' };
            strTarget.Split(charDelimiters2);


            string strButtonAction = strUIMessage[0];

            switch (strButtonAction)
            {
                case "CHECKBOXCHECKED":
                    //###ValueDecider
                    if (System.Convert.ToBoolean(System.Convert.ToInt32(strUIMessage[2])))
                    {
                        //append
                        this.UserList = this.UserList + "," + strUIMessage[1];
                        LinkButton1.Visible = true;
                    }
                    else
                    {
                        //remove
                        string temp1 = this.UserList ?? string.Empty;
                        string temp2 = strUIMessage[1].ToString();
                        // Splitting ",12,15" gives "", "12" and "15". Removing "12" and joining
                        // gives ",15". Removing the last ID leaves "", which hides the send link.
                        List<string> ids = new List<string>(temp1.Split(','));
                        ids.RemoveAll(id => id == temp2);
                        this.UserList = string.Join(",", ids);
                        if (this.UserList == "")
                        {
                            LinkButton1.Visible = false;
                        }
                    }
                    break;
            }
        }
    }
}
