/*
 * Shows the current project's documents next to those of another project picked from a dropdown.
 * On the first request Page_Load fills the dropdown and the left document list. Choosing a project
 * fills the second list, and the client then posts row selections through hdButtonAction and
 * ButtonAction. A row picked in list one builds DocumentTree1 and stores its document ID in
 * hdDocumentID1, which the list-two selection later passes to DocumentTree2. Selecting a tree node
 * shows that heading in the matching ProjectCompareSubmit control.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.DataProvider;
using BeldeRen.Utils;
using Telerik.Web.UI;
using SharedControls;
using NormeLin.App_Data;

namespace NormeLin
{
    public class ProjectComparison : NormeLin.App_Data.BasePage
    {
        protected System.Web.UI.WebControls.Label LabelAboutHeading;
        protected RadCodeBlock RadCodeBlock1;
        protected System.Web.UI.WebControls.Panel PanelMain;
        protected System.Web.UI.WebControls.Label LabelCompareInfo;
        protected System.Web.UI.WebControls.Label lblCurrentProjectName;
        protected DropDownList ddlProjects;
        protected DocumentList DocumentList1;
        protected System.Web.UI.WebControls.Panel PanelProjectCompared;
        protected DocumentList DocumentList2;
        protected HtmlGenericControl PanelCompared;
        protected DocumentTree1 DocumentTree1;
        protected HtmlGenericControl PanelSelectedProject;
        protected DocumentTree2 DocumentTree2;
        protected HtmlGenericControl PanelHeadingDetails;
        protected ProjectCompareSubmit ProjectCompareSubmit1;
        protected HtmlGenericControl PanelHeadingDetails2;
        protected ProjectCompareSubmit2 ProjectCompareSubmit21;
        protected HtmlInputHidden hdDocumentID1;
        protected HtmlInputHidden hdDocumentID2;
        protected System.Web.UI.WebControls.Button ButtonAction;
        protected HtmlInputHidden hdButtonAction;
        protected RadWindowManager RadWindowManager1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Level 3 equals PageLevel.ProjectLevel. RequireLogin redirects anyone not signed in
            // before UserID is used.
            Level = 3;

            RequireLogin();

            RadWindowManager1.Skin = Skin(false,false);

            if (!Page.IsPostBack)
            {
                if (Request.QueryString["ProjectID"] != null)
                    Initialize(Convert.ToInt32(Request.QueryString["ProjectID"]));
            }

        }

        protected void DocumentTree1_TreeNodeSelectionChanged(object sender, ChangeEventArgs e)
        {
            // A null argument passes heading ID 0; otherwise the node's Value is the heading ID.
            if (e != null)
            {
                RadTreeNode item = e.Item as RadTreeNode;
                ProjectCompareSubmit1.InitHeadingPreview(Convert.ToInt32(item.Value));
            }
            else
                ProjectCompareSubmit1.InitHeadingPreview(0);
        }

        protected void DocumentTree2_TreeNodeSelectionChanged(object sender, ChangeEventArgs e)
        {
            if (e != null)
            {
                RadTreeNode item = e.Item as RadTreeNode;
                ProjectCompareSubmit21.InitHeadingPreview(Convert.ToInt32(item.Value));
            }
            else
                ProjectCompareSubmit21.InitHeadingPreview(0);
        }

        public void Initialize(int iProjectID)
        {
            // Both bind methods read ProjectID from the query string. The two tree panels stay
            // hidden until rows are picked in ButtonAction_Click.
            BindProject();
            BindSelectedProject();
            PanelCompared.Visible = false;
            PanelSelectedProject.Visible = false;
        }

        /// <summary>
        /// Fills ddlProjects with the projects of the user's unit, sorted by name, leaving out the
        /// current project. A project is kept when it is in Construction status or
        /// Project.HasAccess allows the user. Items go in at positions 0, 1, 2 and so on, which
        /// keeps the sorted order. The prompt with value 0 is inserted in front last, and
        /// ddlProjects_SelectedIndexChanged treats it as no choice.
        /// </summary>
        protected void BindProject()
        {
            User oUser = new User(UserID, "");
            Projects oProjects = new Projects(UserID, false, false);
            oProjects.LoadProjectsByVendor(BeldeRen.User.GetUnitID(UserID));
            oProjects.SortField = "Name";
            oProjects.SortOrder = BeldeRen.SortOrder.Ascending;
            oProjects.Sort();
            int j = 0;
            foreach (Project oP in oProjects)
            {
                if (oP.ID != Convert.ToInt32(Request.QueryString["ProjectID"]))
                {
                    if ((oP.Status == ProjectStatusType.Construction) || Project.HasAccess(UserID, oP.ID))
                    {
                        System.Web.UI.WebControls.ListItem opt = new System.Web.UI.WebControls.ListItem(oP.Name, oP.ID.ToString());
                        ddlProjects.Items.Insert(j, opt);
                        j++;
                    }
                }
            }
            j = 0;
            System.Web.UI.WebControls.ListItem opt1 = new System.Web.UI.WebControls.ListItem(GetLocalResourceObject("LabelMsg.SelectProject").ToString(), "0");
            ddlProjects.Items.Insert(0, opt1);
        }

        void BindSelectedProject()
        {
            lblCurrentProjectName.Text = Project.GetName(Convert.ToInt32(Request.QueryString["ProjectID"]));
            DocumentList1.Initialize(Convert.ToInt32(Request.QueryString["ProjectID"]), false, true);
        }

        /// <summary>
        /// True for user 1, or for a role link of this user on the project whose start is strictly
        /// before and end strictly after Globals.TimeZoneOffSet. It is also true when the user's
        /// unit is among the units loaded by LoadVendorUnitsByArchiveCopyProject; otherwise false.
        /// </summary>
        bool GetProjectRoleLink(Project oProject, int iUserID, bool isVendor)
        {
            if (iUserID == 1)
                return true;

            UserProjectRoleLinkList oURPL = new UserProjectRoleLinkList(iUserID);
            oURPL.LoadByUser(iUserID, oProject.ID);
            foreach (UserProjectRoleLink oUPRL in oURPL)
            {
                if ((oUPRL.UserID == iUserID) && ((Globals.TimeZoneOffSet > oUPRL.StartDate) && (oUPRL.EndDate > Globals.TimeZoneOffSet)))
                    return true;
            }

            UnitProjectLinkList oUPLL = new UnitProjectLinkList(iUserID, oProject.ID, false);
            oUPLL.LoadVendorUnitsByArchiveCopyProject();

            User oUser = new User(iUserID, "");
            foreach (UnitProjectLink oUPL in oUPLL)
            {
                if (oUser.UnitID == oUPL.UnitID)
                    return true;
            }

            return false;
        }
        protected void ddlProjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Value 0 is the prompt and hides all comparison panels. In both cases the client
            // event OnDocumentTreeNodeSelectionChanged2 is raised with null.
            if (ddlProjects.SelectedValue != "0")
            {
                BindDatatoGrid();
                PanelSelectedProject.Visible = false;
                PanelProjectCompared.Visible = true;
            }
            else
            {
                PanelCompared.Visible = false;
                PanelSelectedProject.Visible = false;
                PanelProjectCompared.Visible = false;
            }

            RegisterJavaScript("EventManager.RaiseEvent('OnDocumentTreeNodeSelectionChanged2',null); ");
        }

        protected void BindDatatoGrid()
        {
            DocumentList2.Initialize(Convert.ToInt32(ddlProjects.SelectedValue), false, false);
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
        }

        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            // hdButtonAction holds action|rowIndex|documentID, for example
            // RADGRID1ROWSELECTED|2|45. All three parts are parsed for every action, so each
            // message must carry them.
            string sAction = hdButtonAction.Value;
            string[] sArray = sAction.Split('|');
            string sButtonAction = sArray[0];

            int iRowIndex = Convert.ToInt32(sArray[1]);
            int iDocumentID = Convert.ToInt32(sArray[2]);
            switch (sButtonAction)
            {

                case "RADGRID1ROWSELECTED":
                    hdDocumentID1.Value = iDocumentID.ToString();
                    DocumentTree1.InitializeTree(iRowIndex, iDocumentID, true, 0, 300);
                    PanelCompared.Visible = true;
                    break;
                case "RADGRID2ROWSELECTED":
                    // Tree two also takes the current project and the document in hdDocumentID1,
                    // so a row in list one must have been picked first.
                    hdDocumentID2.Value = iDocumentID.ToString();
                    DocumentTree2.InitializeTree(Convert.ToInt32(ddlProjects.SelectedValue), iDocumentID, Convert.ToInt32(Request.QueryString["ProjectID"]), Convert.ToInt32(hdDocumentID1.Value), false, 0, 300);
                    PanelSelectedProject.Visible = true;
                    break;
                case "REFRESHGRID":
                    // Reloads only the left list, from the query-string project.
                    DocumentList1.Initialize(Convert.ToInt32(Request.QueryString["ProjectID"]), false, true);
                    break;
            }
        }
    }
}
