/*
 * Lets a user list, add, edit and delete RFx types in a Telerik grid, with the buttons gated by
 * the user's Add, Edit and Delete rights from GroupManager. Handlers do not keep the type list
 * between requests. Each one rebuilds the RFxTypeList sorted by Name into the lang field, so grid
 * positions are positions in that sorted list. Grid actions arrive as a pipe-separated string in
 * hdButtonAction, and Selected_ID, hdGridSelected and hdModuleType carry the chosen type, row and
 * module across postbacks. Which approval and option checkboxes are bound and saved depends on the
 * product type selected in the edit panel's drop-down.
 */
using System;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using Telerik.Web.UI;

namespace SharedControls
{
    public partial class ManageRFx : BaseUserControl
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {

            // All three checks use the ManageRFxTypes function; only Add and Edit drive button
            // state on every request.
            bool bAddEnabled = GroupManager.IsEnable(this.UserID, (int)BeldeRen.Function.ManageRFxTypes, (int)BeldeRen.Permisson.Add);
            bool bEditEnabled = GroupManager.IsEnable(this.UserID, (int)BeldeRen.Function.ManageRFxTypes, (int)BeldeRen.Permisson.Edit);
            bool bDeleteEnabled = GroupManager.IsEnable(this.UserID, (int)BeldeRen.Function.ManageRFxTypes, (int)BeldeRen.Permisson.Delete);
            btnAddNewRFx.Enabled = bAddEnabled;
            btnSaveChanges.Enabled = bEditEnabled;
            
            this.gdRFx.Skin = base.Skin(false, false);
            this.ntfRFx.Skin = base.Skin(false, false);

            // On postbacks the grid is rebound from a fresh sorted list before the event handlers
            // run; on the first request Initialize binds it instead.
            if (IsPostBack)
            {
                lang = new RFxTypeList();
                lang.SortOrder = SortOrder.Ascending;
                lang.SortField = "Name";
                lang.Sort();
                gdRFx.DataSource = lang;
                gdRFx.DataBind();
            }
            else
            {
                // Delete rights are applied only on the first request; the onclick attribute and
                // Enabled flag set here persist through view state on later postbacks.
                if (bDeleteEnabled)
                {
                    // Delete() here is a client-side script function, not the private Delete
                    // method, and return false stops the button's own postback.
                    this.btnDeleteRFx.Attributes.Add("onclick", "Delete();return false;");
                }
                else
                {
                    this.btnDeleteRFx.Attributes.Add("onclick", "return false;");
                    this.btnDeleteRFx.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Must run before the other handlers, since they all read hdModuleType back as a
        /// ModuleType integer.
        /// </summary>
        public void Initialize(ModuleType Product)
        {
            this.hdModuleType.Value = ((int)Product).ToString();
            lang = new RFxTypeList();
            lang.SortOrder = SortOrder.Ascending;
            lang.SortField = "Name";
            lang.Sort();
            gdRFx.DataSource = lang;
            gdRFx.DataBind();
            SetControlVisibility(PanelEdit1, false);
        }

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
        }

        /// <summary>
        /// Rebuilt by every handler that needs it and never carried across requests.
        /// </summary>
        protected RFxTypeList lang;

        /// <summary>
        /// Module value 8 gives ProductType 3, and every other value, including 2, gives
        /// ProductType 1. For example, hdModuleType "8" creates a type with ProductType 3.
        /// </summary>
        protected void btnAddNewRFx_Click(object sender, EventArgs e)
        {
            lang = new RFxTypeList();

            RFxType oNewRFx = lang.Add();
            if (Convert.ToInt32(hdModuleType.Value) == 2)
            {
                oNewRFx.ProductType = 1;
            }
            else if (Convert.ToInt32(hdModuleType.Value) == 8)
            {
                oNewRFx.ProductType = 3;
            }
            else
            {
                oNewRFx.ProductType = 1;
            }
            lang.Clear();

            // The list is rebuilt and re-sorted so that the grid and the index lookups below see
            // the new item in its Name position.
            lang = new RFxTypeList();
            lang.SortOrder = SortOrder.Ascending;
            lang.SortField = "Name";
            lang.Sort();
            gdRFx.DataSource = lang;
            gdRFx.DataBind();

            SetControlVisibility(btnDeleteRFx, false);
            // Edit looks the new ID up in the rebuilt lang, so it must follow the rebuild; passing
            // true leaves the product type editable.
            Edit(oNewRFx.ID, true, (ModuleType)Convert.ToInt32(hdModuleType.Value));

            // Element 0 of the returned pair goes to SelectedIndex and element 1 becomes the grid
            // page index.
            int[] arIndex = BaseCollection.GetItemIndex(lang, oNewRFx);
            SelectedIndex.Value = arIndex[0].ToString();
            gdRFx.CurrentPageIndex = arIndex[1];
            // ReturnSelectedRow gives the item's position in the whole sorted list, which
            // SetGridsRowSelected uses as the grid row index.
            hdGridSelected.Value = ReturnSelectedRow(oNewRFx.ID, lang);
            SetGridsRowSelected();
        }

        /// <summary>
        /// All approval boxes are hidden first, then those for the product type selected in the
        /// drop-down are shown. Because the selection is read from the drop-down and not from aRFx,
        /// Edit sets the drop-down before calling this. A type not listed in the switch leaves
        /// every box hidden.
        /// </summary>
        private void BindApprovalFields(RFxType aRFx)
        {
            CheckBoxTeamApproval.Visible = false;
            CheckBoxPurchasingApproval.Visible = false;
            CheckBoxAFEApproval.Visible = false;
            CheckBoxBidOpeningApproval.Visible = false;
            CheckBoxAwardApproval.Visible = false;
            CheckBoxQuoteSubmissionApprovalBySalesManager.Visible = false;
            CheckBoxQuoteSubmissionApprovalByBranchManager.Visible = false;
            CheckBoxContractAwardApproval.Visible = false;
            CheckBoxProjectStartApproval.Visible = false;
            CheckBoxContentApproval.Visible = false;

            switch ((ProjectType)Convert.ToInt32(DropDownListProductType.SelectedValue))
            {
                case ProjectType.Events:
                    CheckBoxContentApproval.Visible = true;
                    CheckBoxContentApproval.Checked = aRFx.OptionRequireContentApproval;
                    CheckBoxContractAwardApproval.Visible = true;
                    CheckBoxContractAwardApproval.Checked = aRFx.OptionRequireContractAwardApproval;
                    break;
                case ProjectType.Tenders:
                    CheckBoxTeamApproval.Visible = true;
                    CheckBoxPurchasingApproval.Visible = true;
                    CheckBoxAFEApproval.Visible = true;
                    CheckBoxBidOpeningApproval.Visible = true;
                    CheckBoxAwardApproval.Visible = true;
                    break;
                case ProjectType.Quotations:
                    CheckBoxContentApproval.Visible = true;
                    CheckBoxContentApproval.Checked = aRFx.OptionRequireContentApproval;
                    CheckBoxQuoteSubmissionApprovalBySalesManager.Visible = true;
                    CheckBoxQuoteSubmissionApprovalBySalesManager.Checked = aRFx.OptionRequireQuoteSubmissionApprovalBySalesManager;
                    CheckBoxQuoteSubmissionApprovalByBranchManager.Visible = true;
                    CheckBoxQuoteSubmissionApprovalByBranchManager.Checked = aRFx.OptionRequireQuoteSubmissionApprovalByBranchManager;
                    break;
                case ProjectType.Forms:
                    CheckBoxContentApproval.Visible = true;
                    CheckBoxContentApproval.Checked = aRFx.OptionRequireContentApproval;
                    CheckBoxProjectStartApproval.Visible = true;
                    CheckBoxProjectStartApproval.Checked = aRFx.OptionRequireProjectStartApproval;
                    break;
            }

            // These five boxes get their checked state for every product type, even when hidden,
            // which is why the Tenders case sets visibility only.
            CheckBoxTeamApproval.Checked = aRFx.OptionRequirePublicationApprovalTA;
            CheckBoxPurchasingApproval.Checked = aRFx.OptionRequirePublicationApprovalPA;
            CheckBoxAFEApproval.Checked = aRFx.OptionRequireAFEApproval;
            CheckBoxBidOpeningApproval.Checked = aRFx.OptionRequireBidOpeningApproval;
            CheckBoxAwardApproval.Checked = aRFx.OptionRequireAwardApproval;
        }

        /// <summary>
        /// Both option rows appear only for Tenders; Events, Quotations and Forms leave them
        /// hidden.
        /// </summary>
        private void BindOptionFields(RFxType aRFx)
        {
            RowDefaultDisclosures.Visible = false;
            RowDefaultOptions.Visible = false;

            switch ((ProjectType)Convert.ToInt32(DropDownListProductType.SelectedValue))
            {
                case ProjectType.Tenders:
                    RowDefaultDisclosures.Visible = true;
                    RowDefaultOptions.Visible = true;

                    // This disclosure box is always hidden for tenders, and SaveOptions never
                    // writes it back.
                    CheckBoxDiscloseContractDocumentsAfterAwarding.Visible = false;
                    CheckBoxDiscloseFinalProjectCostAfterAwarding.Checked = aRFx.OptionDiscloseFinalPriceAfterAwarding;
                    CheckBoxDiscloseNameOfAwardedVendor.Checked = aRFx.OptionDiscloseNameOfAwardedVendor;
                    CheckBoxDiscloseNamesOfAllBiddingVendorsAfterAwarding.Checked = aRFx.OptionDiscloseNameOfAllBiddingVendorsAfterAwarding;
                    CheckBoxDisclosePricingComparisonAfterAwarding.Checked = aRFx.OptionDisclosePricingComparisonAfterAwarding;

                    // When the feature is off, the two pricing-history boxes are hidden and their
                    // checked state is left unchanged, but SaveOptions still writes those boxes
                    // back.
                    if (Globals.isProductFeature(ProductFeatures.ShowPriceDuringBidProcess))
                    {
                        CheckBoxShowPricingAndHistoryDuringBidding.Checked = aRFx.OptionShowPricingAndHistoryDuringBidding;
                        CheckBoxShowPricingComparisonAndHistoryAfterAwarding.Checked = aRFx.OptionShowPricingAndHistoryAfterAwarding;
                    }
                    else
                    {
                        CheckBoxShowPricingAndHistoryDuringBidding.Visible = false;
                        CheckBoxShowPricingComparisonAndHistoryAfterAwarding.Visible = false;
                    }

                    CheckBoxShowPricingComparisonAfterAwarding.Checked = aRFx.OptionShowPricingComparisonAfterAwarding;
                    break;
                case ProjectType.Events:
                case ProjectType.Quotations:
                case ProjectType.Forms:
                    break;
            }
        }

        /// <summary>
        /// lang must already hold the item with this ID. The drop-down is rebuilt with a single
        /// entry: Agile_Sourcing gives value "1" and Agile_Buying gives "3". Other module types
        /// leave it empty.
        /// </summary>
        private void Edit(int id, bool bEditProductType, ModuleType Product)
        {
            Selected_ID.Value = id.ToString();

            RFxType oRFx = lang.ItemByID(id);
            this.TxtBox_Editing.Text = oRFx.Name;
            this.DropDownListProductType.Items.Clear();
            if (Product == ModuleType.Agile_Sourcing)
            {
                this.DropDownListProductType.Items.Add(new System.Web.UI.WebControls.ListItem(this.GetLocalResourceObject("LabelTender").ToString(), "1"));
            }
            else if (Product == ModuleType.Agile_Buying)
            {
                this.DropDownListProductType.Items.Add(new System.Web.UI.WebControls.ListItem(this.GetLocalResourceObject("LabelQuotation").ToString(), "3"));
            }

            // Setting SelectedValue to a value missing from Items throws, and the empty catch then
            // keeps the drop-down's default selection.
            try
            {
                this.DropDownListProductType.SelectedValue = oRFx.ProductType.ToString();
            }
            catch { }
                        
            // Both bind steps read the drop-down's selection, so they must follow the assignment
            // above.
            this.BindApprovalFields(oRFx);
            this.BindOptionFields(oRFx);

            // Only a newly added type lets the product type change; selecting a grid row passes
            // false.
            this.DropDownListProductType.Enabled = bEditProductType;

            SetControlVisibility(PanelEdit1, true);
        }

        /// <summary>
        /// Looks up the type named by Selected_ID in a freshly sorted list. The type with ID 1 is
        /// never removed here, whatever isRemoveable returns.
        /// </summary>
        private void Delete()
        {

            lang = new RFxTypeList();
            lang.SortOrder = SortOrder.Ascending;
            lang.SortField = "Name";
            lang.Sort();
            RFxType oRFx = lang.ItemByID(Convert.ToInt32(Selected_ID.Value));

            if (lang.isRemoveable(oRFx.ID) && oRFx.ID != 1)
            {
                ntfRFx.Text = GetLocalResourceObject("ItemDeleted").ToString();
                ntfRFx.Show();
                lang.Remove(oRFx.ID);
            }
            else
            {
                // Apostrophes are escaped so the message can sit inside the single-quoted script
                // string.
                string strAlert = String.Format("alert('{0}'); ", GetLocalResourceObject("AlertMSG.CantDelete").ToString().Replace("'", "\\'"));
                RegisterJavaScript(strAlert);
            }
        }

        protected void btnClose_Click(object sender, EventArgs e)
        {
            SetControlVisibility(PanelEdit1, false);
        }

        /// <summary>
        /// The notification is shown before any saving. Name and product type are written onto the
        /// item, and SaveOptions runs last, writing the checkbox states onto that same oRFx object
        /// after the list is rebuilt and the row reselected.
        /// </summary>
        protected void btnSaveChanges_Click(object sender, EventArgs e)
        {
            ntfRFx.Text = GetLocalResourceObject("ChangesSaved").ToString();
            ntfRFx.Show();

            lang = new RFxTypeList();
            lang.SortOrder = SortOrder.Ascending;
            lang.SortField = "Name";
            lang.Sort();
            RFxType oRFx = lang.ItemByID(Convert.ToInt32(Selected_ID.Value));
            oRFx.Name = TxtBox_Editing.Text;
            oRFx.ProductType = Convert.ToInt32(this.DropDownListProductType.SelectedValue);
            // After a save the product type can no longer be changed until Edit re-enables it.
            this.DropDownListProductType.Enabled = false;

            lang.Clear();

            lang = new RFxTypeList();
            lang.SortOrder = SortOrder.Ascending;
            lang.SortField = "Name";
            lang.Sort();
            gdRFx.DataSource = lang;
            gdRFx.DataBind();

            hdGridSelected.Value = ReturnSelectedRow(oRFx.ID, lang);
            SetGridsRowSelected();

            this.SaveOptions(oRFx);
        }

        /// <summary>
        /// Only the flags for the selected product type are written; for example, Quotations writes
        /// three flags and leaves the tender flags as they were.
        /// </summary>
        private void SaveOptions(RFxType aRFx)
        {
            switch ((ProjectType)Convert.ToInt32(DropDownListProductType.SelectedValue))
            {
                case ProjectType.Tenders:
                    aRFx.OptionRequirePublicationApprovalTA = this.CheckBoxTeamApproval.Checked;
                    aRFx.OptionRequirePublicationApprovalPA = this.CheckBoxPurchasingApproval.Checked;
                    aRFx.OptionRequireAFEApproval = this.CheckBoxAFEApproval.Checked;
                    aRFx.OptionRequireBidOpeningApproval = this.CheckBoxBidOpeningApproval.Checked;
                    aRFx.OptionRequireAwardApproval = this.CheckBoxAwardApproval.Checked;
                    aRFx.OptionShowPricingAndHistoryDuringBidding = this.CheckBoxShowPricingAndHistoryDuringBidding.Checked;
                    aRFx.OptionShowPricingComparisonAfterAwarding = this.CheckBoxShowPricingComparisonAfterAwarding.Checked;
                    aRFx.OptionShowPricingAndHistoryAfterAwarding = this.CheckBoxShowPricingComparisonAndHistoryAfterAwarding.Checked;
                    aRFx.OptionDiscloseFinalPriceAfterAwarding = this.CheckBoxDiscloseFinalProjectCostAfterAwarding.Checked;
                    aRFx.OptionDiscloseNameOfAwardedVendor = this.CheckBoxDiscloseNameOfAwardedVendor.Checked;
                    aRFx.OptionDiscloseNameOfAllBiddingVendorsAfterAwarding = this.CheckBoxDiscloseNamesOfAllBiddingVendorsAfterAwarding.Checked;
                    aRFx.OptionDisclosePricingComparisonAfterAwarding = this.CheckBoxDisclosePricingComparisonAfterAwarding.Checked;
                    break;
                case ProjectType.Events:
                    aRFx.OptionRequireContentApproval = this.CheckBoxContentApproval.Checked;
                    aRFx.OptionRequireContractAwardApproval = this.CheckBoxContractAwardApproval.Checked;
                    break;
                case ProjectType.Forms:
                    aRFx.OptionRequireContentApproval = this.CheckBoxContentApproval.Checked;
                    aRFx.OptionRequireProjectStartApproval = this.CheckBoxProjectStartApproval.Checked;
                    break;
                case ProjectType.Quotations:
                    aRFx.OptionRequireContentApproval = this.CheckBoxContentApproval.Checked;
                    aRFx.OptionRequireQuoteSubmissionApprovalBySalesManager = this.CheckBoxQuoteSubmissionApprovalBySalesManager.Checked;
                    aRFx.OptionRequireQuoteSubmissionApprovalByBranchManager = this.CheckBoxQuoteSubmissionApprovalByBranchManager.Checked;
                    break;
            }
        }

        /// <summary>
        /// hdButtonAction holds "NAME|argument". For example, "RFXGRID|42" opens type 42,
        /// "RFXGRID|0" opens the first type in Name order, and "DELETE" removes the type in
        /// Selected_ID.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string strFunctionValue = this.hdButtonAction.Value;
            string[] arValues = strFunctionValue.Split('|');
            string strFunctionName = arValues[0];

            lang = new RFxTypeList();
            lang.SortOrder = SortOrder.Ascending;
            lang.SortField = "Name";
            lang.Sort();

            switch (strFunctionName)
            {
                case "RFXGRID":
                    DeleteIndex.Value = "-1";
                    FromWhere.Value = "-1";
                    EditIndex.Value = "-1";
                    SetControlVisibility(btnDeleteRFx, true);

                    // RFXGRID requires a second segment; "0" is replaced by the first item's ID so
                    // that the lines below store a real ID.
                    if (arValues[1].ToString() == "0")
                    {
                        arValues[1] = lang[0].ID.ToString();
                        Edit(lang[0].ID, false, (ModuleType)Convert.ToInt32(hdModuleType.Value));
                    }
                    else
                    {
                        Edit(Convert.ToInt32(arValues[1]), false, (ModuleType)Convert.ToInt32(hdModuleType.Value));
                    }

                    // Stored again after Edit so that the substituted ID from the "0" case ends up
                    // in Selected_ID.
                    Selected_ID.Value = arValues[1];
                    hdGridSelected.Value = ReturnSelectedRow(Convert.ToInt32(arValues[1]), lang);
                    SetGridsRowSelected();
                    break;


                case "DELETE":
                    // The Delete right is checked again on the server, independent of the button
                    // state set in Page_Load.
                    if (!GroupManager.IsEnable(this.UserID, (int)BeldeRen.Function.ManageRFxTypes, (int)BeldeRen.Permisson.Delete))
                    {
                        break;
                    }
                    this.Delete();
                    lang = new RFxTypeList();
                    lang.SortOrder = SortOrder.Ascending;
                    lang.SortField = "Name";
                    lang.Sort();
                    gdRFx.DataSource = lang;
                    // If binding throws after the removal, the grid steps back one page and binds
                    // again; an exception from the second bind is not caught.
                    try
                    {
                        gdRFx.DataBind();
                    }
                    catch
                    {
                        this.gdRFx.CurrentPageIndex = this.gdRFx.CurrentPageIndex - 1;
                        gdRFx.DataBind();
                    }

                    // The markers are reset to -1, so no row is selected and the edit panel is
                    // closed after a delete.
                    DeleteIndex.Value = "-1";
                    FromWhere.Value = "-1";
                    EditIndex.Value = "-1";
                    hdGridSelected.Value = "-1";
                    SetGridsRowSelected();
                    this.SetControlVisibility(PanelEdit1, false);
                    break;
            }
        }

        /// <summary>
        /// Clearing the inline style first drops any other inline style on the control. Setting
        /// both VISIBILITY and DISPLAY makes a hidden control take no space.
        /// </summary>
        private void SetControlVisibility(System.Web.UI.HtmlControls.HtmlControl ctrl, bool bSetVisible)
        {
            ctrl.Style.Clear();
            if (bSetVisible)
            {
                ctrl.Style.Add("VISIBILITY", "visible");
                ctrl.Style.Add("DISPLAY", "block");
            }
            else
            {
                ctrl.Style.Add("VISIBILITY", "hidden");
                ctrl.Style.Add("DISPLAY", "none");
            }
        }

        /// <summary>
        /// Same logic for server WebControls, which share no base class with HtmlControl that
        /// exposes Style.
        /// </summary>
        private void SetControlVisibility(System.Web.UI.WebControls.WebControl ctrl, bool bSetVisible)
        {
            ctrl.Style.Clear();
            if (bSetVisible)
            {
                ctrl.Style.Add("VISIBILITY", "visible");
                ctrl.Style.Add("DISPLAY", "block");
            }
            else
            {
                ctrl.Style.Add("VISIBILITY", "hidden");
                ctrl.Style.Add("DISPLAY", "none");
            }
        }

        /// <summary>
        /// -1 means no selection; any other value indexes gdRFx.Items, the rows of the current grid
        /// page.
        /// </summary>
        protected void SetGridsRowSelected()
        {
            if (Convert.ToInt32(this.hdGridSelected.Value) != -1)
            {
                ((Telerik.Web.UI.GridDataItem)this.gdRFx.Items[Convert.ToInt32(this.hdGridSelected.Value)]).Selected = true;
            }
        }

        /// <summary>
        /// Scans the list in order and returns the zero-based position as a string, or "-1" when
        /// the ID is absent. For example, types with IDs 5, 9 and 2 and an iRFxID of 2 give "2".
        /// </summary>
        protected string ReturnSelectedRow(int iRFxID, RFxTypeList oRFxs)
        {
            int iIndex = 0;
            foreach (RFxType oRFx in oRFxs)
            {
                if (oRFx.ID == iRFxID)
                {
                    return iIndex.ToString();
                }
                iIndex += 1;
            }
            return "-1";
        }

        protected void DropDownListProductType_SelectedIndexChanged(object sender, EventArgs e)
        {
            lang = new RFxTypeList();
            lang.SortOrder = SortOrder.Ascending;
            lang.SortField = "Name";
            lang.Sort();
            // The absolute list index is the row plus the page offset. For example, row 3 on page
            // index 2 with PageSize 10 gives item 23, whose stored values then fill the boxes for
            // the newly chosen type.
            RFxType oRFx = lang[Convert.ToInt32(this.hdGridSelected.Value) + (this.gdRFx.CurrentPageIndex * this.gdRFx.PageSize)];
            this.BindApprovalFields(oRFx);
            this.BindOptionFields(oRFx);
        }
    }
}
