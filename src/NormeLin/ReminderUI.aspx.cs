/*
 * Opens the reminder editor for a Heading, Project or Inspection that the query string names. On
 * first load, ObjectType chooses which object to build from ObjectID, and the object is handed
 * with UserContextID to ReminderProperties1. An optional reminderID selects the three-argument
 * Initialize instead of the two-argument one.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SharedControls;
using BeldeRen;
using BeldeRen.BaseClasses;

namespace NormeLin
{
    public partial class ReminderUI : App_Data.BasePage
    {
        protected BaseObject obj;
        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();

            // Setup runs only on first load, so postbacks keep the control's existing state
            // instead of initializing it again.
            if (!this.Page.IsPostBack)
            {
                // All four keys must be present, or nothing is initialized; a present but
                // non-numeric ObjectID or UserContextID makes Convert.ToInt32 throw
                // FormatException.
                if (Request.QueryString["ModuleType"] != null &&
                    Request.QueryString["ObjectType"] != null &&
                    Request.QueryString["ObjectID"] != null &&
                    Request.QueryString["UserContextID"] != null
                    )
                {
                    // Any other ObjectType matches no case, so obj keeps its default null and is
                    // passed on as null.
                    switch (Request.QueryString["ObjectType"])
                    {
                        case "Heading":
                            obj = new Heading(Convert.ToInt32(Request.QueryString["ObjectID"]), "");
                            break;
                        case "Project":
                            obj = new Project(Convert.ToInt32(Request.QueryString["ObjectID"]), "");
                            break;
                        case "Inspection":
                            obj = new Inspection(Convert.ToInt32(Request.QueryString["ObjectID"]), "", UserID);
                            break;
                    }
                    // When reminderID is present, its value goes to Initialize as a third
                    // argument.
                    if (Request.QueryString["reminderID"] != null)
                    {
                        ReminderProperties1.Initialize(obj,
                                                       Convert.ToInt32(Request.QueryString["UserContextID"]),
                                                       Convert.ToInt32(Request.QueryString["reminderID"])
                            );
                    }
                    else
                    {
                        ReminderProperties1.Initialize(obj, 
                                                       Convert.ToInt32(Request.QueryString["UserContextID"])
                            );
                    }
                }
            }
        }
    }
}
