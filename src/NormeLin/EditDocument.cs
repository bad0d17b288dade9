/*
 * Creates a document in a project or edits an existing one's name, description and type, depending
 * on whether the query string has DocumentID or only ProjectID. Page_Load checks the caller and,
 * on first load, sets the labels and calls BindFields to fill the type drop-down.
 * LinkButtonSaveChanges_Click validates the form, loads or creates the document, copies the form
 * onto it and sends new documents to the page for their type. When the Session value EditLanguage
 * is present, it sets the document's language context in both places.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

using BeldeRen;

namespace NormeLin
{
    public partial class EditDocument : NormeLin.App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Level = 3;
            RequireLogin();
            // The Key value must equal the current session ID and UserID must not be 0; otherwise
            // Response.Redirect sends the caller to Login.aspx and ends the response, so nothing
            // below runs.
            if (Request.QueryString["Key"] == null || UserID == 0 || Request.QueryString["Key"] != Session.SessionID)
            { Response.Redirect("Login.aspx"); }

            // Controls are filled only on the first request; on postback the user's entries come
            // back through view state for the save handler.
            if (!Page.IsPostBack)
            {
                // Do not show to users
                LabelLanguageContext.Visible = false;

                // Without DocumentID a new document is made, which needs ProjectID for the allowed
                // types and the target project.
                if (Request.QueryString["DocumentID"] == null)
                {
                    if (Request.QueryString["ProjectID"] == null)
                    {
                        Response.Redirect("Login.aspx");
                        return;
                    }

                    LabelDocumentInfo.Text = GetLocalResourceObject("LabelDocumentInfoResource1.Text").ToString();
                    LinkButtonSaveChanges.Text = GetLocalResourceObject("LinkButtonSaveChangesResource1.Text").ToString();
                    NewDocumentHeading.Text = GetLocalResourceObject("NewDocumentHeadingResource1.Text").ToString();

                    BindFields(0);
                }
                else
                {  // Show the Existing Document for updating
                    Document tempDocument = new Document(Convert.ToInt32(Request.QueryString["DocumentID"]), UserID);
                    LabelDocumentInfo.Text = GetLocalResourceObject("LabelDocumentInfoResource1.Text.Edit").ToString();
                    LinkButtonSaveChanges.Text = "Save";

                    BindFields(tempDocument.ID);
                    NewDocumentHeading.Text = GetLocalResourceObject("EditDocumentHeadingResource1.Text").ToString();
                    
                }
                Page.Title = NewDocumentHeading.Text;
            }
        }


        /// <summary>
        /// An iDocumentID of 0 fills the list for a new document; any other ID loads that document
        /// and preselects its type.
        /// </summary>
        private void BindFields(int iDocumentID)
        {
            // Bound to the drop-down only in the edit branch.
            DocumentTypeList newDocumentTypeList = new DocumentTypeList(UserID, true);

            //***
            //*** This will add new document
            //*** 
            if (iDocumentID == 0)
            {
                DocumentTypeList documentTypeList = new BeldeRen.DocumentTypeList();

                //*** Go through the list of all the document types and
                //*** see if the RoleManager has enabled the document type
                foreach (DocumentType doctype in documentTypeList)
                {
                    // A type is offered only when the user has View permission for it in the query
                    // string's project; appending at Items.Count keeps the list's order.
                    if (RoleManager.IsEnable(UserID, Convert.ToInt32(Request.QueryString["ProjectID"]), doctype.ID, Permisson.View))
                    {
                        DropDownListDocumentType.Items.Insert(DropDownListDocumentType.Items.Count,
                            new ListItem(doctype.Name, doctype.ID.ToString()));

                    }
                }
            }
            else //***************  Edit existing document info
            {
                Document Doc = new Document(iDocumentID, UserID);

                // The chosen edit language is set on the document, and its name is shown in
                // brackets beside the heading.
                if (Session["EditLanguage"] != null)
                {
                    Doc.LanguageContextID = Convert.ToInt32(Session["EditLanguage"]);
                    LabelLanguageContext.Visible = true;
                    LabelLanguageContext.Text = string.Format("({0})", Language.GetName(Convert.ToInt32(Session["EditLanguage"])));
                }

                TextDocumentName.Text = Doc.Name;
                TextBoxDocumentDescription.Text = Doc.Description;

                // bind DocTypeList to drpDwnList
                DropDownListDocumentType.DataValueField = "ID";
                DropDownListDocumentType.DataTextField = "Name";
                DropDownListDocumentType.DataSource = newDocumentTypeList;
                DropDownListDocumentType.DataBind();
                // Setting SelectedValue throws when the type is not among the bound items; the
                // empty catch then keeps the default selection.
                try
                {
                    DropDownListDocumentType.SelectedValue = Doc.TypeID.ToString();
                }
                catch { }

                // From Released onward in the approval order, the type is locked.
                if (Project.GetApprovalStatus(Doc.ProjectID) >= ApprovalStatus.Released)
                { DropDownListDocumentType.Enabled = false; }
            }

            // Inserted at index 0 after either branch so it always comes first; its value "0"
            // means no type was chosen, which the save handler rejects.
            DropDownListDocumentType.Items.Insert(0, new ListItem(GetLocalResourceObject("DropDownListDocumentType.DefaultItem").ToString(), "0"));
        }

        protected void LinkButtonSaveChanges_Click(object sender, EventArgs e)
        {
            // Messages end in a literal backslash-n so the alert shows each on its own line; for
            // an empty name and type "0", the alert shows the default message, then both errors,
            // one per line.
            StringBuilder lblAlert = new StringBuilder();

            if (TextDocumentName.Text == "")
            {
                lblAlert.Append(GetLocalResourceObject("LabelAlert.NameNotEmpty").ToString() + "  \\n");
            }
            if (DropDownListDocumentType.SelectedValue == "0")
            {
                lblAlert.Append(GetLocalResourceObject("LabelAlert.DocumentTypeEmpty").ToString() + " \\n");
            }

            if (lblAlert.Length > 0)
            {
                // Single quotes are escaped because the text sits inside a single-quoted
                // JavaScript string.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "Errors", string.Format("alert('{1}\\n{0}')",
                    lblAlert.ToString().Replace("'", "\\'"), GetLocalResourceObject("LabelAlert.DefaultMSG").ToString().Replace("'", "\\'")), true);
                return;
            }

            Document tempDoc = null;
            ExecSummary Exesum = null;

            if (Request.QueryString["DocumentID"] != null)
            {// Update existing one
                tempDoc = new Document(Convert.ToInt32(Request.QueryString["DocumentID"]), UserID);
                if (Session["EditLanguage"] != null)
                {
                    tempDoc.LanguageContextID = Convert.ToInt32(Session["EditLanguage"]);
                }
            }
            else
            {
                Project tempProject = new Project(Convert.ToInt32(Request.QueryString["ProjectID"]), "");
                Documents documentList = new Documents(Convert.ToInt32(Request.QueryString["ProjectID"]), UserID, true);
                // The new document takes the chosen type and gets one subheading, named from the
                // Content resource.
                tempDoc = documentList.Add(Convert.ToInt32(DropDownListDocumentType.SelectedValue));
                tempDoc.Subheadings.Add(UserID);
                Heading newSubheading = tempDoc.Subheadings[0];
                newSubheading.Name = GetLocalResourceObject("Content").ToString();

                //***********************************
                // add ESDTable
                //***********************************
                if (tempDoc.TypeID == (int)DocType.EXEC_SUMMARY)
                {
                    // The type tested here is the one given to Add, since the form values are
                    // copied only below; HeadingID ties the summary record to the document.
                    ExecSummaries exesums = new ExecSummaries(tempDoc.ProjectID, UserID, true);
                    Exesum = exesums.Add(tempDoc.ID);
                    Exesum.HeadingID = tempDoc.ID;
                    Exesum.Description = TextBoxDocumentDescription.Text;
                    Exesum.Name = TextDocumentName.Text;
                }
            }

            tempDoc.Name = TextDocumentName.Text;
            tempDoc.Description = TextBoxDocumentDescription.Text;
            tempDoc.TypeID = Convert.ToInt32(DropDownListDocumentType.SelectedValue);

            // Only new documents are redirected, to the page for their type; after an edit the
            // browser stays on this page.
            if (Request.QueryString["DocumentID"] == null)
            {//Load first spare part page

                if (tempDoc.TypeID == (int)DocType.SPARES)
                {
                    Response.Redirect(string.Format("ShowRecommendedSpares.aspx?ProjectID={0}&DocumentID={1}"
                    , tempDoc.ProjectID, tempDoc.ID));
                }
                else if (tempDoc.TypeID == (int)DocType.EXEC_SUMMARY)
                {
                    // Exesum is set because the EXEC_SUMMARY branch above ran under the same
                    // condition.
                    Response.Redirect(string.Format("ShowExecSummaryTable.aspx?ProjectID={0}&ExecSummaryID={1}"
                , tempDoc.ProjectID,Exesum.ID));
                }
                else
                {
                    Response.Redirect(string.Format("ShowDocument.aspx?ProjectID={0}&DocumentID={1}"
                                , tempDoc.ProjectID, tempDoc.ID));
                }
            }
        }
    }
}
