/*
 * Server-side user control that shows one project document as a Telerik tree of headings and acts
 * on commands posted back from the page. The host calls InitializeTree, which writes the project
 * and document IDs into hidden fields, builds the shared context menu and then the root node with
 * its top-level headings. Deeper levels are loaded on demand in the expand handlers and dropped
 * again on collapse, so the tree holds only what the user has opened. The ButtonAction postback
 * reads an "ACTION|ids" string from hdButtonAction to refresh nodes, revalidate them, or link a
 * library paragraph to a heading. Heading names follow the session's "EditLanguage", which
 * BuildTree seeds, and selection changes reach the host through TreeNodeSelectionChanged.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using System.ComponentModel;

namespace SharedControls
{
    public class DocumentTree2 : BaseUserControl 
    {
        protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected System.Web.UI.WebControls.Panel PanelMain;
        protected System.Web.UI.WebControls.Panel PanelTreeView;
        protected Telerik.Web.UI.RadTreeView RadTreeView1;
        /// <summary>
        /// Every node this control creates names "RNP" as its ContextMenuID, so this one menu
        /// serves the whole tree; BuildRNP fills it.
        /// </summary>
        protected Telerik.Web.UI.RadTreeViewContextMenu RNP;
        protected System.Web.UI.WebControls.Button ButtonAction;
        /// <summary>
        /// Holds the command string read by ButtonAction_Click, in the form "ACTION|id1,id2".
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
        /// <summary>
        /// ProjectID and DocumentID carry the tree's IDs across postbacks; nearly every method
        /// parses them with Convert.ToInt32, so they must hold integers before any tree work runs.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden ModuleType;
        protected System.Web.UI.HtmlControls.HtmlInputHidden ProjectID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden DocumentID;
        /// <summary>
        /// Read as an integer by BuildTree when it builds the root DocumentEx, so it must parse
        /// before InitializeTree is called.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSelectedVendorID;
        /// <summary>
        /// When "-1", AddChildNodes puts every top-level heading under the root; any other value
        /// keeps only the top-level heading with that ID.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdHeadingID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdHeadingParentID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdLeftDocumentID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdLeftProjectID;
        protected bool bEditable;
        /// <summary>
        /// Set from the current user in InitializeTree.
        /// </summary>
        protected bool isVendor;
        /// <summary>
        /// Relative image folder for menu icons; InitializeTree and Page_Load switch it to the page
        /// theme's folder when a theme is set.
        /// </summary>
        protected string m_strImagePath= "~/img/icons/treeicons/";

        public event OnChangeEventHandler TreeNodeSelectionChanged;
        /// <summary>
        /// Raises the selection event only if a handler is attached; the argument wraps the
        /// affected node, or null when the tree is left with no selection.
        /// </summary>
        protected virtual void OnTreeNodeSelectionChanged(ChangeEventArgs e)
        {
            if (TreeNodeSelectionChanged != null)
            {
                TreeNodeSelectionChanged(this, e);
            }
        }
        //--------------------------------------------
        public event OnChangeEventHandler PreviewDocument;
        /// <summary>
        /// Raises PreviewDocument only if a handler is attached.
        /// </summary>
        protected virtual void OnPreviewDocument(ChangeEventArgs e)
        {
            if (PreviewDocument != null)
            {
                PreviewDocument(this, e);
            }
        }
        //--------------------------------------------
        public event OnChangeEventHandler PreviewDocumentWithSettings;
        /// <summary>
        /// Raises PreviewDocumentWithSettings only if a handler is attached.
        /// </summary>
        protected virtual void OnPreviewDocumentWithSettings(ChangeEventArgs e)
        {
            if (PreviewDocumentWithSettings != null)
            {
                PreviewDocumentWithSettings(this, e);
            }
        }
        //--------------------------------------------
        protected void ButtonAction_Click(object sender, System.EventArgs e)
        {
            // The hidden value must contain a '|' and a text after it, or indexing [1] throws;
            // e.g. "DROPPROCEDURE|12,34" gives action "DROPPROCEDURE", heading "12" and paragraph
            // "34".
            string[] clientSelectedArray = hdButtonAction.Value.Split('|');
            string cs = clientSelectedArray[1];
            string[] arraySelection = cs.Split(',');
            string action = clientSelectedArray[0];
            // Looked up for every action but used only at the end of DROPPROCEDURE; it is null
            // when no node has a matching stringID.
            Telerik.Web.UI.RadTreeNode oSelectedNewHeadingNode = GetNodeByAttribute(RadTreeView1, "stringID", arraySelection[0]);
            
            switch (action)
            {
                case "REFRESHNODE":
                    RefreshNode();
                    break;
                case "REVALIDATE":
                    Revalidate();
                    break;
                case "REFRESHNODESEGMENT":
                    RefreshNodeSegment();
                    break;
                // After several items are added, the selected node is revalidated and its direct
                // children reloaded and shown open, keeping callback expand mode so later clicks
                // still reach the server.
                case "REFRESHAFTERMULTIADD":
                    RefreshNodeSegment();
                    if (RadTreeView1.SelectedNode != null)
                    {
                        AddChildNodes(RadTreeView1.SelectedNode, false);
                        RadTreeView1.SelectedNode.Expanded = true;
                        RadTreeView1.SelectedNode.ExpandMode = Telerik.Web.UI.TreeNodeExpandMode.ServerSideCallBack;
                    }
                    break;
                // Links paragraph arraySelection[1] to heading arraySelection[0]; any exception in
                // the steps below becomes an alert and the action ends.
                case "DROPPROCEDURE":
                    try
                    {
                        Heading oHeading = new Heading(Convert.ToInt32(arraySelection[0]), UserID);
                        Project oProject = new Project(Convert.ToInt32(ProjectID.Value), UserID);

                        // Taken before any paragraph is added, so it tells whether the heading had
                        // no paragraphs before this drop; that decides below whether document
                        // defaults are copied onto it.
                        bool blnHasChildren = false;
                        if (oHeading.Paragraphs.Count > 0)
                        {
                            blnHasChildren = true;
                        }
                        // A master project links the library paragraph itself by ID; other
                        // projects get a copy in their base language in the else branch.
                        if (oProject.isMaster == true)
                        {
                            Paragraph oParagraph = new Paragraph(Convert.ToInt32(arraySelection[1]), UserID);
                            oHeading.Paragraphs.Add(Convert.ToInt32(arraySelection[1]));
                            foreach (ParagraphDetail oParaDetail in oParagraph.ParagraphDetails)
                            {
                                BeldeRen.UserLog.AddParagraphLog(LogType.Success, ActionWith.Normal, UserID, GetLocalResourceObject("LabelAddParagrapha").ToString(), oHeading, oParaDetail, Request);
                            }

                            
                            // Only for a project still in the Empty status: an unapproved
                            // paragraph moves the project to Work and warns, while an approved one
                            // has its translations checked against the project's template
                            // languages.
                            if (oProject.Status == ProjectStatusType.Empty)
                            {
                                if (oParagraph.StatusID != (int)Paragraph.StatusType.Approved)
                                {
                                    oProject.StatusManager.SetStatus(ProjectStatusType.Work);
                                    RegisterJavaScript(string.Format("alert('{0}'); ", GetLocalResourceObject("LabelTemplateNotAvailable").ToString().Replace("'", @"\'")));
                                }
                                else
                                {
                                    Languages oAddedParagraphLangs = new Languages();
                                    oAddedParagraphLangs.LoadSupportedTemplateLanguages(oProject.ID);

                                    StringBuilder sbMissingTranslations = new StringBuilder();
                                    // For each supported language, a language that is still marked
                                    // available is switched off if the paragraph has no detail in
                                    // it or only an unapproved one; e.g. with available English
                                    // and German and only an approved English detail, German is
                                    // switched off and listed as "Project(German)".
                                    foreach (Language lang in oAddedParagraphLangs)
                                    {
                                        bool hasTranslation = false;
                                        foreach (ParagraphDetail oParaDetail in oParagraph.ParagraphDetails)
                                        {
                                            if (lang.ID == oParaDetail.LanguageID)
                                            {
                                                hasTranslation = true;
                                                if (Language.isAvailable(lang.ID, oProject.ID) && oParaDetail.StatusID != (int)Paragraph.StatusType.Approved)
                                                {   //translation exists but is not approved for an available language
                                                    Language.SetAvailable(lang.ID, oProject.ID, false);
                                                    // Names are escaped because the text is placed
                                                    // inside a single-quoted JavaScript alert; "\\n" in
                                                    // the C# source writes a backslash-n, which the
                                                    // script turns into a line break.
                                                    sbMissingTranslations.AppendFormat("{0}({1})\\n", EscapeForScript(oProject.Name), EscapeForScript(lang.Name));
                                                }
                                            }
                                        }
                                        if (!hasTranslation && Language.isAvailable(lang.ID, oProject.ID))
                                        {   //missing translation to an available language
                                            Language.SetAvailable(lang.ID, oProject.ID, false);
                                            sbMissingTranslations.AppendFormat("{0}({1})\\n", EscapeForScript(oProject.Name), EscapeForScript(lang.Name));
                                        }
                                    }
                                    if (sbMissingTranslations.Length > 0)
                                    {
                                        // Placeholder {1} is the localized title and {0} the list,
                                        // so the title prints first, then a blank line, then one
                                        // "project(language)" entry per line.
                                        RegisterJavaScript(string.Format("alert('{1} \\n\\n{0}'); ", sbMissingTranslations.ToString(), GetLocalResourceObject("LabelTranslationNotDone").ToString().Replace("'", @"\'")));
                                    }

                                }
                            }
                        }
                        else
                        {
                            Paragraph oParagraph = new Paragraph(Convert.ToInt32(arraySelection[1]), UserID);
                            // Outside a master project only approved library paragraphs can be
                            // used; break leaves the switch with no change made.
                            if (oParagraph.StatusID != (int)Paragraph.StatusType.Approved)
                            {
                                Alert(GetLocalResourceObject("LabelUnapprovedLibrary").ToString());
                                break;
                            }
                            bool bSameLanguageInLibrary = false;
                            // The paragraph must have a detail in the project's base language, and
                            // that detail must be approved; an unapproved one ends the whole
                            // handler with return, so no link is made.
                            foreach (ParagraphDetail oParaDetail in oParagraph.ParagraphDetails)
                            {
                                if (oProject.BaseLanguageID == oParaDetail.LanguageID)
                                {
                                    bSameLanguageInLibrary = true;
                                    if (oParaDetail.StatusID != (int)Paragraph.StatusType.Approved)
                                    {
                                        Alert(GetLocalResourceObject("LabelUnapprovedLibrary").ToString());
                                        return;
                                    }
                                }
                            }
                            if (bSameLanguageInLibrary == false)
                            {
                                Alert(GetLocalResourceObject("LabelNoSupportedVersion").ToString());
                                break;
                            }

                            // The copy is made for this project in its base language, and the
                            // copy's ID, not the library ID, is linked to the heading.
                            Paragraph oCopiedParagraph = oParagraph.Copy(Convert.ToInt32(ProjectID.Value), CopyType.Header, oProject.BaseLanguageID);
                            oHeading.Paragraphs.Add(oCopiedParagraph.ID);

                            foreach (ParagraphDetail oParaDetail in oCopiedParagraph.ParagraphDetails)
                            {
                                BeldeRen.UserLog.AddParagraphLog(LogType.Success, ActionWith.Normal, UserID, GetLocalResourceObject("LabelAddParagrapha").ToString(), oHeading, oParaDetail, Request);
                            }
                        }
                        // A heading that had no paragraphs takes every response, scoring, unit and
                        // date setting from the document's defaults, and its currency from the
                        // project.
                        if (blnHasChildren == false)
                        {
                            Document oDocument = new Document(oHeading.DocumentID, UserID);
                            oHeading.ComplianceSelectRequired = oDocument.ComplianceSelectRequiredDefault;
                            oHeading.ResponseRequired = oDocument.ResponseRequiredDefault;
                            oHeading.AllowVendorUnitEdit = oDocument.AllowVendorUnitEditDefault;
                            oHeading.ResponseAllowed = oDocument.ResponseAllowedDefault;
                            oHeading.VendorPriceReq = oDocument.VendorPriceReqDefault;

                            oHeading.Weighting = oDocument.WeightingDefault;
                            oHeading.Points = oDocument.PointsDefault;
                            oHeading.TechnicalMaxScore = oDocument.TechnicalMaxScoreDefault;
                            oHeading.PenaltyDayRate = oDocument.PenaltyDayRateDefault;
                            oHeading.Unit = (decimal)oDocument.UnitDefault;
                            
                            oHeading.UomID = oDocument.UomIDDefault;
                            oHeading.ReqDeliveryDays = oDocument.ReqDeliveryDaysDefault;
                            oHeading.ReqDateShow = oDocument.ReqDateShowDefault;
                            oHeading.ReqDate = oDocument.ReqDateDefault;
                            oHeading.ReqCommissionDays = oDocument.ReqCommissionDaysDefault;
                            oHeading.ReqComDate = oDocument.ReqComDateDefault;
                            oHeading.ReqComDateShow = oDocument.ReqComDateShowDefault;
                            oHeading.ShowVendorWeight = oDocument.ShowVendorWeightDefault;
                            oHeading.EditWeighting = oDocument.EditWeightingDefault;
                            oHeading.CurrencyID = oProject.CurrencyID;
                            
                        }

                        // Loaded again from the library ID, so the confirmation names the library
                        // paragraph even when a copy was linked.
                        Paragraph oPara = new Paragraph(Convert.ToInt32(arraySelection[1]), UserID);
                        // The heading name in the message follows the session edit language when
                        // one is set.
                        if (Session["EditLanguage"] != null)
                        {
                            oHeading.LanguageContextID = Convert.ToInt32(Session["EditLanguage"]);
                        }
                        Alert(string.Format(GetLocalResourceObject("LabelLinkedTo").ToString(), oPara.Name, oHeading.Name));
                        // Revalidates the node the paragraph was dropped on and its heading
                        // ancestors, not the currently selected node.
                        RefreshNodeSegment(oSelectedNewHeadingNode);
                    }
                    catch (Exception ex)
                    {
                        Alert(ex.Message);
                    }

                    break;

            }

        }

        /// <summary>
        /// Sets tree size and remembers a second (left) project and document before the normal
        /// build; a width of 0 means 100 percent, while the height is always taken in pixels.
        /// </summary>
        public void InitializeTree(int iProjectID, int iDocumentID, int iLeftProjectID, int iLeftDocumentID, bool bShowValidation, int iWidth, int iHeight)
        {
            hdLeftProjectID.Value = iLeftProjectID.ToString();
            hdLeftDocumentID.Value = iLeftDocumentID.ToString();
            if (iWidth == 0)
            {
                RadTreeView1.Width = Unit.Percentage(100);
            }
            else
            {
                RadTreeView1.Width = Unit.Pixel(iWidth);
            }
            RadTreeView1.Height = Unit.Pixel(iHeight);
            InitializeTree(iProjectID, iDocumentID);
        }
        /// <summary>
        /// The hidden IDs must be written before BuildContextMenus and BuildTree, because both read
        /// state the page keeps: BuildTree parses ProjectID, DocumentID and hdSelectedVendorID.
        /// </summary>
        public void InitializeTree(int iProjectID, int iDocumentID)
        {
            // The theme icon path is set first so the menu built below uses the theme's images.
            if (this.Page.Theme != null && this.Page.Theme != "")
            {
                m_strImagePath = "~/App_Themes/" + this.Page.Theme + "/img/icons/treeicons/";
            }
            ProjectID.Value = iProjectID.ToString();
            DocumentID.Value = iDocumentID.ToString();

            Project oProject = new Project(iProjectID, UserID);
            User user = new User(UserID, "");
            isVendor = user.isVendor;
            Document oDocument = new Document(iDocumentID, UserID);

            BuildContextMenus();
            BuildTree();
        }


        /// <summary>
        /// Clears the menu before filling it so repeated InitializeTree calls don't add duplicate
        /// items.
        /// </summary>
        private void BuildContextMenus()
        {
            RNP.Items.Clear();
            BuildRNP(RNP);
        }
        /// <summary>
        /// Adds one item at index 0 whose Value "EXPANDRECURSIVE" is the key
        /// RadTreeView1_ContextMenuItemClick switches on; the index holds only because the menu was
        /// just cleared.
        /// </summary>
        private void BuildRNP(Telerik.Web.UI.RadMenu CMenu) {
            CMenu.Items.Add(new Telerik.Web.UI.RadMenuItem(GetLocalResourceObject("LabelMsg.Expand").ToString()));
            CMenu.Items[0].Value = "EXPANDRECURSIVE";
            CMenu.Items[0].ImageUrl = string.Format("{0}expandall.gif", m_strImagePath);
            
        }
        #region Web Form Designer generated code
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
        #endregion
        /// <summary>
        /// Linear scan over every node now in the tree, returning the first whose attribute text
        /// equals the value exactly, or null; nodes not yet loaded are never found.
        /// </summary>
        private Telerik.Web.UI.RadTreeNode GetNodeByAttribute(Telerik.Web.UI.RadTreeView radTree, string strAttribute, string strValue)
        {
            foreach (Telerik.Web.UI.RadTreeNode oTreeNode in radTree.GetAllNodes())
            {
                if (oTreeNode.Attributes[strAttribute] == strValue)
                {
                    return oTreeNode;
                }
            }
            return null;
        }
        /// <summary>
        /// Same scan as GetNodeByAttribute but matches the node Value against the integer's decimal
        /// text, e.g. 42 matches "42".
        /// </summary>
        private Telerik.Web.UI.RadTreeNode GetNodeByValue(Telerik.Web.UI.RadTreeView radTree, int iValue)
        {
            foreach (Telerik.Web.UI.RadTreeNode oTreeNode in radTree.GetAllNodes())
            {
                if (oTreeNode.Value == iValue.ToString())
                {
                    return oTreeNode;
                }
            }
            return null;
        }
        /// <summary>
        /// Renames a heading node and its stored heading; other node categories are left unchanged.
        /// </summary>
        private void UpdateNodeText(Telerik.Web.UI.RadTreeNode NodeEdited, string NewText)
        {

            if (NodeEdited.Category == "HEADING")
            {
                NodeEdited.Text = NewText;
                NodeEdited.Attributes["stringName"] = NewText;
                Heading oHeading = new Heading(Convert.ToInt32(NodeEdited.Value), UserID.ToString());
                // The language context is set before Name is assigned, so the new name goes into
                // the session's edit language.
                if (Session["EditLanguage"] != null)
                {
                    oHeading.LanguageContextID = Convert.ToInt32(Session["EditLanguage"]);
                }
                oHeading.Name = NodeEdited.Text;
                BeldeRen.UserLog.Add(LogType.Modify, ActionWith.Specifications, UserID, GetLocalResourceObject("LabelModifyHeading").ToString(), oHeading, Request);
                GetNodeByValue(RadTreeView1, Convert.ToInt32(NodeEdited.ParentNode.Value));
                Project oProject = new Project(Convert.ToInt32(ProjectID.Value), "");
                ValidateNode(oProject, NodeEdited, oHeading);
                NodeEdited.Selected = true;
            }
        }
        /// <summary>
        /// Walks from the root node (stringID "0") through the headings now loaded in the tree;
        /// nodes dropped on collapse are not visited.
        /// </summary>
        private void Revalidate()
        {
            Project oProject = new Project(Convert.ToInt32(ProjectID.Value), "");
            Telerik.Web.UI.RadTreeNode oRootNode = RadTreeView1.FindNodeByAttribute("stringID", "0");
            
            foreach (Telerik.Web.UI.RadTreeNode oNode in oRootNode.Nodes)
            {
                if (oNode.Category == "HEADING")
                {
                    Heading oHeading = new Heading(Convert.ToInt32(oNode.Attributes["stringID"]), UserID);
                    RevalidateNodes(oNode, oProject, oHeading);
                }
            }
        }
        /// <summary>
        /// Depth-first: validates the start node, then recurses into child nodes of category
        /// HEADING, loading a fresh Heading for each from its stringID.
        /// </summary>
        private void RevalidateNodes(Telerik.Web.UI.RadTreeNode oStartNode, Project oProject, Heading oHeading)
        {
            ValidateNode(oProject, oStartNode, oHeading);

            foreach (Telerik.Web.UI.RadTreeNode oNode in oStartNode.Nodes)
            {
                if (oNode.Category == "HEADING")
                {
                    Heading oHeadingChild = new Heading(Convert.ToInt32(oNode.Attributes["stringID"]), UserID);
                    RevalidateNodes(oNode, oProject, oHeadingChild);
                }
            }
        }
        /// <summary>
        /// Reloads the selected node's data by category; a heading gets its stored name attribute
        /// and validation refreshed, while a part or inspection gets its display text from its
        /// Value ID.
        /// </summary>
        private void RefreshNode()
        {
            if (RadTreeView1.SelectedNode != null)
            {
                if (RadTreeView1.SelectedNode.Category == "HEADING")
                {
                    Heading oHeading = new Heading(Convert.ToInt32(RadTreeView1.SelectedNode.Attributes["stringID"]), UserID);
                    if (Session["EditLanguage"] != null)
                    {
                        oHeading.LanguageContextID = Convert.ToInt32(Session["EditLanguage"]);
                    }
                    RadTreeView1.SelectedNode.Attributes["stringName"] = oHeading.Name;
                    Project oProject = new Project(Convert.ToInt32(ProjectID.Value), "");
                    ValidateNode(oProject, RadTreeView1.SelectedNode, oHeading);
                }
                if (RadTreeView1.SelectedNode.Category == "PART")
                {
                    BeldeRen.Part oPart = new BeldeRen.Part(Convert.ToInt32(RadTreeView1.SelectedNode.Value), UserID);
                    RadTreeView1.SelectedNode.Text = oPart.Name;
                }
                if (RadTreeView1.SelectedNode.Category == "INSPEC")
                {
                    Inspection oInspection = new Inspection(Convert.ToInt32(RadTreeView1.SelectedNode.Value),"", UserID);
                    RadTreeView1.SelectedNode.Text = oInspection.Name;
                }
            }
        }
        /// <summary>
        /// Does nothing when no node is selected.
        /// </summary>
        private void RefreshNodeSegment()
        {
            if (RadTreeView1.SelectedNode != null)
            {
                RefreshNodeSegment(RadTreeView1.SelectedNode);
            }
        }
        /// <summary>
        /// Finds the tree node again by the heading's ID in its Value, validates it, then walks up
        /// through its heading ancestors.
        /// </summary>
        private void RefreshNodeSegment(Telerik.Web.UI.RadTreeNode oSelectedNode)
        {
            if (oSelectedNode != null)
            {
                if (oSelectedNode.Category == "HEADING")
                {
                    Heading oHeading = new Heading(Convert.ToInt32(oSelectedNode.Attributes["stringID"]), UserID);
                    Telerik.Web.UI.RadTreeNode oNode = RadTreeView1.FindNodeByValue(oHeading.ID.ToString());
                    Project oProject = new Project(Convert.ToInt32(ProjectID.Value), "");
                    ValidateNode(oProject, oNode, oHeading);
                    try
                    {
                        // Goes upward only when the parent is not the root (stringID "0"); any
                        // exception here, such as a parent without a numeric stringID, is ignored
                        // and the walk simply stops.
                        if (oNode.Parent != null && Convert.ToInt32(oNode.ParentNode.Attributes["stringID"]) != 0)
                        {
                            {
                                RefreshNodeSegmentUpstream(oNode.ParentNode);
                            }

                        }
                    }
                    catch
                    { }
                }
            }
        }
        /// <summary>
        /// Recursive climb: validates each HEADING ancestor and stops at a non-heading node, at the
        /// root whose stringID is 0, or on any exception while reading the next parent.
        /// </summary>
        private void RefreshNodeSegmentUpstream(Telerik.Web.UI.RadTreeNode oStartNode)
        {
            if (oStartNode.Category == "HEADING" && Convert.ToInt32(oStartNode.Attributes["stringID"]) != 0)
            {
                Heading oHeading = new Heading(Convert.ToInt32(oStartNode.Attributes["stringID"]), UserID);
                Project oProject = new Project(Convert.ToInt32(ProjectID.Value), "");
                ValidateNode(oProject, oStartNode, oHeading);

                try
                {
                    if (oStartNode.Parent != null && Convert.ToInt32(oStartNode.ParentNode.Attributes["stringID"]) != 0)
                    {
                        RefreshNodeSegmentUpstream(oStartNode.ParentNode);
                    }
                }
                catch
                { }
            }
        }
        /// <summary>
        /// Rebuilds the whole tree from scratch: one root node for the document, then its top-level
        /// headings, then an optional drill-down to a heading named in the query string.
        /// </summary>
        private void BuildTree()
        {

            RadTreeView1.Nodes.Clear();
            Telerik.Web.UI.RadTreeNode RootNode = new Telerik.Web.UI.RadTreeNode();
            RootNode.ContextMenuID = "RNP";
            DocumentEx oDocument = new DocumentEx(Convert.ToInt32(DocumentID.Value), UserID, Convert.ToInt32(ProjectID.Value), Convert.ToInt32(hdSelectedVendorID.Value));
            // The first build in a session fixes the edit language to the project's base language;
            // later builds keep whatever is stored in the session.
            if (Session["EditLanguage"] == null)
            {
                Session["EditLanguage"] = Project.GetBaseLanguageID(Convert.ToInt32(ProjectID.Value));
            }
            oDocument.LanguageContextID = Convert.ToInt32(Session["EditLanguage"]);
            // stringID "0" is the root marker that AddChildNodes, Revalidate and the upward
            // refresh all test; Value holds the real document ID.
            RootNode.Attributes.Add("stringID", "0");
            RootNode.Attributes.Add("stringName", oDocument.Name.ToString());
            RootNode.AllowEdit = false;
            RootNode.Text = oDocument.Name;
            RootNode.Value = oDocument.ID.ToString();
            RootNode.Expanded = true;
            // The root is built already expanded; callback mode sends later expand events to the
            // server.
            RootNode.ExpandMode =  Telerik.Web.UI.TreeNodeExpandMode.ServerSideCallBack;
            RootNode.AllowDrag = false;
            RootNode.AllowDrop = true;
            RootNode.Category = "ROOT";
            
            RadTreeView1.Nodes.Insert(0, RootNode);
            AddChildNodes(RootNode, false);

            // For each top-level heading, SelectChild opens only the branches that contain the
            // requested heading, e.g. "?HeadingID=57" opens the path down to heading 57 and
            // selects it.
            if (Request.QueryString["HeadingID"] != null)
            {
                foreach (Telerik.Web.UI.RadTreeNode oChild in RootNode.Nodes)
                {
                    SelectChild(oChild, Convert.ToInt32(Request.QueryString["HeadingID"]));
                }
            }
        }
        /// <summary>
        /// Selects the node when its ID matches and raises the selection event; otherwise, when
        /// Heading.isChild reports the target below this heading, the node is loaded, expanded and
        /// searched, so unrelated branches stay closed.
        /// </summary>
        private void SelectChild(Telerik.Web.UI.RadTreeNode node, int iHeadingID)
        {
            if (node.Category == "HEADING")
            {
                if (node.Attributes["StringID"] == iHeadingID.ToString())
                {
                    node.Selected = true;
                    OnTreeNodeSelectionChanged(new ChangeEventArgs(node));
                }
                else
                {
                    if (Heading.isChild(Convert.ToInt32(node.Attributes["StringID"]), iHeadingID))
                    {
                        node.Expanded = true;
                        AddChildNodes(node, false, true);
                        foreach (Telerik.Web.UI.RadTreeNode oChild in node.Nodes)
                        {
                            SelectChild(oChild, iHeadingID);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Default overload: clears the node's existing children before loading.
        /// </summary>
        private void AddChildNodes(Telerik.Web.UI.RadTreeNode ParentNode, bool Recursive)
        {
            AddChildNodes( ParentNode,  Recursive, true);
        }
        /// <summary>
        /// Loads the project once here so recursive calls reuse it instead of reading it again for
        /// each level.
        /// </summary>
        private void AddChildNodes(Telerik.Web.UI.RadTreeNode ParentNode, bool Recursive, bool ClearNode)
        {
            Project oProject = new Project(Convert.ToInt32(ProjectID.Value), UserID);
            AddChildNodes(ParentNode,Recursive,ClearNode,oProject);
        }
        /// <summary>
        /// Fills ParentNode with heading nodes from data, reading the document's headings when
        /// ParentNode is the root and the parent heading's subheadings otherwise; with Recursive it
        /// descends through every level.
        /// </summary>
        private void AddChildNodes(Telerik.Web.UI.RadTreeNode ParentNode, bool Recursive, bool ClearNode, Project oProject)
        {
            if (ClearNode)
            {
                // Without clearing, the Add calls below would put duplicate headings beside
                // children already loaded.
                ParentNode.Nodes.Clear();
            }
            if (ParentNode.Attributes["stringID"] == "0")
            {
                Headings oHeadings = new Headings(Convert.ToInt32(DocumentID.Value), true, UserID);
                foreach (Heading oHeading in oHeadings)
                {
                    if (Session["EditLanguage"] != null)
                    {
                        oHeading.LanguageContextID = Convert.ToInt32(Session["EditLanguage"]);
                    }
                    Telerik.Web.UI.RadTreeNode node = new Telerik.Web.UI.RadTreeNode();
                    node.ContextMenuID = "RNP";
                    node.Category = "HEADING";
                    node.Attributes.Add("stringID", oHeading.ID.ToString());
                    node.Attributes.Add("stringName", oHeading.Name);
                    // Every heading node stores its own ID, name and parent ID as attributes, and
                    // the handlers and client menu look nodes up by these.
                    node.Attributes.Add("Editable", "true");
                    node.Attributes.Add("NodeData", oHeading.ParentID.ToString());
                    node.ToolTip = oHeading.Name;
                    node.Value = oHeading.ID.ToString();
                    ValidateNode(oProject, node, oHeading);
                    // With a heading filter, non-matching top-level headings are still built,
                    // validated and, with Recursive, filled, but never attached to the root, so
                    // they don't show.
                    if (hdHeadingID.Value == "-1")
                    {
                        ParentNode.Nodes.Add(node);
                    }
                    else
                    {
                        if (oHeading.ID.ToString() == hdHeadingID.Value)
                        {
                            ParentNode.Nodes.Add(node);
                        }
                    }
                    // Callback expand mode on a heading with subheadings makes the tree show it as
                    // expandable and post the expand to the server, where RadTreeView1_NodeExpand
                    // loads the children.
                    if (oHeading.SubHeadings.Count > 0)
                    {
                        node.ExpandMode = Telerik.Web.UI.TreeNodeExpandMode.ServerSideCallBack;
                    }
                    if (Recursive)
                    {
                        AddChildNodes(node, Recursive, ClearNode,oProject);
                    }

                }
                
            }
            else
            {
                Headings oHeadings = new Headings(Convert.ToInt32(ParentNode.Attributes["stringID"]), true, UserID);
                foreach (Heading oHeading in oHeadings)
                {
                    if (Session["EditLanguage"] != null)
                    {
                        oHeading.LanguageContextID = Convert.ToInt32(Session["EditLanguage"]);
                    }
                    Telerik.Web.UI.RadTreeNode node = new Telerik.Web.UI.RadTreeNode();
                    
                    node.ContextMenuID = "RNP";
                    
                    node.Category = "HEADING";
                    node.Attributes.Add("stringID", oHeading.ID.ToString());
                    node.Attributes.Add("stringName", oHeading.Name);
                    node.Attributes.Add("Editable", "true");
                    node.Attributes.Add("NodeData", oHeading.ParentID.ToString());
                    node.Value = oHeading.ID.ToString();
                    node.ToolTip = oHeading.Name;
                    ValidateNode(oProject, node, oHeading);
                    // Below the top level, a heading is also marked expandable when it has
                    // inspections, not only subheadings.
                    if (oHeading.InspectionList.Count > 0)
                    {
                        node.ExpandMode = Telerik.Web.UI.TreeNodeExpandMode.ServerSideCallBack;
                    }
                    ParentNode.Nodes.Add(node);
                    if (oHeading.SubHeadings.Count > 0)
                    {
                        node.ExpandMode = Telerik.Web.UI.TreeNodeExpandMode.ServerSideCallBack;
                    }
                    if (Recursive)
                    {
                        AddChildNodes(node, Recursive, ClearNode, oProject);
                    }
                    
                }
                
            }
            

            
        }
        /// <summary>
        /// Makes text safe to put inside a single- or double-quoted JavaScript string; backslashes
        /// are doubled first so the backslashes added later are not doubled again, e.g. O'Neil
        /// becomes O\'Neil and "&lt;" becomes \x3C so the text can't close a script block; null
        /// becomes "".
        /// </summary>
        private static string EscapeForScript(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"").Replace("<", "\\x3C").Replace(">", "\\x3E").Replace("\r", "\\r").Replace("\n", "\\n");
        }
        private void ValidateNode(Project oProject, Telerik.Web.UI.RadTreeNode oTreeNode, Heading oHeading)
        {

        }
        private void NodeExpand(object o, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            AddChildNodes(e.Node, false);
        }
        
       /// <summary>
       /// Marks the node and every loaded descendant as expanded; it loads nothing, so the caller
       /// must fill the children first.
       /// </summary>
       private void Expand(Telerik.Web.UI.RadTreeNode node)
       {
           node.Expanded = true;
           foreach (Telerik.Web.UI.RadTreeNode n in node.Nodes)
           {
               this.Expand(n);
           }
       }
        /// <summary>
        /// Adds a node for a copied heading under the selected node and loads its direct children;
        /// the parent is collapsed while this happens and then reopened.
        /// </summary>
        private void RefreshTree(Telerik.Web.UI.RadTreeNode SelectedNode, Heading oCopyNode)
        {
            SelectedNode.Expanded = false;
            Telerik.Web.UI.RadTreeNode node = new Telerik.Web.UI.RadTreeNode();
            node.ContextMenuID = "RNP";
            node.Attributes.Add("stringID", oCopyNode.ID.ToString());
            if (Session["EditLanguage"] != null)
            {
                oCopyNode.LanguageContextID = Convert.ToInt32(Session["EditLanguage"]);
            }
            node.Text = oCopyNode.Name;
            node.Value = oCopyNode.ID.ToString();
            node.Attributes.Add("NodeData", oCopyNode.ParentID.ToString());
            SelectedNode.Nodes.Add(node);
            AddChildNodes(node, false);
            SelectedNode.Expanded = true;
        }

        /// <summary>
        /// Clears the tree's controls and rebuilds it from the stored IDs.
        /// </summary>
        private void DoValidate_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            RadTreeView1.Controls.Clear();
            BuildTree();
        }

        /// <summary>
        /// The theme icon path is set again on every request because the field starts from its
        /// default each time.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.Page.Theme != null && this.Page.Theme != "")
            {
                m_strImagePath = "~/App_Themes/" + this.Page.Theme + "/img/icons/treeicons/";
            }
            RadTreeView1.Skin = Skin(false, false);
            RNP.Skin = Skin(false, false);
        }
        protected void RadTreeView1_ContextMenuItemClick(object sender, Telerik.Web.UI.RadTreeViewContextMenuEventArgs e)
        {
            switch (e.MenuItem.Value)
            {
                // Loads the node's whole subtree in one pass, then opens every level that was
                // loaded.
                case "EXPANDRECURSIVE":
                    AddChildNodes(e.Node, true);
                    Expand(e.Node);

                    break;
            }
        }
        /// <summary>
        /// Dropping the children on collapse makes the next expand reload them from data and keeps
        /// the posted tree small; the callback mode is reset so the node can still be expanded.
        /// </summary>
        protected void RadTreeView1_NodeCollapse(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            e.Node.Nodes.Clear();
            e.Node.ExpandMode = Telerik.Web.UI.TreeNodeExpandMode.ServerSideCallBack;
            e.Node.Expanded = false;
            // If the collapse left nothing selected, such as when the selected node was inside the
            // collapsed branch, listeners are told with a null node.
            if (RadTreeView1.SelectedNodes.Count == 0)
            {
                 OnTreeNodeSelectionChanged(new ChangeEventArgs(null));
            }
        }
        /// <summary>
        /// Reloads the node's direct children, replacing any already there, and shows the node
        /// open.
        /// </summary>
        protected void RadTreeView1_NodeExpand(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            AddChildNodes(e.Node, false);
            e.Node.Expanded = true;
        }
        /// <summary>
        /// Passes the clicked node on to the host through TreeNodeSelectionChanged.
        /// </summary>
        protected void RadTreeView1_NodeClick(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            OnTreeNodeSelectionChanged(new ChangeEventArgs(e.Node));
        }
    }
}
