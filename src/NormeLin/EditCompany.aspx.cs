/*
 * Shows a business unit's name and country, chosen by the UnitID query string, for users with edit
 * rights on vendors. Page_Load checks access, fills the country list, and on first load copies the
 * unit's values into the form. LinkButtonSave_Click loads the unit again and sets the form's
 * values on it.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


using BeldeRen; 

namespace NormeLin {
	public partial class EditCompany : NormeLin.App_Data.BasePage
	{

        protected void Page_Load(object sender, EventArgs e)
        {
            if (UserID == 0 || !GroupManager.IsEnable(UserID, Function.Vendors, Permisson.Edit))
            {
                // Redirect with its default arguments ends the response, so the code below does
                // not run for a refused user.
                Response.Redirect("blank.aspx");
            }

            if (!IsPostBack)
            {
                // Populate DropDownList Country
                DropDownListCountry.DataSource = BeldeRen.DataProvider.Provider.GetCountryList();
                DropDownListCountry.DataValueField = "COUNTRY_ID";
                DropDownListCountry.DataTextField = "NAME";
                DropDownListCountry.DataBind();
                // The blank item's value "0" lets a unit with CountryID 0 be selected.
                DropDownListCountry.Items.Insert(0, new ListItem(" ", "0"));
    
                // A missing UnitID converts to 0, while a non-numeric one throws FormatException.
                int iUnitID = Convert.ToInt32(Request.QueryString["UnitID"]);
                BusinessUnit bu = new BusinessUnit(iUnitID, "");
                TextBoxName.Text = bu.Name;

                // A CountryID that matches no list value makes this setter throw.
                DropDownListCountry.SelectedValue = bu.CountryID.ToString();
            }
        }


        protected void LinkButtonSave_Click(object sender, EventArgs e)
        {
            int iUnitID = Convert.ToInt32(Request.QueryString["UnitID"]);
            BusinessUnit bu = new BusinessUnit(iUnitID, "");
            bu.Name = TextBoxName.Text;
            // Choosing the blank item sets CountryID to 0.
            bu.CountryID = Convert.ToInt32(DropDownListCountry.SelectedValue);

        }



    }
}
