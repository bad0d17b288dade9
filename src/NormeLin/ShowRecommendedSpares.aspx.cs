/*
 * Shows the recommended spares of one project document as a part tree with a part editor, and
 * which parts appear depends on the chosen vendor. On first load the page copies ProjectID and
 * DocumentID into hidden fields, logs the document opening, and uses the project's approval status
 * and whether the user is a vendor to choose the vendor, the working mode and the visible panels.
 * Session["SelectedVendorID"] and hdSelectedVendorID carry the vendor across postbacks. The event
 * handlers read them back to rebuild the tree, and every rebuild also resets the editor.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using SharedControls;
using Telerik.Web.UI;

namespace NormeLin
{
    public partial class ShowRecommendedSpares : App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            RequireLogin();
            if (!this.Page.IsPostBack)
            {
                // Both query keys must be present, or the page stays empty.
                Level = 3;
                RadWindowManager1.Skin = Skin(false, false);

                if (Request.QueryString["ProjectID"] != null &&
                    Request.QueryString["DocumentID"] != null)
                {
                    // The handlers below read these hidden fields on postbacks, because the query
                    // values are only used on first load.
                    hdProjectID.Value = Request.QueryString["ProjectID"];
                    hdDocumentID.Value = Request.QueryString["DocumentID"];
                    try
                    {
                        // Logs an opening only when the document differs from the one stored in
                        // the session. Convert.ToInt32 turns a missing session entry (null) into
                        // 0, so the first visit is always logged.
                        if (Convert.ToInt32(Session["DocumentID"]) != Convert.ToInt32(Request.QueryString["DocumentID"]))
                        {
                            Document _document = new Document(Convert.ToInt32(Request.QueryString["DocumentID"]),
                                                              UserID);
                            BeldeRen.UserLog.Add(
                                LogType.USER,
                                ActionWith.DOC,
                                UserID,
                                "User opened document",
                                _document,
                                Request
                                );
                            // This runs only after UserLog.Add returns, so if loading or logging
                            // throws, the session keeps its old value and the next load tries
                            // again.
                            Session["DocumentID"] = Convert.ToInt32(Request.QueryString["DocumentID"]);
                        }

                    }
                    catch
                    {
                        //Do nothing
                    }
                    // Defaults to no vendor. hdWorkingMode stores Edit as an int so the handlers
                    // can cast it back to WorkingMode.
                    hdSelectedVendorID.Value = "0";
                    hdWorkingMode.Value = ((int)WorkingMode.Edit).ToString();
                    Project tmpProject = new Project(Convert.ToInt32(hdProjectID.Value), "");
                    User _user = new User(UserID,"");
                    // Both tests rely on the order of the ApprovalStatus values. With any status
                    // below Published, the final else shows every part in Edit mode with vendor 0.
                    if (tmpProject.ApprovalStatus >= BeldeRen.ApprovalStatus.Published)
                    {
                        if (!_user.isVendor)
                        {
                            // Before QuotationReceived a non-vendor gets the overview branch
                            // instead. From QuotationReceived on, the vendor selector appears, and
                            // details show only if the session already holds a vendor.
                            if (tmpProject.ApprovalStatus >= BeldeRen.ApprovalStatus.QuotationReceived)
                            {
                                VendorSelector1.Initialize(
                                    Convert.ToInt32(hdProjectID.Value),
                                    GetLocalResourceObject("SelectVendor").ToString(),
                                    Convert.ToInt32(hdDocumentID.Value),
                                    false);
                                // A stored "0" counts as no selection, just like a missing entry.
                                if (Session["SelectedVendorID"] != null && Session["SelectedVendorID"].ToString() != "0")
                                {
                                    PanelSelectVendor.Visible = true;
                                    PanelShowDetails.Visible = true;
                                    hdSelectedVendorID.Value = Session["SelectedVendorID"].ToString();
                                    PartTree1.Initialize(
                                        Convert.ToInt32(hdProjectID.Value),
                                        (WorkingMode)Convert.ToInt32(hdWorkingMode.Value),
                                        Convert.ToInt32(hdDocumentID.Value),
                                        Convert.ToInt32(hdSelectedVendorID.Value));
                                    // Passes 0 instead of a node value, so the editor is reset
                                    // whenever the tree is rebuilt.
                                    PartEditor1.Initialize(
                                        0,
                                        WorkingMode.Edit
                                        );

                                }
                                else
                                {
                                    PanelSelectVendor.Visible = true;
                                    PanelShowDetails.Visible = false;
                                }
                                
                            }
                            else
                            {
                                // Passes RecommendedSparesOverview directly while hdWorkingMode
                                // still says Edit, so any later postback handler rebuilds the tree
                                // in Edit mode.
                                Session["SelectedVendorID"] = "0";
                                PanelSelectVendor.Visible = false;
                                PanelShowDetails.Visible = true;
                                PartTree1.Initialize(
                                    Convert.ToInt32(hdProjectID.Value),
                                    WorkingMode.RecommendedSparesOverview,
                                    Convert.ToInt32(hdDocumentID.Value),
                                    0);
                                PartEditor1.Initialize(
                                    0,
                                    WorkingMode.RecommendedSparesOverview
                                );

                            }

                        }
                        else
                        {
                            PanelSelectVendor.Visible = false;
                            PanelShowDetails.Visible = true;
                            // A vendor user is tied to their own business unit and never sees the
                            // selector.
                            Session["SelectedVendorID"] = _user.BusinessUnit.ID.ToString();
                            hdSelectedVendorID.Value = Session["SelectedVendorID"].ToString();
                            PartTree1.Initialize(
                                Convert.ToInt32(hdProjectID.Value),
                                (WorkingMode)Convert.ToInt32(hdWorkingMode.Value),
                                Convert.ToInt32(hdDocumentID.Value),
                                _user.BusinessUnit.ID);
                            PartEditor1.Initialize(
                                0,
                                WorkingMode.Edit
                                );


                        }
                    }
                    else
                    {
                        Session["SelectedVendorID"] = "0";
                        PanelSelectVendor.Visible = false;
                        PanelShowDetails.Visible = true;
                        PartTree1.Initialize(
                            Convert.ToInt32(hdProjectID.Value),
                            (WorkingMode)Convert.ToInt32(hdWorkingMode.Value),
                            Convert.ToInt32(hdDocumentID.Value),
                            0);
                        PartEditor1.Initialize(
                            0,
                            WorkingMode.Edit
                            );


                    }
                   
                }
            }

        }

        /// <summary>
        /// Only nodes whose Category is PARTTREE_PART open in the editor, with the node Value
        /// parsed as the part id; any other node leaves the editor as it is.
        /// </summary>
        protected void PartTree1_TreeNodeTextChanged(object sender, ChangeEventArgs e)
        {
            if (((RadTreeNode)e.Item).Category == "PARTTREE_PART")
            {
                PartEditor1.Initialize(
                    Convert.ToInt32(((RadTreeNode)e.Item).Value),
                    WorkingMode.Edit);
            }
        }

        protected void VendorSelector1_SelectionChanged(object sender, ChangeEventArgs e)
        {
            // Reads the vendor from the session, not from e, so the entry must already be set when
            // the event fires; a null entry would throw on ToString.
            hdSelectedVendorID.Value = Session["SelectedVendorID"].ToString();
            // A vendor of 0 hides the details without rebuilding the tree.
            if (Convert.ToInt32(hdSelectedVendorID.Value) != 0)
            {
                PartTree1.Initialize(
                   Convert.ToInt32(hdProjectID.Value),
                   (WorkingMode)Convert.ToInt32(hdWorkingMode.Value),
                   Convert.ToInt32(hdDocumentID.Value),
                   Convert.ToInt32(hdSelectedVendorID.Value));
                PartEditor1.Initialize(
                    0,
                    WorkingMode.Edit
                    );
                PanelShowDetails.Visible = true;
            }
            else
            {
                PanelShowDetails.Visible = false;
            }
        }

        /// <summary>
        /// Works in the opposite direction from SelectionChanged: it copies the hidden field into
        /// the session, so later loads and events see the same vendor.
        /// </summary>
        protected void btnReloadTree_Click(object sender, EventArgs e)
        {
            // As with SelectionChanged, vendor 0 only hides the details, and the session is left
            // unchanged in that case.
            if (Convert.ToInt32(hdSelectedVendorID.Value) != 0)
            {
                Session["SelectedVendorID"] = hdSelectedVendorID.Value;
                PartTree1.Initialize(
                   Convert.ToInt32(hdProjectID.Value),
                   (WorkingMode)Convert.ToInt32(hdWorkingMode.Value),
                   Convert.ToInt32(hdDocumentID.Value),
                   Convert.ToInt32(hdSelectedVendorID.Value));
                PartEditor1.Initialize(
                    0,
                    WorkingMode.Edit
                    );
                PanelShowDetails.Visible = true;
            }
            else
            {
                PanelShowDetails.Visible = false;
            }
        }
    }
}
