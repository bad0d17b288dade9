/*
 * Lets a non-vendor user change five response and pricing flags for a document, either on every
 * heading that has paragraphs or as the document's defaults. Initialize stores the project,
 * document and vendor IDs in hidden fields and loads the checkboxes from the document defaults.
 * Both save handlers read those fields and repeat the permission check in CanConfigureDocument,
 * which covers being a non-vendor, the project's approval status and document rights. Two
 * checkboxes depend on others: response-allowed needs compliance selection, and vendor unit
 * editing needs separate vendor pricing.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.DataProvider;
using BeldeRen.Utils;

namespace SharedControls
{
    public class DocumentSetting : BaseUserControl
    {
        protected HtmlTable TableDocumentDefaultSetting;
        protected Label label50;
        protected CheckBox ckResponseRequired;
        protected CheckBox ckComSelRequired;
        protected CheckBox ckResponseAllow;
        protected CheckBox ckVendorSepratePricing;
        protected CheckBox CheckBoxAllowVendorToEditUnits;
        protected LinkButton btnSaveSetting;
        protected LinkButton btnSaveDefault;
        protected HeadingProperties HeadingProperties1;
        protected HiddenField hdProjectID;
        protected HiddenField hdDocumentID;
        protected HiddenField hdSelectedVendorID;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The client confirmation runs before the postback, and a false result cancels it.
                // The attribute is added only on the first request because control attributes
                // persist in view state.
                btnSaveSetting.Attributes.Add("onclick", "return UpdateAllConfirmation();");
            }
        }

        public void Initialize(int iProjectID, int iDocumentID, int iSelectedVendorID)
        {

            this.hdDocumentID.Value = iDocumentID.ToString();
            this.hdProjectID.Value = iProjectID.ToString();
            this.hdSelectedVendorID.Value = iSelectedVendorID.ToString();
            BindDocumentSetting();

        }


        /// <summary>
        /// Walks each top-level subheading and then all of its descendants. Only headings with at
        /// least one paragraph get a history entry and the new flag values, stamped with the
        /// current offset time and the user.
        /// </summary>
        protected void btnSaveSetting_Click(object sender, EventArgs e)
        {
            if (!CanConfigureDocument())
                return;
            DocumentEx oDocument = new DocumentEx(Convert.ToInt32(hdDocumentID.Value), UserID, Convert.ToInt32(this.hdProjectID.Value), Convert.ToInt32(hdSelectedVendorID.Value));

            //Add History First            
            foreach (Heading oHeading in oDocument.Subheadings)
            {
                if (oHeading.Paragraphs.Count > 0)
                {
                    oHeading.AddToHistory();
                    oHeading.ResponseAllowed = this.ckResponseAllow.Checked;
                    oHeading.AllowVendorUnitEdit = this.CheckBoxAllowVendorToEditUnits.Checked;
                    oHeading.ResponseRequired = this.ckResponseRequired.Checked;
                    oHeading.ComplianceSelectRequired = this.ckComSelRequired.Checked;
                    oHeading.VendorPriceReq = this.ckVendorSepratePricing.Checked;
                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }
                //Add History for Subheaadings
                Headings chilidenHeading = new Headings();
                // The helper fills the fresh collection passed in and returns that same instance.
                chilidenHeading = GetHeadingChildrenList(oHeading, chilidenHeading);
                foreach (Heading item in chilidenHeading)
                {
                    if (item.Paragraphs.Count > 0)
                    {
                        item.AddToHistory();
                        item.ResponseAllowed = this.ckResponseAllow.Checked;
                        item.AllowVendorUnitEdit = this.CheckBoxAllowVendorToEditUnits.Checked;
                        item.ResponseRequired = this.ckResponseRequired.Checked;
                        item.ComplianceSelectRequired = this.ckComSelRequired.Checked;
                        item.VendorPriceReq = this.ckVendorSepratePricing.Checked;
                        item.UpDateTime = Globals.TimeZoneOffSet;
                        item.UpdateUserID = UserID;
                    }
                }
            }


        }

        //Get All Childeren list
        private Headings GetHeadingChildrenList(Heading oHeading, Headings oHeadings)
        {
            if (oHeading.SubHeadings.Count != 0)
            {
                foreach (Heading oChild in oHeading.SubHeadings)
                {
                    oHeadings.Add(oChild, false);
                    GetHeadingChildrenList(oChild, oHeadings);
                }


            }
            return oHeadings;
        }
        /// <summary>
        /// Checks run in order: vendors are refused, then any project whose approval status is past
        /// Retracted, and only then are document rights consulted.
        /// </summary>
        private bool CanConfigureDocument()
        {
            User oUser = new User(UserID, "");
            if (oUser.isVendor)
                return false;
            Project oProject = new Project(Convert.ToInt32(hdProjectID.Value), "");
            if (oProject.ApprovalStatus > SubmittedApprovalStatus.Retracted)
                return false;
            return HasConfigureRight();
        }

        /// <summary>
        /// Writes only the document defaults; individual headings are left unchanged.
        /// </summary>
        protected void btnSaveDefault_Click(object sender, EventArgs e)
        {
            if (!CanConfigureDocument())
                return;
            //Save As Templete
            Document oDocument = new Document(Convert.ToInt32(hdDocumentID.Value), UserID);
            oDocument.ResponseAllowedDefault = this.ckResponseAllow.Checked;
            oDocument.AllowVendorUnitEditDefault = this.CheckBoxAllowVendorToEditUnits.Checked;
            oDocument.ResponseRequiredDefault = this.ckResponseRequired.Checked;
            oDocument.ComplianceSelectRequiredDefault = this.ckComSelRequired.Checked;
            oDocument.VendorPriceReqDefault = this.ckVendorSepratePricing.Checked;
        }

        /// <summary>
        /// Response-allowed is meaningful only with compliance selection, so unchecking compliance
        /// also clears and disables it.
        /// </summary>
        protected void ckComSelRequired_CheckedChanged(object sender, EventArgs e)
        {
            ckResponseAllow.Enabled = ckComSelRequired.Checked;
            if (!ckComSelRequired.Checked)
            {
                ckResponseAllow.Checked = false;
            }
        }

        #region "info binding"
        private void BindDocumentSetting()
        {
            Project oProject = new Project(Convert.ToInt32(hdProjectID.Value), "");
            Document oDocument = new Document(Convert.ToInt32(hdDocumentID.Value), UserID);
            this.HeadingProperties1.Initialize(oDocument.ID, oProject.ID, WorkingMode.ProjectDetail);

            // The defaults table is always hidden. Vendors skip the block below, so their
            // checkboxes and buttons keep the markup state.
            this.TableDocumentDefaultSetting.Visible = false;
            User oUser = new User(UserID, "");
            if (!oUser.isVendor)
            {
                this.ckResponseAllow.Checked = oDocument.ResponseAllowedDefault;
                this.ckResponseRequired.Checked = oDocument.ResponseRequiredDefault;
                this.ckComSelRequired.Checked = oDocument.ComplianceSelectRequiredDefault;
                this.ckResponseAllow.Enabled = ckComSelRequired.Checked;
                this.ckVendorSepratePricing.Checked = oDocument.VendorPriceReqDefault;
                // Enabled follows the pricing box while the checked state still comes from the
                // stored default, so a stored true can show as checked but disabled.
                this.CheckBoxAllowVendorToEditUnits.Enabled = ckVendorSepratePricing.Checked;
                this.CheckBoxAllowVendorToEditUnits.Checked = oDocument.AllowVendorUnitEditDefault;

                // Projects past Retracted hide both buttons outright instead of disabling them.
                if (oProject.ApprovalStatus > SubmittedApprovalStatus.Retracted)
                {
                    this.btnSaveSetting.Visible = false;
                    this.btnSaveDefault.Visible = false;
                    return;
                }

                Boolean bEditable = HasConfigureRight();

                this.btnSaveSetting.Enabled = bEditable;
                this.btnSaveDefault.Enabled = bEditable;

            }
        }

        // the document rights that enable the save buttons, which their clicks check again
        private Boolean HasConfigureRight()
        {
            Boolean bEditable = RoleManager.IsEnable(UserID, Convert.ToInt32(hdDocumentID.Value), Permisson.ConfigureBOQ);
            // User ID 1 keeps the ConfigureBOQ result unchanged. Any other user holding that right
            // loses it when restricted to editable items only.
            if (UserID != 1)
            {
                if (bEditable)
                {
                    bEditable = !RoleManager.EditableItemsOnlyPermission(UserID, Convert.ToInt32(hdDocumentID.Value));
                }
            }
            return bEditable;
        }
        #endregion

        protected void ckVendorSepratePricing_CheckedChanged(object sender, EventArgs e)
        {
            // Unit editing depends on separate pricing, so turning pricing off clears and disables
            // it.
            this.CheckBoxAllowVendorToEditUnits.Enabled = ckVendorSepratePricing.Checked;
            if (!ckVendorSepratePricing.Checked)
                this.CheckBoxAllowVendorToEditUnits.Checked = false;
        }
 }
}
