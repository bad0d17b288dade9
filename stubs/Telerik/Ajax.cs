// Stand-in for Telerik's ASP.NET AJAX layer (RadAjaxManager, RadAjaxPanel, RadAjaxLoadingPanel, RadAjaxManagerProxy,
// RadCodeBlock, RadScriptBlock, RadScriptManager), written from the calls this program makes.
// An ajaxRequest from the browser is a full postback to the manager/panel, which raises AjaxRequest.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class AjaxRequestEventArgs : EventArgs
    {
        public AjaxRequestEventArgs(string argument) { Argument = argument; }
        public string Argument { get; private set; }
    }

    public delegate void RadAjaxControlAjaxRequestEventHandler(object sender, AjaxRequestEventArgs e);

    /// <summary>Markup-only settings (which control updates which); with full postbacks everything is updated.</summary>
    public class AjaxUpdatedControl
    {
        public string ControlID { get; set; }
        public string LoadingPanelID { get; set; }
    }

    public class AjaxSetting
    {
        private readonly List<AjaxUpdatedControl> updated = new List<AjaxUpdatedControl>();
        public string AjaxControlID { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<AjaxUpdatedControl> UpdatedControls { get { return updated; } }
    }

    public class AjaxClientEvents
    {
        public string OnRequestStart { get; set; }
        public string OnResponseEnd { get; set; }
    }

    /// <summary>Common base of manager and panel: response scripts and the AjaxRequest postback.</summary>
    public abstract class RadAjaxControl : Panel, IPostBackEventHandler
    {
        private readonly List<string> responseScripts = new List<string>();
        private readonly List<AjaxSetting> ajaxSettings = new List<AjaxSetting>();
        private readonly AjaxClientEvents clientEvents = new AjaxClientEvents();

        public event RadAjaxControlAjaxRequestEventHandler AjaxRequest;

        /// <summary>Scripts run in the browser after this response has loaded.</summary>
        [Browsable(false)]
        public List<string> ResponseScripts { get { return responseScripts; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<AjaxSetting> AjaxSettings { get { return ajaxSettings; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public AjaxClientEvents ClientEvents { get { return clientEvents; } }

        public bool EnableAJAX { get; set; }
        public string DefaultLoadingPanelID { get; set; }
        public string LoadingPanelID { get; set; }
        public string Skin { get; set; }

        public void Alert(string text)
        {
            ResponseScripts.Add("alert('" + RadClient.Js(text) + "');");
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page.PreRenderComplete += EmitResponseScripts;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            RadClient.RegisterObject(this,
                "ajaxRequest:function(a){" + RadClient.PostBack(this, "ARG").Replace("'ARG'", "a") + ";}," +
                "ajaxRequestWithTarget:function(t,a){__doPostBack(t,a);}");
        }

        private void EmitResponseScripts(object sender, EventArgs e)
        {
            if (responseScripts.Count == 0) return;
            // each script runs in a function of its own, so that "javascript:return X();" (a label and a return) is valid
            string script = string.Join("\n", responseScripts.ConvertAll(s => "(function(){" + s + "\n})();").ToArray());
            ScriptManager sm = ScriptManager.GetCurrent(Page);
            if (sm != null && sm.IsInAsyncPostBack)
                ScriptManager.RegisterStartupScript(this, typeof(RadAjaxControl), "rs_" + ClientID, script, true);
            else
                Page.ClientScript.RegisterStartupScript(typeof(RadAjaxControl), "rs_" + ClientID, script, true);
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            RadAjaxControlAjaxRequestEventHandler h = AjaxRequest;
            if (h != null) h(this, new AjaxRequestEventArgs(eventArgument));
        }
    }

    /// <summary>The page's AJAX manager: renders no markup of its own.</summary>
    public class RadAjaxManager : RadAjaxControl
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page.Items[typeof(RadAjaxManager)] = this;
        }

        public static RadAjaxManager GetCurrent(Page page)
        {
            if (page == null) return null;
            RadAjaxManager m = page.Items[typeof(RadAjaxManager)] as RadAjaxManager;
            return m ?? Find(page);
        }

        private static RadAjaxManager Find(Control c)
        {
            foreach (Control child in c.Controls)
            {
                RadAjaxManager m = child as RadAjaxManager ?? Find(child);
                if (m != null) return m;
            }
            return null;
        }

        protected override void Render(HtmlTextWriter writer) { }
    }

    /// <summary>A panel whose contents are refreshed by its postbacks (here: full postbacks).</summary>
    public class RadAjaxPanel : RadAjaxControl
    {
    }

    /// <summary>Shown by the real control during partial updates; here a hidden panel.</summary>
    public class RadAjaxLoadingPanel : Panel
    {
        public string Skin { get; set; }
        public int Transparency { get; set; }
        public bool IsSticky { get; set; }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            Style["display"] = "none";
            base.AddAttributesToRender(writer);
        }
    }

    /// <summary>Holds AJAX settings of a content page or user control for the page's manager.</summary>
    public class RadAjaxManagerProxy : Control
    {
        private readonly List<AjaxSetting> ajaxSettings = new List<AjaxSetting>();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<AjaxSetting> AjaxSettings { get { return ajaxSettings; } }
    }

    /// <summary>Container that lets &lt;%= %&gt; blocks live inside script in markup; renders its children.</summary>
    public class RadCodeBlock : Control
    {
    }

    /// <summary>Container for script blocks in markup; renders its children.</summary>
    public class RadScriptBlock : Control
    {
    }

    /// <summary>The page's script manager (the framework's own ScriptManager).</summary>
    public class RadScriptManager : ScriptManager
    {
    }
}
