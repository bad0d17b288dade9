/*
 * Shows whether a language is available or under construction for a project, and lets a user with
 * the Create permission make it available. Initialize must run first: it stores the project and
 * language IDs in hidden inputs so the click handler can read them back on postback. On click,
 * every project document is validated in that language. The first failure stops the process with a
 * browser alert naming the language and the document; if all pass, the language is made available
 * and the page reloads.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BeldeRen;
using BeldeRen.BaseClasses;
namespace NormeLin.Controls
{
    public class LanguageSupport : BaseUserControl
    {
        protected Label LabelLanguageStatus;
        protected LinkButton LinkButtonMakeAvailable;
        /// <summary>
        /// The click handler parses these hidden values with Convert.ToInt32, so Initialize must
        /// have filled them with integers.
        /// </summary>
        protected HtmlInputHidden hdProjectID;
        protected HtmlInputHidden hdLanguageID;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        public void Initialize(int iProjectID, int iLanguageID)
        {
            hdLanguageID.Value = iLanguageID.ToString();
            hdProjectID.Value = iProjectID.ToString();

            if (Language.isAvailable(iLanguageID, iProjectID))
            {
                LabelLanguageStatus.Text = (string.Format(GetLocalResourceObject("ProjectStatus.Language").ToString(), GetLocalResourceObject("ProjectStatus.Available").ToString(), Language.GetName(iLanguageID)));
                LinkButtonMakeAvailable.Visible = false;
            }
            else
            {
                LabelLanguageStatus.Text = (string.Format(GetLocalResourceObject("ProjectStatus.Language").ToString(), GetLocalResourceObject("ProjectStatus.UnderConstruction").ToString(), Language.GetName(iLanguageID)));
                // The link is offered only while the project is Tendering; any other status hides
                // it.
                if (Project.GetStatus(iProjectID) == ProjectStatusType.Tendering)
                    LinkButtonMakeAvailable.Visible = true;
                else
                    LinkButtonMakeAvailable.Visible = false;
            }

            // Enabled is set apart from Visible, so a visible link is disabled for users without
            // the Create permission.
            LinkButtonMakeAvailable.Enabled = RoleManager.IsEnable(UserID, iProjectID, Function.ProjectMenuLanguage, Permisson.Create);
        }

        protected void LinkButtonMakeAvailable_Click(object sender, EventArgs e)
        {
            // The permission is checked again at click time because Enabled only governs what is
            // rendered.
            if (!RoleManager.IsEnable(UserID, Convert.ToInt32(hdProjectID.Value), Function.ProjectMenuLanguage, Permisson.Create))
                return;

            Documents oDocuments = new Documents(Convert.ToInt32(hdProjectID.Value), UserID);
            oDocuments.Load();
            ValidateError iError;
            foreach (Document oDoc in oDocuments)
            {
                oDoc.LanguageContextID = Convert.ToInt32(hdLanguageID.Value);
                // Any single failing document aborts the loop before the project status changes.
                iError = oDoc.GetValidation(ValidateOption.Language);
                if (iError != ValidateError.ValidateSuccess)
                {
                    // Single quotes in the resource text are escaped for the JavaScript literal,
                    // and the encoded language and document names fill its two format arguments.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "Notready", string.Format("alert('" + GetLocalResourceObject("LabelAlert").ToString().Replace("'", "\\'") + "')", HttpUtility.JavaScriptStringEncode(Language.GetName(Convert.ToInt32(hdLanguageID.Value))), HttpUtility.JavaScriptStringEncode(oDoc.Name)), true);
                    return;
                }
            }
            Project oProject = new Project(Convert.ToInt32(hdProjectID.Value), UserID);
            oProject.StatusManager.MakeAvailableForLanguage(Convert.ToInt32(hdLanguageID.Value));
            // Redirecting to the same URL reloads the page, so the control renders the new state.
            Page.Response.Redirect(Page.Request.RawUrl);
        }

    }
}
