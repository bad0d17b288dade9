/*
 * Opens the response given by SubmissionID in the submission editor, in standard mode for that
 * response's vendor, with the notes of its heading shown alongside. Without a SubmissionID, the
 * page closes its own browser window.
 */
using System;

//NormeLin specific classes
using BeldeRen;
using SharedControls;

namespace NormeLin
{
    /// <summary>
    /// Summary description for SubmissionEditor.
    /// </summary>
    public partial class SubmissionEditor : App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();

            if (!Page.IsPostBack)
            {
                if (Request.QueryString["SubmissionID"] != null)
                {
                    Response oRsp = new Response(Convert.ToInt32(Request.QueryString["SubmissionID"]), "", null, UserID);
                    SubmissionEditorMain.Initialize(oRsp, WorkingMode.StandardSubmission, oRsp.VendorID);

                    RequirementNotes1.Initialize(oRsp.HeadingID, false);
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "close", "window.close();", true);
                }
            }
        }
    }
}
