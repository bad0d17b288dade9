/*
 * Keeps a per-session trail of visited pages and binds it to the repeater. On first load, the
 * stored list is cut before the first entry whose level is at or above the current page's level.
 * The current page is then appended unless its level is zero, and the result is saved back to the
 * session. The host page must derive from BasePage, because it is cast to one to read Level.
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
using NormeLin;
using NormeLin.App_Data;

namespace NormeLin.Controls
{
    public class Breadcrumb : System.Web.UI.UserControl
    {
        protected System.Web.UI.WebControls.HyperLink HyperLink1;
        protected System.Web.UI.WebControls.Repeater Repeater1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["Breadcrumb"] == null)
            {
                Session["Breadcrumb"] = new ArrayList();
            }

            if (!Page.IsPostBack)
            {
                ArrayList alBefore = (ArrayList)Session["Breadcrumb"];
                ArrayList alAfter = new ArrayList();

                foreach (BreadcrumbItem item in alBefore)
                {
                    // Stops at the first entry that is not below this page's level, so that entry
                    // and everything after it are dropped. For example, stored levels 1, 2, 3 on a
                    // level-2 page leave only the level-1 entry.
                    if (item.Level >= ((BasePage)Page).Level)
                        break;

                    alAfter.Add(item);
                }

                if (((BasePage)Page).Level != 0)
                {
                    // Titles longer than 105 characters are cut to 102 characters plus "...", so
                    // the shown text never exceeds 105 characters.
                    alAfter.Add(new BreadcrumbItem(Page.Request.RawUrl,
                     (Page.Title.Length <= 105 ? Page.Title : Page.Title.Substring(0, 102) + "..."), ((BasePage)Page).Level, Page.ClientID));
                }

                Session["Breadcrumb"] = alAfter;

                this.Repeater1.DataSource = (ArrayList)Session["Breadcrumb"];
                this.Repeater1.DataBind();
            }
        }
    }
}
