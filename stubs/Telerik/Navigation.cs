// Stand-in for Telerik's ASP.NET navigation controls (RadMenu, RadMenuItem, RadPanelBar, RadPanelItem, RadTabStrip, RadTab,
// RadMultiPage, RadPageView), written from the calls this program makes. Items are kept in the view state.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadMenuEventArgs : EventArgs
    {
        public RadMenuEventArgs(RadMenuItem item) { Item = item; }
        public RadMenuItem Item { get; private set; }
    }

    public delegate void RadMenuEventHandler(object sender, RadMenuEventArgs e);

    [ParseChildren(true, "Items"), PersistChildren(false)]
    public class RadMenuItem : Control
    {
        private readonly System.Web.UI.AttributeCollection attributes = new System.Web.UI.AttributeCollection(new StateBag(true));
        private readonly RadMenuItemCollection items = new RadMenuItemCollection();

        public RadMenuItem() { Enabled = true; }
        public RadMenuItem(string text) : this() { Text = text; }
        public RadMenuItem(string text, string navigateUrl) : this(text) { NavigateUrl = navigateUrl; }

        public string Text { get; set; }
        public string Value { get; set; }
        public string ImageUrl { get; set; }
        public string NavigateUrl { get; set; }
        public string Target { get; set; }
        public string ToolTip { get; set; }
        public bool Enabled { get; set; }
        public bool IsSeparator { get; set; }
        public System.Web.UI.AttributeCollection Attributes { get { return attributes; } }

        [PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        public RadMenuItemCollection Items { get { return items; } }

        internal object Save()
        {
            List<string> attrs = new List<string>();
            foreach (string k in attributes.Keys) { attrs.Add(k); attrs.Add(attributes[k]); }
            return new object[] { Text, Value, ImageUrl, NavigateUrl, Target, ToolTip, Enabled, IsSeparator, attrs.ToArray(), items.Save() };
        }

        internal static RadMenuItem Load(object state)
        {
            object[] s = (object[])state;
            RadMenuItem item = new RadMenuItem((string)s[0])
            {
                Value = (string)s[1], ImageUrl = (string)s[2], NavigateUrl = (string)s[3], Target = (string)s[4],
                ToolTip = (string)s[5], Enabled = (bool)s[6], IsSeparator = (bool)s[7]
            };
            string[] attrs = (string[])s[8];
            for (int i = 0; i + 1 < attrs.Length; i += 2) item.attributes[attrs[i]] = attrs[i + 1];
            item.items.Load(s[9]);
            return item;
        }
    }

    public class RadMenuItemCollection : Collection<RadMenuItem>
    {
        internal object Save() { return this.Select(i => i.Save()).ToArray(); }

        internal void Load(object state)
        {
            Clear();
            object[] s = state as object[];
            if (s != null) foreach (object o in s) Add(RadMenuItem.Load(o));
        }

        /// <summary>Item at an index path such as "0.2".</summary>
        internal RadMenuItem At(string path)
        {
            RadMenuItemCollection c = this;
            RadMenuItem item = null;
            foreach (string p in path.Split('.'))
            {
                int i = int.Parse(p);
                if (i < 0 || i >= c.Count) return null;
                item = c[i];
                c = item.Items;
            }
            return item;
        }
    }

    /// <summary>A menu rendered as nested lists; a click on an item posts back and raises ItemClick.</summary>
    [ParseChildren(true), PersistChildren(false)]
    public class RadMenu : WebControl, IPostBackEventHandler
    {
        private readonly RadMenuItemCollection items = new RadMenuItemCollection();

        public RadMenu() : base(HtmlTextWriterTag.Ul) { }

        public event RadMenuEventHandler ItemClick;

        public string Skin { get; set; }
        /// <summary>
        /// OnClientItemClicked, OnClientItemClicking and ClickToOpen are stored but never read in
        /// this stub. No client handler is called, and submenus are always written open as nested
        /// lists. Telerik's menu, by contrast, calls the named script functions and opens submenus
        /// on hover, or on click when ClickToOpen is set.
        /// </summary>
        public string OnClientItemClicked { get; set; }
        public string OnClientItemClicking { get; set; }
        public bool ClickToOpen { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadMenuItemCollection Items { get { return items; } }

        internal object SaveItems() { return items.Save(); }
        internal void LoadItems(object state) { if (state != null) items.Load(state); }

        protected override object SaveViewState()
        {
            return new object[] { base.SaveViewState(), SaveItems() };
        }

        protected override void LoadViewState(object savedState)
        {
            object[] s = savedState as object[];
            if (s == null) { base.LoadViewState(savedState); return; }
            base.LoadViewState(s[0]);
            LoadItems(s[1]);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            RadClient.Register(this);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            CssClass = ("RadMenu RadMenu_" + (Skin ?? "Default") + " " + CssClass).Trim();
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            RenderItems(writer, items, "", this, null);
        }

        /// <summary>Writes the items as list elements; each posts back through postBack(path) or to its NavigateUrl.</summary>
        internal static void RenderItems(HtmlTextWriter writer, RadMenuItemCollection items, string prefix, Control owner, Func<string, string> postBack)
        {
            for (int i = 0; i < items.Count; i++)
            {
                RadMenuItem item = items[i];
                if (!item.Visible) continue;
                string path = prefix + i;
                writer.Write("<li class=\"rmItem\">");
                if (item.IsSeparator) { writer.Write("<hr /></li>"); continue; }
                string href = !string.IsNullOrEmpty(item.NavigateUrl) ? owner.ResolveClientUrl(item.NavigateUrl)
                    : "javascript:" + (postBack != null ? postBack(path) : RadClient.PostBack(owner, path));
                writer.Write(item.Enabled ? "<a class=\"rmLink\" href=\"" + RadClient.Html(href) + "\"" : "<span class=\"rmLink rmDisabled\"");
                if (item.Enabled && !string.IsNullOrEmpty(item.Target)) writer.Write(" target=\"" + RadClient.Html(item.Target) + "\"");
                if (!string.IsNullOrEmpty(item.ToolTip)) writer.Write(" title=\"" + RadClient.Html(item.ToolTip) + "\"");
                foreach (string k in item.Attributes.Keys) writer.Write(" " + k + "=\"" + RadClient.Html(item.Attributes[k]) + "\"");
                writer.Write(">");
                if (!string.IsNullOrEmpty(item.ImageUrl)) writer.Write("<img src=\"" + RadClient.Html(owner.ResolveClientUrl(item.ImageUrl)) + "\" alt=\"\" /> ");
                writer.Write(RadClient.Html(item.Text));
                writer.Write(item.Enabled ? "</a>" : "</span>");
                if (item.Items.Count > 0)
                {
                    writer.Write("<ul class=\"rmGroup\">");
                    RenderItems(writer, item.Items, path + ".", owner, postBack);
                    writer.Write("</ul>");
                }
                writer.Write("</li>");
            }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            RadMenuItem item = items.At(eventArgument);
            if (item != null && item.Enabled && ItemClick != null) ItemClick(this, new RadMenuEventArgs(item));
        }
    }

    // ---------------- panel bar ----------------

    [ParseChildren(true, "Items"), PersistChildren(false)]
    public class RadPanelItem : Control, INamingContainer
    {
        private readonly List<RadPanelItem> items = new List<RadPanelItem>();

        public string Text { get; set; }
        public string Value { get; set; }
        public string NavigateUrl { get; set; }
        public string Target { get; set; }
        public string ImageUrl { get; set; }
        public string ToolTip { get; set; }
        /// <summary>
        /// Expanded is never read in this stub, and ExpandMode is only stored, so every child list
        /// is written open. Telerik's panel bar shows an item's children only while that item is
        /// expanded.
        /// </summary>
        public bool Expanded { get; set; }

        [PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        public List<RadPanelItem> Items { get { return items; } }

        /// <summary>Content shown under the item (instantiated into the item's controls).</summary>
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(RadPanelItem)), TemplateInstance(TemplateInstance.Single), Browsable(false)]
        public ITemplate ContentTemplate { get; set; }

        /// <summary>Same as ContentTemplate.</summary>
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(RadPanelItem)), TemplateInstance(TemplateInstance.Single), Browsable(false)]
        public ITemplate ItemTemplate { get; set; }
    }

    /// <summary>A vertical list of (nested) link items; items can be hidden from code by value.</summary>
    [ParseChildren(true), PersistChildren(false)]
    public class RadPanelBar : WebControl, INamingContainer
    {
        private readonly List<RadPanelItem> items = new List<RadPanelItem>();

        public RadPanelBar() : base(HtmlTextWriterTag.Div) { }

        public string Skin { get; set; }
        public string ExpandMode { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<RadPanelItem> Items { get { return items; } }

        public IList<RadPanelItem> GetAllItems()
        {
            List<RadPanelItem> all = new List<RadPanelItem>();
            Collect(items, all);
            return all;
        }

        private static void Collect(List<RadPanelItem> list, List<RadPanelItem> all)
        {
            foreach (RadPanelItem i in list) { all.Add(i); Collect(i.Items, all); }
        }

        public RadPanelItem FindItemByValue(string value)
        {
            return GetAllItems().FirstOrDefault(i => i.Value == value);
        }

        public RadPanelItem FindItemByText(string text)
        {
            return GetAllItems().FirstOrDefault(i => i.Text == text);
        }

        protected override void CreateChildControls()
        {
            // template content lives in the item controls so FindControl finds it
            foreach (RadPanelItem item in GetAllItems())
            {
                // ContentTemplate wins over ItemTemplate, and either one is placed under the
                // item's own text. In Telerik, an ItemTemplate replaces the item's own rendering.
                ITemplate t = item.ContentTemplate ?? item.ItemTemplate;
                if (t != null && item.Controls.Count == 0) t.InstantiateIn(item);
                if (item.Parent == null) Controls.Add(item);
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            EnsureChildControls();
        }

        protected override object SaveViewState()
        {
            // Only each item's Visible flag is kept here, matched back by position, so items added
            // from code are not rebuilt on postback. Telerik's panel bar keeps items created at
            // run time in the view state.
            return new object[] { base.SaveViewState(), GetAllItems().Select(i => (object)i.Visible).ToArray() };
        }

        protected override void LoadViewState(object savedState)
        {
            object[] s = savedState as object[];
            if (s == null) { base.LoadViewState(savedState); return; }
            base.LoadViewState(s[0]);
            object[] visible = (object[])s[1];
            IList<RadPanelItem> all = GetAllItems();
            for (int i = 0; i < visible.Length && i < all.Count; i++) all[i].Visible = (bool)visible[i];
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            CssClass = ("RadPanelBar RadPanelBar_" + (Skin ?? "Default") + " " + CssClass).Trim();
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            RenderList(writer, items);
        }

        private void RenderList(HtmlTextWriter writer, List<RadPanelItem> list)
        {
            writer.Write("<ul class=\"rpGroup\">");
            foreach (RadPanelItem item in list)
            {
                if (!item.Visible) continue;
                writer.Write("<li class=\"rpItem\">");
                string text = (string.IsNullOrEmpty(item.ImageUrl) ? "" : "<img src=\"" + RadClient.Html(ResolveClientUrl(item.ImageUrl)) + "\" alt=\"\" /> ") + RadClient.Html(item.Text);
                if (!string.IsNullOrEmpty(item.NavigateUrl))
                    writer.Write("<a class=\"rpLink\" href=\"" + RadClient.Html(ResolveClientUrl(item.NavigateUrl)) + "\"" +
                        (string.IsNullOrEmpty(item.Target) ? "" : " target=\"" + RadClient.Html(item.Target) + "\"") + ">" + text + "</a>");
                else if (!string.IsNullOrEmpty(item.Text))
                    writer.Write("<span class=\"rpText\">" + text + "</span>");
                foreach (Control c in item.Controls) c.RenderControl(writer);
                if (item.Items.Count > 0) RenderList(writer, item.Items);
                writer.Write("</li>");
            }
            writer.Write("</ul>");
        }
    }

    // ---------------- tab strip and multi page ----------------

    public class RadTabStripEventArgs : EventArgs
    {
        public RadTabStripEventArgs(RadTab tab) { Tab = tab; }
        public RadTab Tab { get; private set; }
    }

    public delegate void RadTabStripEventHandler(object sender, RadTabStripEventArgs e);

    public class RadTab : Control
    {
        public RadTab() { Enabled = true; }
        public RadTab(string text) : this() { Text = text; }

        public string Text { get; set; }
        public string Value { get; set; }
        public string PageViewID { get; set; }
        public string NavigateUrl { get; set; }
        public string ImageUrl { get; set; }
        public bool Enabled { get; set; }
        public RadTabStrip Owner { get; internal set; }
        public int Index { get { return Owner == null ? -1 : Owner.Tabs.IndexOf(this); } }
        public bool Selected { get { return Owner != null && Owner.SelectedIndex == Index; } }
    }

    public class RadTabCollection : Collection<RadTab>
    {
        private readonly RadTabStrip owner;

        internal RadTabCollection(RadTabStrip owner) { this.owner = owner; }

        protected override void InsertItem(int index, RadTab item)
        {
            item.Owner = owner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, RadTab item)
        {
            item.Owner = owner;
            base.SetItem(index, item);
        }
    }

    /// <summary>Tabs rendered as links; a click selects the tab (and the page view of the linked multipage) and raises TabClick.</summary>
    [ParseChildren(true), PersistChildren(false)]
    public class RadTabStrip : WebControl, IPostBackEventHandler
    {
        private readonly RadTabCollection tabs;

        public RadTabStrip() : base(HtmlTextWriterTag.Div) { tabs = new RadTabCollection(this); }

        public event RadTabStripEventHandler TabClick;

        public string Skin { get; set; }
        public string MultiPageID { get; set; }
        /// <summary>
        /// AutoPostBack is never read: every enabled tab without a NavigateUrl posts back and
        /// raises TabClick. Telerik's tab strip can switch tabs and the linked page view in the
        /// browser without a postback.
        /// </summary>
        public bool AutoPostBack { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadTabCollection Tabs { get { return tabs; } }

        public int SelectedIndex
        {
            get { object o = ViewState["SelectedIndex"]; return o == null ? (tabs.Count > 0 ? 0 : -1) : (int)o; }
            set { ViewState["SelectedIndex"] = value; }
        }

        public RadTab SelectedTab
        {
            get { int i = SelectedIndex; return i >= 0 && i < tabs.Count ? tabs[i] : null; }
        }

        protected override object SaveViewState()
        {
            // Only the Text, Visible and Enabled values of tabs that already exist are kept,
            // matched by position, so tabs added from code are not rebuilt on postback. Telerik's
            // tab strip keeps tabs created at run time in the view state.
            return new object[] { base.SaveViewState(), tabs.Select(t => (object)new object[] { t.Text, t.Visible, t.Enabled }).ToArray() };
        }

        protected override void LoadViewState(object savedState)
        {
            object[] s = savedState as object[];
            if (s == null) { base.LoadViewState(savedState); return; }
            base.LoadViewState(s[0]);
            object[] t = (object[])s[1];
            for (int i = 0; i < t.Length && i < tabs.Count; i++)
            {
                object[] ts = (object[])t[i];
                tabs[i].Text = (string)ts[0];
                tabs[i].Visible = (bool)ts[1];
                tabs[i].Enabled = (bool)ts[2];
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            RadClient.Register(this);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            CssClass = ("RadTabStrip RadTabStrip_" + (Skin ?? "Default") + " " + CssClass).Trim();
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write("<ul class=\"rtsUL\">");
            for (int i = 0; i < tabs.Count; i++)
            {
                RadTab tab = tabs[i];
                if (!tab.Visible) continue;
                writer.Write("<li class=\"rtsLI" + (i == SelectedIndex ? " rtsSelected" : "") + "\">");
                string text = (string.IsNullOrEmpty(tab.ImageUrl) ? "" : "<img src=\"" + RadClient.Html(ResolveClientUrl(tab.ImageUrl)) + "\" alt=\"\" /> ") + RadClient.Html(tab.Text);
                if (!tab.Enabled) writer.Write("<span class=\"rtsLink rtsDisabled\">" + text + "</span>");
                else
                {
                    string href = !string.IsNullOrEmpty(tab.NavigateUrl) ? ResolveClientUrl(tab.NavigateUrl) : "javascript:" + RadClient.PostBack(this, i.ToString());
                    writer.Write("<a class=\"rtsLink\" href=\"" + RadClient.Html(href) + "\">" + text + "</a>");
                }
                writer.Write("</li>");
            }
            writer.Write("</ul>");
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            int i = int.Parse(eventArgument);
            if (i < 0 || i >= tabs.Count) return;
            SelectedIndex = i;
            RadTab tab = tabs[i];
            if (!string.IsNullOrEmpty(MultiPageID))
            {
                RadMultiPage mp = NamingContainer.FindControl(MultiPageID) as RadMultiPage;
                if (mp != null)
                {
                    int view = -1;
                    if (!string.IsNullOrEmpty(tab.PageViewID))
                        for (int k = 0; k < mp.PageViews.Count; k++) if (mp.PageViews[k].ID == tab.PageViewID) view = k;
                    mp.SelectedIndex = view >= 0 ? view : i;
                }
            }
            if (TabClick != null) TabClick(this, new RadTabStripEventArgs(tab));
        }
    }

    /// <summary>Renders every one of its page views, so that all of their fields post back, and shows only the selected one.</summary>
    [ParseChildren(typeof(RadPageView)), PersistChildren(true)]
    public class RadMultiPage : WebControl
    {
        public RadMultiPage() : base(HtmlTextWriterTag.Div) { }

        public int SelectedIndex
        {
            get { object o = ViewState["SelectedIndex"]; return o == null ? 0 : (int)o; }
            set { ViewState["SelectedIndex"] = value; }
        }

        public IList<RadPageView> PageViews
        {
            get { return Controls.OfType<RadPageView>().ToList(); }
        }

        public RadPageView SelectedPageView
        {
            get { IList<RadPageView> v = PageViews; return SelectedIndex >= 0 && SelectedIndex < v.Count ? v[SelectedIndex] : null; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            RadPageView selected = SelectedPageView;
            foreach (RadPageView view in PageViews)
            {
                if (view != selected) view.Style[HtmlTextWriterStyle.Display] = "none";
                view.RenderControl(writer);
            }
        }
    }

    public class RadPageView : Panel
    {
        public bool Selected
        {
            get { RadMultiPage mp = Parent as RadMultiPage; return mp != null && mp.SelectedPageView == this; }
        }
    }
}
