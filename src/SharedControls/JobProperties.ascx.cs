/*
 * Edits a job's properties: name, number, site, date, country, supplier, parameter, currency,
 * exchange rate, capacity, complete cost and a rich-text description, plus its attachments.
 * Initial must be called first: it binds the lookup lists, stores the job ID in view state and
 * copies the job's values into the inputs. LinkButtonUpdate_Click reloads the job by that stored
 * ID, copies it to history, and then assigns the edited values. Page_Load only configures the
 * editor and date picker.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.DataProvider;
using BeldeRen.Utils;

namespace SharedControls
{
	public class JobProperties : BaseUserControl
	{
		protected Label LabelTitleJob;
		protected Label LabelJobName;
		protected Telerik.Web.UI.RadTextBox RTBJobName;
		protected Label LabelSite;
		protected Telerik.Web.UI.RadTextBox RTBJobNumber;
		protected Label Label1;
		protected Telerik.Web.UI.RadTextBox RTBSite;
		protected Label LabelJobCountry;
		protected DropDownList DropDownListJobCountry;
		protected Label LabelSupplier;
		protected DropDownList DropDownListSupplier;
		protected Label LabelDatePurchase;
		protected Telerik.Web.UI.RadDatePicker RDPDatePurchase;
		protected HtmlTableRow RowCurrency;
		protected Label LabelCurrency;
		protected DropDownList DDLCurrency;
		protected HtmlTableRow RowExchangeRate;
		protected Label Label5;
		protected Telerik.Web.UI.RadNumericTextBox RNTBExchangeRate;
		protected Label LabelCapacity;
		protected Telerik.Web.UI.RadNumericTextBox TextCapacity;
		protected DropDownList DropDownListParameter;
		protected Label LabelNoteCompleteCost0;
		protected Label LabelCompleteCost;
		protected Telerik.Web.UI.RadNumericTextBox TextCompleteCost;
		protected Label LabelNoteCompleteCost;
		protected Label LabelComments;
		protected Panel Panel1;
		protected Telerik.Web.UI.RadEditor RadEditor1;
		protected LinkButton LinkButtonUpdate;
		protected AttachmentsList AttachmentsList1;

        /// <summary>
        /// Kept in view state so the update postback knows which job to reload; it reads 0 when
        /// Initial has not run.
        /// </summary>
        private int Job_ID
        {
            get { return ViewState["Job_ID"] == null ? 0 : (int)ViewState["Job_ID"]; }
            set { ViewState["Job_ID"] = value; }
        }
        protected void Page_Load(object sender, EventArgs e)
		{
			this.RDPDatePurchase.Skin = Skin(false , false);
			// Without the customized-editor feature, the editor is limited to design mode with the
			// TW tool set.
			if (Globals.isProductFeature(ProductFeatures.CustumizedEditor)) {
				this.RadEditor1.ToolsFile = "~/RadControls/Editor/FreeToolsFile.xml";
			} else {
				this.RadEditor1.ToolsFile = "~/RadControls/Editor/TWToolsFile.xml";
				this.RadEditor1.EditModes = Telerik.Web.UI.EditModes.Design;
			}

			// The image manager is pointed at a per-user folder under the editor images path, and
			// only when that path maps to a folder on disk; uploads are capped at 2048000 bytes.
			if ((this.Page.IsPostBack == false)) {
				string PageContentsWebPath = string.Format("{0}/PageContent/{1}" , Globals.EditorImagesPath , UserID);
				this.RadEditor1.Skin = Skin(false , false);
				if (!(Globals.PathOnDisk(this.Page.ResolveUrl(PageContentsWebPath)) == "")) {
					this.RadEditor1.ImageManager.UploadPaths = new string[] { PageContentsWebPath };
					this.RadEditor1.ImageManager.DeletePaths = new string[] { PageContentsWebPath };
					this.RadEditor1.ImageManager.ViewPaths = new string[] { PageContentsWebPath };
					this.RadEditor1.ImageManager.MaxUploadFileSize = 2048000;
				}
			}
		}
		private void BindSuppliers()
		{
			System.Data.DataSet allSupplier = Provider.GetSuppliers();
			DropDownListSupplier.DataSource = allSupplier.Tables[0].DefaultView;
			DropDownListSupplier.DataValueField = "SUPPLIER_ID";
			DropDownListSupplier.DataTextField = "NAME";
			this.DropDownListSupplier.DataBind();
			// Each lookup list gets a blank first item with value "0", so a job whose ID field is
			// 0 selects the blank entry.
			this.DropDownListSupplier.Items.Insert(0 , new ListItem("  " , "0"));
		}
		private void BindParameter()
		{
			System.Data.DataSet dsParameters = Provider.GetParameterList();
			DropDownListParameter.DataSource = dsParameters.Tables[0].DefaultView;
			DropDownListParameter.DataValueField = "CDB_PARAMETER_ID";
			DropDownListParameter.DataTextField = "NAME";
			DropDownListParameter.DataBind();
			DropDownListParameter.Items.Insert(0 , new ListItem("  " , "0"));
		}

		private void BindBreweryLocation()
		{
			System.Data.DataSet all = Provider.GetCountryList();
			DropDownListJobCountry.DataSource = all.Tables[0].DefaultView;
			DropDownListJobCountry.DataValueField = "COUNTRY_ID";
			DropDownListJobCountry.DataTextField = "NAME";
			this.DropDownListJobCountry.DataBind();
			this.DropDownListJobCountry.Items.Insert(0 , new ListItem("  " , "0"));
		}
		
		public void Initial(int JobID )
		{
            // Lists are bound before the selections below, because setting SelectedValue to a
            // value not in a bound list throws.
            BindSuppliers();
            BindBreweryLocation();
            BindParameter();

            Job_ID = JobID;
			var oJob = new Job(Job_ID, UserID);
			this.RTBJobName.Text = oJob.Name;
			this.RTBJobNumber.Text = oJob.JobNumber;
			this.RTBSite.Text = oJob.Site;
            this.RadEditor1.Content = oJob.Description;
			this.RDPDatePurchase.SelectedDate = oJob.JobDate;
			this.RNTBExchangeRate.Value = (double)oJob.ExchangeRate;
			this.DropDownListJobCountry.SelectedValue = oJob.CountryID.ToString();
			this.DropDownListSupplier.SelectedValue = oJob.SupplierID.ToString();
			this.DropDownListParameter.SelectedValue = oJob.ParameterID.ToString();
			this.TextCapacity.Text = oJob.Capacity.ToString();
			this.TextCompleteCost.Text = oJob.CompleteCost.ToString();

			CurrencyList oCurrencylist = new CurrencyList();
			oCurrencylist.Load();
			DDLCurrency.DataSource = oCurrencylist;
			DDLCurrency.DataBind();
			// The placeholder is inserted after binding, so it stays first with value "0", like
			// the other lists.
			DDLCurrency.Items.Insert(0 , new ListItem(GetStringFromResource("SelectCountry") , "0"));
			DDLCurrency.SelectedValue = oJob.CurrencyID.ToString();
			
			AttachmentsList1.InitializeJobAttachments(Job_ID);
        }
		
		protected void LinkButtonUpdate_Click(object sender , EventArgs e)
		{
			try {
				//Get the job
				var oJob = new Job(Job_ID, UserID);
				// History is copied before any field is overwritten, so it holds the values from
				// before the edit.
				oJob.CopyToHistory();
				oJob.Name = this.RTBJobName.Text;
				oJob.JobNumber = this.RTBJobNumber.Text;
				oJob.Site = this.RTBSite.Text;
				// Throws when no date is picked; like any other conversion failure here, it is
				// caught below and ends the handler without further effect.
				oJob.JobDate = this.RDPDatePurchase.SelectedDate.Value;
				oJob.ExchangeRate = Convert.ToDecimal(this.RNTBExchangeRate.Value);
				oJob.CurrencyID = int.Parse(this.DDLCurrency.SelectedValue);
				oJob.CountryID = Convert.ToInt32(this.DropDownListJobCountry.SelectedValue);
				oJob.SupplierID = Convert.ToInt32(this.DropDownListSupplier.SelectedValue);
				oJob.ParameterID = Convert.ToInt32(DropDownListParameter.SelectedValue);
				oJob.Capacity = Convert.ToDecimal(this.TextCapacity.Text);
				oJob.CompleteCost = Convert.ToDecimal(this.TextCompleteCost.Text);
				oJob.UpdateUserID = UserID;
				oJob.UpdateDate = Globals.TimeZoneOffSet;
				string oContent = this.RadEditor1.Content;

                // Rewrites image sources so they begin at the editor images folder. If that path
                // were "~/Images", the pattern would be "(<img.*src=).*(Images)", and <img
                // src="../../Images/a.png"> would become <img src="Images/a.png">.
                string itemsToKeep = BeldeRen.Utils.Globals.EditorImagesPath.Replace("~/", "");
                Regex pattern = new Regex("(<img.*src=).*("+ itemsToKeep + ")", RegexOptions.IgnoreCase);
                oJob.Description = pattern.Replace(oContent, "$1\"$2"); 
			}catch  {
			}
		}


	}
}
