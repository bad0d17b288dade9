/*
 * Lets a user pick a paragraph group, then a paragraph type, then tick paragraphs in a grid and
 * link each ticked one as a new child heading under a given heading of a project. Initialize
 * stores the project, heading and vendor IDs in hidden fields and binds the groups. The two
 * dropdown handlers then cascade, each binding the next level and showing or hiding the controls
 * below it. RadGrid1_ItemDataBound wires a preview button and unit and unit-of-measure inputs into
 * every row. btnAdd_Click reads those inputs and the hidden IDs back, creates and links the
 * headings, and then raises ParagraphsLinked.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using BeldeRen;
using System.Text;
using System.Threading;

namespace SharedControls
{
    public class ParagraphList : BaseUserControl
    {
        protected RadCodeBlock RadCodeBlock1;
        protected Panel PanelMain;
        protected Label Label1;
        protected DropDownList ddlParagraphGroup;
        protected Label Label2;
        protected DropDownList ddlParagraphType;
        protected Panel PanelGrid;
        protected RadGrid RadGrid1;
        protected LinkButton btnAdd;
        /// <summary>
        /// The hidden fields carry the IDs passed to Initialize across postbacks.
        /// RadGrid1_ItemDataBound and btnAdd_Click read them back with Convert.ToInt32.
        /// </summary>
        protected HtmlInputHidden hdProjectID;
        protected HtmlInputHidden hdHeadingID;
        protected HtmlInputHidden hdSelectedVendorID;

        /// <summary>
        /// Raised at the end of btnAdd_Click once every grid row has been processed, whether or not
        /// any row was actually linked.
        /// </summary>
        public event OnChangeEventHandler ParagraphsLinked;
        protected virtual void OnParagraphsLinked(ChangeEventArgs e)
        {
            if (ParagraphsLinked != null)
                ParagraphsLinked(this, e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Hides the type dropdown, its label, the grid panel and the add button, so that only the
        /// group choice shows until the user selects a group.
        /// </summary>
        public void Initialize(int iProjectID, int iHeadingID, int iVendorSelectedID)
        {
            RadGrid1.Skin = Skin(false, false);
            hdProjectID.Value = iProjectID.ToString();
            hdSelectedVendorID.Value = iVendorSelectedID.ToString();
            hdHeadingID.Value = iHeadingID.ToString();
            ddlParagraphType.Visible = false;
            btnAdd.Visible = false;
            Label2.Visible = false;
            PanelGrid.Visible = false;

            BindParagraphGroup();
        }

        /// <summary>
        /// Groups are filtered by the current user's rights and sorted by name. The placeholder is
        /// inserted after DataBind, because binding rebuilds the item list. Its value "0" is what
        /// ddlParagraphGroup_SelectedIndexChanged treats as no selection.
        /// </summary>
        private void BindParagraphGroup()
        {
            ParagraphGroups oGroups = new ParagraphGroups(UserID, 0, ParagraphTreeFilter.UserRights);
            oGroups.SortField = "Name";
            oGroups.SortOrder = SortOrder.Ascending;
            oGroups.Sort();
            ddlParagraphGroup.DataSource = oGroups;
            ddlParagraphGroup.DataTextField = "Name";
            ddlParagraphGroup.DataValueField = "ID";
            ddlParagraphGroup.DataBind();
            ddlParagraphGroup.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelSelectParagraphGroup").ToString(), "0"));
        }

        /// <summary>
        /// Same pattern as BindParagraphGroup, restricted to the chosen group. The "0" placeholder
        /// is what ddlParagraphType_SelectedIndexChanged checks for.
        /// </summary>
        private void BindParagraphType(int iParagraphGroupID)
        {
            ParagraphTypeList oTypes = new ParagraphTypeList(UserID, iParagraphGroupID, 0, ParagraphTreeFilter.UserRights, false, true);
            oTypes.SortField = "Name";
            oTypes.SortOrder = SortOrder.Ascending;
            oTypes.Sort();
            ddlParagraphType.DataSource = oTypes;
            ddlParagraphType.DataTextField = "Name";
            ddlParagraphType.DataValueField = "ID";
            ddlParagraphType.DataBind();
            ddlParagraphType.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelSelectType").ToString(), "0"));
        }

        /// <summary>
        /// Fills the grid with the paragraphs of the given type that the user may see, sorted by
        /// name. Every bound row then passes through RadGrid1_ItemDataBound.
        /// </summary>
        private void BindParagraph(int iParagraphType)
        {
            Paragraphs oParagraphs = new Paragraphs(UserID, iParagraphType, 0, ParagraphTreeFilter.UserRights, true);
            oParagraphs.SortOrder = SortOrder.Ascending;
            oParagraphs.SortField = "Name";
            oParagraphs.Sort();
            RadGrid1.DataSource = oParagraphs;
            RadGrid1.DataBind();
        }

        /// <summary>
        /// Returns the resource key of the alert that blocks linking into a non-master project, or
        /// null when linking may go ahead. For example, an available paragraph with details in
        /// languages 1 and 2, in a project whose base language is 3, returns "LabelNoSupport". If a
        /// base-language detail exists but is not available, the method returns "LabelCanBeLinked"
        /// as soon as it meets that detail.
        /// </summary>
        private string GetLinkBlockMessageKey(Paragraph oP, Project oProj)
        {
            if (oP.StatusID != (int)EntityStatusType.Available)
                return "LabelCanBeLinked";
            bool hasBaseLanguage = false;
            foreach (ParagraphDetail oDetail in oP.ParagraphDetails)
            {
                if (oProj.BaseLanguageID == oDetail.LanguageID)
                {
                    hasBaseLanguage = true;
                    if (oDetail.StatusID != (int)EntityStatusType.Available)
                        return "LabelCanBeLinked";
                }
            }
            return hasBaseLanguage ? null : "LabelNoSupport";
        }

        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // Header, footer and other non-data rows have no paragraph, so they are left alone.
            if (e.Item.ItemType != GridItemType.AlternatingItem && e.Item.ItemType != GridItemType.Item) 
                return;

            // The paragraph is reloaded by the ID of the bound item.
            Paragraph oP = new Paragraph(((Paragraph)e.Item.DataItem).ID, "");
            LinkButton btnPreview = (LinkButton)e.Item.FindControl("bntPreview");
            ParagraphDetails oDes = new ParagraphDetails(UserID, oP.ID, ParagraphTreeFilter.UserRights, true);
                         
            Project oProj = new Project(Convert.ToInt32(hdProjectID.Value), "");
            // The preview is wired to the first detail in the project's base language. If the
            // paragraph has no such detail, this code attaches no onclick to the button.
            foreach(ParagraphDetail oDetail in oDes)
            {
                if (oDetail.LanguageID == oProj.BaseLanguageID)
                {
                    // The script's return value is passed back to the browser, so the client
                    // function can cancel the link's postback by returning false.
                    btnPreview.Attributes.Add("onclick", "return ParagraphDetailPreview(" +  oDetail.ID + ");");
                    break;
                }
            }            
            TextBox txtUnit = (TextBox)e.Item.FindControl("txtUnit");
            // A default of "0" means that btnAdd_Click only sets a price for an untouched row if a
            // unit of measure is also chosen.
            txtUnit.Text = "0";
            // The current culture's currency decimal separator is handed to the client-side key
            // filter. This lets it accept the same separator that Convert.ToDecimal will parse on
            // the server.
            txtUnit.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            DropDownList ddlUOM = (DropDownList)e.Item.FindControl("ddlUOM");
                         
                // The units list is loaded and bound separately for every row. The "0" placeholder
                // sits at index 0, which btnAdd_Click detects with SelectedIndex > 0.
                UomList oUoms = new UomList();
                oUoms.SortOrder = SortOrder.Ascending;
                oUoms.SortField = "Name";
                oUoms.Sort();
                ddlUOM.DataSource = oUoms;
                ddlUOM.DataTextField = "Name";
                ddlUOM.DataValueField = "ID";
                ddlUOM.DataBind();
                ddlUOM.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelSelectUOM").ToString(), "0"));            
        }

        protected void ddlParagraphGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only a real group, with a value above 0, rebinds and shows the type list.
            if (Convert.ToInt32(ddlParagraphGroup.SelectedValue) > 0)
            {
                BindParagraphType(Convert.ToInt32(ddlParagraphGroup.SelectedValue));
                ddlParagraphType.Visible = true;
                Label2.Visible = true;
            }
            else
            {
                ddlParagraphType.Visible = false;
                Label2.Visible = false;
            }

            // The grid and the add button are hidden in both branches, because any paragraphs
            // shown belonged to the previously selected type.
            PanelGrid.Visible = false;
            btnAdd.Visible = false;
        }

        protected void ddlParagraphType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A real type binds and shows its paragraphs; the placeholder hides them again.
            if (Convert.ToInt32(ddlParagraphType.SelectedValue) > 0)
            {
                BindParagraph(Convert.ToInt32(ddlParagraphType.SelectedValue));
                PanelGrid.Visible = true;
                btnAdd.Visible = true;                
            }
            else
            {
                PanelGrid.Visible = false;
                btnAdd.Visible = false;
            }
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // The target heading is loaded once, and every checked row adds a separate child
            // beneath it.
            Heading oHeading = new Heading(Convert.ToInt32(hdHeadingID.Value), "");
            Project oProj = new Project(Convert.ToInt32(hdProjectID.Value), UserID);
            foreach (GridDataItem oItem in RadGrid1.Items)
            {
                CheckBox chkP = (CheckBox)oItem.FindControl("chk");
                if (chkP.Checked)
                {                                       
                    // The third cell of the row is read as the paragraph ID.
                    Paragraph oP = new Paragraph(Convert.ToInt32(oItem.Cells[2].Text), UserID);                                        
                    // Non-master projects are checked before the child heading is created, so a
                    // blocked row alerts the user and moves to the next row without leaving an
                    // empty heading.
                    if (!oProj.isMaster)
                    {
                        string sBlockKey = GetLinkBlockMessageKey(oP, oProj);
                        if (sBlockKey != null)
                        {
                            RegisterJavaScript(string.Format("alert('{0}');", GetLocalResourceObject(sBlockKey).ToString()));
                            continue;
                        }
                    }
                    // The new heading takes the paragraph's name. Its compliance, response, price
                    // and unit-edit flags start from the defaults of the document the heading
                    // belongs to.
                    Heading oNewH = oHeading.AddChild(UserID);
                    oNewH.Name = oP.Name;                                        
                    Document oDoc = new Document(oNewH.DocumentID, UserID);

                    oNewH.ComplianceSelectRequired= oDoc.ComplianceSelectRequiredDefault;
                    oNewH.ResponseRequired = oDoc.ResponseRequiredDefault;
                    oNewH.ResponseAllowed = oDoc.ResponseAllowedDefault;

                    TextBox txtUnit = (TextBox)oItem.FindControl("txtUnit");
                    DropDownList ddlUOM = (DropDownList)oItem.FindControl("ddlUOM");
                    oNewH.VendorPriceReq = oDoc.VendorPriceReqDefault;
                    oNewH.AllowVendorUnitEdit = oDoc.AllowVendorUnitEditDefault;
                    oNewH.CurrencyID = oProj.CurrencyID;                 
                    // Unit "2.5" with the placeholder unit of measure gives VendorPriceReq true,
                    // Unit 2.5 and UomID 0. Unit "0" with a chosen unit of measure also sets a
                    // price, with Unit 0. Unit "0" with the placeholder keeps the document
                    // defaults.
                    if (txtUnit.Text.Length > 0)
                    {
                        if (Convert.ToDecimal(txtUnit.Text) > 0 || ddlUOM.SelectedIndex > 0)
                        {
                            oNewH.VendorPriceReq = true;
                            oNewH.Unit = Convert.ToDecimal(txtUnit.Text);
                            oNewH.UomID = Convert.ToInt32(ddlUOM.SelectedValue);
                        }
                    }
                    // Only a heading that requires submission has submissions added for the
                    // project's vendors.
                    if (oNewH.SubmissionRequired)
                    {
                        Paragraph.AddSubmissionForVendors(oNewH, oProj);
                    }

                    // An exception inside this block is shown as an alert and the loop moves on to
                    // the next row. The child heading created above is not removed here.
                    try
                    {
                        if (oProj.isMaster)
                        {
                            // In a master project the original paragraph is linked directly and a
                            // log entry is written for each of its details.
                            oNewH.Paragraphs.Add(Convert.ToInt32(oItem.Cells[2].Text));
                            //UserLog
                            foreach (ParagraphDetail oDetail in oP.ParagraphDetails)
                            {
                                BeldeRen.UserLog.AddParagraphLog(LogType.FormAdd, ActionWith.Paragraph, UserID, GetLocalResourceObject("LabelAddParagraph").ToString(), oNewH, oDetail, Request);
                            }
                            // Linking into a completed master project can affect its completion.
                            // An unavailable paragraph sends the project back to InProgress, and
                            // an available one may make some languages unavailable.
                            if (oProj.Status == ProjectStatusType.Completed)
                            {
                                if (oP.StatusID != (int)EntityStatusType.Available)
                                {
                                    oProj.StatusManager.SetStatus(ProjectStatusType.InProgress);
                                    
                                    // Apostrophes are escaped so that the message cannot end the
                                    // JavaScript string literal early.
                                    RegisterJavaScript(string.Format("alert('{0}'); ", GetLocalResourceObject("LabelNotAvailable").ToString().Replace("'", "\\'")));
                                                                                                            
                                }
                                else
                                {
                                    // For each supported template language that is currently
                                    // available, the language is set unavailable when the
                                    // paragraph has no detail in it or that detail is not
                                    // available. For example, with EN and FR available and only an
                                    // available EN detail, FR is turned off and "Project(FR)" is
                                    // listed.
                                    Languages oLanguages = new Languages();
                                    oLanguages.LoadSupportedTemplateLanguages(oProj.ID);
                                    StringBuilder sbSetAvailable = new StringBuilder();
                                    foreach (Language oLanguage in oLanguages)
                                    {                                        
                                        bool isChildLang = false;
                                        foreach (ParagraphDetail oDetail in oP.ParagraphDetails)
                                        {                          
                                            if (oLanguage.ID == oDetail.LanguageID)
                                            {                                                
                                                isChildLang = true;
                                                if (Language.isAvailable(oLanguage.ID, oProj.ID))
                                                {                                                    
                                                    if (oDetail.StatusID != (int)EntityStatusType.Available)
                                                    {
                                                        Language.SetAvailable(oLanguage.ID, oProj.ID, false);
                                                        // The escaped "\\n" becomes a \n inside the
                                                        // JavaScript string, so each project and language
                                                        // pair appears on its own line of the alert.
                                                        sbSetAvailable.AppendFormat("{0}({1})\\n", HttpUtility.JavaScriptStringEncode(oProj.Name), HttpUtility.JavaScriptStringEncode(oLanguage.Name));
                                                    }                                                                                               
                                                }
                                            }
                                        }
                                        if (!isChildLang)
                                        {
                                            if (Language.isAvailable(oLanguage.ID, oProj.ID))
                                            {
                                                Language.SetAvailable(oLanguage.ID, oProj.ID, false);
                                                sbSetAvailable.AppendFormat("{0}({1})\\n", HttpUtility.JavaScriptStringEncode(oProj.Name), HttpUtility.JavaScriptStringEncode(oLanguage.Name));
                                            }                                            
                                        }                                       
                                    }
                                    if (sbSetAvailable.Length > 0)
                                    {
                                        // Argument {1} is the localized heading text and {0} the
                                        // collected list, so the heading comes first in the alert.
                                        RegisterJavaScript(string.Format("alert('{1} \\n\\n{0}'); ", sbSetAvailable.ToString(), GetLocalResourceObject("LabelTranslationDone").ToString().Replace("'", "\\'")));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Rows failing these checks are skipped before the child heading is
                            // created, so these returns are not reached for them.
                            if (oP.StatusID != (int)EntityStatusType.Available)
                            {
                                RegisterJavaScript(string.Format("alert('{0}');", GetLocalResourceObject("LabelCanBeLinked").ToString()));
                                return;
                            }
                            bool hasBaseLanguage = false;
                            foreach (ParagraphDetail oDetail in oP.ParagraphDetails)
                            {
                                if (oProj.BaseLanguageID == oDetail.LanguageID)
                                {
                                    hasBaseLanguage = true;
                                    if (oDetail.StatusID != (int)EntityStatusType.Available)
                                    {
                                        RegisterJavaScript(string.Format("alert('{0}');", GetLocalResourceObject("LabelCanBeLinked").ToString()));
                                        return;
                                    }
                                }
                            }
                            if (!hasBaseLanguage)
                            {
                                RegisterJavaScript(string.Format("alert('{0}');", GetLocalResourceObject("LabelNoSupport").ToString()));
                                return;
                            }                            
                            // A non-master project gets its own copy of the paragraph in the
                            // project's base language. The copy is what gets linked, revisioned
                            // for vendors and logged, not the original.
                            Paragraph oChild = oP.Copy(Convert.ToInt32(hdProjectID.Value), CopyType.Forms, oProj.BaseLanguageID);
                            oNewH.Paragraphs.Add(oChild.ID);
                            Paragraph.AddRevisionForVendors(oNewH, oProj,oChild);
                            //UserLog
                            foreach (ParagraphDetail oDetail in oChild.ParagraphDetails)
                            {
                                BeldeRen.UserLog.AddParagraphLog(LogType.FormAdd, ActionWith.Paragraph, UserID, GetLocalResourceObject("LabelAddParagraph").ToString(), oNewH, oDetail, Request);
                            }
                        }
                        Paragraph oParagraph = new Paragraph(Convert.ToInt32(oItem.Cells[2].Text), UserID);
                        // When an edit language is held in session, it becomes the new heading's
                        // language context.
                        if (Session["EditLanguage"] != null)
                            oNewH.LanguageContextID = Convert.ToInt32(Session["EditLanguage"]);
                    }
                    catch (Exception ex)
                    {
                        // The message is JavaScript-encoded so that quotes or line breaks in it
                        // cannot break the alert script.
                        RegisterJavaScript(string.Format("alert('{0}');", HttpUtility.JavaScriptStringEncode(ex.Message)));
                    }                    
                }
            }
            // Raised once after all rows, so a listener can refresh itself after the whole batch.
            OnParagraphsLinked(new ChangeEventArgs());
        }
    }
}
