// Stand-in for Telerik's ASP.NET tree (RadTreeView, RadTreeNode, RadTreeViewContextMenu), written from the calls this
// program makes. The whole node tree (with Value, Text, Category, Attributes ...) is kept in the view state; clicks,
// expands, context menu items, renames and drops post back and raise the tree's events.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum TreeNodeExpandMode { ClientSide, ServerSide, ServerSideCallBack, WebService }
    public enum TreeNodeCheckState { Unchecked, Checked, Indeterminate }
    public enum RadTreeViewDropPosition { Over, Above, Below }

    public interface IRadTreeNodeContainer
    {
        RadTreeNodeCollection Nodes { get; }
    }

    public class RadTreeNodeEventArgs : EventArgs
    {
        public RadTreeNodeEventArgs(RadTreeNode node) { Node = node; }
        public RadTreeNode Node { get; private set; }
    }

    public class RadTreeNodeEditEventArgs : EventArgs
    {
        public RadTreeNodeEditEventArgs(RadTreeNode node, string text) { Node = node; Text = text; }
        public RadTreeNode Node { get; private set; }
        public string Text { get; private set; }
    }

    public class RadTreeNodeDragDropEventArgs : EventArgs
    {
        public RadTreeNodeDragDropEventArgs(RadTreeNode source, RadTreeNode dest, RadTreeViewDropPosition position)
        {
            SourceDragNode = source;
            DestDragNode = dest;
            DropPosition = position;
            // DraggedNodes always holds just the source node in this stub. Telerik's version lists
            // every dragged node when several nodes are selected and dragged together.
            DraggedNodes = new List<RadTreeNode> { source };
        }

        public RadTreeNode SourceDragNode { get; private set; }
        public RadTreeNode DestDragNode { get; private set; }
        public IList<RadTreeNode> DraggedNodes { get; private set; }
        public RadTreeViewDropPosition DropPosition { get; private set; }
        /// <summary>
        /// HtmlElementID is never set in this stub, so it stays null. Telerik fills it with the ID
        /// of the HTML element when a node is dropped outside a tree.
        /// </summary>
        public string HtmlElementID { get; set; }
    }

    public class RadTreeViewContextMenuEventArgs : EventArgs
    {
        public RadTreeViewContextMenuEventArgs(RadTreeNode node, RadMenuItem item) { Node = node; MenuItem = item; }
        public RadTreeNode Node { get; private set; }
        public RadMenuItem MenuItem { get; private set; }
    }

    public delegate void RadTreeViewEventHandler(object sender, RadTreeNodeEventArgs e);
    public delegate void RadTreeViewEditEventHandler(object sender, RadTreeNodeEditEventArgs e);
    public delegate void RadTreeViewDragDropEventHandler(object sender, RadTreeNodeDragDropEventArgs e);
    public delegate void RadTreeViewContextMenuEventHandler(object sender, RadTreeViewContextMenuEventArgs e);

    /// <summary>A context menu of the tree, chosen per node by ContextMenuID; the tree renders it under the node.</summary>
    public class RadTreeViewContextMenu : RadMenu
    {
        /// <summary>
        /// This menu writes nothing by itself; RadTreeView.RenderNode writes its items as a hidden
        /// list under each node that names it. Telerik's context menu renders its own popup markup.
        /// </summary>
        protected override void Render(HtmlTextWriter writer) { }
    }

    /// <summary>Nodes of a tree or of a node; they are the owner's child controls, so Parent is the parent node.</summary>
    public class RadTreeNodeCollection : Collection<RadTreeNode>
    {
        private readonly Control owner;

        internal RadTreeNodeCollection(Control owner) { this.owner = owner; }

        internal IRadTreeNodeContainer Owner { get { return (IRadTreeNodeContainer)owner; } }

        protected override void InsertItem(int index, RadTreeNode node)
        {
            if (node.OwnerCollection != null && node.OwnerCollection != this) node.OwnerCollection.Remove(node);
            else if (node.OwnerCollection == this) { int old = IndexOf(node); base.RemoveItem(old); owner.Controls.Remove(node); if (old < index) index--; }
            base.InsertItem(index, node);
            node.OwnerCollection = this;
            owner.Controls.AddAt(index, node);
        }

        protected override void RemoveItem(int index)
        {
            RadTreeNode node = this[index];
            base.RemoveItem(index);
            node.OwnerCollection = null;
            owner.Controls.Remove(node);
        }

        protected override void ClearItems()
        {
            foreach (RadTreeNode n in this) n.OwnerCollection = null;
            base.ClearItems();
            owner.Controls.Clear();
        }

        protected override void SetItem(int index, RadTreeNode node)
        {
            RemoveItem(index);
            InsertItem(index, node);
        }

        public RadTreeNode FindNodeByValue(string value)
        {
            foreach (RadTreeNode n in this) if (n.Value == value) return n;
            return null;
        }

        public RadTreeNode FindNodeByText(string text)
        {
            foreach (RadTreeNode n in this) if (n.Text == text) return n;
            return null;
        }
    }

    [ParseChildren(true, "Nodes"), PersistChildren(false)]
    public class RadTreeNode : Control, IRadTreeNodeContainer
    {
        private readonly System.Web.UI.AttributeCollection attributes = new System.Web.UI.AttributeCollection(new StateBag(true));
        private readonly RadTreeNodeCollection nodes;

        public RadTreeNode()
        {
            nodes = new RadTreeNodeCollection(this);
            AllowEdit = AllowDrag = AllowDrop = EnableContextMenu = Checkable = true;
            EnableViewState = false;
        }

        public RadTreeNode(string text) : this() { Text = text; }
        public RadTreeNode(string text, string value) : this(text) { Value = value; }

        internal RadTreeNodeCollection OwnerCollection { get; set; }

        public string Text { get; set; }
        public string Value { get; set; }
        public string Category { get; set; }
        public string ImageUrl { get; set; }
        public string ExpandedImageUrl { get; set; }
        public string ToolTip { get; set; }
        public string CssClass { get; set; }
        /// <summary>
        /// HoveredCssClass is kept in the view state but never applied in this stub. Telerik adds
        /// it to a node while the pointer is over it.
        /// </summary>
        public string HoveredCssClass { get; set; }
        public string SelectedCssClass { get; set; }
        public string ContextMenuID { get; set; }
        public string NavigateUrl { get; set; }
        public string Target { get; set; }
        public bool Expanded { get; set; }
        public bool Selected { get; set; }
        public bool Checked { get; set; }
        public bool Checkable { get; set; }
        public bool AllowEdit { get; set; }
        public bool AllowDrag { get; set; }
        public bool AllowDrop { get; set; }
        public bool EnableContextMenu { get; set; }
        public TreeNodeExpandMode ExpandMode { get; set; }

        public System.Web.UI.AttributeCollection Attributes { get { return attributes; } }

        [PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        public RadTreeNodeCollection Nodes { get { return nodes; } }

        public IRadTreeNodeContainer Owner { get { return OwnerCollection == null ? null : OwnerCollection.Owner; } }
        public RadTreeNode ParentNode { get { return Owner as RadTreeNode; } }

        public RadTreeView TreeView
        {
            get
            {
                for (Control c = Parent; c != null; c = c.Parent) if (c is RadTreeView) return (RadTreeView)c;
                return null;
            }
        }

        public int Index { get { return OwnerCollection == null ? -1 : OwnerCollection.IndexOf(this); } }
        public int Level { get { return ParentNode == null ? 0 : ParentNode.Level + 1; } }

        public RadTreeNode Next
        {
            get { int i = Index; return i >= 0 && i + 1 < OwnerCollection.Count ? OwnerCollection[i + 1] : null; }
        }

        public RadTreeNode Prev
        {
            get { int i = Index; return i > 0 ? OwnerCollection[i - 1] : null; }
        }

        /// <summary>Checked, unchecked, or (tri-state) some children checked.</summary>
        public TreeNodeCheckState CheckState
        {
            get
            {
                RadTreeView tree = TreeView;
                if (nodes.Count == 0 || tree == null || !tree.TriStateCheckBoxes) return Checked ? TreeNodeCheckState.Checked : TreeNodeCheckState.Unchecked;
                int on = nodes.Count(n => n.CheckState == TreeNodeCheckState.Checked);
                if (on == nodes.Count) return TreeNodeCheckState.Checked;
                return on == 0 && nodes.All(n => n.CheckState == TreeNodeCheckState.Unchecked) ? TreeNodeCheckState.Unchecked : TreeNodeCheckState.Indeterminate;
            }
        }

        public bool IsAncestorOf(RadTreeNode node)
        {
            for (RadTreeNode p = node == null ? null : node.ParentNode; p != null; p = p.ParentNode)
                if (p == this) return true;
            return false;
        }

        public bool IsDescendantOf(RadTreeNode node) { return node != null && node.IsAncestorOf(this); }

        public void Remove()
        {
            if (OwnerCollection != null) OwnerCollection.Remove(this);
        }

        /// <summary>Inserts the given node before this one, under the same owner.</summary>
        public void InsertBefore(RadTreeNode node)
        {
            RadTreeNodeCollection c = OwnerCollection;
            if (node.OwnerCollection != null) node.OwnerCollection.Remove(node);
            c.Insert(Index, node);
        }

        /// <summary>Inserts the given node after this one, under the same owner.</summary>
        public void InsertAfter(RadTreeNode node)
        {
            RadTreeNodeCollection c = OwnerCollection;
            if (node.OwnerCollection != null) node.OwnerCollection.Remove(node);
            c.Insert(Index + 1, node);
        }

        public void ExpandParentNodes()
        {
            for (RadTreeNode p = ParentNode; p != null; p = p.ParentNode) p.Expanded = true;
        }

        public IList<RadTreeNode> GetAllNodes()
        {
            List<RadTreeNode> all = new List<RadTreeNode>();
            RadTreeView.Collect(nodes, all);
            return all;
        }

        /// <summary>Index path from the root, e.g. "0_3_1".</summary>
        internal string Path { get { return (ParentNode == null ? "" : ParentNode.Path + "_") + Index; } }

        internal object Save()
        {
            List<string> attrs = new List<string>();
            foreach (string k in attributes.Keys) { attrs.Add(k); attrs.Add(attributes[k]); }
            int flags = (Expanded ? 1 : 0) | (Selected ? 2 : 0) | (Checked ? 4 : 0) | (Checkable ? 8 : 0) | (AllowEdit ? 16 : 0)
                | (AllowDrag ? 32 : 0) | (AllowDrop ? 64 : 0) | (EnableContextMenu ? 128 : 0) | (Visible ? 256 : 0);
            return new object[]
            {
                Text, Value, Category, ImageUrl, ExpandedImageUrl, ToolTip, CssClass, HoveredCssClass, SelectedCssClass,
                ContextMenuID, NavigateUrl, Target, flags, (int)ExpandMode, attrs.ToArray(), nodes.Select(n => n.Save()).ToArray()
            };
        }

        internal static RadTreeNode Load(object state)
        {
            object[] s = (object[])state;
            RadTreeNode n = new RadTreeNode
            {
                Text = (string)s[0], Value = (string)s[1], Category = (string)s[2], ImageUrl = (string)s[3], ExpandedImageUrl = (string)s[4],
                ToolTip = (string)s[5], CssClass = (string)s[6], HoveredCssClass = (string)s[7], SelectedCssClass = (string)s[8],
                ContextMenuID = (string)s[9], NavigateUrl = (string)s[10], Target = (string)s[11]
            };
            int f = (int)s[12];
            n.Expanded = (f & 1) != 0; n.Selected = (f & 2) != 0; n.Checked = (f & 4) != 0; n.Checkable = (f & 8) != 0;
            n.AllowEdit = (f & 16) != 0; n.AllowDrag = (f & 32) != 0; n.AllowDrop = (f & 64) != 0; n.EnableContextMenu = (f & 128) != 0;
            n.Visible = (f & 256) != 0;
            n.ExpandMode = (TreeNodeExpandMode)(int)s[13];
            string[] attrs = (string[])s[14];
            for (int i = 0; i + 1 < attrs.Length; i += 2) n.attributes[attrs[i]] = attrs[i + 1];
            foreach (object c in (object[])s[15]) n.nodes.Add(Load(c));
            return n;
        }

        protected override void Render(HtmlTextWriter writer) { }
    }

    /// <summary>The tree: nested lists with expanders, node links, per-node context menus, check boxes, rename and drag-and-drop.</summary>
    [ParseChildren(true), PersistChildren(false)]
    public class RadTreeView : WebControl, IRadTreeNodeContainer, IPostBackEventHandler, IPostBackDataHandler
    {
        private readonly RadTreeNodeCollection nodes;
        private readonly List<RadTreeViewContextMenu> contextMenus = new List<RadTreeViewContextMenu>();

        public RadTreeView() : base(HtmlTextWriterTag.Div) { nodes = new RadTreeNodeCollection(this); }

        public event RadTreeViewEventHandler NodeClick;
        public event RadTreeViewEventHandler NodeExpand;
        public event RadTreeViewEventHandler NodeCollapse;
        public event RadTreeViewEventHandler NodeCheck;
        public event RadTreeViewEditEventHandler NodeEdit;
        public event RadTreeViewDragDropEventHandler NodeDrop;
        public event RadTreeViewContextMenuEventHandler ContextMenuItemClick;

        public string Skin { get; set; }
        public bool CheckBoxes { get; set; }
        public bool CheckChildNodes { get; set; }
        public bool TriStateCheckBoxes { get; set; }
        public bool AllowNodeEditing { get; set; }
        public bool EnableDragAndDrop { get; set; }
        public bool EnableDragAndDropBetweenNodes { get; set; }
        public bool MultipleSelect { get; set; }
        public string OnClientNodeClicked { get; set; }
        /// <summary>
        /// OnClientNodeClicking, OnClientContextMenuItemClicking, OnClientContextMenuShowing and
        /// OnClientNodeDropping are stored but never called in this stub. OnClientNodeClicked is
        /// called only for nodes that neither post back nor navigate. Telerik calls the named
        /// script function on each matching client event.
        /// </summary>
        public string OnClientNodeClicking { get; set; }
        public string OnClientContextMenuItemClicking { get; set; }
        public string OnClientContextMenuShowing { get; set; }
        public string OnClientNodeDropping { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadTreeNodeCollection Nodes { get { return nodes; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<RadTreeViewContextMenu> ContextMenus { get { return contextMenus; } }

        internal static void Collect(IEnumerable<RadTreeNode> list, List<RadTreeNode> all)
        {
            foreach (RadTreeNode n in list) { all.Add(n); Collect(n.Nodes, all); }
        }

        public IList<RadTreeNode> GetAllNodes()
        {
            List<RadTreeNode> all = new List<RadTreeNode>();
            Collect(nodes, all);
            return all;
        }

        public RadTreeNode SelectedNode { get { return GetAllNodes().FirstOrDefault(n => n.Selected); } }
        public IList<RadTreeNode> SelectedNodes { get { return GetAllNodes().Where(n => n.Selected).ToList(); } }
        public IList<RadTreeNode> CheckedNodes { get { return GetAllNodes().Where(n => n.Checked).ToList(); } }
        public string SelectedValue { get { RadTreeNode n = SelectedNode; return n == null ? "" : n.Value; } }

        public RadTreeNode FindNodeByValue(string value) { return GetAllNodes().FirstOrDefault(n => n.Value == value); }
        public RadTreeNode FindNodeByText(string text) { return GetAllNodes().FirstOrDefault(n => n.Text == text); }
        public RadTreeNode FindNodeByAttribute(string name, string value) { return GetAllNodes().FirstOrDefault(n => n.Attributes[name] == value); }

        public void UnselectAllNodes() { foreach (RadTreeNode n in GetAllNodes()) n.Selected = false; }
        public void UncheckAllNodes() { foreach (RadTreeNode n in GetAllNodes()) n.Checked = false; }
        public void ExpandAllNodes() { foreach (RadTreeNode n in GetAllNodes()) n.Expanded = true; }
        public void CollapseAllNodes() { foreach (RadTreeNode n in GetAllNodes()) n.Expanded = false; }
        public void ClearSelectedNodes() { UnselectAllNodes(); }

        private RadTreeNode NodeAt(string path)
        {
            RadTreeNodeCollection c = nodes;
            RadTreeNode node = null;
            foreach (string p in path.Split('_'))
            {
                int i;
                if (!int.TryParse(p, out i) || i < 0 || i >= c.Count) return null;
                node = c[i];
                c = node.Nodes;
            }
            return node;
        }

        private RadMenu FindMenu(string id)
        {
            if (string.IsNullOrEmpty(id)) return null;
            RadMenu m = contextMenus.FirstOrDefault(x => x.ID == id);
            if (m != null) return m;
            for (Control nc = NamingContainer; nc != null; nc = nc.NamingContainer)
            {
                m = nc.FindControl(id) as RadMenu;
                if (m != null || nc is Page) return m;
            }
            return null;
        }

        // ---- state ----

        protected override object SaveViewState()
        {
            return new object[] { base.SaveViewState(), nodes.Select(n => n.Save()).ToArray(), contextMenus.Select(m => m.SaveItems()).ToArray() };
        }

        protected override void LoadViewState(object savedState)
        {
            object[] s = savedState as object[];
            if (s == null) { base.LoadViewState(savedState); return; }
            base.LoadViewState(s[0]);
            nodes.Clear();
            foreach (object o in (object[])s[1]) nodes.Add(RadTreeNode.Load(o));
            object[] menus = (object[])s[2];
            for (int i = 0; i < menus.Length && i < contextMenus.Count; i++) contextMenus[i].LoadItems(menus[i]);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page.RegisterRequiresPostBack(this);
        }

        /// <summary>Reads the client-side selection and the check boxes.</summary>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string sel = postCollection[UniqueID + "$sel"];
            if (!string.IsNullOrEmpty(sel))
            {
                RadTreeNode n = NodeAt(sel);
                if (n != null && !n.Selected) { UnselectAllNodes(); n.Selected = true; }
            }
            if (CheckBoxes && postCollection[UniqueID + "$chk"] != null)
            {
                HashSet<string> on = new HashSet<string>((postCollection[UniqueID + "$chk"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                foreach (RadTreeNode n in GetAllNodes()) n.Checked = on.Contains(n.Path);
            }
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        public void RaisePostBackEvent(string eventArgument)
        {
            string[] a = eventArgument.Split(new[] { ':' }, 4);
            RadTreeNode node = a.Length > 1 ? NodeAt(a[1]) : null;
            if (node == null) return;
            node.ExpandParentNodes(); // the node was in sight, so its parents were open in the browser
            switch (a[0])
            {
                case "c":
                    if (!MultipleSelect) UnselectAllNodes();
                    node.Selected = true;
                    if (NodeClick != null) NodeClick(this, new RadTreeNodeEventArgs(node));
                    break;
                case "e":
                    // nodes loaded on demand call the server once; later they just open
                    bool load = node.Nodes.Count == 0 || node.ExpandMode == TreeNodeExpandMode.ServerSide;
                    if (load && NodeExpand != null) NodeExpand(this, new RadTreeNodeEventArgs(node));
                    if (node.Nodes.Count > 0) node.Expanded = true;
                    break;
                case "x":
                    node.Expanded = false;
                    if (NodeCollapse != null) NodeCollapse(this, new RadTreeNodeEventArgs(node));
                    break;
                case "k":
                    node.Checked = !node.Checked;
                    if (CheckChildNodes) foreach (RadTreeNode n in node.GetAllNodes()) n.Checked = node.Checked;
                    if (NodeCheck != null) NodeCheck(this, new RadTreeNodeEventArgs(node));
                    break;
                case "m":
                    if (a.Length < 3) return;
                    string[] m = string.Join(":", a.Skip(2)).Split(new[] { '|' }, 2);
                    if (m.Length < 2) return;
                    RadMenu menu = FindMenu(m[0]);
                    RadMenuItem item = menu == null ? null : menu.Items.At(m[1]);
                    if (item != null && ContextMenuItemClick != null) ContextMenuItemClick(this, new RadTreeViewContextMenuEventArgs(node, item));
                    break;
                case "r":
                    if (a.Length > 2 && NodeEdit != null) NodeEdit(this, new RadTreeNodeEditEventArgs(node, a.Length > 3 ? a[2] + ":" + a[3] : a[2]));
                    break;
                case "d":
                    if (a.Length < 4) return;
                    RadTreeNode dest = NodeAt(a[2]);
                    RadTreeViewDropPosition pos = a[3] == "above" ? RadTreeViewDropPosition.Above : a[3] == "below" ? RadTreeViewDropPosition.Below : RadTreeViewDropPosition.Over;
                    if (dest != null && dest != node && NodeDrop != null) NodeDrop(this, new RadTreeNodeDragDropEventArgs(node, dest, pos));
                    break;
            }
        }

        // ---- rendering ----

        private const string Script =
@"function __radTreeToggle(a){var li=a.parentNode,ul=li.querySelector('ul.rtUL');if(ul){var o=ul.style.display!='none';ul.style.display=o?'none':'';a.innerHTML=o?'+':'&ndash;';}return false;}
function __radTreeSel(t,p,a){var h=document.getElementById(t+'_sel');if(h)h.value=p;var s=document.getElementById(t).querySelectorAll('.rtSelected');for(var i=0;i<s.length;i++)s[i].className=s[i].className.replace(' rtSelected','');a.className+=' rtSelected';}
function __radTreeMenu(a){var m=a.parentNode.querySelector('ul.rtMenu');if(m){m.style.display=m.style.display=='none'?'':'none';}return false;}
function __radTreeEdit(t,u,p,txt){var v=prompt('',txt);if(v!=null&&v!=txt)__doPostBack(u,'r:'+p+':'+v);}
function __radTreeDrop(ev,u,p){var s=ev.dataTransfer.getData('text');if(!s||s==p)return;ev.preventDefault();var r=ev.target.getBoundingClientRect(),y=ev.clientY-r.top,pos=y<r.height/4?'above':y>r.height*3/4?'below':'over';__doPostBack(u,'d:'+s+':'+p+':'+pos);}";

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.ClientScript.RegisterClientScriptBlock(typeof(RadTreeView), "tree", Script, true);
            // The client object built here has only a selected-node lookup, returning text and
            // value, and a StartEdit. Telerik's client-side tree object offers far more members.
            RadClient.RegisterObject(this,
                "_sel:function(){var a=document.getElementById('" + ClientID + "').querySelector('.rtSelected');return a;}," +
                "get_selectedNode:function(){var a=this._sel();if(!a)return null;var u='" + UniqueID + "',t='" + ClientID + "';" +
                "return {get_text:function(){return a.getAttribute('data-text');},get_value:function(){return a.getAttribute('data-value');}," +
                "startEdit:function(){__radTreeEdit(t,u,a.getAttribute('data-path'),a.getAttribute('data-text'));}};}," +
                "StartEdit:function(){var n=this.get_selectedNode();if(n)n.startEdit();}");
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            CssClass = ("RadTreeView RadTreeView_" + (Skin ?? "Default") + " " + CssClass).Trim();
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            RadTreeNode selected = SelectedNode;
            writer.Write("<input type=\"hidden\" id=\"" + ClientID + "_sel\" name=\"" + UniqueID + "$sel\" value=\"" + (selected == null ? "" : selected.Path) + "\" />");
            if (CheckBoxes) writer.Write("<input type=\"hidden\" name=\"" + UniqueID + "$chk\" value=\"\" />");
            RenderNodes(writer, nodes, true);
        }

        private void RenderNodes(HtmlTextWriter writer, RadTreeNodeCollection list, bool visible)
        {
            writer.Write(visible ? "<ul class=\"rtUL\">" : "<ul class=\"rtUL\" style=\"display:none\">");
            foreach (RadTreeNode n in list)
                if (n.Visible) RenderNode(writer, n);
            writer.Write("</ul>");
        }

        private void RenderNode(HtmlTextWriter writer, RadTreeNode n)
        {
            string path = n.Path;
            bool loadOnDemand = n.ExpandMode == TreeNodeExpandMode.ServerSideCallBack && n.Nodes.Count == 0;
            writer.Write("<li class=\"rtLI" + (string.IsNullOrEmpty(n.CssClass) ? "" : " " + RadClient.Html(n.CssClass)) + "\">");
            if (n.Nodes.Count > 0 || loadOnDemand)
            {
                // server modes expand and collapse by postback; ClientSide nodes toggle in the browser
                string toggle = n.ExpandMode == TreeNodeExpandMode.ClientSide && !loadOnDemand ? null
                    : "javascript:" + RadClient.PostBack(this, (n.Expanded && !loadOnDemand ? "x:" : "e:") + path);
                writer.Write("<a class=\"rtPlus\" href=\"" + RadClient.Html(toggle ?? "#") + "\"" + (toggle == null ? " onclick=\"return __radTreeToggle(this)\"" : "") + ">" +
                    (n.Expanded && !loadOnDemand ? "&ndash;" : "+") + "</a> ");
            }
            else writer.Write("<span class=\"rtSp\">&nbsp;</span> ");
            // These check boxes post nothing when clicked. Their values come back through
            // LoadPostData on the next postback, so clicking one does not raise NodeCheck, which
            // only the "k" argument raises. In Telerik, checking a node can raise NodeCheck on the
            // server.
            if (CheckBoxes && n.Checkable)
                writer.Write("<input type=\"checkbox\" name=\"" + UniqueID + "$chk\" value=\"" + path + "\"" +
                    (n.CheckState == TreeNodeCheckState.Checked ? " checked=\"checked\"" : "") + " /> ");

            string css = "rtIn" + (n.Selected ? " rtSelected" + (string.IsNullOrEmpty(n.SelectedCssClass) ? "" : " " + n.SelectedCssClass) : "");
            string href = !string.IsNullOrEmpty(n.NavigateUrl) ? ResolveClientUrl(n.NavigateUrl)
                : NodeClick != null ? "javascript:" + RadClient.PostBack(this, "c:" + path) : "#";
            writer.Write("<a class=\"" + RadClient.Html(css) + "\" href=\"" + RadClient.Html(href) + "\" data-path=\"" + path + "\" data-text=\"" + RadClient.Html(n.Text) +
                "\" data-value=\"" + RadClient.Html(n.Value) + "\"");
            if (!string.IsNullOrEmpty(n.Target)) writer.Write(" target=\"" + RadClient.Html(n.Target) + "\"");
            if (!string.IsNullOrEmpty(n.ToolTip)) writer.Write(" title=\"" + RadClient.Html(n.ToolTip) + "\"");
            if (NodeClick == null && string.IsNullOrEmpty(n.NavigateUrl))
                writer.Write(" onclick=\"__radTreeSel('" + ClientID + "','" + path + "',this);" +
                    (string.IsNullOrEmpty(OnClientNodeClicked) ? "" : "if(window." + OnClientNodeClicked + ")" + OnClientNodeClicked + "($find('" + ClientID + "'),{get_node:function(){return $find('" + ClientID + "').get_selectedNode();}});") +
                    "return false;\"");
            // Renaming opens the browser's prompt dialog on double click. A changed name posts
            // back as r:path:text and raises NodeEdit. Telerik edits the node text inline in the
            // tree instead.
            if (AllowNodeEditing && n.AllowEdit)
                writer.Write(" ondblclick=\"__radTreeEdit('" + ClientID + "','" + UniqueID + "','" + path + "',this.getAttribute('data-text'));return false;\"");
            if (EnableDragAndDrop)
            {
                if (n.AllowDrag) writer.Write(" draggable=\"true\" ondragstart=\"event.dataTransfer.setData('text','" + path + "');\"");
                if (n.AllowDrop) writer.Write(" ondragover=\"event.preventDefault();\" ondrop=\"__radTreeDrop(event,'" + UniqueID + "','" + path + "');\"");
            }
            RadMenu menu = n.EnableContextMenu ? FindMenu(n.ContextMenuID) : null;
            if (menu != null && menu.Items.Count > 0) writer.Write(" oncontextmenu=\"return __radTreeMenu(this);\"");
            writer.Write(">");
            string img = n.Expanded && !string.IsNullOrEmpty(n.ExpandedImageUrl) ? n.ExpandedImageUrl : n.ImageUrl;
            if (!string.IsNullOrEmpty(img)) writer.Write("<img class=\"rtImg\" src=\"" + RadClient.Html(ResolveClientUrl(img)) + "\" alt=\"\" /> ");
            writer.Write(n.Text ?? "");
            writer.Write("</a>");
            if (menu != null && menu.Items.Count > 0)
            {
                writer.Write(" <a class=\"rtMenuToggle\" href=\"#\" onclick=\"return __radTreeMenu(this);\">&#9662;</a>");
                writer.Write("<ul class=\"rtMenu RadMenu\" style=\"display:none\">");
                string prefix = "m:" + path + ":" + menu.ID + "|";
                RadMenu.RenderItems(writer, menu.Items, "", this, p => RadClient.PostBack(this, prefix + p));
                writer.Write("</ul>");
            }
            if (n.Nodes.Count > 0) RenderNodes(writer, n.Nodes, n.Expanded);
            writer.Write("</li>");
        }
    }
}
