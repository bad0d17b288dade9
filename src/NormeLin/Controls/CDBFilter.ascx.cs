/*
 * Builds a search-filter panel whose keyword box, four drop-down lists and date pickers are kept
 * across requests in session keys starting with CDB. The host calls Initialize to fill the lists
 * and restore the last saved choices. It calls SaveFilter to write the current choices back to
 * session, and reads Filter to get a BeldeRen.CDBFilter built from the controls. The clear link
 * wipes those keys and reloads the page. The date selector decides whether the second date picker
 * is shown, both when choices are restored and when the selection changes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.DataProvider;
using DataSet = System.Data.DataSet;

namespace NormeLin.Controls
{
    public partial class CDBFilter : BaseUserControl
    {
        /// <summary>
        /// Cache behind the Filter property. It is null until Filter is first read and is never
        /// reset in this class, so control changes made later in the same request do not reach it.
        /// </summary>
        BeldeRen.CDBFilter m_Filter;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, so the pickers display and parse dates in
            // the culture of the thread serving the request.
            RadDatePickerPublicationDate.Skin = Skin(false, false);
            RadDatePickerPublicationDateTo.Skin = Skin(false, false);
            RadDatePickerPublicationDate.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            RadDatePickerPublicationDateTo.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        }

        /// <summary>
        /// Uses SITE as both value and text, so the chosen brewery is a site string rather than a
        /// numeric id, which is why Filter passes it on unconverted. Like the other Bind methods,
        /// it reads the first table of the provider's DataSet. After binding, it inserts a blank
        /// item with value "0" at the top to mean no choice.
        /// </summary>
        private void BindBrewery()
        {
            DataSet ds = Provider.GetBreweries();
            DropDownListBrewery.DataSource = ds.Tables[0].DefaultView;
            DropDownListBrewery.DataValueField = "SITE";
            DropDownListBrewery.DataTextField = "SITE";
            DropDownListBrewery.DataBind();
            DropDownListBrewery.Items.Insert(0, new ListItem("  ", "0"));
        }

        private void BindSuppliers()
        {
            DataSet ds = Provider.GetSuppliers();
            DropDownListSupplierName.DataSource = ds.Tables[0].DefaultView;
            DropDownListSupplierName.DataValueField = "SUPPLIER_ID";
            DropDownListSupplierName.DataTextField = "NAME";
            DropDownListSupplierName.DataBind();
            DropDownListSupplierName.Items.Insert(0, new ListItem("  ", "0"));
        }

        /// <summary>
        /// Both location lists are filled from the country list keyed by COUNTRY_ID, each through
        /// its own provider call.
        /// </summary>
        private void BindBreweryLocation()
        {
            DataSet ds = Provider.GetCountryList();
            DropDownListBreweryLocation.DataSource = ds.Tables[0].DefaultView;
            DropDownListBreweryLocation.DataValueField = "COUNTRY_ID";
            DropDownListBreweryLocation.DataTextField = "NAME";
            DropDownListBreweryLocation.DataBind();
            DropDownListBreweryLocation.Items.Insert(0, new ListItem("  ", "0"));
        }

        private void BindSupplierLocation()
        {
            DataSet ds = Provider.GetCountryList();
            DropDownListSupplierLocation.DataSource = ds.Tables[0].DefaultView;
            DropDownListSupplierLocation.DataValueField = "COUNTRY_ID";
            DropDownListSupplierLocation.DataTextField = "NAME";
            DropDownListSupplierLocation.DataBind();
            DropDownListSupplierLocation.Items.Insert(0, new ListItem("  ", "0"));
        }

        /// <summary>
        /// Binding replaces the items and the selection, so this has to run before any saved value
        /// is restored.
        /// </summary>
        public void BindFields()
        {
            BindBrewery();
            BindBreweryLocation();
            BindSuppliers();
            BindSupplierLocation();
        }

        /// <summary>
        /// A DropDownList throws when SelectedValue is set to a value not among its items, which is
        /// why the lists are bound first. A saved id that the provider no longer returns fails
        /// here. Each key is applied only when present, so a session with none of them keeps the
        /// control defaults.
        /// </summary>
        public void Initialize()
        {
            BindFields();
            if (Session["CDBKeywords"] != null)
            {
                TextBoxKeywords.Text = Session["CDBKeywords"].ToString();
            }
            if (Session["CDBBrewery"] != null)
            {
                DropDownListBrewery.SelectedValue = Session["CDBBrewery"].ToString();
            }
            if (Session["CDBBreweryLocation"] != null)
            {
                DropDownListBreweryLocation.SelectedValue = Session["CDBBreweryLocation"].ToString();
            }
            if (Session["CDBSupplier"] != null)
            {
                DropDownListSupplierName.SelectedValue = Session["CDBSupplier"].ToString();
            }
            if (Session["CDBSupplierLocation"] != null)
            {
                DropDownListSupplierLocation.SelectedValue = Session["CDBSupplierLocation"].ToString();
            }
            if (Session["CDBDateRangeSelector"] != null)
            {
                DropDownListDateSelector.SelectedValue = Session["CDBDateRangeSelector"].ToString();
            }
            if (Session["CDBDateFrom"] != null)
            {
                // The stored value is the nullable date written by SaveFilter. When no date was
                // picked, null was stored and this branch is skipped.
                RadDatePickerPublicationDate.SelectedDate = Convert.ToDateTime(Session["CDBDateFrom"]);
            }
            if (Session["CDBDateTo"] != null)
            {
                RadDatePickerPublicationDateTo.SelectedDate = Convert.ToDateTime(Session["CDBDateTo"]);
            }

            // Index 6 of the date selector is the only choice that shows the second picker and its
            // "and" label. The change handler repeats this test, so the two must change together.
            if (DropDownListDateSelector.SelectedIndex == 6)
            {
                RadDatePickerPublicationDateTo.Visible = true;
                LabelPublicationDateAnd.Visible = true;
            }
            else
            {
                RadDatePickerPublicationDateTo.Visible = false;
                LabelPublicationDateAnd.Visible = false;
            }
        }

        /// <summary>
        /// Built on first read from the current control values. A blank drop-down choice reaches
        /// the filter as the string "0" for brewery and as 0 for the three numeric fields. An
        /// unpicked date becomes DateTime.MinValue. Convert.ToInt32 succeeds because every list
        /// value is either a bound id or the inserted "0".
        /// </summary>
        public BeldeRen.CDBFilter Filter
        {
            get
            {
                if (m_Filter == null)
                {
                    m_Filter = new BeldeRen.CDBFilter(UserID);
                    m_Filter.SearchString = TextBoxKeywords.Text;
                    m_Filter.Brewery = DropDownListBrewery.SelectedValue;
                    m_Filter.BreweryLocation = Convert.ToInt32(DropDownListBreweryLocation.SelectedValue);
                    m_Filter.SupplierID = Convert.ToInt32(DropDownListSupplierName.SelectedValue);
                    m_Filter.SupplierLocation = Convert.ToInt32(DropDownListSupplierLocation.SelectedValue);
                    m_Filter.PublicationDateRange = DropDownListDateSelector.SelectedValue;
                    m_Filter.PublicationDate = !RadDatePickerPublicationDate.SelectedDate.HasValue ? DateTime.MinValue : RadDatePickerPublicationDate.SelectedDate.Value;
                    m_Filter.PublicationDateTo = !RadDatePickerPublicationDateTo.SelectedDate.HasValue ? DateTime.MinValue : RadDatePickerPublicationDateTo.SelectedDate.Value;
                }
                return m_Filter;
            }
        }

        /// <summary>
        /// Keeps the second picker in step with the selector on postback, using the same index 6
        /// rule as Initialize.
        /// </summary>
        protected void DropDownListPublicationDate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (DropDownListDateSelector.SelectedIndex == 6)
            {
                RadDatePickerPublicationDateTo.Visible = true;
                LabelPublicationDateAnd.Visible = true;
            }
            else
            {
                RadDatePickerPublicationDateTo.Visible = false;
                LabelPublicationDateAnd.Visible = false;
            }
        }

        /// <summary>
        /// Setting SelectedValue to "0" relies on the blank item that the Bind methods insert being
        /// in each list.
        /// </summary>
        protected void LinkButtonClearFilter_Click(object sender, EventArgs e)
        {
            Session["CDBKeywords"] = null;
            TextBoxKeywords.Text = "";
            Session["CDBBrewery"] = null;
            DropDownListBrewery.SelectedValue = "0";
            Session["CDBBreweryLocation"] = null;
            DropDownListBreweryLocation.SelectedValue = "0";
            Session["CDBSupplier"] = null;
            DropDownListSupplierName.SelectedValue = "0";
            Session["CDBSupplierLocation"] = null;
            DropDownListSupplierLocation.SelectedValue = "0";
            Session["CDBDateRangeSelector"] = null;
            DropDownListDateSelector.SelectedIndex = 0;
            Session["CDBDateFrom"] = null;
            RadDatePickerPublicationDate.SelectedDate = null;
            Session["CDBDateTo"] = null;
            RadDatePickerPublicationDateTo.SelectedDate = null;

            // Redirecting to the same raw URL ends this response, and the browser requests the
            // page again, so the next request starts from the emptied session keys rather than
            // from posted values.
            Response.Redirect(Request.RawUrl);
        }

        /// <summary>
        /// Writes the same keys that Initialize reads. Nothing else in this class writes them, so
        /// choices persist only when the host calls this. An empty picker stores null, so
        /// Initialize will skip that date.
        /// </summary>
        public void SaveFilter()
        {
            Session["CDBKeywords"] = TextBoxKeywords.Text;
            Session["CDBBrewery"] = DropDownListBrewery.SelectedValue;
            Session["CDBBreweryLocation"] = DropDownListBreweryLocation.SelectedValue;
            Session["CDBSupplier"] = DropDownListSupplierName.SelectedValue;
            Session["CDBSupplierLocation"] = DropDownListSupplierLocation.SelectedValue;
            Session["CDBDateRangeSelector"] = DropDownListDateSelector.SelectedValue;
            Session["CDBDateFrom"] = RadDatePickerPublicationDate.SelectedDate;
            Session["CDBDateTo"] = RadDatePickerPublicationDateTo.SelectedDate;

        }
    }
}
