/*
 * Imports parts into a project from an uploaded spreadsheet. On first load the page copies the
 * project and unit IDs from the query string into hidden fields and fills the uploader, the sample
 * link and the part type list. Later postbacks reach ButtonAction_Click with a pipe-separated
 * action string in a hidden field. The start action shows a progress message. The uploaded action
 * runs PartImporter on the file in the temp folder, then reports success or per-row errors through
 * script alerts and a label. The import reads the project and unit from the hidden fields, so they
 * must carry over from the first load.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;

using BeldeRen;
using BeldeRen.Utils;
using System.Data.SqlClient;

using NormeLin.App_Data;

namespace NormeLin
{
    public partial class PartImport : NormeLin.App_Data.BasePage
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();

            if (!Page.IsPostBack)
            {
                // The IDs are stored only when both parameters are present; with either one
                // missing, both hidden fields keep their markup values.
                if (Request.QueryString["ProjectID"] != null 
                    &&  Request.QueryString["UnitID"] != null)
                {
                    ProjectID.Value = Request.QueryString["ProjectID"];
                    hdUnitID.Value   = Request.QueryString["UnitID"];
                }

                // Returning false cancels the link's navigation, so only the client-side close
                // handler runs.
                HyperLink1.Attributes.Add("onClick", "OnCloseClicked(); return false;");
                FileUploader1.Initialize(0, "Import File", this.ClientID, AttachmentType.ImportFile);
                hlDownloadSample.NavigateUrl = Globals.ApplicationPath + "installer/sample_import_file.xls";

                //***
                //*** Populate listbox with part types
                //***

                PartTypes oPartTypes = new PartTypes(false, true);
                listPartType.DataSource		= oPartTypes;
                listPartType.DataTextField	= "Name";
                listPartType.DataValueField	= "ID";
                listPartType.DataBind();
                // The added entry has value "0" and is selected by default, so an untouched list
                // passes PartTypeID 0 to the importer.
                listPartType.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelUserTypeFromExcel").ToString(), "0"));
                listPartType.SelectedIndex=0;
            }

        }


        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string lastAction = hdButtonAction.Value;
            // The value is expected as "ACTION|fileName", e.g. "ONFILEUPLOADED|parts.xls" gives
            // action "ONFILEUPLOADED" and file "parts.xls"; it must contain a pipe, or indexing
            // [1] below throws IndexOutOfRangeException.
            string[] actionArguments = lastAction.Split('|');

            // An empty file name stops both actions, including the start message.
            if (actionArguments[1] == "")
            {
                // Apostrophes in the localized text are escaped so they don't end the JavaScript
                // string literal.
                RegisterJavaScript(string.Format("alert('{0}');", GetLocalResourceObject("LabelAlert.SelectFile").ToString().Replace("'", "\\'")));
                return;
            }

            switch (actionArguments[0])
            {
                case "ONFILEUPLOADED":  //************ PROCESS IMPORT
                    {
                        PartImporter oPartImporter = new PartImporter();
                        oPartImporter.DataConnection = new SqlConnection(Globals.ConnectionString);
                        oPartImporter.ProjectID = Convert.ToInt32(ProjectID.Value);
                        // A UserID of 0 is recorded as user 1 on the imported rows.
                        oPartImporter.UpdateUserID = UserID == 0 ? 1 : UserID;

                        SqlCommand command = new SqlCommand();
                        command.Connection = new SqlConnection(Globals.ConnectionString);
                        command.Connection.Open();

                        int iVendorID = 0;
                        int iSpecified = 0;
                        Project currentProject = new Project(Convert.ToInt32(ProjectID.Value), "");
                        User importUser = new User(UserID, "");
                        // user can import all part types from excel if the project is still in private stage
                        if (importUser.isVendor)
                        {
                            // A vendor imports parts as belonging to its own business unit, with
                            // Specified 0.
                            iVendorID = importUser.BusinessUnit.ID;
                            iSpecified = 0;
                        }
                        else if (currentProject.isMaster || (int)currentProject.ApprovalStatus < (int)ApprovalStatus.Unpublished)
                        {
                            // ApprovalStatus is compared by its numeric enum value, so any status
                            // ranked below Unpublished takes this branch, as does a master
                            // project.
                            iSpecified = 1;
                            iVendorID = 0;
                        }
                        else
                        {
                            iSpecified = 1;
                            // In every other case the vendor is the unit passed in the query
                            // string on first load.
                            iVendorID = Convert.ToInt32(hdUnitID.Value);
                        }
                        oPartImporter.PartTypeID = Convert.ToInt32(listPartType.SelectedValue);
                        oPartImporter.VendorID = iVendorID;
                        oPartImporter.Specified = iSpecified;
                        command.Connection.Close();

                        oPartImporter.DataConnection.Open();
                        // The file is resolved under the application root, e.g. "<app
                        // root>\temp\parts.xls".
                        oPartImporter.ImportFile = System.IO.Path.Combine(Server.MapPath(Globals.ApplicationPath), "temp", actionArguments[1]);
                        bool bResult = oPartImporter.DoImport();
                        oPartImporter.DataConnection.Close();
                        // The uploaded file is deleted after the import whether or not it
                        // succeeded.
                        oPartImporter.DeleteFileFromDisk();

                        // The progress message and image shown by ONFILEUPLOADSTARTED are hidden
                        // before any result is reported.
                        Label2.Visible = false;
                        Image1.Visible = false;

                        // False means the whole import failed; per-row problems come back through
                        // Errors instead.
                        if (!bResult)
                        {
                            RegisterJavaScript(string.Format("alert('{0}');", GetLocalResourceObject("LabelError.CannotImport").ToString().Replace("'", "\\'")));
                            return;
                        }


                        //***
                        //*** Display error log (if any)
                        //***
                        if (oPartImporter.Errors.GetLength(0) == 0)
                        {
                            RegisterJavaScript(string.Format("alert('{0}');", GetLocalResourceObject("LabelAlert.FileImport").ToString().Replace("'", "\\'")));
                        }
                        else
                        { //有导入错误
                            RegisterJavaScript(string.Format("alert('{0}');", GetLocalResourceObject("LabelAlert.ImportError").ToString().Replace("'", "\\'")));
                            StringBuilder sbTemp = new StringBuilder();
                            for (int intIndex = 0; intIndex < oPartImporter.Errors.GetLength(0); intIndex++)
                            {
                                // The row format receives the row number as {0} and the message as
                                // {1}.
                                sbTemp.AppendFormat(GetLocalResourceObject("LabelError.Row").ToString(), oPartImporter.Errors[intIndex].RowNumber, oPartImporter.Errors[intIndex].Message);
                            }
                            LabelErrorList.Text = sbTemp.ToString();
                        }

                        // Runs after both the clean and the error-list outcomes, but not after a
                        // failed import.
                        RegisterJavaScript("OnImportCompleted();");
                        
                        break;
                    }
                case "ONFILEUPLOADSTARTED":
                    {//************ Displays a message at the top
                        Label2.Text = GetLocalResourceObject("LabelMsg.Importing").ToString();
                        Label2.Visible = true;
                        Image1.Visible = true;
                        Image1.ImageUrl = Globals.ApplicationPath + "img/Loading5.gif";
                        // Clears the error list left by a previous import before the new one
                        // starts.
                        LabelErrorList.Text = "";
                        break;
                    }
            }
        }
    }
}
