/*
 * A multi-step setup page for company details, default currency, language, time zone, password
 * rules and RFx approval options. Each request sets Level to 2 and calls RequireLogin. On the
 * first request, every field is filled from Globals, from the User built with arguments 3 and an
 * empty string, and from RFx type 1. Next and Back shift the tab strip and the multipage by one
 * together, and reaching RadPageView3 rebuilds the summary. Button7 runs SaveSetupData, which
 * writes the inputs back to the same objects and reveals Button4, and Button6 leaves for
 * MyNormeLin.aspx.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Threading;
using BeldeRen;
using SharedControls;
using Telerik.Web.UI;
using Telerik.Web.UI.Calendar;
using System.Data.OleDb;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using BeldeRen.Utils;

namespace NormeLin
{
    public class SetupWizard : App_Data.BasePage
    {
        protected System.Web.UI.WebControls.Label LabelMyNormeLinsHeading;
        protected HelpControl HelpControl1;
        protected RadToolTip rttDesc;
        protected RadTabStrip RadTabStrip1;
        protected RadMultiPage RadMultiPage1;
        protected RadPageView RadPageView1;
        protected System.Web.UI.WebControls.Label labelPageView1;
        protected System.Web.UI.WebControls.Label LabelCompanyName;
        protected System.Web.UI.WebControls.TextBox txtCompanyName;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.Label Label11;
        protected System.Web.UI.WebControls.TextBox txtAdminEmailAddress;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.Label lblCurrency;
        protected DropDownList ddlCurrency;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected System.Web.UI.WebControls.Label lblLanguage;
        protected DropDownList ddlLanguage;
        protected RequiredFieldValidator RequiredFieldValidator7;
        protected System.Web.UI.WebControls.Label lblTimeZone;
        protected DropDownList ddlTimeZone;
        protected RequiredFieldValidator RequiredFieldValidator8;
        protected System.Web.UI.WebControls.Label LabelCompulsoryText;
        protected System.Web.UI.WebControls.Label elreNo;
        protected System.Web.UI.WebControls.Label Compare;
        protected System.Web.UI.WebControls.Button ButtonNext;
        protected RadPageView RadPageView5;
        protected System.Web.UI.WebControls.Label labelPageView5;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.CheckBox ckAllowVendor;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.TextBox txtPasswordExpiry;
        protected System.Web.UI.WebControls.Label Label7;
        protected System.Web.UI.WebControls.Label Label8;
        protected System.Web.UI.WebControls.CheckBox ckMinimumLength;
        protected System.Web.UI.WebControls.TextBox txtPasswordLength;
        protected System.Web.UI.WebControls.Label Label9;
        protected System.Web.UI.WebControls.CheckBox ckRequireUpperLowercase;
        protected System.Web.UI.WebControls.Label Label10;
        protected System.Web.UI.WebControls.CheckBox ckRequireNonAlphabetic;
        protected System.Web.UI.WebControls.Button Button8;
        protected System.Web.UI.WebControls.Button Button9;
        protected RadPageView RadPageView2;
        protected System.Web.UI.WebControls.Label labelPageView2;
        protected Literal Literal1;
        protected Literal Literal2;
        protected HtmlTableCell Td6;
        protected System.Web.UI.WebControls.CheckBox CheckBoxTeamApproval;
        protected Literal Literal3;
        protected System.Web.UI.WebControls.CheckBox CheckBoxPurchasingApproval;
        protected Literal Literal4;
        protected System.Web.UI.WebControls.CheckBox CheckBoxAFEApproval;
        protected Literal Literal5;
        protected System.Web.UI.WebControls.CheckBox CheckBoxBidOpeningApproval;
        protected Literal Literal6;
        protected System.Web.UI.WebControls.CheckBox CheckBoxAwardApproval;
        protected System.Web.UI.WebControls.Button Button2;
        protected System.Web.UI.WebControls.Button Button1;
        protected RadPageView RadPageView3;
        protected System.Web.UI.WebControls.Label labelPageView3;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label lblCompanyName;
        protected System.Web.UI.WebControls.Label Label12;
        protected System.Web.UI.WebControls.Label lblAdministrator;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label lblSelectedCurrency;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Label lblSelectedLanguage;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Label lblSelectedTimeZone;
        protected System.Web.UI.WebControls.Button Button3;
        protected System.Web.UI.WebControls.Button Button7;
        protected System.Web.UI.WebControls.Button Button4;
        protected RadPageView RadPageView4;
        protected System.Web.UI.WebControls.Label labelPageView4;
        protected Literal Literal7;
        protected System.Web.UI.WebControls.HyperLink HyperLink3;
        protected Literal Literal8;
        protected System.Web.UI.WebControls.HyperLink btnSubcribeMgr0;
        protected Literal Literal9;
        protected System.Web.UI.WebControls.HyperLink btnSubcribeMgr1;
        protected Literal Literal10;
        protected System.Web.UI.WebControls.HyperLink btnSubcribeMgr;
        protected System.Web.UI.WebControls.Button Button5;
        protected System.Web.UI.WebControls.Button Button6;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Level is assigned before RequireLogin is called; both run on every request,
            // postbacks included.
            this.Level = 2;
            this.RequireLogin();

            // Binding only on the first request keeps posted-back selections, because the dropdown
            // items persist across postbacks. Rebinding on a postback would append the time zone
            // and currency items again and reset the user's choices.
            if (!Page.IsPostBack)
            {
                HelpControl1.Initialize(false);
                RadTabStrip1.SelectedIndex = 0;  //done in case Selecting sheet works differently
                elreNo.Text = GetStringFromResource("labelPageView1Resource2");
                Compare.Text = GetStringFromResource("labelPageView1Resource3");
                // The tab index and the page index must stay equal; the Next and Back handlers
                // rely on this by shifting both by the same amount.
                RadMultiPage1.SelectedIndex = 0;
                // Button4 stays hidden until Button7_Click has run the save.
                Button4.Visible = false;  //non visible 

                //Set some default Login Values 
                txtCompanyName.Text = Globals.CompanyName;
                //only one site admin so retrieve user
                User u = new User(3, "");
                // The e-mail shown here comes from the same User construction that SaveSetupData
                // compares against and updates.
                txtAdminEmailAddress.Text = u.EmailAddress1;

                rttDesc.Text = GetStringFromResource("BackNextButton");
                // bind the available currencies
                BindCurrency();
                BindTimeZone();
                BindLanguage();

                BindSecurityFields();
                BindRFXFields();
            }
        }
        
        #region BindFields
        
        /// <summary>
        /// Copies password and registration settings from Globals into the security tab;
        /// SaveSetupData writes the same fields back.
        /// </summary>
        private void BindSecurityFields()
        {
            ckAllowVendor.Checked = Globals.AllowExternalRegistration;
            txtPasswordExpiry.Text = Globals.PasswordExpiry;
            // The keypress handler passes the current culture's currency decimal separator to the
            // client function vNumbers, so typed input is checked in the browser before it is
            // posted.
            txtPasswordExpiry.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            ckMinimumLength.Checked = Globals.EnforceMinimumPasswordLength;
            txtPasswordLength.Text = Globals.MinimumPasswordLength.ToString();
            txtPasswordLength.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            // The length box is editable only while enforcement is checked;
            // ckMinimumLength_CheckedChanged keeps the two in step after load.
            txtPasswordLength.Enabled = ckMinimumLength.Checked;
            ckRequireUpperLowercase.Checked = Globals.RequireUpperLowerCase;
            ckRequireNonAlphabetic.Checked = Globals.RequireNonAlphabeticCharacters;
        }

        private void BindRFXFields()
        {
            try
            {
                // All five boxes first take the user's edit permission on approval options. The
                // RFx type assignments below overwrite them whenever that type loads, and any
                // exception is swallowed, leaving whatever was set before it.
                bool ret = GroupManager.IsEnable(UserID, Convert.ToInt32(BeldeRen.Function.EditApprovalOptions), (int)BeldeRen.Permisson.Edit);
                CheckBoxTeamApproval.Checked = ret;
                CheckBoxPurchasingApproval.Checked = ret;
                CheckBoxAFEApproval.Checked = ret;
                CheckBoxBidOpeningApproval.Checked = ret;
                CheckBoxAwardApproval.Checked = ret;
                // RFx type 1 is the type whose approval options this wizard both reads here and
                // writes in SaveSetupData.
                RFxTypeList rfxTypeList = new RFxTypeList(true);
                RFxType rType = rfxTypeList.ItemByID(1);
                CheckBoxTeamApproval.Checked = rType.OptionRequirePublicationApprovalTA;
                CheckBoxPurchasingApproval.Checked = rType.OptionRequirePublicationApprovalPA;
                CheckBoxAFEApproval.Checked = rType.OptionRequireAFEApproval;
                CheckBoxBidOpeningApproval.Checked = rType.OptionRequireBidOpeningApproval;
                CheckBoxAwardApproval.Checked = rType.OptionRequireAwardApproval;
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// Copies the current inputs into the summary labels. A label keeps its earlier text when
        /// its textbox is empty or its list is still on the placeholder at index 0; for example,
        /// with ddlCurrency at index 0, lblSelectedCurrency is left unchanged.
        /// </summary>
        protected void BindSummary()
        {
            if (txtCompanyName.Text != "")
            {
                lblCompanyName.Text = txtCompanyName.Text;
            }

            if (txtAdminEmailAddress.Text != "")
            {
                lblAdministrator.Text = txtAdminEmailAddress.Text;
            }

            if (ddlCurrency.SelectedIndex > 0)
            {
                lblSelectedCurrency.Text = ddlCurrency.SelectedItem.Text;
            }
            if(ddlLanguage.SelectedIndex > 0)
            {
                lblSelectedLanguage.Text = ddlLanguage.SelectedItem.Text;
            }
            if (ddlTimeZone.SelectedIndex > 0)
            {
                lblSelectedTimeZone.Text = ddlTimeZone.SelectedItem.Text;
            }
        }

        protected void BindTimeZone()
        {
            // Each system time zone becomes an item with its display name as text and its Id as
            // value; that Id is what SaveSetupData stores in Globals.TimeZoneID.
            ReadOnlyCollection<TimeZoneInfo> zones = TimeZoneInfo.GetSystemTimeZones();
            foreach (TimeZoneInfo zone in zones)
            {
                ddlTimeZone.Items.Add(new ListItem(zone.DisplayName, zone.Id));
            }
            // The placeholder is inserted after the zones so it sits at index 0 ahead of them all;
            // BindSummary treats index 0 as no choice.
            ddlTimeZone.Items.Insert(0, new ListItem(GetStringFromResource("SelectTimezone"), "0"));
            ddlTimeZone.Items[0].Selected = true;
            // If the stored Id matches no item, the SelectedValue setter throws, the empty catch
            // absorbs it, and the placeholder stays selected.
            try
            {
                ddlTimeZone.SelectedValue = Globals.TimeZoneID;
            }
            catch { }
            // The list is editable only while no time zone is stored, so a saved choice cannot be
            // changed here, and SaveSetupData skips the time zone while the list is disabled.
            ddlTimeZone.Enabled = string.IsNullOrEmpty(Globals.TimeZoneID);
        }

        protected void BindLanguage()
        {
            // Every XML file in App_Data\Languages is read, in the order set by CompareFiles, into
            // one DataSet. The list then binds to that DataSet's first table, with the language
            // column as text and ID as value.
            DirectoryInfo dirInfo = new DirectoryInfo(Server.MapPath("App_Data\\Languages"));
            FileInfo[] files = dirInfo.GetFiles("*.xml");
            //New sort to place them in the correct order
            CompareFiles comp = new CompareFiles();
            ArrayList fileList = new ArrayList(files);
            fileList.Sort(comp);
            DataSet ds = new DataSet();

            foreach (FileInfo file in fileList)
            {
                XmlTextReader xtr = new XmlTextReader(file.FullName);
                // With XmlResolver set to null, the reader does not fetch external entities or
                // DTDs referenced by the files.
                xtr.XmlResolver = null;
                ds.ReadXml(xtr);
            }
            ddlLanguage.DataSource = ds;
            ddlLanguage.DataTextField = "language";
            ddlLanguage.DataValueField = "ID";
            ddlLanguage.DataBind();
            // Same placeholder-at-index-0 rule as the time zone list, with value "0".
            ddlLanguage.Items.Insert(0, new ListItem(GetStringFromResource("SelectLanguage"), "0"));
            ddlLanguage.Items[0].Selected = true;
            try
            {
                ddlLanguage.SelectedValue = Globals.DefaultLanguage;
            }
            catch
            {
            }
            // Locked once a default language is stored; SaveSetupData writes a language only while
            // this list is enabled.
            ddlLanguage.Enabled = string.IsNullOrEmpty(Globals.DefaultLanguage);
        }



        #region Currency
        protected void BindCurrency()
        {
            RegionInfo reg = new RegionInfo(Thread.CurrentThread.CurrentUICulture.LCID); //added for currency
            Console.WriteLine(reg.ISOCurrencySymbol);



            RegionInfo r = new RegionInfo(new CultureInfo("en-US", false).LCID);
            ArrayList lcidList = new ArrayList();

            // Builds one item per specific culture: the text is the ISO currency symbol, two
            // spaces, a dash, two spaces and the English currency name, and the value is the
            // region name. For en-US this gives "USD  -  US Dollar" with value "US". Cultures
            // whose region cannot be built are skipped by the catch.
            foreach (CultureInfo c in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                try
                {
                    r = new RegionInfo(new CultureInfo(c.Name, false).LCID);
                    lcidList.Add(new ListItem(r.ISOCurrencySymbol + "  -  " + r.CurrencyEnglishName.ToString(), r.Name));
                }
                catch { }
            }

            // Sorts by item text, ignoring case, so identical currency texts end up next to each
            // other.
            lcidList.Sort(new ListItemComparer());

            foreach (ListItem li in lcidList)
            {
                // Many regions share a currency, so only one item per text is kept, and its value
                // is one of those regions' codes. For example, the many euro regions collapse into
                // a single entry.
                if (ddlCurrency.Items.FindByText(li.Text) == null)
                {
                    ddlCurrency.Items.Add(li);
                }
            }

            ddlCurrency.Items.Insert(0, new ListItem(GetStringFromResource("SelectCurrency"), "0"));
            ddlCurrency.Items[0].Selected = true;
            try
            {
                // DefaultCurrency holds a region code, because SaveSetupData stores this list's
                // SelectedValue; if no item matches, the placeholder stays selected.
                ddlCurrency.SelectedValue = Globals.DefaultCurrency;
            }
            catch
            {
            }

            // Locked once a default currency is stored, mirroring the language and time zone
            // lists.
            ddlCurrency.Enabled = string.IsNullOrEmpty(Globals.DefaultCurrency);
        }
        #endregion

        protected void ButtonNext_Click(object sender, EventArgs e)
        {
            this.RadTabStrip1.SelectedIndex = this.RadTabStrip1.SelectedIndex + 1;
            this.RadMultiPage1.SelectedIndex = this.RadMultiPage1.SelectedIndex + 1;
            // The summary is rebuilt after moving, only when the new tab shows RadPageView3, so it
            // reflects inputs posted with this click.
            if (this.RadTabStrip1.SelectedTab.PageViewID == "RadPageView3")
            {
                BindSummary();
            }
        }


        protected void ButtonBack_Click(object sender, EventArgs e)
        {
            // Moves both indexes back by one, keeping the tab and the page aligned.
            this.RadTabStrip1.SelectedIndex = this.RadTabStrip1.SelectedIndex - 1;
            this.RadMultiPage1.SelectedIndex = this.RadMultiPage1.SelectedIndex - 1;
        }



        protected void Button6_Click(object sender, EventArgs e)
        {
            Response.Redirect("MyNormeLin.aspx");
        }


        protected void Button7_Click(object sender, EventArgs e)
        {

            // Button4 is shown after the call whether or not the save succeeded, since
            // SaveSetupData reports failure only through an alert.
            SaveSetupData();
            Button4.Visible = true;
        }

        /// <summary>
        /// Writes the inputs back roughly in the order they were bound. An exception outside the
        /// inner try blocks jumps to the outer catch, which alerts ErrorTryagain and returns;
        /// settings already written before that point remain.
        /// </summary>
        protected void SaveSetupData()
        {
            try
            {
                User u;

                // The company name is replaced only when it is non-empty and differs from the
                // stored one. The User's business unit name is set as well, and any failure there
                // is ignored.
                if (!txtCompanyName.Text.Equals(Globals.CompanyName) && !string.IsNullOrEmpty(txtCompanyName.Text))
                {
                    Globals.CompanyName = txtCompanyName.Text;

                    try
                    {
                        u = new User(3, "");
                        u.BusinessUnit.Name = txtCompanyName.Text;
                    }
                    catch
                    {
                    }
                }

                User ulogin = new User(3, "");
                // The administrator e-mail is replaced only when it is non-empty and differs from
                // the current value.
                if (!txtAdminEmailAddress.Text.Equals(ulogin.EmailAddress1) && !string.IsNullOrEmpty(txtAdminEmailAddress.Text))
                {
                    ulogin.EmailAddress1 = txtAdminEmailAddress.Text;
                }

                // Language 1 gets the selected item's text as its name; if loading it throws, a
                // new entry is added through Languages and named instead.
                if (ddlLanguage.Enabled)
                {
                    Globals.DefaultLanguage = ddlLanguage.SelectedValue;
                    Language l = null;
                    try
                    {
                        l = new Language(1, "");
                    }
                    catch
                    {
                        Languages languages = new Languages(false);
                        l = languages.Add();
                    }
                    l.Name = ddlLanguage.SelectedItem.Text;
                }
                

                // Currency 1 is loaded, or added through CurrencyList if loading throws. If the
                // placeholder "0" is selected, the RegionInfo constructor throws, the outer catch
                // ends the save with the error alert, and the language written above remains.
                if (ddlCurrency.Enabled)
                {
                    Currency currency = null;
                    try
                    {
                        currency = new Currency(1, "");
                    }
                    catch
                    {
                        CurrencyList currencyList = new CurrencyList();
                        currency = currencyList.Add();
                    }

                    // The region code yields the currency's name and symbol; for example, "US"
                    // gives "US Dollar" and "$".
                    RegionInfo region = new RegionInfo(ddlCurrency.SelectedValue);
                    Globals.DefaultCurrency = ddlCurrency.SelectedValue;
                    currency.Name = region.CurrencyEnglishName;
                    currency.Symbol = region.CurrencySymbol;
                }

                if (ddlTimeZone.Enabled)
                {
                    Globals.TimeZoneID = ddlTimeZone.SelectedValue;
                }

                // An empty expiry box is stored as the string "0".
                if (txtPasswordExpiry.Text != "")
                {
                    Globals.PasswordExpiry = txtPasswordExpiry.Text;
                }
                else
                {
                    Globals.PasswordExpiry = "0";
                }
                Globals.EnforceMinimumPasswordLength = ckMinimumLength.Checked;
                // An empty box stores 0. Non-numeric text makes Convert.ToInt32 throw, which sends
                // control to the outer catch before the remaining password and registration flags
                // are written.
                if (txtPasswordLength.Text != "")
                {
                    Globals.MinimumPasswordLength = Convert.ToInt32(txtPasswordLength.Text);
                }
                else
                {
                    Globals.MinimumPasswordLength = 0;
                }
                Globals.RequireUpperLowerCase = ckRequireUpperLowercase.Checked;
                Globals.RequireNonAlphabeticCharacters = ckRequireNonAlphabetic.Checked;
                Globals.AllowExternalRegistration = ckAllowVendor.Checked;
                // Approval options go back to RFx type 1; failures in this block are swallowed, so
                // the success alert still follows.
                try
                {
                    RFxTypeList rfxTypeList = new RFxTypeList(true);
                    RFxType rType = rfxTypeList.ItemByID(1);
                    rType.OptionRequirePublicationApprovalTA = CheckBoxTeamApproval.Checked;
                    rType.OptionRequirePublicationApprovalPA = CheckBoxPurchasingApproval.Checked;
                    rType.OptionRequireAFEApproval = CheckBoxAFEApproval.Checked;
                    rType.OptionRequireBidOpeningApproval = CheckBoxBidOpeningApproval.Checked;
                    rType.OptionRequireAwardApproval = CheckBoxAwardApproval.Checked;
                }
                catch { }
                // done in case can't update general info, need to break gracefully
            }

            catch
            {
                RadAjaxMgr.Alert(GetStringFromResource("ErrorTryagain"));
                return;
            }
            // Reached only when no exception escaped to the outer catch.
            RadAjaxMgr.Alert(GetStringFromResource("SetupCompleted"));
        }

        protected void ckMinimumLength_CheckedChanged(object sender, EventArgs e)
        {
            // Enables the length box only while enforcement is checked, the same rule
            // BindSecurityFields applies on load.
            txtPasswordLength.Enabled = ckMinimumLength.Checked;
        }
        #region ListItemComparer
        /// <summary>
        /// Orders ListItems by Text with CaseInsensitiveComparer, which uses the current culture,
        /// so "usd" and "USD" compare equal. The casts throw if the list holds anything other than
        /// ListItems.
        /// </summary>
        public class ListItemComparer : IComparer
        {
            public int Compare(Object x, Object y)
            {

                ListItem itemX = (ListItem)x;
                ListItem itemY = (ListItem)y;

                CaseInsensitiveComparer comparer = new CaseInsensitiveComparer();
                return comparer.Compare(itemX.Text, itemY.Text);

            }
        }

        #endregion
    }
}
