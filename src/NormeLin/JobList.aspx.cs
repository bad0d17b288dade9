/*
 * Lists jobs from the cost database that match the filter held by CDBFilter1. From the same page
 * the user can export them, add a single job, import jobs from a tender, or add a supplier. Panels
 * are shown and hidden to switch between the list, the add-job form and the import form. Each
 * action that changes the list reloads it through LoadJobList, which reads the filter, sort field
 * and page size from the controls. Page size and the expand or collapse choice for row details are
 * kept in Session so they carry across requests. Saving a job or running an import ends with a
 * redirect instead of rebuilding the page in place.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Telerik.Web.UI;
using NormeLin.App_Data;
using NormeLin.Controls;

using BeldeRen;
using BeldeRen.DataProvider;
using DataSet = System.Data.DataSet;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace NormeLin
{
    public partial class JobList : BasePage
    {
        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();

            Level = 1;

            // Initial state is set only on the first GET. On postbacks the list is rebuilt by
            // whichever event handler fired, not here.
            if (!Page.IsPostBack)
            {
                PanelAddSupplier.Visible = false;
                // Each button is enabled only if the user's group grants CanEdit on the matching
                // function: vendors for adding suppliers, and the cost database for adding and
                // importing jobs.
                LinkButtonAddSupplier.Enabled = GroupManager.IsEnable(UserID, (int)BeldeRen.Function.ManageVendors, (int)BeldeRen.Permisson.CanEdit);
                BtnAddNew.Enabled = GroupManager.IsEnable(UserID, (int)BeldeRen.Function.ManageCostDatabase, (int)BeldeRen.Permisson.CanEdit);
                LinkButtonImportJobs.Enabled = GroupManager.IsEnable(UserID, (int)BeldeRen.Function.ManageCostDatabase, (int)BeldeRen.Permisson.CanEdit);

                PanelImport.Visible = false;

                // Restores the page size chosen earlier in this session and falls back to 50. The
                // value must be one of dlPageSize's items.
                if (Session["PageSize"] != null)
                {
                    dlPageSize.SelectedValue = Session["PageSize"].ToString();
                }
                else
                {
                    dlPageSize.SelectedValue = "50";
                }

                // The filter is initialized before LoadJobList reads its Filter property.
                CDBFilter1.Initialize();
                LoadJobList(CDBFilter1.Filter);
            }
        }

        #region Export
        protected void LinkButtonExportJobs_Click(object sender, EventArgs e)
        {
            ExportData();
        }

        /// <summary>
        /// Builds a tab-separated text table from the first table of the export query, with the
        /// column names as the first row. It is sent as a download named JobExport.xls with an
        /// Excel content type, so a spreadsheet program opens it.
        /// </summary>
        private void ExportData()
        {
            DataSet dataTable = Provider.GetJobExport(CDBFilter1.Filter);

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            #region Build export
            foreach (DataColumn col in dataTable.Tables[0].Columns)
            {
                sb.AppendFormat("{0}\t", col.ColumnName);
            }
            sb.Append("\r\n");

            // Every cell is followed by a tab, including the last one, and every row ends with
            // CRLF.
            foreach (DataRow row in dataTable.Tables[0].Rows)
            {
                foreach (object item in row.ItemArray)
                {
                    // Convert to text and remove all HTML
                    string strTemp;
                    // Comments are stripped before tags because a comment can contain a > that
                    // would end the tag pattern early. Both patterns use (.|\n) so a match can
                    // span lines, and each match becomes a space. CRLF and tabs are then turned
                    // into spaces so a value cannot break the row or column layout. For example
                    // "<b>Pump</b>\r\nA" becomes " Pump  A".
                    strTemp = System.Text.RegularExpressions.Regex.Replace(item.ToString(), "<!--(.|\\n)*?-->", " "); //Remove HTML comments
                    strTemp = System.Text.RegularExpressions.Regex.Replace(strTemp, "<(.|\\n)*?>", " ");	//Remove HTML-Tags
                    sb.AppendFormat("{0}\t", strTemp.Replace("\r\n", " ").Replace("\t", " "));
                }

                sb.Append("\r\n");
            }
            #endregion

            // Output headers so that the file will be downloaded rather than rendered
            Response.AddHeader("content-disposition", "attachment;filename=JobExport.xls");
            Response.Charset = "";

            Response.Cache.SetCacheability(HttpCacheability.Private);
            Response.ContentType = "application/vnd.ms-excel";

            StringWriter stringWrite = new StringWriter();
            HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            Response.Write(sb.ToString());
            // Response.End stops the request here, so the page's own markup is not appended to the
            // exported text.
            Response.End();
        }
        #endregion

        #region Link Buttons
        /// <summary>
        /// Prepares the add-job form and hides the list. It fills the supplier, country and
        /// currency lists and clears the text fields. The date comes from Globals.TimeZoneOffSet,
        /// the exchange rate is set to 1 and the default currency is preselected.
        /// </summary>
        protected void BtnAddNew_Click(object sender, System.EventArgs e)
        {
            BindSuppliers();
            BindBreweryLocation();
            //show and view items
            PanelJobList.Visible = false;
            PanelJobDetail.Visible = true;
            LabelCreateJobHeading.Visible = true;
            LabelJobHeading.Visible = false;

            RTBJobNumber.Text = "";
            RTBJobName.Text = "";
            RDPDatePurchase.SelectedDate = Globals.TimeZoneOffSet;
            RTBSite.Text = "";
            RNTBExchangeRate.Value = 1;


            CurrencyList currencyList = new CurrencyList();
            currencyList.Load();
            DDLCurrency.DataSource = currencyList;
            DDLCurrency.DataBind();
            // The placeholder at index 0 has value 0, and BtnSaveChanges refuses to save while it
            // is selected.
            DDLCurrency.Items.Insert(0, new ListItem("--- " + GetStringFromResource("SelectCurrency") + " ---", "0"));
            DDLCurrency.SelectedValue = CurrencyList.GetDefaultCurrencyID().ToString();
        }

        /// <summary>
        /// Creates the job only when a real currency is chosen. Otherwise a localized alert is
        /// shown and the form stays open.
        /// </summary>
        protected void BtnSaveChanges_Click(object sender, System.EventArgs e)
        {
            if (DDLCurrency.SelectedIndex > 0)
            {
                PanelJobList.Visible = true;
                PanelJobDetail.Visible = false;
                LabelCreateJobHeading.Visible = false;
                LabelJobHeading.Visible = true;

                BeldeRen.JobList jobList = new BeldeRen.JobList(UserID);
                // The job is obtained from jobList.Add() and its fields are set afterward. The
                // redirect below opens it by its ID.
                Job job = jobList.Add();
                job.JobNumber = RTBJobNumber.Text;
                // SelectedDate is nullable, so this cast throws if no purchase date is picked.
                job.JobDate = (DateTime)RDPDatePurchase.SelectedDate;
                job.Site = RTBSite.Text;
                job.Name = RTBJobName.Text;
                job.CurrencyID = int.Parse(DDLCurrency.SelectedValue);
                job.ExchangeRate = (decimal)RNTBExchangeRate.Value;
                // The country and supplier placeholders carry value 0, so leaving them unselected
                // stores 0.
                job.CountryID = Convert.ToInt32(DropDownListJobCountry.SelectedValue);
                job.SupplierID = Convert.ToInt32(DropDownListSupplier.SelectedValue);

                Response.Redirect(string.Format("{0}ShowJobDetail.aspx?JobID={1}", ResolveUrl("~/"), job.ID));
            }
            else
            {
                ClientScript.RegisterStartupScript(GetType(), "alert16", "alert('" + GetLocalResourceObject("AlertMSG.NonCurrencySelect").ToString() + "');", true);
            }
        }

        /// <summary>
        /// Applies the page size from dlPageSize, stores it in Session and reloads the list, as
        /// dlPageSize_SelectedIndexChanged also does.
        /// </summary>
        protected void GridViewJobList_SelectedIndexChanged(object sender, EventArgs e)
        {
            GridViewJobList.PageSize = Convert.ToInt32(dlPageSize.SelectedValue);
            Provider db = new Provider();
            Session["PageSize"] = dlPageSize.SelectedValue;
            LoadJobList(CDBFilter1.Filter);
        }

        /// <summary>
        /// Returns to the list without saving. The fields keep their values until BtnAddNew resets
        /// them.
        /// </summary>
        protected void LBtnCancel_Click(object sender, System.EventArgs e)
        {
            //Show and hide items
            PanelJobList.Visible = true;
            PanelJobDetail.Visible = false;
            LabelCreateJobHeading.Visible = false;
            LabelJobHeading.Visible = true;
        }

        /// <summary>
        /// SaveFilter runs before LoadJobList reads CDBFilter1.Filter, so the reload uses the
        /// criteria just entered.
        /// </summary>
        protected void LBtnJobSearch_Click(object sender, System.EventArgs e)
        {
            CDBFilter1.SaveFilter();
            LoadJobList(CDBFilter1.Filter);
        }
        #endregion

        #region Imports
        /// <summary>
        /// Binds suppliers by SUPPLIER_ID and NAME and prepends a blank item with value 0, so a
        /// no-supplier choice is always present. BindBreweryLocation does the same for countries
        /// with COUNTRY_ID.
        /// </summary>
        private void BindSuppliers()
        {
            DataSet dtSuppliers = BeldeRen.DataProvider.Provider.GetSuppliers();
            DropDownListSupplier.DataSource = dtSuppliers.Tables[0].DefaultView;
            DropDownListSupplier.DataValueField = "SUPPLIER_ID";
            DropDownListSupplier.DataTextField = "NAME";
            DropDownListSupplier.DataBind();
            DropDownListSupplier.Items.Insert(0, new ListItem("  ", "0"));
        }

        private void BindBreweryLocation()
        {
            DataSet dtCountries = BeldeRen.DataProvider.Provider.GetCountryList();
            DropDownListJobCountry.DataSource = dtCountries.Tables[0].DefaultView;
            DropDownListJobCountry.DataValueField = "COUNTRY_ID";
            DropDownListJobCountry.DataTextField = "NAME";
            DropDownListJobCountry.DataBind();
            DropDownListJobCountry.Items.Insert(0, new ListItem("  ", "0"));
        }

        /// <summary>
        /// Imports only when a real tender is selected, since index 0 is always the placeholder
        /// added by LinkButtonImportJobs_Click. The rate from RNTBExchangeRate0 is passed even when
        /// its row is hidden because the currencies match.
        /// </summary>
        protected void LinkButtonImport_Click(object sender, EventArgs e)
        {
            if (DropdownListiSpecProjects.SelectedIndex > 0)
            {
                BeldeRen.JobList jobList = new BeldeRen.JobList(UserID, false);
                jobList.Import(Convert.ToInt32(DropdownListiSpecProjects.SelectedValue), Convert.ToDecimal(RNTBExchangeRate0.Value));
                // Redirecting to the same URL reloads the page as a first request. Page_Load then
                // closes the import panel and rebuilds the list, including the imported jobs.
                Response.Redirect(Request.RawUrl);
            }
            else
            {
                ClientScript.RegisterStartupScript(GetType(), "select", "alert('" + GetStringFromResource("SelectContract") + "');", true);
            }
        }
        /// <summary>
        /// Opens the import form with the tenders returned by LoadTendersToImportIntoCDB, bound by
        /// ID and Name, and hides the list and the add-job form.
        /// </summary>
        protected void LinkButtonImportJobs_Click(object sender, EventArgs e)
        {
            // Load tenders.
            Projects lstTenders = new Projects(UserID);
            lstTenders.LoadTendersToImportIntoCDB();

            DropdownListiSpecProjects.DataSource = lstTenders;
            DropdownListiSpecProjects.DataValueField = "ID";
            DropdownListiSpecProjects.DataTextField = "Name";

            DropdownListiSpecProjects.DataBind();

            // The count is checked before the placeholder is inserted. With no tenders the
            // placeholder says none are available; otherwise it asks the user to pick one.
            if (DropdownListiSpecProjects.Items.Count == 0)
            {
                LinkButtonImport.Visible = false;
                DropdownListiSpecProjects.Items.Insert(0, new ListItem("--- " + GetStringFromResource("NoAvailableImport") + " ---", "0"));
            }
            else
            {
                LinkButtonImport.Visible = true;
                DropdownListiSpecProjects.Items.Insert(0, new ListItem("--- " + GetStringFromResource("SelectContract") + " ---", "0"));
            }

            PanelJobList.Visible = false;
            PanelImport.Visible = true;
            PanelJobDetail.Visible = false;
            LabelCreateJobHeading.Visible = true;
            LabelJobHeading.Visible = false;

            // The rate row and the import button start hidden whatever the branch above set.
            // DropdownListiSpecProjects_SelectedIndexChanged shows them once a tender is picked.
            RowProjectExchangeRate.Visible = false;
            LinkButtonImport.Visible = false;
        }

        protected void LinkButtonCancel_Click(object sender, EventArgs e)
        {
            //Show and hide items
            PanelJobList.Visible = true;
            PanelImport.Visible = false;
            PanelJobDetail.Visible = false;
            LabelCreateJobHeading.Visible = false;
            LabelJobHeading.Visible = true;
        }

        /// <summary>
        /// Index 0 is the placeholder, so picking it hides both the rate row and the import button.
        /// </summary>
        protected void DropdownListiSpecProjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (DropdownListiSpecProjects.SelectedIndex != 0)
            {
                int projectCurrencyID = Project.GetCurrencyID(Convert.ToInt32(DropdownListiSpecProjects.SelectedValue));
                int defaultCurrencyID = CurrencyList.GetDefaultCurrencyID();

                // The rate row appears only when the tender's currency differs from the default
                // currency. LabelForeignCurrency gets "1 ", the default symbol and " = ".
                // LabelBaseCurrency gets the tender's symbol and its awarded date as day, short
                // month name and four-digit year.
                if (projectCurrencyID != defaultCurrencyID)
                {
                    RowProjectExchangeRate.Visible = true;
                    LabelForeignCurrency.Text = string.Format("1 {0} = ",
                        Currency.GetSymbol(defaultCurrencyID));
                    LabelBaseCurrency.Text = string.Format("{0} on {1}",
                        Currency.GetSymbol(projectCurrencyID), Project.GetAwardedDate(Convert.ToInt32(DropdownListiSpecProjects.SelectedValue)).ToString("dd MMM yyyy"));
                }
                else
                {
                    RowProjectExchangeRate.Visible = false;
                }

                LinkButtonImport.Visible = true;
            }
            else
            {
                RowProjectExchangeRate.Visible = false;
                LinkButtonImport.Visible = false;
            }
        }

        /// <summary>
        /// For each data row, points both links at ShowJobDetail.aspx for the row's ID and sets the
        /// heading text from Name. It also wires the expand image to the client ShowDetail function
        /// using the client IDs of the detail table and the image.
        /// </summary>
        protected void GridViewJobList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                int jobID = Convert.ToInt32(DataBinder.Eval(e.Row.DataItem, "ID"));

                //Assign the heading and tender hyperlinks
                ((HyperLink)e.Row.FindControl("HyperLinkShowDetails")).NavigateUrl = string.Format("{0}ShowJobDetail.aspx?JOBID={1}", ResolveUrl("~/"), jobID);
                ((HyperLink)e.Row.FindControl("HyperLinkJobHeading")).NavigateUrl = string.Format("{0}ShowJobDetail.aspx?JobID={1}", ResolveUrl("~/"), jobID);

                //Assign the heading label
                ((HyperLink)e.Row.FindControl("HyperLinkJobHeading")).Text = Convert.ToString(DataBinder.Eval(e.Row.DataItem, "Name"));

                //Link the table
                HtmlTable tbDetail = ((HtmlTable)e.Row.FindControl("tbDetail"));

                //Link the image button
                ImageButton imgExpand = (ImageButton)e.Row.FindControl("imgExpand");
                imgExpand.Attributes.Add("onclick", string.Format("JavaScript:return ShowDetail('{0}', '{1}');",
                                                                    tbDetail.ClientID, imgExpand.ClientID));

                // The ExpandJobDetail Session value, set by btnExpand and btnCollapse, decides the
                // starting state. "false" or no value hides the detail table and shows the plus
                // icon; any other value shows it with the minus icon.
                if (Session["ExpandJobDetail"] != null)
                {
                    if (Session["ExpandJobDetail"].ToString() == "false")
                    {
                        //Collapse detail
                        tbDetail.Style.Add("display", "none");

                        //Change the image source
                        imgExpand.ImageUrl = String.Format("~/App_Themes/{0}/img/icons/treeicons/Plus.gif", Page.Theme);
                        imgExpand.AlternateText = GetLocalResourceObject("btnExpandResource1.Text").ToString();
                    }
                    else
                    {
                        //Expand detail
                        tbDetail.Style.Add("display", "");

                        //Change the image source
                        imgExpand.ImageUrl = String.Format("~/App_Themes/{0}/img/icons/treeicons/Minus.gif", Page.Theme);
                        imgExpand.AlternateText = GetLocalResourceObject("btnCollapseResource1.Text").ToString();
                    }
                }
                else
                {
                    //no specified detail Option 
                    tbDetail.Style.Add("display", "none");
                    imgExpand.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Plus.gif", Page.Theme);
                    imgExpand.AlternateText = GetLocalResourceObject("btnExpandResource1.Text").ToString();
                }
            }
        }

        /// <summary>
        /// The new page index is set before rebinding, so the grid shows that page when LoadJobList
        /// binds the full list.
        /// </summary>
        protected void GridViewJobList_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            GridViewJobList.PageIndex = e.NewPageIndex;
            LoadJobList(CDBFilter1.Filter);
        }

        /// <summary>
        /// The choice is kept in Session so that later paging, sorting and searching keep it;
        /// RowDataBound applies it during the rebind.
        /// </summary>
        protected void btnExpand_Click(object sender, EventArgs e)
        {
            Session["ExpandJobDetail"] = "true";
            LoadJobList(CDBFilter1.Filter);
        }

        protected void btnCollapse_Click(object sender, EventArgs e)
        {
            Session["ExpandJobDetail"] = "false";
            LoadJobList(CDBFilter1.Filter);
        }

        protected void dlPageSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            Session["PageSize"] = dlPageSize.SelectedValue;
            LoadJobList(CDBFilter1.Filter);
        }

        protected void dlSortBy_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadJobList(CDBFilter1.Filter);
        }

        /// <summary>
        /// Loads every job that matches the filter and sorts it by the dlSortBy value. The whole
        /// list is bound to the grid, which does its own paging using the dlPageSize value. The
        /// full count is then passed to JobCountDisplay.
        /// </summary>
        protected void LoadJobList(BeldeRen.CDBFilter Filter)
        {
            BeldeRen.JobList jobList = new BeldeRen.JobList(UserID, false);
            jobList.Load(Filter);

            jobList.SortField = dlSortBy.SelectedValue;
            jobList.Sort();

            //Assign the data 
            GridViewJobList.PageSize = int.Parse(dlPageSize.SelectedValue);
            GridViewJobList.DataSource = jobList;
            GridViewJobList.DataBind();

            //Display the result of search 
            JobCountDisplay(GridViewJobList, jobList.Count);
        }

        /// <summary>
        /// Shows which rows are on screen out of the total. Rows.Count covers only the current page
        /// while count covers the whole list, so zero rows means nothing matched; in that case the
        /// sort controls are hidden.
        /// </summary>
        protected void JobCountDisplay(GridView oGridView, int count)
        {
            if (oGridView.Rows.Count == 0)
            {
                LabelDisplayCount.Text = GetLocalResourceObject("LabelDisplayCountResource1.NotFoundText").ToString();
                LabelSort.Visible = false;
                dlSortBy.Visible = false;
            }
            else
            {
                #region Get Display Range
                // Example with page size 50, page index 2 and 120 jobs: displayStr is 100, and
                // displayEnd is 150 cut back to 120. The label is then formatted with 101, 120 and
                // 120.
                int displayStr = Convert.ToInt32(oGridView.PageIndex) * Convert.ToInt32(dlPageSize.SelectedValue);
                int displayEnd = (Convert.ToInt32(oGridView.PageIndex) + 1) * Convert.ToInt32(dlPageSize.SelectedValue);
                if (count < displayEnd)
                {
                    displayEnd = count;
                }
                #endregion

                LabelDisplayCount.Text = String.Format(GetLocalResourceObject("LabelDisplayCountResource1.Text").ToString(), displayStr + 1, displayEnd, count);

                LabelSort.Visible = true;
                dlSortBy.Visible = true;
            }
        }

        /// <summary>
        /// Only reveals the inline supplier form; the supplier dropdown is unchanged until a save.
        /// </summary>
        protected void LinkButtonAddSupplier_Click(object sender, EventArgs e)
        {
            PanelAddSupplier.Visible = true;
        }

        /// <summary>
        /// An empty name is ignored and the form stays open.
        /// </summary>
        protected void LinkButtonSaveSupplier_Click(object sender, EventArgs e)
        {
            if (TextBoxSupplier.Text != "")
            {
                BusinessUnits suppliers = new BusinessUnits(UserID);
                suppliers.LoadByType((int)BusinessUnitType.Vendor, 1);
                BusinessUnit supplier = suppliers.Add();
                supplier.ParentID = 2; // the root unit of the vendors, which LoadByType leaves out
                supplier.UnitTypeID = (int)BusinessUnitType.Vendor;
                supplier.Name = TextBoxSupplier.Text;

                // The supplier list is rebound and the new supplier's ID selected, then the name
                // box is cleared and the form hidden.
                BindSuppliers();
                DropDownListSupplier.SelectedValue = supplier.ID.ToString();
                TextBoxSupplier.Text = "";
                PanelAddSupplier.Visible = false;
            }
        }

        /// <summary>
        /// Discards the typed name and hides the form without touching the supplier list.
        /// </summary>
        protected void LinkButtonCancelSupplier_Click(object sender, EventArgs e)
        {
            TextBoxSupplier.Text = "";
            PanelAddSupplier.Visible = false;
        }

        #endregion

        #endregion
    }
}
