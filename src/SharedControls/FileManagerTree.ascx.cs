/*
 * Shows attachment folders and files as a Telerik tree and lets the user create, rename, delete,
 * cut, copy and paste them through right-click menus. InitializeTree builds the root node, whose
 * value is 0, along with its first level and the three menus. Deeper levels are loaded one level
 * at a time when a folder expands and dropped again when it collapses. Each node carries a
 * category (ROOT, DIRECTORY or FILE) that picks its menu, and a stringID attribute such as FILE_12
 * by which nodes are found. A pending cut or copy is kept in the CutIndex or CopyIndex hidden
 * field as such a stringID, with "-1" meaning none, and each paste raises
 * TreeNodeSelectionChanged.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.Notification;
using Telerik.Web.UI;

namespace SharedControls
{
public partial class FileManagerTree : BaseUserControl
{
    #region events
    /// <summary>
    /// Raised after a paste, with the target folder node in the event arguments.
    /// </summary>
    public event OnChangeEventHandler TreeNodeSelectionChanged;

    protected virtual void OnTreeNodeSelectionChanged(ChangeEventArgs e)
    {
        // The event is raised only when some handler is attached.
        if(TreeNodeSelectionChanged != null)
        {
            TreeNodeSelectionChanged(this, e);
        }
    }
    #endregion
    #region Private Method
    

    protected void Page_Load(object sender, EventArgs e)
    {
       
        // The skin is applied to the tree and all three context menus on every load.
        this.RadTreeView1.Skin = Skin();
        this.mF.Skin = Skin();
        this.mDP.Skin = Skin();
        this.mRp.Skin = Skin();
    }

    protected override void OnInit(EventArgs e)
    {
        InitializeComponent();
        base.OnInit(e);
    }

    private void InitializeComponent()
    {
    }

    #endregion

    #region Public Methods

    public void InitializeTree()
    {
        BuildTree();
        BuildContextMenus();
    }

  

    private void BuildTree()
    {
        // Rebuilding starts from an empty tree, so calling InitializeTree again discards any
        // expanded state.
        this.RadTreeView1.Nodes.Clear();
        RadTreeNode oNode = new RadTreeNode();
        oNode.Text = GetLocalResourceObject("LabelUploadedFiles").ToString();
        oNode.Value = "0";
        oNode.Category = "ROOT";
        oNode.ContextMenuID = "mRp";
        // The stringID attribute, category prefix plus ID, is what GetNodeByAttribute and the cut
        // and copy hidden fields use to find a node, since folders and files both keep only their
        // numeric ID in Value.
        oNode.Attributes["stringID"] = "ROOT_0";
        oNode.AllowEdit = false;
        this.RadTreeView1.Nodes.Add(oNode);

       
        AddFolders(oNode);
        AddFiles(oNode);
        oNode.Expanded = true;
    }
    private void AddFolders(RadTreeNode oNode)
    {
        AttachmentGroups oGroups = new AttachmentGroups(System.Convert.ToInt32(oNode.Value));
        foreach (AttachmentGroup oGroup in oGroups)
        {
            RadTreeNode oChildNode = new RadTreeNode();
            oChildNode.Text = oGroup.Name;
            // Folders start as ClientSide, so an empty folder makes no server call when expanded;
            // the two lookups below switch to ServerSideCallBack only when a subfolder or file
            // exists, at the cost of two extra loads per folder.
            oChildNode.ExpandMode = TreeNodeExpandMode.ClientSide;
            oChildNode.Value = oGroup.ID.ToString();
            oChildNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/folder.gif", this.Page.Theme);
            oChildNode.Attributes.Add("stringID", "DIRECTORY_" + oGroup.ID);
            oChildNode.Category = "DIRECTORY";
            oChildNode.ContextMenuID = "mDP";

            AttachmentGroups oTestGroups = new AttachmentGroups(System.Convert.ToInt32(oChildNode.Value));

            AttachmentLibraries oTestLibraries = new AttachmentLibraries(System.Convert.ToInt32(oChildNode.Value), true);
            if (oTestGroups.Count > 0 || oTestLibraries.Count > 0)
            {
                oChildNode.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
            }

            oNode.Nodes.Add(oChildNode);


        }
    }

    private void AddFiles(RadTreeNode oNode)
    {
        AttachmentLibraries oLibraries = new AttachmentLibraries(System.Convert.ToInt32(oNode.Value), true);
        foreach (AttachmentLibrary oLibrary in oLibraries)
        {
            RadTreeNode oChildNode = new RadTreeNode();
            oChildNode.Text = oLibrary.Name;
            oChildNode.Value = oLibrary.ID.ToString();
            // The LabelFileSize resource is a format string filled with AttachFile.Length.
            oChildNode.ToolTip = string.Format(GetLocalResourceObject("LabelFileSize").ToString(), oLibrary.AttachFile.Length.ToString());
            oChildNode.Attributes.Add("stringID", "FILE_" + oLibrary.ID);
            oChildNode.Category = "FILE";
            oChildNode.ContextMenuID = "mF";
            oChildNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/file.gif", this.Page.Theme);
            oNode.Nodes.Add(oChildNode);
        }
    }

    public string GetCurrentLocation()
    {
        return "";
    }


    public ArrayList GetSelectedFiles()
    {
        //
        // Collect the IDs of the selected files
        //
        ArrayList oResults = new ArrayList();

        if (RadTreeView1.SelectedNodes.Count < 1)
        {
            return oResults;
        }
        // Only FILE nodes are returned as integer IDs; selected folders and the root are skipped,
        // and with no selection the list is empty rather than null.
        foreach (RadTreeNode oNode in RadTreeView1.SelectedNodes)
        {
            if (oNode.Category == "FILE")
                oResults.Add(System.Convert.ToInt32(oNode.Value));
        }
        return oResults;
    }
    #endregion

    #region Delete
    private void DeleteFile(RadTreeNode oSelectedNode)
    {
        AttachmentLibrary oAA = new AttachmentLibrary(Convert.ToInt32(oSelectedNode.Value));

        // When isRemoveable is false nothing is deleted, the node stays in place and the user sees
        // the LabelCouldNotDelete message.
        if (oAA.isRemoveable)
        {
            oAA.Delete();
            RadTreeNode oNodeParent = oSelectedNode.ParentNode;
            oNodeParent.Nodes.Remove(oSelectedNode);
        }
        else
        {
            Alert(GetLocalResourceObject("LabelCouldNotDelete").ToString());
        }

    }

    private void DeleteFolder(RadTreeNode oSelectedNode)
    {
        AttachmentGroup oAG = new AttachmentGroup(Convert.ToInt32(oSelectedNode.Value));
        if (oAG.isRemoveable)
        {
            oAG.Delete();
            oSelectedNode.Remove();
        }
        else
        {
            Alert(GetLocalResourceObject("LabelCouldNotDelete").ToString());
        }
    }
    #endregion
    #region Paste
    private void PasteCutNode(string iCutNodeStringID, RadTreeNode NodeClicked)
    {
        RadTreeNode oOldNode;
        oOldNode = GetNodeByAttribute(RadTreeView1, "stringID", iCutNodeStringID);
        // A node inside a collapsed folder is no longer in the tree, so the ID is taken from the
        // text after the first '_'; for example "FILE_42" gives 42.
        int iCutFileID = oOldNode != null ? System.Convert.ToInt32(oOldNode.Value) : System.Convert.ToInt32(iCutNodeStringID.Substring(iCutNodeStringID.IndexOf('_') + 1));
        AttachmentLibrary oAA = new AttachmentLibrary(iCutFileID);
        oAA.FolderID = System.Convert.ToInt32(NodeClicked.Value);

        // When the cut node is still in the tree it is moved under the target; otherwise an
        // expanded target is reloaded so that the file appears there.
        if (oOldNode != null)
        {
            RadTreeNode oOldParentNode;
            oOldParentNode = oOldNode.ParentNode;
            oOldParentNode.Nodes.Remove(oOldNode);

            NodeClicked.Nodes.Add(oOldNode);
        }
        else if (NodeClicked.Expanded)
        {
            Expand(NodeClicked, false);
        }
        // A collapsed target is rebuilt from storage and opened, which replaces any child node
        // just added to it.
        if (!NodeClicked.Expanded)
        {
            NodeClicked.Nodes.Clear();
            AddFolders(NodeClicked);
            AddFiles(NodeClicked);
            NodeClicked.Expanded = true;
        }

    }

    private void PasteCopyNode(string iCopyNodeStringID, RadTreeNode NodeClicked)
    {
        RadTreeNode oOldNode;
        oOldNode = GetNodeByAttribute(RadTreeView1, "stringID", iCopyNodeStringID);
        int iCopyFileID = oOldNode != null ? System.Convert.ToInt32(oOldNode.Value) : System.Convert.ToInt32(iCopyNodeStringID.Substring(iCopyNodeStringID.IndexOf('_') + 1));
        AttachmentLibrary oAA = new AttachmentLibrary(iCopyFileID);
        // Copy returns a new AttachmentLibrary whose own ID becomes the new node's Value and
        // stringID.
        AttachmentLibrary oNewAA = oAA.Copy();
        oNewAA.FolderID = System.Convert.ToInt32(NodeClicked.Value);        
        RadTreeNode oNewNode = new RadTreeNode();
        oNewNode.Text = oNewAA.Name;
        oNewNode.Value = oNewAA.ID.ToString();
        oNewNode.ToolTip = string.Format(GetLocalResourceObject("LabelFileSize").ToString(), oNewAA.AttachFile.Length.ToString());
        oNewNode.Attributes.Add("stringID", "FILE_" + oNewAA.ID);
        oNewNode.Category = "FILE";
        oNewNode.ContextMenuID = "mF";
        oNewNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/file.gif", this.Page.Theme);

        NodeClicked.Nodes.Add(oNewNode);
        // As in PasteCutNode, a collapsed target is reloaded in full, so the hand-built node above
        // is replaced by the loaded list.
        if (!NodeClicked.Expanded)
        {
            NodeClicked.Nodes.Clear();
            AddFolders(NodeClicked);
            AddFiles(NodeClicked);
            NodeClicked.Expanded = true;
        }

    }
    #endregion
    #region Update
    private void UpdateNodeText(RadTreeNode NodeEdited, string NewText)
    {
        // Only DIRECTORY and FILE nodes are renamed; a ROOT node matches no case, and it is also
        // created with AllowEdit false.
        switch (NodeEdited.Category)
        {
            case "DIRECTORY":
                
                NodeEdited.Text = NewText;
                AttachmentGroup oAG = new AttachmentGroup(System.Convert.ToInt32(NodeEdited.Value));
                oAG.Name = NewText;
                break;
            case "FILE":
                NodeEdited.Text = NewText;
                AttachmentLibrary oAA = new AttachmentLibrary(System.Convert.ToInt32(NodeEdited.Value));
                oAA.Name = NewText;
                break;
        }
       

    }
    #endregion

    #region BuildContextMenu

    private void BuildContextMenus()
    {
        // The menu IDs mF, mDP and mRp are the ContextMenuID values given to file, folder and root
        // nodes.
        BuildContextMenu_File();
        BuildContextMenu_FolderPaste();
        BuildContextMenu_RootFolderPaste();
    }

    private void BuildContextMenu_RootFolderPaste()
    {
        this.mRp.Items.Clear();
        this.mRp.Items.Add(new RadMenuItem(GetLocalResourceObject("LabelMsg.NewFol").ToString()));
        // Each item's Value and icon are set by position right after Add, so the order of the Add
        // calls fixes the indexes used here.
        this.mRp.Items[0].Value = "ADDFOLDER";
        this.mRp.Items[0].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/12.gif", this.Page.Theme);

        this.mRp.Items.Add(new RadMenuItem(GetLocalResourceObject("LabelMsg.PasteFolder").ToString()));
        this.mRp.Items[1].Value = "PASTE";
        this.mRp.Items[1].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/Paste.gif", this.Page.Theme);
    }

    private void BuildContextMenu_FolderPaste()
    {
        this.mDP.Items.Clear();
        this.mDP.Items.Add(new RadMenuItem(GetLocalResourceObject("LabelMsg.NewFol").ToString()));
        this.mDP.Items[0].Value = "ADDFOLDER";
        this.mDP.Items[0].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/12.gif", this.Page.Theme);

        this.mDP.Items.Add(new RadMenuItem(GetLocalResourceObject("LabelMsg.PasteFolder").ToString()));
        this.mDP.Items[1].Value = "PASTE";
        this.mDP.Items[1].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/Paste.gif", this.Page.Theme);

        this.mDP.Items.Add(new RadMenuItem(GetLocalResourceObject("LabelMsg.DeleteFolder").ToString()));
        this.mDP.Items[2].Value = "DELETEFOLDER";
        this.mDP.Items[2].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/7.gif", this.Page.Theme);
    }

    private void BuildContextMenu_File()
    {
        this.mF.Items.Clear();
        this.mF.Items.Add(new RadMenuItem(GetLocalResourceObject("LabelMsg.CopyFile").ToString()));
        // Of the file menu values, only DELETEFILE has a case in
        // RadTreeView1_ContextMenuItemClick.
        this.mF.Items[0].Value = "COPYFILE";
        this.mF.Items[0].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/Copy.gif", this.Page.Theme);

        this.mF.Items.Add(new RadMenuItem(GetLocalResourceObject("LabelMsg.CutFile").ToString()));
        this.mF.Items[1].Value = "CUTFILE";
        this.mF.Items[1].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/Cut.gif", this.Page.Theme);

        this.mF.Items.Add(new RadMenuItem(GetLocalResourceObject("LabelMsg.DeleteFile").ToString()));
        this.mF.Items[2].Value = "DELETEFILE";
        this.mF.Items[2].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/7.gif", this.Page.Theme);
    }

    #endregion
    #region AjaxButton
    protected void ButtonAction_Click(object sender, EventArgs e)
    {
        RadTreeNode oNode;
        string[] oAction;
        string[] oParameters;
        string action;

        // The action string has the form "ACTION|p1,p2", and the first parameter is looked up as a
        // node stringID; a value without '|' makes oAction[1] throw IndexOutOfRangeException.
        oAction = this.hdButtonAction.Value.Split('|');
        string sPara = oAction[1];
        oParameters = sPara.Split(',');

        action = oAction[0];
        oNode = GetNodeByAttribute(RadTreeView1, "stringID", oParameters[0]);


    }
    #endregion

    #region utility methods

    private void Expand(RadTreeNode ParentNode, bool Recursive)
    {

        // Reloads a single level: the children are dropped and the node's direct folders and files
        // are read again.
        ParentNode.Nodes.Clear();
        AddFolders(ParentNode);
        AddFiles(ParentNode);
    }

    private RadTreeNode GetNodeByAttribute(RadTreeView radTree, string strAttribute, string strValue)
    {
        // GetAllNodes covers only nodes currently in the tree, so a node under a collapsed folder
        // is not found and null is returned; the first match wins.
        foreach (RadTreeNode Parent in radTree.GetAllNodes())
        {
            if (Parent.Attributes[strAttribute] == strValue)
            {
                {
                    return Parent;
                }
            }
        }
        return null;
    }

    protected void btnRefresh_Click(object sender, EventArgs e)
    {
    }

    #endregion
    #region Create New node

    private void AddFolder(RadTreeNode oSelectedNode)
    {
        if (oSelectedNode == null)
        {
            // With no node given, the new folder goes under the root.
            oSelectedNode = RadTreeView1.Nodes[0];
        }       
        AttachmentGroups oGroups = new AttachmentGroups(System.Convert.ToInt32(oSelectedNode.Value));
        // The group is created before the tree is touched, so its ID is available for the new
        // node.
        AttachmentGroup oNewGroup = oGroups.Add();
        RadTreeView1.SelectedNodes.Clear();
        // An open folder gets the new node appended directly instead of a full reload.
        if (oSelectedNode.Expanded == true)
        {
            //doing expand step by step is much faster then using expand method
            RadTreeNode oChildNode = new RadTreeNode();
            oChildNode.Text = oNewGroup.Name;
            oChildNode.ExpandMode = TreeNodeExpandMode.ClientSide;
            oChildNode.Value = oNewGroup.ID.ToString();
            oChildNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/folder.gif", this.Page.Theme);
            oChildNode.Attributes.Add("stringID", "DIRECTORY_" + oNewGroup.ID);
            oChildNode.Category = "DIRECTORY";
            oChildNode.ContextMenuID = "mDP";
            oSelectedNode.Nodes.Add(oChildNode);
            oSelectedNode.Expanded = true;
            oChildNode.Selected = true; 
        }
        else
        {
            //not open yet
            Expand(oSelectedNode, false);
            oSelectedNode.Expanded = true;
            RadTreeNode oNewNode = oSelectedNode.Nodes.FindNodeByValue(oNewGroup.ID.ToString());
            if (oNewNode != null)
            {
                oNewNode.Selected = true;
            }
        }

        // Asks client script to run FileManagerTree.StartEdit after 1000 ms, with the new folder
        // node selected; a rename then arrives through RadTreeView1_NodeEdit.
        RegisterJavaScript("setTimeout('FileManagerTree.StartEdit()', 1000); ");
    }
    #endregion

    #region OnEvents

    protected void RadTreeView1_NodeClick1(object sender, RadTreeNodeEventArgs e)
    {
    }

    protected void RadTreeView1_NodeExpand(object sender, RadTreeNodeEventArgs e)
    {
        // Children are loaded only when a node is expanded, one level deep.
        Expand(e.Node,false);
        e.Node.Expanded = true;
        
    }
    protected void RadTreeView1_NodeCollapse(object sender, RadTreeNodeEventArgs e)
    {
        // Collapsing drops the children and switches back to ServerSideCallBack, so the next
        // expand reloads the current content, and GetNodeByAttribute can no longer see the dropped
        // nodes.
        e.Node.Nodes.Clear();
        e.Node.ExpandMode=TreeNodeExpandMode.ServerSideCallBack;
        e.Node.Expanded = false;

    }
    protected void RadTreeView1_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
    {
        switch (e.MenuItem.Value)
        {
            case "PASTE":

                // A pending cut takes precedence over a pending copy, and "-1" marks that nothing
                // is pending.
                if (CutIndex.Value != "-1")
                {
                    PasteCutNode(CutIndex.Value, e.Node);
                }
                else if(CopyIndex.Value !="-1")
                {
                    PasteCopyNode(CopyIndex.Value, e.Node);
                }
                
                // Both marks are cleared after every paste, so each cut or copy is pasted once.
                CutIndex.Value = "-1";
                CopyIndex.Value = "-1";
                OnTreeNodeSelectionChanged(new ChangeEventArgs(e.Node));                
                break;
            case "DELETEFILE":
                DeleteFile(e.Node);
                break;
            case "ADDFOLDER":
                AddFolder(e.Node);                
                break;
            case "DELETEFOLDER":
                DeleteFolder(e.Node);
                break;
        }
    }
    protected void RadTreeView1_NodeEdit(object sender, RadTreeNodeEditEventArgs e)
    {
        // An empty new text is ignored and the old name is kept.
        if (e.Text!="")
        UpdateNodeText(e.Node, e.Text);
    }
    protected void RadTreeView1_NodeDrop(object sender, RadTreeNodeDragDropEventArgs e)
    {
        

      
    }

    #endregion
}
}
