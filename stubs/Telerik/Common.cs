// Stand-in for the shared parts of Telerik's ASP.NET controls (namespaces, enums, client script shim),
// written from the calls this program makes.
using System;
using System.Text;
using System.Web;
using System.Web.UI;

namespace Telerik.Web.UI.Calendar
{
    /// <summary>The code only imports this namespace; kept so the using compiles.</summary>
    public enum CalendarDayRenderMode { Default }
}

namespace Telerik.Web.UI.GridExcelBuilder
{
    /// <summary>The code only imports this namespace; kept so the using compiles.</summary>
    public enum ExcelFormat { Html }
}

namespace Telerik.Web.SpellCheck
{
    /// <summary>The code only imports this namespace; kept so the using compiles.</summary>
    public enum SpellCheckMode { Off }
}

namespace Telerik.Web.UI
{
    public enum EditModes { Design = 1, Html = 2, Preview = 4, All = 7 }

    /// <summary>Small helpers shared by the controls: postback wiring and the client shim.</summary>
    internal static class RadClient
    {
        // $find(id) for the stand-in's client objects (falls back to the Ajax library's $find, which may load later, hence __radWrap),
        // plus radopen / GetRadWindow / radalert for the window manager.
        private const string Shim =
@"window.__rad=window.__rad||{};
function __radWrap(){if(window.$find&&window.$find.__rad)return;var f=window.$find;window.$find=function(id){return window.__rad[id]||(f?f.apply(this,arguments):null);};window.$find.__rad=1;}
__radWrap();
function radopen(url,name){var d=window.__radWnd||{},o=(name&&d[name])||{};url=url||o.url;
var w=parseInt(o.w||600),h=parseInt(o.h||400),div=document.createElement('div');
div.style.cssText='position:fixed;z-index:10000;left:50%;top:40px;margin-left:-'+(w/2)+'px;width:'+w+'px;background:#fff;border:1px solid #888';
var bar=document.createElement('div');bar.style.cssText='padding:2px 6px;background:#ddd;text-align:right';
var fr=document.createElement('iframe');fr.style.cssText='border:0;width:100%;height:'+h+'px';
var wnd={BrowserWindow:window,_div:div,_fr:fr,_close:[],argument:null,
close:function(a){if(!div.parentNode)return;div.parentNode.removeChild(div);for(var i=0;i<wnd._close.length;i++){try{wnd._close[i](wnd,{get_argument:function(){return a;}});}catch(e){}}},
Close:function(a){wnd.close(a);},add_close:function(f){wnd._close.push(f);},remove_close:function(){wnd._close=[];},
setSize:function(x,y){div.style.width=x+'px';fr.style.height=y+'px';},center:function(){},show:function(){},
set_title:function(t){bar.firstChild.nodeValue=t+' ';},setUrl:function(u){fr.src=u;},get_contentFrame:function(){return fr;}};
bar.appendChild(document.createTextNode((o.title||'')+' '));var x=document.createElement('a');x.href='#';x.innerHTML='&#10005;';
x.onclick=function(){wnd.close();return false;};bar.appendChild(x);div.appendChild(bar);div.appendChild(fr);
if(o.onclose&&window[o.onclose])wnd.add_close(window[o.onclose]);fr.radWindow=wnd;fr.src=url;document.body.appendChild(div);return wnd;}
function GetRadWindow(){if(window.radWindow)return window.radWindow;if(window.frameElement&&window.frameElement.radWindow)return window.frameElement.radWindow;return null;}
function radalert(t){alert(t);}function radconfirm(t,cb){var r=confirm(t);if(cb)cb(r);return r;}
";

        /// <summary>Makes sure __doPostBack and the shim are on the page.</summary>
        internal static void Register(Control c)
        {
            Page page = c.Page;
            if (page == null) return;
            page.ClientScript.GetPostBackEventReference(c, "");
            page.ClientScript.RegisterClientScriptBlock(typeof(RadClient), "shim", Shim, true);
        }

        /// <summary>Registers a client object under the control's ClientID (found by $find).</summary>
        internal static void RegisterObject(Control c, string body)
        {
            Register(c);
            c.Page.ClientScript.RegisterStartupScript(typeof(RadClient), "obj_" + c.ClientID,
                "__radWrap();window.__rad['" + c.ClientID + "']={id:'" + c.ClientID + "'," + body + "};", true);
        }

        internal static string PostBack(Control c, string argument)
        {
            return c.Page.ClientScript.GetPostBackEventReference(c, argument);
        }

        internal static string Js(string s)
        {
            return HttpUtility.JavaScriptStringEncode(s ?? "");
        }

        internal static string Html(string s)
        {
            return HttpUtility.HtmlEncode(s ?? "");
        }

        internal static string Url(Control c, string url)
        {
            if (string.IsNullOrEmpty(url)) return url;
            return c.ResolveClientUrl(url);
        }
    }
}
