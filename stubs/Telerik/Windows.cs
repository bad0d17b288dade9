// Stand-in for Telerik's ASP.NET popup controls (RadWindowManager, RadWindow, RadNotification, RadToolTipManager, RadToolTip),
// written from the calls this program makes. Windows are iframe dialogs opened by radopen(url, name); tooltip content
// is asked for on hover through a client callback that raises AjaxUpdate.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>A dialog window showing a page; opened by radopen(url, ID) or at load with VisibleOnPageLoad.</summary>
    public class RadWindow : WebControl
    {
        public string Skin { get; set; }
        public string NavigateUrl { get; set; }
        public string Title { get; set; }
        public string OnClientClose { get; set; }
        public string OnClientShow { get; set; }
        public string Behaviors { get; set; }
        public bool VisibleOnPageLoad { get; set; }
        public bool Modal { get; set; }
        public bool VisibleStatusbar { get; set; }
        public bool ReloadOnShow { get; set; }
        public bool DestroyOnClose { get; set; }
        public bool ShowContentDuringLoad { get; set; }
        public bool KeepInScreenBounds { get; set; }
        public bool AutoSize { get; set; }

        internal void Register(RadWindowManager manager)
        {
            RadClient.Register(this);
            Unit w = Width.IsEmpty && manager != null ? manager.Width : Width;
            Unit h = Height.IsEmpty && manager != null ? manager.Height : Height;
            string onClose = !string.IsNullOrEmpty(OnClientClose) ? OnClientClose : manager == null ? null : manager.OnClientClose;
            string def = "window.__radWnd=window.__radWnd||{};window.__radWnd['" + RadClient.Js(ID) + "']={url:'" + RadClient.Js(RadClient.Url(this, NavigateUrl)) +
                "',w:'" + (w.IsEmpty ? "" : w.Value.ToString()) + "',h:'" + (h.IsEmpty ? "" : h.Value.ToString()) + "',title:'" + RadClient.Js(Title) +
                "',onclose:'" + RadClient.Js(onClose) + "'};";
            Page.ClientScript.RegisterClientScriptBlock(typeof(RadWindow), "wnd_" + ClientID, def, true);
            // The client object's close is an empty function in this stub, so calling it leaves
            // the window open, whereas Telerik's RadWindow close() shuts the window.
            RadClient.RegisterObject(this, "show:function(){return radopen(null,'" + RadClient.Js(ID) + "');},setUrl:function(u){window.__radWnd['" +
                RadClient.Js(ID) + "'].url=u;},close:function(){}");
            if (VisibleOnPageLoad)
                Page.ClientScript.RegisterStartupScript(typeof(RadWindow), "open_" + ClientID, "radopen(null,'" + RadClient.Js(ID) + "');", true);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (!(Parent is RadWindowManager)) Register(null);
        }

        protected override void Render(HtmlTextWriter writer) { }
    }

    /// <summary>Holds the window definitions and puts radopen/GetRadWindow on the page.</summary>
    [ParseChildren(true), PersistChildren(false)]
    public class RadWindowManager : WebControl
    {
        private readonly List<RadWindow> windows = new List<RadWindow>();

        public string Skin { get; set; }
        public string OnClientClose { get; set; }
        public string Behaviors { get; set; }
        public bool Modal { get; set; }
        public bool VisibleStatusbar { get; set; }
        public bool ReloadOnShow { get; set; }
        public bool DestroyOnClose { get; set; }
        public bool ShowContentDuringLoad { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<RadWindow> Windows { get { return windows; } }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            foreach (RadWindow w in windows) Controls.Add(w);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            RadClient.Register(this);
            foreach (RadWindow w in windows) w.Register(this);
        }

        protected override void Render(HtmlTextWriter writer) { }
    }

    /// <summary>A message box shown in the corner of the page in the response where Show() was called.</summary>
    public class RadNotification : WebControl
    {
        private bool shown;

        public RadNotification() : base(HtmlTextWriterTag.Div) { AutoCloseDelay = 3000; }

        public string Skin { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
        public bool VisibleOnPageLoad { get; set; }
        public int AutoCloseDelay { get; set; }
        public bool ShowCloseButton { get; set; }
        public string Position { get; set; }

        public void Show() { shown = true; }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // ShowCloseButton and Position are never read in this stub: the box always gets a
            // close link and is fixed at the bottom right, whereas Telerik's RadNotification
            // follows both properties.
            CssClass = ("RadNotification RadNotification_" + (Skin ?? "Default") + " " + CssClass).Trim();
            Style["position"] = "fixed";
            Style["right"] = "10px";
            Style["bottom"] = "10px";
            Style["z-index"] = "10001";
            Style["background"] = "#ffe";
            Style["border"] = "1px solid #999";
            Style["padding"] = "6px";
            base.AddAttributesToRender(writer);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (!shown && !VisibleOnPageLoad) return;
            base.Render(writer);
            if (AutoCloseDelay > 0)
                writer.Write("<script type=\"text/javascript\">setTimeout(function(){var n=document.getElementById('" + ClientID + "');if(n)n.style.display='none';}," + AutoCloseDelay + ");</script>");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write("<a href=\"#\" style=\"float:right\" onclick=\"this.parentNode.style.display='none';return false;\">&#10005;</a>");
            if (!string.IsNullOrEmpty(Title)) writer.Write("<div class=\"rnTitleBar\"><b>" + RadClient.Html(Title) + "</b></div>");
            writer.Write("<div class=\"rnContent\">" + (Text ?? "") + "</div>");
            RenderChildren(writer);
        }
    }

    // ---------------- tooltips ----------------

    public class ToolTipTargetControl
    {
        public ToolTipTargetControl() { }
        public ToolTipTargetControl(string targetControlID, string value, bool isClientID)
        {
            TargetControlID = targetControlID;
            Value = value;
            IsClientID = isClientID;
        }

        public string TargetControlID { get; set; }
        public string Value { get; set; }
        public bool IsClientID { get; set; }
    }

    public class ToolTipTargetControlCollection : Collection<ToolTipTargetControl>
    {
        public void Add(string targetControlID, string value, bool isClientID)
        {
            Add(new ToolTipTargetControl(targetControlID, value, isClientID));
        }

        public void Add(string targetControlID, bool isClientID)
        {
            Add(new ToolTipTargetControl(targetControlID, null, isClientID));
        }
    }

    public class ToolTipUpdateEventArgs : EventArgs
    {
        public ToolTipUpdateEventArgs(UpdatePanel panel, string value, string targetControlID)
        {
            UpdatePanel = panel;
            Value = value;
            TargetControlID = targetControlID;
        }

        /// <summary>Controls added to UpdatePanel.ContentTemplateContainer become the tooltip's content.</summary>
        public UpdatePanel UpdatePanel { get; private set; }
        public string Value { get; private set; }
        public string TargetControlID { get; private set; }
    }

    public delegate void ToolTipUpdateEventHandler(object sender, ToolTipUpdateEventArgs e);

    internal static class RadTip
    {
        internal const string Script =
@"function __radTipShow(el,html,w){var d=el.__radTip;if(!d){d=document.createElement('div');d.className='RadToolTip';
d.style.cssText='position:absolute;z-index:10002;background:#fff;border:1px solid #888;padding:4px;'+(w?'width:'+w+'px;':'');document.body.appendChild(d);el.__radTip=d;
d.onmouseover=function(){clearTimeout(d.__t);};d.onmouseout=function(){d.__t=setTimeout(function(){d.style.display='none';},300);};}
if(html!=null)d.innerHTML=html;var r=el.getBoundingClientRect();d.style.left=(r.left+window.pageXOffset)+'px';d.style.top=(r.bottom+window.pageYOffset+2)+'px';
clearTimeout(d.__t);d.style.display='';}
function __radTipHide(el){var d=el.__radTip;if(d)d.__t=setTimeout(function(){d.style.display='none';},300);}
function __radTipAttach(id,fn){var el=document.getElementById(id);if(!el)return;el.addEventListener('mouseover',function(){fn(el);});el.addEventListener('mouseout',function(){__radTipHide(el);});}";
    }

    /// <summary>Shows tooltips for its target controls; the content comes from the AjaxUpdate handler on hover.</summary>
    public class RadToolTipManager : WebControl, ICallbackEventHandler
    {
        private readonly ToolTipTargetControlCollection targets = new ToolTipTargetControlCollection();
        private string callbackResult = "";

        public event ToolTipUpdateEventHandler AjaxUpdate;

        public string Skin { get; set; }
        /// <summary>
        /// Position, RelativeTo, Animation and ManualClose are read nowhere in this stub: tips
        /// always open under the target's left edge and hide 300 ms after the pointer leaves,
        /// whereas Telerik places them by Position and, with ManualClose set, keeps them open until
        /// closed.
        /// </summary>
        public string Position { get; set; }
        public string RelativeTo { get; set; }
        public string Animation { get; set; }
        public bool ManualClose { get; set; }
        public bool AutoTooltipify { get; set; }

        public ToolTipTargetControlCollection TargetControls { get { return targets; } }

        protected override object SaveViewState()
        {
            return new object[] { base.SaveViewState(), targets.Select(t => (object)new object[] { t.TargetControlID, t.Value, t.IsClientID }).ToArray() };
        }

        protected override void LoadViewState(object savedState)
        {
            object[] s = savedState as object[];
            if (s == null) { base.LoadViewState(savedState); return; }
            base.LoadViewState(s[0]);
            targets.Clear();
            foreach (object[] t in ((object[])s[1]).Cast<object[]>()) targets.Add((string)t[0], (string)t[1], (bool)t[2]);
        }

        private string TargetClientID(ToolTipTargetControl t)
        {
            if (t.IsClientID) return t.TargetControlID;
            Control c = NamingContainer.FindControl(t.TargetControlID);
            return c == null ? t.TargetControlID : c.ClientID;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.ClientScript.RegisterClientScriptBlock(typeof(RadTip), "tip", RadTip.Script, true);
            string w = Width.IsEmpty ? "" : Width.Value.ToString();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < targets.Count; i++)
            {
                string call = Page.ClientScript.GetCallbackEventReference(this, "'" + i + "'", "function(r,el){__radTipShow(el,r,'" + w + "');}", "el", true);
                sb.Append("__radTipAttach('" + RadClient.Js(TargetClientID(targets[i])) + "',function(el){if(el.__radTip)__radTipShow(el,null,'" + w + "');else{__radTipShow(el,'...','" + w + "');" + call + ";}});\n");
            }
            Page.ClientScript.RegisterStartupScript(typeof(RadToolTipManager), "tips_" + ClientID, sb.ToString(), true);
        }

        protected override void Render(HtmlTextWriter writer) { }

        /// <summary>Raises AjaxUpdate for the hovered target and renders what the handler put into the panel.</summary>
        public void RaiseCallbackEvent(string eventArgument)
        {
            int i;
            if (!int.TryParse(eventArgument, out i) || i < 0 || i >= targets.Count || AjaxUpdate == null) { callbackResult = ""; return; }
            ToolTipTargetControl t = targets[i];
            UpdatePanel panel = new UpdatePanel();
            AjaxUpdate(this, new ToolTipUpdateEventArgs(panel, t.Value, t.TargetControlID));
            PlaceHolder holder = new PlaceHolder();
            Controls.Add(holder);
            Control container = panel.ContentTemplateContainer;
            while (container.Controls.Count > 0) holder.Controls.Add(container.Controls[0]);
            using (StringWriter sw = new StringWriter())
            {
                holder.RenderControl(new HtmlTextWriter(sw));
                callbackResult = sw.ToString();
            }
        }

        public string GetCallbackResult() { return callbackResult; }
    }

    /// <summary>A tooltip with fixed content (Text or child controls) for one target control.</summary>
    public class RadToolTip : WebControl
    {
        public RadToolTip() : base(HtmlTextWriterTag.Div) { }

        public string Skin { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
        public string TargetControlID { get; set; }
        public bool IsClientID { get; set; }
        /// <summary>
        /// As with the manager, Position, RelativeTo and ManualClose are ignored here, unlike in
        /// Telerik's RadToolTip.
        /// </summary>
        public string Position { get; set; }
        public string RelativeTo { get; set; }
        public bool ManualClose { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (string.IsNullOrEmpty(TargetControlID)) return;
            Page.ClientScript.RegisterClientScriptBlock(typeof(RadTip), "tip", RadTip.Script, true);
            Control c = IsClientID ? null : NamingContainer.FindControl(TargetControlID);
            string target = c == null ? TargetControlID : c.ClientID;
            Page.ClientScript.RegisterStartupScript(typeof(RadToolTip), "tip_" + ClientID,
                "__radTipAttach('" + RadClient.Js(target) + "',function(el){var s=document.getElementById('" + ClientID + "');__radTipShow(el,s?s.innerHTML:'','" +
                (Width.IsEmpty ? "" : Width.Value.ToString()) + "');});", true);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            Style["display"] = "none";
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(Title)) writer.Write("<b>" + RadClient.Html(Title) + "</b><br />");
            writer.Write(Text ?? "");
            RenderChildren(writer);
        }
    }
}
