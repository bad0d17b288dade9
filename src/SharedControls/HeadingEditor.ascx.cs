/*
 * Edits the content of one heading: it lists the heading's paragraph details in a repeater, lets
 * permitted users add new paragraphs or link library paragraphs, and passes events from its child
 * controls on to the hosting page. Initialize stores the heading, project, vendor, import and
 * module settings in hidden fields. Every later postback handler reads those fields back to
 * rebuild the control. Initialize runs validation, language, toggle-button and edit-panel binding
 * before BindDocuments, which fills the repeater using the selected language and the show/hide
 * choices. The expand, detail and unselected-item choices are kept between requests in Session and
 * hdShowUnselected.
 */
namespace SharedControls
{
	#region Using Directives

	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls; 

	using BeldeRen.BaseClasses;
	
	#endregion

	public partial class HeadingEditor : SharedControls.BaseUserControl
	{

        #region Events

        public event OnChangeEventHandler  ItemSaved;
        /// <summary>
        /// Raises ItemSaved only when a handler is attached. The child-control handlers below call
        /// this to pass saves, deletions and selections up to the host.
        /// </summary>
        protected virtual void OnItemSaved(ChangeEventArgs e)
        {
            if (ItemSaved != null)
                ItemSaved(this, e);
        }

        /// <summary>
        /// Raised when editing ends, whether from the settings panel, an accept click or a content
        /// item closing.
        /// </summary>
        public event OnChangeEventHandler ItemClosed;
        protected virtual void OnItemClosed(ChangeEventArgs e)
        {
            if (ItemClosed != null)
                ItemClosed(this, e);
        }

        /// <summary>
        /// Raised both when a paragraph is created here and when a child control reports added
        /// content, so the host sees one event for either source.
        /// </summary>
        public event OnChangeEventHandler ContentAdded;
        protected virtual void OnContentAdded(ChangeEventArgs e)
        {
            if (ContentAdded != null)
                ContentAdded(this, e);
        }
        public event OnChangeEventHandler ParagraphsLinked;

        /// <summary>
        /// The forwarding handler passes a fresh ChangeEventArgs here, so data in the
        /// ParagraphList1 event does not reach subscribers.
        /// </summary>
        protected virtual void OnParagraphsLinked(ChangeEventArgs e)
        {
            if (ParagraphsLinked != null)
                ParagraphsLinked(this, e);
        }


        #endregion

        #region Methods and Operators




        #endregion

        protected string strProduct = BeldeRen.Utils.Globals.GetProduct;   
        /// <summary>
        /// Default tree-icon folder. Initialize replaces it with the same folder under the current
        /// theme when Page.Theme is non-empty.
        /// </summary>
        protected string m_strImagePath = "~/img/icons/treeicons/";

        

        #region Events Handling Methods
        protected void Page_Load(object sender, System.EventArgs e)
		{
            
		}

        public event OnChangeEventHandler ParagraphTreeNodeDropped;

        /// <summary>
        /// Unlike the other forwarders, this one is given the tree control's own event arguments,
        /// so subscribers see the dropped node's data.
        /// </summary>
        protected virtual void OnParagraphTreeNodeDropped(ChangeEventArgs e)
        {
            if (ParagraphTreeNodeDropped != null)
                ParagraphTreeNodeDropped(this, e);
        }


        protected void ParagraphList1_ParagraphsLinked(object sender, ChangeEventArgs e)
        {
            OnParagraphsLinked(new ChangeEventArgs());
        }

        /// <summary>
        /// Passes the original event object through unchanged rather than building a new one.
        /// </summary>
        protected void ParagraphTree1_ParagraphTreeNodeDropped(object sender, ChangeEventArgs e)
        {
            OnParagraphTreeNodeDropped(e);
           
        }
        protected void HeadingContentItem1_ContentAdded(object sender, ChangeEventArgs e)
        {
            OnContentAdded(new ChangeEventArgs());
        }

        /// <summary>
        /// The settings panel and a content item both map to the same ContentAdded event.
        /// </summary>
        protected void HeadingSettings1_ContentAdded(object sender, ChangeEventArgs e)
        {
            OnContentAdded(new ChangeEventArgs());
        }
		#endregion

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitComponent()
		{
		
		}
		#endregion

	  
         
        #region  Button Action 

        /// <summary>
        /// Client script posts a command through hdButtonAction in the form ACTION|values. The
        /// value must contain a '|' so that the second part exists to split on ','. Only
        /// REFRESHPREVIEW is acted on; any other action is ignored.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string[] strValues;
            string[] arrStrings;
            string strAction;


            // For example, "REFRESHPREVIEW|1,2" gives strAction "REFRESHPREVIEW" and arrStrings
            // {"1","2"}.
            strValues = hdButtonAction.Value.Split(new char[] { '|' });
            arrStrings = strValues[1].Split(new char[] { ',' });
            strAction = strValues[0];
            switch (strAction)
            {
                case "REFRESHPREVIEW":
                    RefreshPreview();
                    break;
            }
        }

        #endregion


        #region Methods and Operators

        /// <summary>
        /// Popup entry point. It records the module type and the popup flag, then calls the main
        /// overload. hdisPopup is set only here, so later save and close handlers run the
        /// window-closing script only when the control was set up through this overload.
        /// </summary>
        public void Initialize(int iHeadingID, int iProjectID, int iSelectedVendorID, bool bShowImport, bool bPopup,  BeldeRen.ModuleType Product)
        {
            hdModuleType.Value = ((int)Product).ToString();
            hdisPopup.Value = bPopup.ToString();
            // The module type is read back from the hidden field it was just written to, so the
            // value passed on equals Product.
            Initialize(iHeadingID, iProjectID, iSelectedVendorID, bShowImport, (BeldeRen.ModuleType)Convert.ToInt32(hdModuleType.Value ));

        }
        /// <summary>
        /// Main setup, also re-run from the hidden fields by RefreshPreview, the tree-close button
        /// and the settings-closed handler. The hidden fields must be written before the Bind calls
        /// because each Bind method reads the heading and project IDs from them.
        /// </summary>
        public void Initialize(int iHeadingID, int iProjectID, int iSelectedVendorID, bool bShowImport,   BeldeRen.ModuleType Product)
        {
            hdModuleType.Value = ((int)Product).ToString();
            // Help Manager
            this.HelpControl1.Initialize(false, "HeadingEditor");
            hdShowImport.Value = bShowImport.ToString();
            hdHeadingID.Value = iHeadingID.ToString();

            // Use the theme's tree icons when a theme is set
            if (Page.Theme != null && Page.Theme != "") {
                m_strImagePath = string.Format("~/App_Themes/{0}/img/icons/treeicons/",Page.Theme);
            }

            hdSelectedVendorID.Value = iSelectedVendorID.ToString();
            ProjectID.Value = iProjectID.ToString();

            // Bind dependent tables
            BindValidation();
            // Must run before BindDocuments, which filters details by dlLanguage's selected value.
            BindLanguage();
            BindRowShowHideItems();
            BindRowShowHideDetails();
            
            // Bind Document tree 
            BindEditPanel();

            // At this point Repeater1 still holds the rows from its previous binding, because
            // BindDocuments runs only at the end. An empty repeater always forces the content
            // panel open and stores true. Otherwise a stored choice is kept, and with no stored
            // choice the panel starts collapsed.
            if (Session["ShowEditContent"] != null)
            {
                if (Repeater1.Items.Count == 0)
                {
                    Session["ShowEditContent"] = true;
                    PanelMain.Visible = true;
                }
                else
                    PanelMain.Visible = Convert.ToBoolean(Session["ShowEditContent"]);
            }
            else
             if (Repeater1.Items.Count == 0)
             {
                    Session["ShowEditContent"] = true;
                    PanelMain.Visible = true;
             }
             else
             {
                 Session["ShowEditContent"] = false;
                 PanelMain.Visible = false;
             }

            // The expand button shows Plus with an "expand" label when collapsed and Minus with a
            // "collapse" label when open, matching the stored session flag.
            if (!Convert.ToBoolean(Session["ShowEditContent"]))
            {
                 ImageButtonExpand.ImageUrl = this.Page.ResolveUrl(string.Format("~/App_Themes/{0}/img/icons/treeicons/Plus.gif",Page.Theme));
                 ImageButtonExpand.AlternateText = GetLocalResourceObject("LabelExpand").ToString();
            }
            else
            {
                ImageButtonExpand.ImageUrl = this.Page.ResolveUrl(string.Format("~/App_Themes/{0}/img/icons/treeicons/Minus.gif",Page.Theme));
                ImageButtonExpand.AlternateText = GetLocalResourceObject("LabelCollapse").ToString();
            }
            // Rebinding last lets the repeater's data-source choice see the ShowEditContent value
            // just settled above.
            BindDocuments();
        }

        public void ShowParagraphList(bool bShow)
        {
            hdShowParagraphList.Value = bShow.ToString();
        }

        private void BindEditMode()
        {
            
        }

        /// <summary>
        /// Rebuilds the whole control from its hidden fields before telling the host editing
        /// closed. When opened as a popup, it also queues the client script that closes the window.
        /// </summary>
        protected void HeadingSettings1_ItemClosed(object sender, ChangeEventArgs e)
        {
            Initialize(Convert.ToInt32(hdHeadingID.Value), Convert.ToInt32(ProjectID.Value), Convert.ToInt32(hdSelectedVendorID.Value), Convert.ToBoolean(hdShowImport.Value), (BeldeRen.ModuleType)Convert.ToInt32(hdModuleType.Value) );
            OnItemClosed(new ChangeEventArgs());
            if (hdisPopup.Value.Length > 0 && System.Convert.ToBoolean (hdisPopup.Value))
            {
                RegisterJavaScript("RadWindowCloseAfterSaved();");
            }
        }

        /// <summary>
        /// Unlike the closed handler, it does not rebuild the control before raising ItemSaved and,
        /// in popup mode, closing the window.
        /// </summary>
        protected void HeadingSettings1_ItemSaved(object sender, ChangeEventArgs e)
        {
            OnItemSaved(new ChangeEventArgs());
            if (hdisPopup.Value.Length > 0 && System.Convert.ToBoolean(hdisPopup.Value))
            {
                RegisterJavaScript("RadWindowCloseAfterSaved();");
            }
        }

        /// <summary>
        /// Resets the three sub-panels to hidden, then decides edit-mode access and which add and
        /// import buttons are enabled and visible. This method only ever hides PanelEditMode and
        /// never sets it visible again.
        /// </summary>
        private void BindEditPanel()
        {
            PanelParagraphTree.Visible = false;
            PanelEditParagraph.Visible = false;
            PanelParagraphList.Visible = false;

            // Load project
            BeldeRen.Project project = new BeldeRen.Project(Convert.ToInt32(ProjectID.Value), UserID);
  
            // Edit mode is hidden for vendor users, or when the vendor stored in
            // Session["SelectedVendorID"] is unsuccessful on this project.
            if (BeldeRen.User.isVendorUser(UserID)
                || BeldeRen.BusinessUnit.isUnsuccessful(Convert.ToInt32(ProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"])))
            {
                PanelEditMode.Visible = false;
            }
            
            // Editing is offered while the project is below Complete approval and publicly in TA
            // status, or once it has reached Exported or later. All other states hide the edit
            // panel.
            if ((project.ApprovalStatus < BeldeRen.ApprovalStatus.Complete &&  project.TAStatus== BeldeRen.status.Public) || project.ApprovalStatus >= BeldeRen.ApprovalStatus.Exported)
            {
                 if (project.isMaster)
                 {
                    // Check permissions
                    bool bOk = false;
                    // On master projects, adding a paragraph needs Add permission on either the
                    // document-content or the master-document function, plus Administrate rights
                    // on this heading.
                    if (BeldeRen.GroupManager.IsEnable(UserID,BeldeRen.Function.DocumentContent_MenuItem, BeldeRen.Permisson.Add)
                         || BeldeRen.GroupManager.IsEnable(UserID,BeldeRen.Function.MasterDocument_MenuItem, BeldeRen.Permisson.Add))
                    {
                        if (BeldeRen.RoleManager.IsEnable(UserID, Convert.ToInt32(hdHeadingID.Value), BeldeRen.Permisson.Administrate))
                        {
                            bOk = true;
                        }
                    }


                    btnAddParagraph.Enabled = bOk;
                    linkImportXLS.Enabled = bOk;       // check permission

                    //Check for add new library
                    bool CannotAccessAddNewLibDueToProtection = false;

                    // The library button uses the same test with Update permission. This
                    // assignment to linkImportXLS comes later than the one above, so on master
                    // projects the import link follows the Update check.
                    if (BeldeRen.GroupManager.IsEnable(UserID, BeldeRen.Function.DocumentContent_MenuItem, BeldeRen.Permisson.Update)
                    || BeldeRen.GroupManager.IsEnable(UserID, BeldeRen.Function.MasterDocument_MenuItem, BeldeRen.Permisson.Update))
                    {
                        if (BeldeRen.RoleManager.IsEnable(UserID, Convert.ToInt32(hdHeadingID.Value), BeldeRen.Permisson.Administrate))
                        {
                            CannotAccessAddNewLibDueToProtection = true;
                        }
                    }

                    btnAddLibrary.Enabled = CannotAccessAddNewLibDueToProtection;
                    linkImportXLS.Enabled = CannotAccessAddNewLibDueToProtection;       // check permission
                   

                 }
                else
                {
                    // On non-master projects, Administrate rights on the heading enable all three
                    // actions. For any UserID other than 1, the user must also not be limited to
                    // editable items only.
                    bool bRetval = BeldeRen.RoleManager.IsEnable(UserID, Convert.ToInt32(hdHeadingID.Value), BeldeRen.Permisson.Administrate);
                    if (bRetval && UserID != 1 )
                    {
                        bRetval = (!BeldeRen.RoleManager.EditableItemsOnlyPermission(UserID, Convert.ToInt32(hdHeadingID.Value)));
                    }
                    btnAddParagraph.Enabled = bRetval;
                    btnAddLibrary.Enabled = bRetval;

                    linkImportXLS.Enabled = bRetval;       // check permission
                }
                // Initialize add new link javascript
                if (BeldeRen.Utils.Globals.isProductFeature(BeldeRen.Utils.ProductFeatures.XLSDocument))
                {
                    // When the XLS feature is on, the link is shown only if Initialize was told to
                    // show import. Its click script is attached only when the link is enabled, and
                    // it passes the heading, project and user IDs.
                    linkImportXLS.Visible = Convert.ToBoolean(hdShowImport.Value);
                    if (linkImportXLS.Enabled)
                       linkImportXLS.Attributes.Add("onclick", string.Format("return ImportXLSLibrary({0}, {1}, {2})", hdHeadingID.Value, ProjectID.Value, UserID));
                }
                else
                {
                    linkImportXLS.Visible = false;
                }
                // With SpecMasterDocument, the add-paragraph button is always shown and the
                // library button follows the import flag.
                if (BeldeRen.Utils.Globals.isProductFeature(BeldeRen.Utils.ProductFeatures.SpecMasterDocument))
                {
                    btnAddLibrary.Visible = Convert.ToBoolean(hdShowImport.Value);
                    btnAddParagraph.Visible = true;
                }
                else
                {
                    btnAddLibrary.Visible = false;
                    // Without SpecMasterDocument, the library button is hidden. Add-paragraph is
                    // shown only when the heading has no linked paragraphs: a count of 0 converts
                    // to false and shows it, while a count such as 3 hides it.
                    btnAddParagraph.Visible = !Convert.ToBoolean(BeldeRen.Heading.GetLinkedParagraphCount(Convert.ToInt32(hdHeadingID.Value)));
                }
            }
            else
            {
                PanelEditMode.Visible = false;
            }
        }

        /// <summary>
        /// Checks the heading only while its project's approval status is at least Technical and
        /// below Complete. Outside that range PanelValidation keeps whatever visibility it already
        /// had.
        /// </summary>
        public void BindValidation()
        {
            BeldeRen.Heading heading = new BeldeRen.Heading(Convert.ToInt32(hdHeadingID.Value), UserID);
            BeldeRen.Project project = new BeldeRen.Project(heading.ProjectID, UserID);

            if (project.ApprovalStatus < BeldeRen.ApprovalStatus.Complete
                && project.ApprovalStatus >= BeldeRen.ApprovalStatus.Technical)
            {
                // Each failed check adds its localized message followed by a line break. The panel
                // is shown only when at least one check failed, for example a heading with no
                // selected paragraph and no measured units gives two lines.
                System.Text.StringBuilder sbMessage = new System.Text.StringBuilder();

                if (!heading.ValidateParagraphSelected(heading, false))
                {
                    sbMessage.AppendFormat("{0}<br/>",
                        BeldeRen.Application.GetValidationMessage(
                                BeldeRen.ValidateError.NoParagraph));
                }

                if (!heading.ValidateUnitsEntered(heading, false))
                {
                    sbMessage.AppendFormat("{0}<br/>",
                        BeldeRen.Application.GetValidationMessage(
                                BeldeRen.ValidateError.NoMeasuredQuantityUnitsSelected));
                }

                if (heading.GetValidation(BeldeRen.ValidateOption.Withlocation, false) != BeldeRen.ValidateError.None)
                {
                    sbMessage.AppendFormat("{0}<br/>",
                        BeldeRen.Application.GetValidationMessage(
                                BeldeRen.ValidateError.HeadingSectionMaintenance));
                }

                if (sbMessage.Length == 0)
                {
                    PanelValidation.Visible = false;
                }
                else
                {
                    PanelValidation.Visible = true;
                    lblValidation.Text = sbMessage.ToString();
                }
            }
        }



        /// <summary>
        /// Re-runs the main Initialize with the values stored in the hidden fields, rebuilding
        /// validation, buttons and the repeater.
        /// </summary>
        public void RefreshPreview()
        {
            Initialize(Convert.ToInt32(hdHeadingID.Value), Convert.ToInt32(ProjectID.Value), Convert.ToInt32(hdSelectedVendorID.Value), Convert.ToBoolean(hdShowImport.Value), (BeldeRen.ModuleType)Convert.ToInt32(hdModuleType.Value));
        }

        /// <summary>
        /// The show/hide-unselected button appears only for non-vendor users, with the
        /// SpecMasterDocument feature, on non-master projects below Completed approval and below
        /// Private TA status. Every other combination hides it.
        /// </summary>
        private void BindRowShowHideItems()
        {
            BeldeRen.User user = new BeldeRen.User(UserID, "");

            if (user.isVendor)
            {
                btnShowHideItems.Visible = false;
            }
            else
            {
                if ( BeldeRen.Utils.Globals.isProductFeature(BeldeRen.Utils.ProductFeatures.SpecMasterDocument))
                {
                    BeldeRen.Project project = new BeldeRen.Project(Convert.ToInt32(ProjectID.Value), "");
                    if (!project.isMaster)
                    {
                        if ( project.ApprovalStatus < BeldeRen.ApprovalStatus.Completed && project.TAStatus < BeldeRen.status.Private)
                            btnShowHideItems.Visible = true;
                        else
                            btnShowHideItems.Visible = false;
                    }
                    else
                        btnShowHideItems.Visible = false;
                }
                else
                    btnShowHideItems.Visible = false;
            }
        }

        /// <summary>
        /// Seeds Session["ShowDetails"] with false on first use so later reads and toggles see a
        /// boolean.
        /// </summary>
        private void BindRowShowHideDetails()
        {
            if (Session["ShowDetails"] == null)
                Session["ShowDetails"] = false;

            BeldeRen.User user = new BeldeRen.User(UserID, "");

            if (user.isVendor)
            {
                btnHideDetails.Visible = false;
            }
            else
            {
                if (BeldeRen.Utils.Globals.isProductFeature(BeldeRen.Utils.ProductFeatures.SpecMasterDocument))
                {
                    // The button text names the next action: "show" while details are hidden and
                    // "hide" while they are shown.
                    if (!Convert.ToBoolean(Session["ShowDetails"]))
                        btnHideDetails.Text = GetLocalResourceObject("LabelShowDetail").ToString();
                    else
                        btnHideDetails.Text = GetLocalResourceObject("LabelHideDetail").ToString();

                    btnHideDetails.Visible = true;
                }
                else
                    btnHideDetails.Visible = false;
            }
        }

        /// <summary>
        /// Opens the library picker in place of the edit and list panels.
        /// </summary>
        protected void btnAddLibrary_Click(object sender, System.EventArgs e)
        {
            InitLibrary();
        }

        /// <summary>
        /// Shows the paragraph tree, shows the paragraph list only if ShowParagraphList set
        /// hdShowParagraphList to true, and hides the edit panel.
        /// </summary>
        private void InitLibrary()
        {
            PanelParagraphTree.Visible = true;
            PanelParagraphList.Visible = Convert.ToBoolean(hdShowParagraphList.Value);
            PanelEditParagraph.Visible = false;
            
            // Init tree   
            BeldeRen.ParagraphGroups groups = new BeldeRen.ParagraphGroups(UserID, 0, BeldeRen.ParagraphTreeFilter.Library);
            // The tree height is 25 pixels per library group, clamped to 200–300. For example, 4
            // groups give 100, raised to 200. 10 groups give 250. 20 groups give 500, cut to 300.
            int iHeight = groups.Count * 25;
            if (iHeight > 300)
                iHeight = 300;
            if (iHeight < 200)
                iHeight = 200;

            // The same height and a fixed width of 400 are passed to Initialize and also set on
            // the control itself.
            ParagraphTree1.Initialize(0, BeldeRen.ParagraphTreeFilter.Library, 0, false, true, iHeight, 400, false);
            
            ParagraphTree1.Height = (Unit)iHeight;
            ParagraphTree1.Width = (Unit)400;

            // Init list           
            ParagraphList1.Initialize(Convert.ToInt32(ProjectID.Value), Convert.ToInt32(hdHeadingID.Value), Convert.ToInt32(hdSelectedVendorID.Value));
        }

        /// <summary>
        /// Creates a new private paragraph named after the heading, links it to the heading,
        /// applies default settings, then opens its detail for editing. The paragraph's location
        /// depends on whether the project is a master.
        /// </summary>
        protected void btnAddParagraph_Click(object sender, System.EventArgs e)
        {
            // Load heading
            BeldeRen.Heading heading = new BeldeRen.Heading(Convert.ToInt32(hdHeadingID.Value), "");

            // Load project
            BeldeRen.Project project = new BeldeRen.Project(heading.ProjectID, "");


            // We have to create this paragraph in Paragraph Library or Project
            BeldeRen.Paragraphs children = null;
            BeldeRen.Paragraph objParagraph = null;

            // Load document
            BeldeRen.Document doc = new BeldeRen.Document(heading.DocumentID, UserID);

            int iProject = 0;

            // Master
            if (project.isMaster)
            {
                    // On master projects, the paragraph goes into the library under a group named
                    // after the project and a type named after the document. Each is looked up by
                    // name and added when missing, so repeated clicks reuse the same group and
                    // type.
                    BeldeRen.ParagraphGroups groups = new BeldeRen.ParagraphGroups(UserID, 0, BeldeRen.ParagraphTreeFilter.Library);

                    BeldeRen.ParagraphGroup group = null;
                    if (groups.ItemByID(project.Name) == null)
                        group = groups.Add();
                    else
                        group = groups.ItemByID(project.Name);
                    
                    group.Name = project.Name;

                    BeldeRen.ParagraphTypeList types = new BeldeRen.ParagraphTypeList(UserID, group.ID, 0, BeldeRen.ParagraphTreeFilter.Library, true);

                     BeldeRen.ParagraphType type = null;
                    if (types.ItemByID(doc.Name) == null)
                        type = types.Add();
                    
                    else
                        type = types.ItemByID(doc.Name);
                     type.Name = doc.Name;

                    // Job Template is created - all paragraphs
                    children = new BeldeRen.Paragraphs(UserID, type.ID, 0, true);
                objParagraph = children.Add();

                // A master project still marked as template library is switched to template
                // master, and the user gets a localized alert. Single quotes in the alert text are
                // escaped to keep the script string intact.
                if (project.Status == BeldeRen.ProjectStatusType.TSTemplateLibrary)
                {
                    project.StatusManager.SetStatus(BeldeRen.ProjectStatusType.TSTemplateMaster);
                    RegisterJavaScript(string.Format("alert('{0}'); ", GetLocalResourceObject("LabelTemplateNotAvailable").ToString().Replace("'", "\\'")));
                }
            }
            else
            {
                // On other projects, the paragraph is created in the project's own collection.
                iProject = project.ID;
                children = new BeldeRen.Paragraphs(UserID, 1, iProject, true);
                objParagraph = children.Add();
            }

            objParagraph.Name = heading.Name;

            BeldeRen.ParagraphDetails details = new BeldeRen.ParagraphDetails(UserID, objParagraph.ID, true);
            BeldeRen.ParagraphDetail objParagraphDetail = details.Add(1);

            // The log entry is written before the new detail receives its name, text and status.
            BeldeRen.UserLog.AddParagraphLog(BeldeRen.LogType.CreateObject,BeldeRen.ActionWith.ParagraphDetail, 
              UserID, GetStringFromResource("AddNewContent"), heading,  objParagraphDetail, Request);

            objParagraphDetail.Name = objParagraph.Name;
            // New content starts with a localized placeholder text and private-paragraph status on
            // both the paragraph and its detail.
            objParagraphDetail.DetailHtml = GetLocalResourceObject("LabelTodo").ToString();
            objParagraphDetail.StatusID = (int)BeldeRen.status.PrivateParagraph;
            objParagraph.StatusID = (int)BeldeRen.status.PrivateParagraph;

            // Links the new paragraph to the heading. Without this it would exist in the library
            // or project but not appear under this heading.
            heading.Paragraphs.Add(objParagraph.ID);

            // Set Default settings
            BeldeRen.Heading.SetDefaultSettings(heading, UserID);

            InitEditParagraph(objParagraphDetail.ID);
          
            OnContentAdded(new ChangeEventArgs());
        }

        /// <summary>
        /// Switches to the edit panel and hands the detail to the settings control. For template
        /// projects, the detail's paragraph ID is looked up and passed too; otherwise 0 is passed.
        /// </summary>
        private void InitEditParagraph(int iParagraphDetailID)
        {
            PanelParagraphTree.Visible = false;
            PanelParagraphList.Visible = false;
            PanelEditParagraph.Visible = true;

            int iParagraphID = 0;
            if (BeldeRen.Project.isTemplate(Convert.ToInt32(ProjectID.Value)))
            {
                BeldeRen.ParagraphDetail newParagraphDetail = new BeldeRen.ParagraphDetail(iParagraphDetailID, "");
                iParagraphID = newParagraphDetail.ParagraphID;
            }
            HeadingSettings1.Initialize(Convert.ToInt32(ProjectID.Value), Convert.ToInt32(hdHeadingID.Value), UserID, iParagraphID, iParagraphDetailID, true,  (BeldeRen.ModuleType)Convert.ToInt32(hdModuleType.Value));
        }

        /// <summary>
        /// Closing the library tree rebuilds the whole control from the hidden fields, which also
        /// hides the tree panel again in BindEditPanel.
        /// </summary>
        protected void btnParagraphTreeClose_Click(object sender, System.EventArgs e)
        {
            // Bind document
           Initialize(
              Convert.ToInt32(this.hdHeadingID.Value), 
              Convert.ToInt32(this.ProjectID.Value), 
              Convert.ToInt32(this.hdSelectedVendorID.Value), 
              Convert.ToBoolean(this.hdShowImport.Value) ,
              (BeldeRen.ModuleType)Convert.ToInt32(hdModuleType.Value));
        }

        /// <summary>
        /// BindLanguage
        /// </summary>
        private void BindLanguage()
        {
            // The language list is shown only when the project supports more than one template
            // language. It is always hidden for non-template projects.
            BeldeRen.Languages languages = new BeldeRen.Languages();
            languages.LoadSupportedTemplateLanguages(Convert.ToInt32(ProjectID.Value));
            if (languages.Count > 1)
                this.dlLanguage.Visible = true;
            else
                this.dlLanguage.Visible = false;

            dlLanguage.DataSource = languages;
            dlLanguage.DataValueField = "ID";
            dlLanguage.DataTextField = "Name";
            dlLanguage.DataBind();

            // Prefers the language last chosen in Session["EditLanguage"], otherwise the project's
            // base language. If the value is not among the list items, the exception from setting
            // SelectedValue is swallowed and the list keeps its default selection.
            try
            {
                if (dlLanguage.Items.Count > 0)
                {
                    if (Session["EditLanguage"] != null)
                    {
                        dlLanguage.SelectedValue = Convert.ToInt32(Session["EditLanguage"]).ToString();
                    }
                    else
                    {
                        dlLanguage.SelectedValue = BeldeRen.Project.GetBaseLanguageID(Convert.ToInt32(ProjectID.Value)).ToString();
                    }
                }
            }
            catch { }
            if (!BeldeRen.Project.isTemplate(Convert.ToInt32(ProjectID.Value)))
            {
                this.dlLanguage.Visible = false;
            }
        }

        /// <summary>
        /// Builds the repeater's rows, taking at most one detail per paragraph of the heading. With
        /// languages listed, that detail must be in the selected language. Without languages, it is
        /// the paragraph's first detail.
        /// </summary>
        private void BindDocuments()
        {
            // Load project    
            BeldeRen.Project project = new BeldeRen.Project(Convert.ToInt32(ProjectID.Value), UserID);



            // Load heading
            BeldeRen.Heading heading = new BeldeRen.Heading(Convert.ToInt32(hdHeadingID.Value), "");

            // Decides whether unselected paragraphs may be shown. Master projects always allow it.
            // Non-master projects allow it only below Completed approval and Private TA status,
            // and then hdShowUnselected "0" turns it off while "1" or any other value, such as
            // empty on first load, turns it on.
            bool bHASUNSELECTED = false;
            if (!project.isMaster)
            {
                if (project.ApprovalStatus < BeldeRen.ApprovalStatus.Completed && project.TAStatus < BeldeRen.status.Private)
                {
                    if (this.hdShowUnselected.Value == "1")
                        bHASUNSELECTED = true;
                    else if (this.hdShowUnselected.Value == "0")
                        bHASUNSELECTED = false;
                    else
                        bHASUNSELECTED = true;
                }
            }
            else
                bHASUNSELECTED = true;
            
                
            
            BeldeRen.Paragraphs children = new BeldeRen.Paragraphs(Convert.ToInt32(hdHeadingID.Value), true);
            children.ContextUserID = UserID;

            // arrUNLINKED ends up holding every chosen detail, linked or not. arrLINKED holds only
            // those whose paragraph is selected for this heading.
            System.Collections.ArrayList arrLINKED = new System.Collections.ArrayList();
            System.Collections.ArrayList arrUNLINKED = new System.Collections.ArrayList();
            bool bALLPARAGRAPHDETAILENTRIED =false;
            foreach (BeldeRen.Paragraph objParagraph in children)
            {
                bALLPARAGRAPHDETAILENTRIED = false;
                foreach (BeldeRen.ParagraphDetail objParagraphDetail in objParagraph.ParagraphDetails)
                {
                    if (this.dlLanguage.Items.Count > 0)
                    {
                        if (objParagraphDetail.LanguageID != Convert.ToInt32(this.dlLanguage.SelectedValue))
                            continue;
                        if (objParagraph.ParagraphSelected(Convert.ToInt32(hdHeadingID.Value)))
                            arrLINKED.Add(objParagraphDetail);
                        arrUNLINKED.Add(objParagraphDetail);
                        bALLPARAGRAPHDETAILENTRIED = true;
                        break;
                    }
                    else
                    {
                        if (objParagraph.ParagraphSelected(Convert.ToInt32(hdHeadingID.Value)))
                            arrLINKED.Add(objParagraphDetail);
                        arrUNLINKED.Add(objParagraphDetail);
                        bALLPARAGRAPHDETAILENTRIED = true;
                        break;

                    }
                }
                // When languages are listed and a paragraph has no detail in the selected
                // language, one is added with a localized "to translate" text naming the language
                // and active status. It then joins the lists like any other detail.
                if (!bALLPARAGRAPHDETAILENTRIED && this.dlLanguage.Items.Count > 0)
                {
                    BeldeRen.ParagraphDetail objParagraphDetail = objParagraph.ParagraphDetails.Add(Convert.ToInt32(this.dlLanguage.SelectedValue));
                    objParagraphDetail.DetailHtml = string.Format (GetLocalResourceObject("LabelToTranslate").ToString(),BeldeRen.Language.GetName(Convert.ToInt32(this.dlLanguage.SelectedValue)));
                    objParagraphDetail.StatusID = (int)BeldeRen.status.Active;
                    if (objParagraph.ParagraphSelected(Convert.ToInt32(hdHeadingID.Value)))
                         arrLINKED.Add(objParagraphDetail);
                    arrUNLINKED.Add(objParagraphDetail);
                }
            }
            
            // Bind repeater
            if (project.isMaster ||  ((Convert.ToBoolean(Session["ShowEditContent"]))  && bHASUNSELECTED!= false)   ||  ( arrUNLINKED.Count > 0 && arrLINKED.Count ==0         ))
                Repeater1.DataSource = arrUNLINKED;
            else
                Repeater1.DataSource = arrLINKED;

            Repeater1.DataBind();
        }

        /// <summary>
        /// The repeater passes a detail ID. The detail is loaded to find its paragraph, which is
        /// then moved up in the heading's order before the list is rebound.
        /// </summary>
        protected void HandleMoveUpClick(int iItemID)
        {
            // Load Paragraph detail
            BeldeRen.ParagraphDetail detail = new BeldeRen.ParagraphDetail(iItemID, "");

            // Load heading
            BeldeRen.Heading heading = new BeldeRen.Heading(Convert.ToInt32(hdHeadingID.Value), "");

            heading.Paragraphs.OrderUp(detail.ParagraphID);

           
            // Bind document
            BindDocuments();
        }

        /// <summary>
        /// The same as move-up, but moves the paragraph one place down in the heading's order.
        /// </summary>
        protected void HandleMoveDownClick(int iItemID)
        {
            // Load Paragraph detail
            BeldeRen.ParagraphDetail detail = new BeldeRen.ParagraphDetail(iItemID, "");

            // Load heading
            BeldeRen.Heading heading = new BeldeRen.Heading(Convert.ToInt32(hdHeadingID.Value), "");

            heading.Paragraphs.OrderDown(detail.ParagraphID);
          

            // Bind document
            BindDocuments();
        }

        /// <summary>
        /// Changing the language rebuilds the rows so each paragraph shows its detail in the new
        /// language.
        /// </summary>
        protected void dlLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            BindDocuments();
        }

        /// <summary>
        /// Only data rows are set up; header, footer and separator templates have no content item.
        /// Each row's HeadingContentItem1 gets the heading, the bound detail and the stored vendor,
        /// project and module settings.
        /// </summary>
        protected void Repeater1_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Get the item type in the Repeater
            if (e.Item.ItemType == ListItemType.Item
                | e.Item.ItemType == ListItemType.AlternatingItem
                | e.Item.ItemType == ListItemType.SelectedItem)
            {
                BeldeRen.Heading heading = new BeldeRen.Heading(Convert.ToInt32(hdHeadingID.Value), "");
                BeldeRen.ParagraphDetail detail = (BeldeRen.ParagraphDetail)e.Item.DataItem;

                HeadingContentItem ctlItem = (HeadingContentItem)e.Item.FindControl("HeadingContentItem1");
                ctlItem.Initialize(heading.ID, detail.ID, Convert.ToInt32(hdSelectedVendorID.Value), Convert.ToInt32(ProjectID.Value), (BeldeRen.ModuleType)Convert.ToInt32(hdModuleType.Value));
            }
        }

        /// <summary>
        /// Validation is rebuilt before the host hears of the save, so messages reflect the saved
        /// content.
        /// </summary>
        protected void HeadingContentItem1_ItemSaved(object sender, ChangeEventArgs e)
        {
            BindValidation();
            OnItemSaved(new ChangeEventArgs());
        }

        protected void HeadingContentItem1_AcceptClicked(object sender, ChangeEventArgs e)
        {
            OnItemClosed(new ChangeEventArgs());
        }

        protected void HeadingContentItem1_ItemClosed(object sender, ChangeEventArgs e)
        {
            OnItemClosed(new ChangeEventArgs());
        }

		/// <summary>
		/// A moved item changes the order, so the rows are rebound without re-running validation.
		/// </summary>
		protected void HeadingContentItem1_ItemMoved(object sender, ChangeEventArgs e)
		{
			BindDocuments();
		}

        /// <summary>
        /// A deletion can change validation and the row set, so both are rebuilt before ItemSaved
        /// is raised.
        /// </summary>
        protected void HeadingContentItem1_ItemDeleted(object sender, ChangeEventArgs e)
        {
            BindValidation();
            BindDocuments();
            OnItemSaved(new ChangeEventArgs());
        }

        /// <summary>
        /// Always refreshes validation. The rows are rebound only when the heading's selection type
        /// is ByUser, since then a selection changes which details count as linked.
        /// </summary>
        protected void HeadingContentItem1_ItemSelected(object sender, ChangeEventArgs e)
        {
            BindValidation();
            // Load heading
            BeldeRen.Heading heading = new BeldeRen.Heading(Convert.ToInt32(hdHeadingID.Value), ""); 

            if (heading.HeadingSelectionID == (int)BeldeRen.SelectionType.ByUser)
            {
                BindDocuments();
            }
            OnItemSaved(new ChangeEventArgs());
        }

        /// <summary>
        /// Toggles the hidden flag: "1" becomes "0" and the button offers to show unselected items.
        /// Any other value, including empty, becomes "1" and the button offers to hide them.
        /// </summary>
        protected void btnShowHideItems_Click(object sender, System.EventArgs e)
        {
            if (this.hdShowUnselected.Value == "1")
            {
                this.btnShowHideItems.Text = GetLocalResourceObject("LabelShowUnselected").ToString();
                this.hdShowUnselected.Value = "0";
            }
            else
            {
                this.btnShowHideItems.Text = GetLocalResourceObject("LabelHideUnselected").ToString();
                this.hdShowUnselected.Value = "1";
            }

            BindDocuments();
        }

        /// <summary>
        /// Cycles Session["ShowDetails"]: missing becomes false, true becomes false, false becomes
        /// true. The button text always names the next action.
        /// </summary>
        protected void btnHideDetails_Click(object sender, System.EventArgs e)
        {
            if (Session["ShowDetails"] == null)
            {
                Session["ShowDetails"] = false;
                this.btnHideDetails.Text = GetLocalResourceObject("LabelShowDetail").ToString();
            }
            else if (Convert.ToBoolean(Session["ShowDetails"]))
            {
                this.btnHideDetails.Text = GetLocalResourceObject("LabelShowDetail").ToString();
                Session["ShowDetails"] = false;
            }
            else
            {
                this.btnHideDetails.Text = GetLocalResourceObject("LabelHideDetail").ToString();
                Session["ShowDetails"] = true;
            }

            BindDocuments();
        }

        /// <summary>
        /// Toggles the content panel and stores the new state in Session["ShowEditContent"]. That
        /// value is used both by the next Initialize and by the repeater's data-source choice in
        /// BindDocuments.
        /// </summary>
        protected void ImageButtonExpand_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            if (!PanelMain.Visible)
            {
                ImageButtonExpand.ImageUrl = this.Page.ResolveUrl(string.Format("~/App_Themes/{0}/img/icons/treeicons/Minus.gif", Page.Theme));
                ImageButtonExpand.AlternateText = GetLocalResourceObject("LabelCollapse").ToString();
                this.PanelMain.Visible = true;
                Session["ShowEditContent"] = true;
                BindDocuments();
            }
            else
            {
                ImageButtonExpand.ImageUrl = this.Page.ResolveUrl(string.Format("~/App_Themes/{0}/img/icons/treeicons/Plus.gif", Page.Theme));
                ImageButtonExpand.AlternateText = GetLocalResourceObject("LabelExpand").ToString();
                this.PanelMain.Visible = false;
                Session["ShowEditContent"] = false;
                BindDocuments();
            }
           
        }
        /// <summary>
        /// Passes null event arguments, which the expand handler never reads, so the link behaves
        /// the same as the image button.
        /// </summary>
        protected void LinkButtonShowHide_Click(object sender, System.EventArgs e)
        {
            ImageButtonExpand_Click(sender, null);
        }

        protected void UserContextID_ServerChange(object sender, EventArgs e)
        {
        }
        #endregion

    }
}
