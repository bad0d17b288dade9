/*
 * Lets a logged-in user upload a spreadsheet and import it into a project under a parent heading.
 * On first load it wires the close link, sets up the uploader and picks which sample workbook to
 * link, based on the importMode query value. Later postbacks arrive through a hidden field holding
 * "action|file name". Upload-started only shows progress. File-uploaded resolves the file inside
 * the temp folder, opens a SQL connection for ImportXLS, runs the import with mode, project,
 * heading and user, shows the returned text, then closes the connection and deletes the file.
 */
namespace NormeLin
{
    using System;
    using NormeLin.App_Data;
    using BeldeRen;
    using BeldeRen.Utils;
    using SharedControls;
    using System.Data.SqlClient;

    public partial class ParagraphImport : NormeLin.App_Data.BasePage
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();
            if (!Page.IsPostBack)
            {
                // Returning false from the click handler cancels the link's own navigation, so
                // only the client-side close function runs.
                this.HyperLink1.Attributes.Add("onClick", "OnCloseClicked(); return false;");

                //init file uploader
                this.FileUploader1.Initialize(0, this.GetLocalResourceObject("ImportFile").ToString(), this.ClientID, AttachmentType.DOCUMENT_TEMPLATE);

                //link for importing in paragraph library import only
                //A sample import with full specification
                int iImportMode = Convert.ToInt32(Request.QueryString["importMode"]);
                // Convert.ToInt32 of a missing query value gives 0, so any value other than 1,
                // including none, links the light sample.
                if (iImportMode == 1) //full
                {
                     this.hlDownloadSample.NavigateUrl = Globals.ApplicationPath + "installer/ParagraphImportFull.xls";
                }
                else //light
                {
                     this.hlDownloadSample.NavigateUrl = Globals.ApplicationPath + "installer/ParagraphLibraryImport.xls";
                }
             
            } //if post back
        }
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            //split the actionname|itemid
            string[] strA_ActionParams = this.hdButtonAction.Value.Split('|');
            // An empty file part stops both actions, including the upload-started one, before the
            // switch runs. Single quotes in the message are escaped so it fits inside the
            // single-quoted script string.
            if (strA_ActionParams[1] == "")
            {
                this.RegisterJavaScript(string.Format("alert('{0}');", this.GetLocalResourceObject("LabelAlert.SelectFile").ToString().Replace("'", "\\'")));
                return;
            }

            string strActionName = strA_ActionParams[0];

            switch (strActionName)
            {
                case "ONFILEUPLOADED":
                    //the file is already uploaded -> start the Import XLS
                    //get the query string and pass it over to the Import process
                    int iProjectID = Convert.ToInt32(Request.QueryString["projectID"]);
                    int iUserID = UserID;
                    int iImportMode = Convert.ToInt32(Request.QueryString["importMode"]);
                    int iParentHeadingID = Convert.ToInt32(Request.QueryString["headingID"]);

                    //file was uploaded to the temp folder
                    string strTempFolder = System.IO.Path.GetFullPath(System.IO.Path.Combine(
                        Server.MapPath(Globals.ApplicationPath), "temp") + System.IO.Path.DirectorySeparatorChar);
                    // GetFullPath collapses ".." segments before the prefix test. For example,
                    // "..\\x.xls" resolves to the application root and fails the test. The
                    // trailing separator on the folder stops a sibling such as "tempX" from
                    // matching.
                    string strImportFileName = System.IO.Path.GetFullPath(
                        System.IO.Path.Combine(strTempFolder, strA_ActionParams[1]));
                    if (!strImportFileName.StartsWith(strTempFolder, StringComparison.OrdinalIgnoreCase))
                    {
                        this.RegisterJavaScript(string.Format("alert('{0}');", this.GetLocalResourceObject("LabelAlert.SelectFile").ToString().Replace("'", "\\'")));
                        return;
                    }

                    SqlConnection cnn = new SqlConnection(Globals.ConnectionString);

                    ImportXLS importXLS = new ImportXLS();
                    importXLS.connectionSQL = cnn;
                    importXLS.connectionSQL.Open();

                    importXLS.ImportFileName = strImportFileName;

                    // The same integer that chose the sample link is cast straight to the enum
                    // without a range check.
                    BeldeRen.importMode iImportModeEnum = (BeldeRen.importMode)iImportMode;

                    // The returned string is shown through Alert whether or not it holds any
                    // errors.
                    string strErrors = importXLS.DoImportXLS(iImportModeEnum, iProjectID, iParentHeadingID, iUserID);

                    //Display the error
                    this.Alert( strErrors);

                    // The connection is closed only after the import has returned, and the file is
                    // deleted after that.
                    importXLS.connectionSQL.Close();

                    //delete the imported file from the disk
                    importXLS.DeleteFileFromDisk();

                    break;
                // Sets the progress text and the loading image, and clears any earlier error list
                // before the upload completes.
                case "ONFILEUPLOADSTARTED":
                    //message that uploading is started
                    this.Label2.Text = this.GetLocalResourceObject("LabelMsg.Importing").ToString();
                    this.Label2.Visible = true;
                    this.Image1.Visible = true;
                    this.Image1.ImageUrl = BeldeRen.Utils.Globals.ApplicationPath + "img/Loading5.gif";
                    this.LabelErrorList.Text = "";
                    break;
            }

        }
    }
}
