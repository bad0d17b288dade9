/*
 * Edits company-wide settings: the company name, a rich-text bid policy and a default tax rate.
 * All three are read from and written back to Globals. Initialize must run first: it skins the
 * controls, configures the editor, enables saving by permission, binds current values and shows
 * the bid policy or tax row depending on the module type. Saving writes the fields back and
 * rebinds, so the form shows the stored values.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using BeldeRen;
using BeldeRen.Utils;

namespace SharedControls
{
    public partial class Companysettings : BaseUserControl
    {
        #region Method

        public void Initialize(ModuleType Product)
        {
            System.Web.HttpCookie cookie;

            this.RadEditor1.Skin = this.Skin();
            // When the HTMLHandAddEditor feature is off, the editor is limited to Design mode.
            // When it is on, the editor keeps its default edit modes.
            if ((Globals.isProductFeature(ProductFeatures.HTMLHandAddEditor) == true))
            {
                RadEditor1.ToolsFile = "~/RadControls/Editor/MailToolsFile.xml";
            }
            else
            {
                RadEditor1.ToolsFile = "~/RadControls/Editor/MailToolsFile.xml";
                RadEditor1.EditModes = Telerik.Web.UI.EditModes.Design;
            }

            ntfCompanySettings.Skin = this.Skin();

            //Cookieを取得
            cookie = Request.Cookies["SelLang"];
            if (cookie != null)
            {
                string sSelLang = cookie.Value;
            }

            //初期設定
            this.ImageManagerSettings();

            // Saving is enabled only when GroupManager grants Edit on ManageCompanySetting to the
            // current user.
            btnSaveChange.Enabled = GroupManager.IsEnable(UserID, (int)BeldeRen.Function.ManageCompanySetting, (int)BeldeRen.Permisson.Edit);

            bool bIsECPanel = false;
            bool bIsEIPanel = false;

            //Databind
            BindCompanyDetail();

            // OfflineLinkage shows only the bid policy row and MasterData shows only the tax row.
            // Any other module type hides both rows.
            if(Product == ModuleType.OfflineLinkage ){
                bIsECPanel = true;
            }
            if (Product == BeldeRen.ModuleType.MasterData)
            {
                bIsEIPanel = true;
            }

            RowBidPolicy.Visible = bIsECPanel;
            TaxRate.Visible = bIsEIPanel;
        }

        private void ImageManagerSettings()
        {
        }

        private void BindCompanyDetail()
        {
            ////許容値以外のキーを押した場合、無効にする
            txtCompanyDefaultTax.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
            // Passes the current culture's decimal separator to the client-side vNumbers keypress
            // filter, for example "," under a German culture.
            txtCompanyDefaultTax.Attributes.Add("onKeyPress", "javascript:return vNumbers('" + System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator + "',true, false,this.value, event)");

            //Default Display
            txtCompanyName.Text = Globals.CompanyName;
            RadEditor1.Content = Globals.CompanyBidPolicy;
            txtCompanyDefaultTax.Text = Globals.CompanyDefaultTax.ToString();
        }


        #endregion

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Name and bid policy are saved before the tax is parsed, so a bad tax value still leaves
        /// those two saved. In that case the notification text becomes the exception message.
        /// </summary>
        protected void btnSaveChange_Click(object sender, EventArgs e)
        {
            ntfCompanySettings.Text = GetStringFromResource("ChangesSaved");
            ntfCompanySettings.Show();

            //Save the value
            Globals.CompanyName = txtCompanyName.Text;
            Globals.CompanyBidPolicy = RadEditor1.Content;
            try
            {
                // Convert.ToDecimal uses the current culture, which matches the separator that the
                // keypress filter allows.
                Globals.CompanyDefaultTax = Convert.ToDecimal(txtCompanyDefaultTax.Text);
            }
            catch (Exception ex)
            {
                ntfCompanySettings.Text = ex.Message;
            }
            

            // Rebinding reloads all three fields from Globals, so the tax is shown again in its
            // stored, formatted form.
            BindCompanyDetail();
        }

        #endregion

    }
}
