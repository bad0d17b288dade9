/*
 * Handles a mail form: on the first load it picks the editor toolbar by a product feature check,
 * and on post it checks that a recipient group is chosen. It may save an uploaded attachment, then
 * passes the editor content, subject, recipient type, attachment path and checkbox state to
 * BeldeRen.TSMail.SendMailFromGeneric. The text that call returns is shown in a browser alert,
 * followed by a notification.
 */
using System;
using BeldeRen;

namespace SharedControls
{
    public partial class GenericMail : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            RadEditor1.Skin = this.Skin(false, false);

            // Toolbar settings are assigned only on the initial request, not on postbacks.
            if (!Page.IsPostBack)
            {

                if (BeldeRen.Utils.Globals.isProductFeature(BeldeRen.Utils.ProductFeatures.Eligibility))
                {

                    this.RadEditor1.ToolsFile = "~/RadControls/Editor/MailToolsFile.xml";
                    
                }
                else
                {
                    this.RadEditor1.ToolsFile = "~/RadControls/Editor/TWToolsFile.xml";
                    // Without the feature, editing is limited to Design mode.
                    this.RadEditor1.EditModes = Telerik.Web.UI.EditModes.Design;
                }
                
            }

            
        }

        protected void btnPostMessage_Click(object sender, EventArgs e)
        {
            // If none of the three radio buttons is checked, an alert is shown and the method
            // returns before any upload or send.
            if (rdoAll.Checked == false && rdoExternal.Checked == false && rdoAllInternal.Checked==false)
            {
                this.Page.ClientScript.RegisterStartupScript(this.Page.GetType(), "selectuser",
                    string.Format("<script>alert('{0}');</script>",
                    GetLocalResourceObject("LabelMsg.PleaseSelect").ToString()));
                return;
            }
            try
            {

                // This stays empty when no file was chosen and is passed unchanged as the
                // attachment path.
                String path = "";
                String[] MessageArray = new String[1];
                if (file1.PostedFile.FileName != "")
                {

                    String FirstFileName = System.IO.Path.GetFileName(file1.PostedFile.FileName);
                    // Each upload gets its own random subfolder, so same-named files from separate
                    // posts do not overwrite each other.
                    path = System.IO.Path.Combine(Server.MapPath("temp"), NewUploadFolderName());
                    if (System.IO.Directory.Exists(path) == false)
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }
                    path = System.IO.Path.Combine(path, FirstFileName);
                    file1.PostedFile.SaveAs(path);
                }
                MessageArray[0] = RadEditor1.Content;
                // The later checks override earlier ones, so the last checked button decides the
                // type.
                EnumUserType type = EnumUserType.All;
                if (rdoAll.Checked == true)
                {
                    type = EnumUserType.All;
                }
                if (rdoAllInternal.Checked == true)
                {
                    type = EnumUserType.Internal;
                }
                if (rdoExternal.Checked == true)
                {
                    type = EnumUserType.External;
                }

                string result = "";


                result = BeldeRen.TSMail.SendMailFromGeneric(UserID, type ,this.txtSubject.Text, MessageArray, path, chkAll.Checked);


                // Line breaks and single quotes are escaped so the text stays inside the
                // single-quoted script string, e.g. it's becomes it\'s.
                String scr = string.Format("<script>alert('{0}');</script>", result.Replace("\r\n", "\\r\\n").Replace("'", "\\'"));
                this.Page.ClientScript.RegisterStartupScript(this.Page.GetType(), "complete", scr);


                // This success notice follows any call that does not throw, whatever the returned
                // text says.
                this.ntfGenericMail.Text = "E-mail sent";
                this.ntfGenericMail.Show();
            }
            catch (Exception ex)
            { 
                this.ntfGenericMail.Text = "E-mail could not be sent";
                this.ntfGenericMail.Show();
            }
        }

        private static string NewUploadFolderName()
        {
            // BitConverter gives hex pairs joined by dashes, such as bytes 0x0A,0xFF giving
            // "0A-FF". Removing the dashes turns the 16 bytes into a 32-character folder name.
            byte[] bytes = new byte[16];
            using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            return BitConverter.ToString(bytes).Replace("-", "");
        }

    }
}
