/*
 * Hosts a paragraph tree beside a property editor, and for approval filters also a multi-approval
 * control. Initialize stores the product module, project and filter in hidden fields, sets up the
 * property control and the tree, and chooses between the approval panel and the import link.
 * Afterward, the tree's select, edit and add events all go to handleNodeSelectionChanged, which
 * uses the node's Category to pick a ParagraphLibraryProperty initializer, and the property
 * control's ItemSaved event refreshes the tree node. Later postbacks read the module type back
 * from hdModuleType, so Initialize must have run on an earlier request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using BeldeRen.Utils;
namespace SharedControls
{
    public class ParagraphLibrary : BaseUserControl
    {
        protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected Telerik.Web.UI.RadWindowManager RadWindowManager1;
        protected System.Web.UI.WebControls.HyperLink HyperLinkImport;
        protected System.Web.UI.HtmlControls.HtmlGenericControl treeDiv;
        protected System.Web.UI.WebControls.Panel PanelParagraphTree;
        protected System.Web.UI.WebControls.Panel PanelLibraryContent;
        protected System.Web.UI.WebControls.Panel PanelMultiApprove;
        protected MultiParagraphApproval MultiParagraphApproval1;
        protected System.Web.UI.WebControls.Panel PanelParagraphLibProperty;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdFilter;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdModuleType;
        protected ParagraphLibraryProperty ParagraphLibraryProperty1;
        protected ParagraphTree ParagraphTreePLS;

        /// <summary>
        /// Height and Width pass straight through to the tree control and keep no value of their
        /// own.
        /// </summary>
        public System.Web.UI.WebControls.Unit Height
        {
            get { return ParagraphTreePLS.Height; }
            set { ParagraphTreePLS.Height = value; }
        }

        public System.Web.UI.WebControls.Unit Width
        {
            get { return ParagraphTreePLS.Width; }
            set { ParagraphTreePLS.Width = value; }
        }
        protected void Page_Load(object sender, EventArgs e)
        { }
        #region ParagraphTree events
        /// <summary>
        /// Selecting, editing and adding a node all reinitialize the property editor for that node.
        /// </summary>
        protected void ParagraphTreePLS_NodeEdited(object sender, ChangeEventArgs e)
        {
            handleNodeSelectionChanged((Telerik.Web.UI.RadTreeNode)e.Item);
        }

        protected void ParagraphTreePLS_TreeNodeSelectionChanged(object sender, ChangeEventArgs e)
        {
            handleNodeSelectionChanged((Telerik.Web.UI.RadTreeNode)e.Item);
        }

        protected void ParagraphTreePLS_NodeAdded(object sender, ChangeEventArgs e)
        {
            handleNodeSelectionChanged((Telerik.Web.UI.RadTreeNode)e.Item);
        }
        #endregion

        #region paragraphlibraryproperty
        protected void ParagraphLibraryProperty1_ItemSaved(object sender, ChangeEventArgs e)
        {


            // Refreshes the tree node after the property editor reports a save.
            ParagraphTreePLS.RefreshNode();


        }
        #endregion




        /// <summary>
        /// A null node, or one whose Value is "0", hides the property panel and returns. Otherwise
        /// the node's Value is parsed as the record ID and passed, with the module type from
        /// hdModuleType, to the initializer for the node's category. An unknown category leaves the
        /// panel visible without reinitializing it. A non-numeric Value or an empty hdModuleType
        /// raises FormatException.
        /// </summary>
        private void handleNodeSelectionChanged(Telerik.Web.UI.RadTreeNode oNode)
        {

            if ((oNode == null) || (oNode.Value == "0"))
            {
                //hide control that shows the property
                PanelParagraphLibProperty.Visible = false;
                return;
            }

            //show control that shows the property
            PanelParagraphLibProperty.Visible = true;
            switch (oNode.Category)
            {
                case "ParagraphTree_GROUP":
                    ParagraphLibraryProperty1.InitializeGroupDetail(Convert.ToInt32(oNode.Value), (ModuleType)Convert.ToInt32(hdModuleType.Value));
                    break;
                case "ParagraphTree_TYPE":
                    ParagraphLibraryProperty1.InitializeParagraphTypeDetail(Convert.ToInt32(oNode.Value), (ModuleType)Convert.ToInt32(hdModuleType.Value));
                    break;
                case "ParagraphTree_PARAGRAPH":
                    ParagraphLibraryProperty1.InitializeParagraphDetail(Convert.ToInt32(oNode.Value), (ModuleType)Convert.ToInt32(hdModuleType.Value));
                    break;
                case "ParagraphTree_PARAGRAPHDETAIL":
                    ParagraphLibraryProperty1.InitializeParagraphDetailEditor(Convert.ToInt32(oNode.Value), (ModuleType)Convert.ToInt32(hdModuleType.Value));
                    break;
                default:
                    break;
            }
        }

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
        { }
        public void Initialize(int iProjectID, ParagraphTreeFilter Filter, int iTreeWidth, int iTreeHeight, ModuleType Product)
        {
            // Written first because the call below and handleNodeSelectionChanged on later
            // postbacks read the module back from this field.
            hdModuleType.Value = ((int)Product).ToString();
            RadWindowManager1.Skin = Skin(false, false);
            hdProjectID.Value = iProjectID.ToString();
            // The filter is stored by name here, while MultiParagraphApproval stores it as an
            // integer.
            hdFilter.Value = Filter.ToString();
            ParagraphLibraryProperty1.Initialize(Filter, iProjectID, (ModuleType)Convert.ToInt32(hdModuleType.Value));
            if (Filter.ToString() != null)
            {
                // The tree is initialized with the filter. The three approval filters
                // (ScheduledReviews, MultiApprovalDetail, MultiApprovalFinal) then show the
                // multi-approval panel for the current user and hide the import link, and every
                // other filter is treated as editing.
                ParagraphTreePLS.Initialize(0, Filter, 0, false, false, iTreeWidth, iTreeHeight, true);
                //if you are an approver
                if (Filter == ParagraphTreeFilter.ScheduledReviews
                    || Filter == ParagraphTreeFilter.MultiApprovalDetail
                    || Filter == ParagraphTreeFilter.MultiApprovalFinal)
                {
                    PanelMultiApprove.Visible = true;
                    MultiParagraphApproval1.Initialize(UserID, Filter);
                    HyperLinkImport.Visible = false;
                }
                //you are an editor
                else
                {
                    PanelMultiApprove.Visible = false;
                    // Import is shown only with the ParagraphImport feature. Its Enabled state
                    // comes from reader permission on the function that matches the library
                    // filter, and for any other filter it keeps its current value. The client
                    // onClick handler is attached only when the link is enabled.
                    if (Globals.isProductFeature(ProductFeatures.ParagraphImport))
                    {
                        HyperLinkImport.Visible = true;
                        if (Filter == ParagraphTreeFilter.System_Paragraph_Library)
                        {
                            HyperLinkImport.Enabled = GroupManager.IsEnable(UserID, Function.ParagraphLibraryImport, Permisson.Reader);
                        }
                        if (Filter == ParagraphTreeFilter.Project_Paragraph_Library)
                        {
                            HyperLinkImport.Enabled = GroupManager.IsEnable(UserID, Function.SpecificationImport, Permisson.Reader);

                        }
                        if (HyperLinkImport.Enabled == true)
                        {
                            HyperLinkImport.Attributes.Add("onClick", "return ImportLibrary()");
                        }
                    }
                    else
                    {
                        HyperLinkImport.Visible = false;
                    }
                }
            }
            else
            {
                ParagraphTreePLS.Initialize(0, false, iTreeHeight, iTreeWidth, true);
            }
        }
    }
}
