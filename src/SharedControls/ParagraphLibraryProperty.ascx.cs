/*
 * Drives a property panel for a paragraph library tree, showing one of four views: a paragraph
 * group's name, a paragraph type's name, a paragraph (its heading settings plus the projects using
 * it) or a paragraph detail with its change history. Initialize must run first, because it stores
 * the project id and the permission function id in hidden fields that the other Initialize methods
 * read. Each InitializeXxx method then records the shown item's id and module type in hdValue and
 * hdModuleType so that postback handlers can rebuild or save it. Child controls report back
 * through events: a heading save is re-raised as ItemSaved, and a history rollback reloads the
 * detail editor.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;


namespace SharedControls
{
        public partial class ParagraphLibraryProperty : BaseUserControl
        {

                /// <summary>
                /// Raised when the heading settings child control reports a save, so the hosting
                /// page can react to changes made inside this control.
                /// </summary>
                public event OnChangeEventHandler ItemSaved;
                /// <summary>
                /// Raising does nothing when no handler is attached.
                /// </summary>
                protected virtual void OnItemSaved(ChangeEventArgs e)
                {
                        if (ItemSaved != null)
                                ItemSaved(this, e);
                }

                /// <summary>
                /// Reloads the detail editor after the history control rolls back, reading the
                /// detail id and module type from the hidden fields written by
                /// InitializeParagraphDetailEditor.
                /// </summary>
                protected void ParagraphDetailHistory1_HistoryRollback(object sender, ChangeEventArgs e)
                {
                        // Any exception from parsing the hidden fields or from reinitialising is
                        // caught and discarded.
                        try
                        {
                                InitializeParagraphDetailEditor(Convert.ToInt32(hdValue.Value),(ModuleType)Convert.ToInt32(hdModuleType.Value));
                        }
                        catch
                        {
                        }
                }

                /// <summary>
                /// Collapses the history section and resets the toggle button to its plus icon and
                /// "expand" text, matching the collapsed state that ImageButtonExpand_Click1
                /// checks.
                /// </summary>
                public void ParagraphDetailHistory1_ItemClosed(object sender, ChangeEventArgs e)
                {
                        ImageButtonExpand.ImageUrl = this.Page.ResolveUrl(String.Format("~/App_Themes/{0}/img/icons/treeicons/Plus.gif", this.Page.Theme));
                        ImageButtonExpand.AlternateText = GetLocalResourceObject("LabelExpand").ToString();
                        PanelDetailHistory.Visible = false;
                }

                /// <summary>
                /// Shows only the group panel, fills the name box from the group loaded for the
                /// current user, and enables saving only with Modify permission on the function
                /// stored in hdPermission.
                /// </summary>
                public void InitializeGroupDetail(int iGroupID,ModuleType Product)
                {
                        hdModuleType.Value = ((int)Product).ToString();
                        PanelParagraphGroups.Visible = true;
                        PanelParagraphTypes.Visible = false;
                        PanelParagraphs.Visible = false;
                        PanelEditor.Visible = false;
                        PanelHistory.Visible = false;
                        // hdValue is the id that btnSaveGroup_Click reads back on the next
                        // postback.
                        hdValue.Value = iGroupID.ToString();

                        int iUserID = this.UserID;
                        ParagraphGroup oGroup = new ParagraphGroup(iGroupID, iUserID);
                        if (oGroup != null)
                        {
                                txtParagraphGroup.Text = oGroup.Name;
                        }
                        else
                        {
                                AddAlert(GetLocalResourceObject("LabelMsg.ErrorParagraphGroup").ToString() + iGroupID.ToString());
                        }

                        // hdPermission must already hold a number, and only CheckRight writes it,
                        // so Initialize has to have run first.
                        btnSaveParagraphGroup.Enabled = GroupManager.IsEnable(this.UserID, (Function)Convert.ToInt32(hdPermission.Value), Permisson.Modify);
                }

                /// <summary>
                /// Forwards the child's save as this control's own ItemSaved event with fresh,
                /// empty arguments.
                /// </summary>
                protected void HeadingSetting1_ItemSaved(object sender, ChangeEventArgs e)
                {
                        OnItemSaved(new ChangeEventArgs());
                }

                /// <summary>
                /// Same flow as InitializeGroupDetail, but for a paragraph type, which is loaded
                /// with an empty second argument rather than the user id.
                /// </summary>
                public void InitializeParagraphTypeDetail(int iParagraphTypeID, ModuleType Product)
                {
                        hdModuleType.Value = ((int)Product).ToString();
                        PanelParagraphGroups.Visible = false;
                        PanelParagraphTypes.Visible = true;
                        PanelParagraphs.Visible = false;
                        PanelEditor.Visible = false;
                        PanelHistory.Visible = false;
                        hdValue.Value = iParagraphTypeID.ToString();

                        int iUserID = this.UserID;
                        ParagraphType oParagraphType = new ParagraphType(iParagraphTypeID,"");
                        if (oParagraphType != null)
                        {
                                txtParagraphTypeName.Text = oParagraphType.Name;
                        }
                        else
                        {
                                AddAlert(GetLocalResourceObject("LabelMsg.ErrorParagraphType").ToString() + iParagraphTypeID.ToString());
                        }

                        btnSaveParagraphType.Enabled = GroupManager.IsEnable(this.UserID, (Function)Convert.ToInt32(hdPermission.Value), Permisson.Modify);
                }

                /// <summary>
                /// Shows the editor and the history panel for one paragraph detail. The detail id
                /// goes in the fifth argument of HeadingSetting1.Initialize, with 0 for the
                /// paragraph id.
                /// </summary>
                public void InitializeParagraphDetailEditor(int iDetailID,ModuleType Product)
                {
                        hdModuleType.Value = ((int)Product).ToString();
                        PanelParagraphGroups.Visible = false;
                        PanelParagraphTypes.Visible = false;
                        PanelParagraphs.Visible = false;
                        PanelEditor.Visible = true;
                        PanelHistory.Visible = true;
                        hdValue.Value = iDetailID.ToString();
                        // The module type is read back from the hidden field that was written at
                        // the start of this method, and the project id comes from Initialize.
                        this.HeadingSetting1.Initialize(Convert.ToInt32(hdProjectID.Value), 0, this.UserID, 0, iDetailID,false,(ModuleType)Convert.ToInt32(hdModuleType.Value));

                        // The history list always opens collapsed and is loaded only when the user
                        // expands it.
                        PanelDetailHistory.Visible = false;
                        ImageButtonExpand.ImageUrl = this.Page.ResolveUrl(String.Format("~/App_Themes/{0}/img/icons/treeicons/Plus.gif", this.Page.Theme));
                        ImageButtonExpand.AlternateText = GetLocalResourceObject("LabelExpand").ToString();

                }

                /// <summary>
                /// Shows the paragraph and editor panels without history. The paragraph id goes in
                /// the fourth argument of HeadingSetting1.Initialize, with 0 for the detail id.
                /// </summary>
                public void InitializeParagraphDetail(int iParagraphID,ModuleType Product)
                {
                        hdModuleType.Value = ((int)Product).ToString();
                        PanelParagraphGroups.Visible = false;
                        PanelParagraphTypes.Visible = false;
                        PanelParagraphs.Visible = true;
                        PanelEditor.Visible = true;
                        this.HeadingSetting1.Initialize(Convert.ToInt32(hdProjectID.Value), 0, this.UserID, iParagraphID, 0,false,(ModuleType)Convert.ToInt32(hdModuleType.Value));
                        PanelHistory.Visible = false;

                        hdValue.Value = iParagraphID.ToString();

                        // Loads the current user's projects that use this paragraph and sorts them
                        // by Name ascending before binding them to the grid.
                        Projects oProjects = new Projects(this.UserID);
                        oProjects.LoadProjectByParagraph(iParagraphID);
                        oProjects.SortOrder = SortOrder.Ascending;
                        oProjects.SortField = "Name";
                        oProjects.Sort();

                        RadGrid1.DataSource = oProjects;
                        RadGrid1.DataBind();

                }

                protected override void OnInit(EventArgs e)
                {
                        // CODEGEN: This call is required by the ASP.NET Web Form Designer.
                        InitializeComponent();
                        base.OnInit(e);
                }

                /// <summary>
                /// Required method for Designer support - do not modify
                /// the contents of this method with the code editor.
                /// </summary>
                private void InitializeComponent()
                {

                }

                /// <summary>
                /// Applies the typed name to the group whose id is in hdValue. "-1" in hdValue
                /// means no group id is held, and an alert is queued instead.
                /// </summary>
                protected void btnSaveGroup_Click(object sender, System.EventArgs e)
                {
                        if (hdValue.Value != "-1")
                        {
                                int iUserID = this.UserID;
                                int iID = Convert.ToInt32(hdValue.Value);
                                ParagraphGroup oGroup = new ParagraphGroup(iID, iUserID);
                                if (oGroup != null)
                                {
                                        oGroup.Name = txtParagraphGroup.Text;
                                        // Registers client script that asks the client-side
                                        // ParagraphTree to refresh its node, and wraps the call in
                                        // try/catch so that a missing tree raises no script error.
                                        Page.ClientScript.RegisterStartupScript(this.GetType(), "refresh", (@"try{ParagraphTree.RefreshNode();}catch(er){} "), true);
                                }
                                else
                                {
                                        AddAlert(GetLocalResourceObject("LabelMsg.ErrorParagraphRecord").ToString() + iID.ToString());
                                }
                        }
                        else
                                AddAlert(GetLocalResourceObject("LabelMsg.ErrorGroupIDLost").ToString());


                }

                /// <summary>
                /// Same flow as btnSaveGroup_Click for paragraph types, which also sets Deliver to
                /// false.
                /// </summary>
                protected void btnSaveParagraphType_Click(object sender, System.EventArgs e)
                {
                        if (hdValue.Value != "-1")
                        {
                                int iUserID = this.UserID;
                                int iID = Convert.ToInt32(hdValue.Value);
                                ParagraphType oParagraphType = new ParagraphType(iID,"");
                                if (oParagraphType != null)
                                {
                                        oParagraphType.Name = (txtParagraphTypeName.Text);
                                        oParagraphType.Deliver = false;
                                        Page.ClientScript.RegisterStartupScript(this.GetType(), "refresh", (@"try{ParagraphTree.RefreshNode();}catch(er){} "), true);
                                }
                                else
                                        AddAlert(GetLocalResourceObject("LabelMsg.ErrorParagraphRecord").ToString() + iID.ToString());
                        }
                        else
                                AddAlert(GetLocalResourceObject("LabelMSg.ErrorParagraphTypeIDLost").ToString());
                }


                /// <summary>
                /// Uses the same type and "refresh" key as the save handlers. ClientScriptManager
                /// emits only the first script registered under a given type and key in a request.
                /// </summary>
                private void AddAlert(string strMessage)
                {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "refresh", string.Format(@"alert(''); ", strMessage), true);
                }

                /// <summary>
                /// Sends the change notification for the detail only when the requesting user has a
                /// non-empty EmailAddress1; otherwise an alert carrying the user's full name is
                /// queued.
                /// </summary>
                public void EmailChanges(int rUserID, ParagraphDetail oParagraphDetail)
                {
                        User oRequestor = new User(rUserID, "");
                        TSMail oMail = new TSMail();

                        if (oRequestor != null)
                        {
                                if (oRequestor.EmailAddress1 != null && oRequestor.EmailAddress1 != "")
                                {
                                        TSMail.SendParagraphDetailsChangeNotification(oRequestor, oParagraphDetail);
                                }
                                else
                                        AddAlert(string.Format(GetLocalResourceObject("LabelMsg.EmailNotFound").ToString(), oRequestor.fullName));
                        }
                }

                /// <summary>
                /// Entry point the host must call first. It stores the product, project and filter,
                /// hides every view, collapses history, and derives the permission function from
                /// the filter.
                /// </summary>
                public void Initialize(ParagraphTreeFilter Filter, int iProjectID, ModuleType Product)
                {
                        hdModuleType.Value = ((int)Product).ToString();
                        hdProjectID.Value = iProjectID.ToString();
                        hdFilter.Value = ((int)Filter).ToString();
                        PanelParagraphGroups.Visible = false;
                        PanelParagraphTypes.Visible = false;
                        PanelParagraphs.Visible = false;
                        PanelEditor.Visible = false;
                        PanelHistory.Visible = false;

                        ImageButtonExpand.ImageUrl = this.Page.ResolveUrl(String.Format("~/App_Themes/{0}/img/icons/treeicons/Plus.gif", this.Page.Theme));
                        ImageButtonExpand.AlternateText = GetLocalResourceObject("LabelExpand").ToString();

                        PanelDetailHistory.Visible = false;

                        // Must run before any InitializeXxx method or save button state, since
                        // those parse hdPermission.
                        CheckRight(Filter);

                        // The notification control uses the same skin lookup that Page_Load
                        // applies to the grid.
                        ntfParagraph.Skin = Skin(false, false);
                }

                /// <summary>
                /// Maps each tree filter to the function whose rights gate editing. For example,
                /// LibraryDisabled stores the numeric value of Function.ParagraphLibraryArchive. A
                /// filter with no case leaves hdPermission unchanged.
                /// </summary>
                private void CheckRight(ParagraphTreeFilter Filter)
                {

                        switch (Filter)
                        {
                                case ParagraphTreeFilter.Library:
                                        hdPermission.Value = ((int)Function.ParagraphLibrary).ToString();
                                        break;
                                case ParagraphTreeFilter.LibraryDisabled:
                                        hdPermission.Value = ((int)Function.ParagraphLibraryArchive).ToString();
                                        break;
                                case ParagraphTreeFilter.LibraryWithoutObjective:
                                        hdPermission.Value = ((int)Function.ParagraphLibraryWithoutObjective).ToString();
                                        break;
                                case ParagraphTreeFilter.LibraryUnused:
                                        hdPermission.Value = ((int)Function.ParagraphLibraryUnused).ToString();
                                        break;
                                case ParagraphTreeFilter.LibraryByReference:
                                        hdPermission.Value = ((int)Function.LibraryByReference).ToString();
                                        break;
                        };
                }

                /// <summary>
                /// Runs the group save, then shows the ChangesSaved notification after that handler
                /// returns.
                /// </summary>
                protected void btnSaveParagraphGroup_Click(object sender, System.EventArgs e)
                {
                        btnSaveGroup_Click(sender, e);
                        ntfParagraph.Text = GetLocalResourceObject("ChangesSaved").ToString();
                        ntfParagraph.Show();
                }

                /// <summary>
                /// Same wrapper pattern as btnSaveParagraphGroup_Click, for the paragraph type
                /// save.
                /// </summary>
                protected void btnSaveParagraphType_Click1(object sender, System.EventArgs e)
                {
                        btnSaveParagraphType_Click(sender, e);
                        ntfParagraph.Text = GetLocalResourceObject("ChangesSaved").ToString();
                        ntfParagraph.Show();
                }

                /// <summary>
                /// Hides every view only on the first request. On postbacks the visibility set by
                /// the Initialize methods is kept through view state, while the grid skin is
                /// reapplied on every load.
                /// </summary>
                protected void Page_Load(object sender, EventArgs e)
                {
                        if (!this.Page.IsPostBack)
                        {
                                PanelParagraphGroups.Visible = false;
                                PanelParagraphTypes.Visible = false;
                                PanelParagraphs.Visible = false;
                                PanelEditor.Visible = false;
                                PanelHistory.Visible = false;
                        }
                        RadGrid1.Skin = Skin(false, false);
                }

                /// <summary>
                /// Toggles the history section and uses its visibility as the state. Expanding
                /// loads history for the detail id in hdValue, so this assumes the detail editor
                /// view set that id.
                /// </summary>
                protected void ImageButtonExpand_Click1(object sender, ImageClickEventArgs e)
                {
                        if (this.PanelDetailHistory.Visible == false)
                        {
                                ImageButtonExpand.ImageUrl = this.Page.ResolveUrl(String.Format("~/App_Themes/{0}/img/icons/treeicons/Minus.gif", this.Page.Theme));
                                ImageButtonExpand.AlternateText = GetLocalResourceObject("LabelCollapse").ToString();
                                PanelDetailHistory.Visible = true;
                                ParagraphDetailHistory1.Initialize(Convert.ToInt32(hdValue.Value));
                        }
                        else
                        {
                                ImageButtonExpand.ImageUrl = this.Page.ResolveUrl(String.Format("~/App_Themes/{0}/img/icons/treeicons/Plus.gif", this.Page.Theme));
                                ImageButtonExpand.AlternateText = GetLocalResourceObject("LabelExpand").ToString();
                                PanelDetailHistory.Visible = false;
                        }
                }

                protected void LinkButtonShowHide_Click(object sender, EventArgs e)
                {
                        // Reuses the image button handler, which ignores its click arguments, so
                        // passing null is harmless there.
                        ImageButtonExpand_Click1(sender, null);
                }
        }
}
