// Stand-in for Telerik's ASP.NET dock controls (RadDockLayout, RadDockZone, RadDock, DockState), written from the calls
// this program makes. Docks are titled, collapsible panels in their zones; moving one up or down posts back and raises
// DockPositionChanged; the layout raises LoadDockLayout and SaveDockLayout so saved states are read and written.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    [Serializable]
    public class DockState
    {
        public string UniqueName { get; set; }
        public string DockZoneID { get; set; }
        public int Index { get; set; }
        public bool Collapsed { get; set; }
        public bool Closed { get; set; }
        public string Title { get; set; }
        public string Tag { get; set; }
    }

    public class DockLayoutEventArgs : EventArgs
    {
        public DockLayoutEventArgs(Dictionary<string, string> positions, Dictionary<string, int> indices)
        {
            Positions = positions;
            Indices = indices;
        }

        /// <summary>Dock UniqueName to the ClientID of its zone.</summary>
        public Dictionary<string, string> Positions { get; private set; }
        /// <summary>Dock UniqueName to its index in the zone.</summary>
        public Dictionary<string, int> Indices { get; private set; }
    }

    public class DockPositionChangedEventArgs : EventArgs
    {
        public DockPositionChangedEventArgs(string dockZoneID, int index) { DockZoneID = dockZoneID; Index = index; }
        public string DockZoneID { get; private set; }
        public int Index { get; private set; }
    }

    public delegate void DockLayoutEventHandler(object sender, DockLayoutEventArgs e);
    public delegate void DockPositionChangedEventHandler(object sender, DockPositionChangedEventArgs e);

    /// <summary>A titled panel with collapse and move buttons; content from ContentTemplate or child controls.</summary>
    [ParseChildren(false), PersistChildren(true)]
    public class RadDock : WebControl, IPostBackEventHandler, IPostBackDataHandler
    {
        private string uniqueName;

        public RadDock() : base(HtmlTextWriterTag.Div) { }

        public event DockPositionChangedEventHandler DockPositionChanged;

        public string Skin { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public string Tag { get; set; }
        /// <summary>
        /// DockMode, DefaultCommands, EnableRoundedCorners and EnableAnimation are stored but never
        /// read in this stub, and Skin only goes into a CSS class name. In Telerik's dock these
        /// choose which command buttons the dock shows, how it behaves and how it looks.
        /// </summary>
        public string DockMode { get; set; }
        public string DefaultCommands { get; set; }
        public bool EnableRoundedCorners { get; set; }
        public bool EnableAnimation { get; set; }

        public string UniqueName
        {
            get { return string.IsNullOrEmpty(uniqueName) ? ID : uniqueName; }
            set { uniqueName = value; }
        }

        public bool Collapsed
        {
            get { object o = ViewState["Collapsed"]; return o != null && (bool)o; }
            set { ViewState["Collapsed"] = value; }
        }

        public bool Closed
        {
            get { object o = ViewState["Closed"]; return o != null && (bool)o; }
            set { ViewState["Closed"] = value; }
        }

        /// <summary>Position in the zone (set by the layout or from code).</summary>
        public int Index
        {
            get { RadDockZone z = Parent as RadDockZone; return z == null ? -1 : z.Docks.IndexOf(this); }
            set
            {
                RadDockZone z = Parent as RadDockZone;
                if (z != null) z.Move(this, value);
            }
        }

        public string DockZoneID { get { return Parent is RadDockZone ? Parent.ClientID : null; } }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single), Browsable(false)]
        public ITemplate ContentTemplate { get; set; }

        public Control ContentContainer { get { return this; } }

        public DockState GetState()
        {
            return new DockState { UniqueName = UniqueName, DockZoneID = DockZoneID, Index = Index, Collapsed = Collapsed, Closed = Closed, Title = Title, Tag = Tag };
        }

        public void ApplyState(DockState state)
        {
            if (state == null) return;
            Collapsed = state.Collapsed;
            Closed = state.Closed;
            if (state.Title != null) Title = state.Title;
            if (state.Tag != null) Tag = state.Tag;
        }

        protected override void OnInit(EventArgs e)
        {
            if (ContentTemplate != null) ContentTemplate.InstantiateIn(this);
            base.OnInit(e);
            Page.RegisterRequiresPostBack(this);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string c = postCollection[UniqueID + "$collapsed"];
            if (c != null) Collapsed = c == "1";
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        /// <summary>"up" or "down": moves the dock in its zone.</summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            RadDockZone z = Parent as RadDockZone;
            if (z == null) return;
            int i = Index + (eventArgument == "up" ? -1 : 1);
            if (i < 0 || i >= z.Docks.Count) return;
            z.Move(this, i);
            if (DockPositionChanged != null) DockPositionChanged(this, new DockPositionChangedEventArgs(z.ClientID, i));
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            RadClient.Register(this);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (!Closed) base.Render(writer);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            CssClass = ("RadDock RadDock_" + (Skin ?? "Default") + " " + CssClass).Trim();
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            string hidden = ClientID + "_collapsed";
            writer.Write("<input type=\"hidden\" id=\"" + hidden + "\" name=\"" + UniqueID + "$collapsed\" value=\"" + (Collapsed ? "1" : "0") + "\" />");
            writer.Write("<div class=\"rdTitleBar\"><span class=\"rdTitle\">" + RadClient.Html(Title) + "</span> <span class=\"rdCommands\">");
            writer.Write("<a href=\"javascript:" + RadClient.Html(RadClient.PostBack(this, "up")) + "\" title=\"Up\">&#9650;</a> ");
            writer.Write("<a href=\"javascript:" + RadClient.Html(RadClient.PostBack(this, "down")) + "\" title=\"Down\">&#9660;</a> ");
            writer.Write("<a href=\"#\" title=\"Collapse\" onclick=\"var h=document.getElementById('" + hidden + "'),c=document.getElementById('" + ClientID +
                "_content'),o=h.value!='1';h.value=o?'1':'0';c.style.display=o?'none':'';return false;\">&#8597;</a></span></div>");
            writer.Write("<div class=\"rdContent\" id=\"" + ClientID + "_content\"" + (Collapsed ? " style=\"display:none\"" : "") + ">");
            if (!string.IsNullOrEmpty(Text)) writer.Write(Text);
            RenderChildren(writer);
            writer.Write("</div>");
        }
    }

    /// <summary>A column of docks.</summary>
    [ParseChildren(false), PersistChildren(true)]
    public class RadDockZone : WebControl
    {
        public RadDockZone() : base(HtmlTextWriterTag.Div) { }

        public string Skin { get; set; }
        /// <summary>
        /// Orientation, FitDocks and MinHeight are stored but never applied to the rendered zone in
        /// this stub, unlike Telerik, where they shape the zone and the docks in it.
        /// </summary>
        public Orientation Orientation { get; set; }
        public bool FitDocks { get; set; }
        public Unit MinHeight { get; set; }

        public IList<RadDock> Docks { get { return Controls.OfType<RadDock>().ToList(); } }

        internal void Move(RadDock dock, int index)
        {
            List<RadDock> docks = Docks.ToList();
            if (index < 0) index = 0;
            if (index >= docks.Count) index = docks.Count - 1;
            if (docks.IndexOf(dock) == index) return;
            // the docks change places among the slots they hold, so the other children keep their indices and the
            // view state saved after any series of moves matches the tree a postback rebuilds from the saved order
            List<int> slots = docks.Select(d => Controls.IndexOf(d)).ToList();
            docks.Remove(dock);
            docks.Insert(index, dock);
            foreach (RadDock d in docks) Controls.Remove(d);
            for (int i = 0; i < docks.Count; i++) Controls.AddAt(slots[i], docks[i]);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            CssClass = ("RadDockZone " + CssClass).Trim();
            base.AddAttributesToRender(writer);
        }
    }

    /// <summary>Holds the zones; raises LoadDockLayout after Init and SaveDockLayout once the state is saved.</summary>
    [ParseChildren(false), PersistChildren(true)]
    public class RadDockLayout : Control
    {
        public event DockLayoutEventHandler LoadDockLayout;
        public event DockLayoutEventHandler SaveDockLayout;

        public string Skin { get; set; }
        /// <summary>
        /// StoreLayoutInViewState is never read in this stub, unlike Telerik, where it makes the
        /// layout keep the dock states in the view state across postbacks.
        /// </summary>
        public bool StoreLayoutInViewState { get; set; }

        public IList<RadDock> RegisteredDocks
        {
            get { List<RadDock> all = new List<RadDock>(); Collect(this, all); return all; }
        }

        private static void Collect(Control c, List<RadDock> all)
        {
            foreach (Control child in c.Controls)
            {
                if (child is RadDock) all.Add((RadDock)child);
                else Collect(child, all);
            }
        }

        private List<RadDockZone> Zones
        {
            get { List<RadDockZone> z = new List<RadDockZone>(); CollectZones(this, z); return z; }
        }

        // Not into a dock's content: this runs before the view state is loaded, and reading a Repeater's Controls there
        // builds its items from a count not yet restored, so the postback that follows finds none of them.
        private static void CollectZones(Control c, List<RadDockZone> zones)
        {
            foreach (Control child in c.Controls)
            {
                if (child is RadDockZone) zones.Add((RadDockZone)child);
                if (!(child is RadDock)) CollectZones(child, zones);
            }
        }

        public List<DockState> GetRegisteredDocksState()
        {
            return RegisteredDocks.Select(d => d.GetState()).ToList();
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page.InitComplete += RaiseLoad;
            Page.SaveStateComplete += RaiseSave;
        }

        private void RaiseLoad(object sender, EventArgs e)
        {
            DockLayoutEventArgs args = new DockLayoutEventArgs(new Dictionary<string, string>(), new Dictionary<string, int>());
            if (LoadDockLayout != null) LoadDockLayout(this, args);
            List<RadDockZone> zones = Zones;
            foreach (RadDock dock in RegisteredDocks.OrderBy(d => args.Indices.ContainsKey(d.UniqueName) ? args.Indices[d.UniqueName] : int.MaxValue))
            {
                string zoneId;
                if (args.Positions.TryGetValue(dock.UniqueName, out zoneId) && !string.IsNullOrEmpty(zoneId))
                {
                    RadDockZone zone = zones.FirstOrDefault(z => z.ClientID == zoneId || z.ID == zoneId);
                    if (zone != null && dock.Parent != zone) { dock.Parent.Controls.Remove(dock); zone.Controls.Add(dock); }
                }
                int index;
                if (args.Indices.TryGetValue(dock.UniqueName, out index)) dock.Index = index;
            }
        }

        private void RaiseSave(object sender, EventArgs e)
        {
            if (SaveDockLayout == null) return;
            DockLayoutEventArgs args = new DockLayoutEventArgs(new Dictionary<string, string>(), new Dictionary<string, int>());
            foreach (RadDock dock in RegisteredDocks)
            {
                args.Positions[dock.UniqueName] = dock.DockZoneID;
                args.Indices[dock.UniqueName] = dock.Index;
            }
            SaveDockLayout(this, args);
        }
    }
}
