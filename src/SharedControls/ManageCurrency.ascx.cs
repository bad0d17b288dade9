/*
 * Code-behind for a user control that lists currencies in a Telerik grid and edits one currency at
 * a time in PanelEdit1. Each handler builds a fresh CurrencyList, sorts it ascending (by Name in
 * the handlers), binds it to gdCurrency and then finds the chosen currency in one of two ways: by
 * ID, or by a row index offset by the grid page. Hidden fields carry state between postbacks.
 * Selected_ID holds the edited currency ID, hdGridSelected the row to highlight, SelectedIndex the
 * row targeted for deletion, and hdButtonAction an ACTION|index command. GroupManager permissions
 * for create, edit and delete gate the buttons and also the server-side delete.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Telerik.Web.UI;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace SharedControls
{
    public partial class ManageCurrency : BaseUserControl
    {
        #region VARIABLES del usercontrol
        /// <summary>
        /// Reassigned in every request path before use; Edit reads from whatever list this field
        /// holds, so callers must assign and sort it first.
        /// </summary>
        protected CurrencyList oCurrencies;
        #endregion VARIABLES

        #region METODOS

        #region Metodos del evento Page

        /// <summary>
        /// Runs on every request: passes the culture's currency decimal separator to the client
        /// keypress check, applies skins, rebinds on postbacks and reapplies permissions each time.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            /* JAVASCRIPT VALIDATION */
            this.txtXrate.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',true, true,this.value, event)",
                Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));

            /* SKIN */
            gdCurrency.Skin = Skin(false, false);
            ntfCurrency.Skin = Skin(false, false);

            /* repintar la grilla en cada postback */
            if (this.Page.IsPostBack)
            {
               
                // On postback the grid gets a freshly built, ascending-sorted list, so its rows
                // exist before the event handlers that run after Page_Load index into
                // gdCurrency.Items.
                oCurrencies = new CurrencyList();
                oCurrencies.SortOrder = SortOrder.Ascending;
                oCurrencies.Sort();
                gdCurrency.DataSource = oCurrencies;
                gdCurrency.DataBind();
            }
            
            /* SETEO DE PERMISOS */
            bool bAdd = true;
            bool bEdit = true;
            bool bDelete = true;

            // Permissions are evaluated on every request, not only on first load, so the button
            // states always reflect the current group rights.
            bAdd = GroupManager.IsEnable(UserID, Function.FrmBC_BL_Currency, Permisson.Create);
            bEdit = GroupManager.IsEnable(UserID, Function.FrmBC_BL_Currency, Permisson.Edit);
            bDelete = GroupManager.IsEnable(UserID, Function.FrmBC_BL_Currency, Permisson.Delete);

            btnAddCurrency.Enabled = bAdd;
            btnSaveChanges.Enabled = bEdit;
            btnDelete.Enabled = bDelete;

            if (bDelete)
            {
                // The click runs the client Delete() and returns false, which cancels the button's
                // own postback; deletion on the server is handled by the DELETE command of
                // ButtonAction_Click.
                btnDelete.Attributes.Add("onclick", "Delete();return false;");
            }  
        }

        #endregion Metodos del evento Page

        #region Metodo Initialize que inicializa el control

        /// <summary>
        /// Call on first show: binds the sorted list and hides the editor panel so no currency is
        /// open for editing.
        /// </summary>
        public void Initialize()
        {
            oCurrencies = new CurrencyList();
            oCurrencies.SortOrder = SortOrder.Ascending;
            oCurrencies.Sort();
            gdCurrency.DataSource = oCurrencies;
            gdCurrency.DataBind();
            UIControlUtils.SetControlVisibility(this.PanelEdit1, false);
        }

        #endregion

        #region metodos de los eventos del control

        protected void btnAddCurrency_Click(object sender, EventArgs e)
        {            
            oCurrencies = new CurrencyList();
            // Only the new currency's ID is kept, because the list is discarded and rebuilt sorted
            // by Name so the new item lands in its sorted position.
            Currency oCurrency = oCurrencies.Add();
            oCurrencies.Clear();            
            oCurrencies = new CurrencyList();
            oCurrencies.SortOrder = SortOrder.Ascending;            
            oCurrencies.SortField = "Name";
            oCurrencies.Sort();                          
            gdCurrency.DataSource = oCurrencies;
            gdCurrency.DataBind();
            // Edit must run after oCurrencies is reassigned, since it looks the ID up in that
            // field.
            this.Edit(oCurrency.ID);            
            this.hdGridSelected.Value = this.ReturnSelectedRow(oCurrency.ID, oCurrencies);
            SetGridsRowSelected();
            // GetItemIndex yields two numbers, used here as the row within a page and the page
            // index; for example {3, 1} selects row 3 on the second page.
            int[] item = BaseCollection.GetItemIndex(this.oCurrencies, oCurrency);  
            SelectedIndex.Value = item[0].ToString();
            gdCurrency.CurrentPageIndex = item[1];            
        }               

        /// <summary>
        /// Linear scan that returns the zero-based position of CurrencyID in the given list as
        /// text, or "-1" when absent, the value SetGridsRowSelected treats as no selection; IDs [7,
        /// 2, 9] with CurrencyID 9 give "2".
        /// </summary>
        protected string ReturnSelectedRow(int CurrencyID, CurrencyList oCurrencies)
        {
            int cont = 0;
            foreach (Currency obj in oCurrencies)
            {                
                if (obj.ID == CurrencyID)
                {
                    return cont.ToString();                    
                }
                cont++;
            }

            return "-1";
        }

        protected void btnSaveChanges_Click(object sender, EventArgs e)
        {
            ntfCurrency.Text = GetLocalResourceObject("ChangeSaved").ToString();
            ntfCurrency.Show();
            
            /*update el objeto en memoria*/
            oCurrencies = new CurrencyList();
            // Looks up the edited currency by the ID that Edit stored in Selected_ID.
            Currency oCurrency = oCurrencies.ItemByID(Convert.ToInt32(this.Selected_ID.Value));           

            // Checking Default first clears IsDefault on every currency in this list, so once the
            // edited one is set it is the only default in it; when unchecked, the label shows the
            // existing default as the base for the rate.
            if (chkDefault.Checked == true)
            {
                foreach (Currency oCurrencyFor in oCurrencies)
                {
                    oCurrencyFor.IsDefault = false;
                }
                LabelExchangeRate.Text = "";
            }
            else
            {
                foreach (Currency oCurrencyFor in oCurrencies)
                {
                    if (oCurrencyFor.IsDefault == true)
                    {
                        LabelExchangeRate.Text = String.Format("1 {0}({1}) = ", oCurrencyFor.Name, oCurrencyFor.Symbol);
                        break;
                    }
                }
            }

            oCurrency.Name = this.TxtBox_Editing.Text;
            LabelThisCurrency.Text = this.TxtBox_Editing.Text;

            oCurrency.Symbol = this.txtSymbol.Text;
            oCurrency.IsDefault = chkDefault.Checked;
            // Convert.ToDecimal parses with the current culture, the same one whose separator the
            // keypress check allows; text that does not parse throws here.
            oCurrency.ExchangeRate = Convert.ToDecimal(this.txtXrate.Text);

            // A default currency has its rate and its checkbox locked, the same as Edit does on
            // load.
            txtXrate.Enabled = (!chkDefault.Checked);
            chkDefault.Enabled = (!chkDefault.Checked);

            /*Rebind grilla*/            
            oCurrencies.Clear();
            // Rebuilt after the updates so the grid shows the new name in its sorted place; the
            // row to highlight is then looked up in this new list.
            oCurrencies = new CurrencyList();
            oCurrencies.SortOrder = SortOrder.Ascending;
            oCurrencies.SortField = "Name";
            oCurrencies.Sort();
            gdCurrency.DataSource = oCurrencies;
            gdCurrency.DataBind();
            this.hdGridSelected.Value = this.ReturnSelectedRow(oCurrency.ID, oCurrencies);
            SetGridsRowSelected();  
        }

        /// <summary>
        /// Dispatches the ACTION|index command held in hdButtonAction, e.g. "CURRENCYGRID|4" opens
        /// the fifth row of the current page.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string[] cadena;
            char[] separador = new char[1];
            separador[0] = '|';
            cadena = hdButtonAction.Value.Split(separador);

            string accion;
            accion = cadena[0];
            // Sorted by Name like the grid, so grid row positions map onto list positions.
            oCurrencies = new CurrencyList();
            oCurrencies.SortOrder = SortOrder.Ascending;            
            oCurrencies.SortField = "Name";
            oCurrencies.Sort();
            switch (accion)
            {
                case ("CURRENCYGRID"):

                    // Resets the row markers kept in hidden fields before another row is opened.
                    DeleteIndex.Value = "-1";
                    FromWhere.Value = "-1";
                    EditIndex.Value = "-1";
                    
                    // The row index is relative to the current page; with PageSize 10 on page
                    // index 2, row 4 maps to list position 4 + 2*10 = 24.
                    if (cadena[1].ToString() == "0")
                        Edit(oCurrencies[0].ID);
                    else
                        Edit(oCurrencies[Convert.ToInt32(cadena[1]) + (gdCurrency.CurrentPageIndex * gdCurrency.PageSize)].ID);

                    SetGridsRowSelected();
                    break;

                case ("DELETE"):

                    // Permission is checked again here because this command arrives through a
                    // hidden field rather than through the button's enabled state.
                    if (!GroupManager.IsEnable(UserID, Function.FrmBC_BL_Currency, Permisson.Delete))
                        break;
                    this.Delete();
                    oCurrencies = new CurrencyList();
                    oCurrencies.SortOrder = SortOrder.Ascending;
                    oCurrencies.SortField = "Name";
                    oCurrencies.Sort();
                    gdCurrency.DataSource = oCurrencies;

                    // If binding after the delete throws, the grid steps back one page and binds
                    // once more, with no further fallback.
                    try
                    {
                        gdCurrency.DataBind();
                    }
                    catch
                    {
                        gdCurrency.CurrentPageIndex = gdCurrency.CurrentPageIndex - 1;
                        gdCurrency.DataBind();
                    }
                    
                    DeleteIndex.Value = "-1";
                    FromWhere.Value = "-1";
                    EditIndex.Value = "-1";
                    // Clears the selection and hides the editor after the delete attempt.
                    hdGridSelected.Value = "-1";
                    SetGridsRowSelected();
                    UIControlUtils.SetControlVisibility(PanelEdit1, false);
                    break;
            }
        }

        /// <summary>
        /// Loads a currency by ID from the current oCurrencies into the editor fields, records the
        /// ID in Selected_ID for btnSaveChanges_Click, and shows the panel.
        /// </summary>
        private void Edit(int id)
        {
            this.Selected_ID.Value = id.ToString();
            Currency oCurrency = oCurrencies.ItemByID(id);
            TxtBox_Editing.Text = oCurrency.Name;
            txtSymbol.Text = oCurrency.Symbol;
            txtXrate.Text = oCurrency.ExchangeRate.ToString();
            chkDefault.Checked = oCurrency.IsDefault;
            txtXrate.Enabled = (!chkDefault.Checked);
            chkDefault.Enabled = (!chkDefault.Checked);
            LabelThisCurrency.Text = oCurrency.Name;

            // A default currency shows no base label; otherwise the label reads like "1 Euro(€) =
            // ", using the first default found.
            if (oCurrency.IsDefault == true)
            {
                LabelExchangeRate.Text = "";
            }
            else
            {
                foreach (Currency oCurrencyFor in oCurrencies)
                {
                    if (oCurrencyFor.IsDefault == true)
                    {
                        LabelExchangeRate.Text = String.Format("1 {0}({1}) = ", oCurrencyFor.Name, oCurrencyFor.Symbol);
                        break;
                    }
                }
            }
            UIControlUtils.SetControlVisibility(PanelEdit1, true);
        }

        /// <summary>
        /// Picks the target by SelectedIndex plus the page offset in a Name-sorted list, the same
        /// mapping as CURRENCYGRID. The default currency is refused with an alert, and any other
        /// currency is removed only when isRemoveable allows it and its ID is not 1.
        /// </summary>
        private void Delete()
        {
            oCurrencies = new CurrencyList();
            oCurrencies.SortOrder = SortOrder.Ascending;            
            oCurrencies.SortField = "Name";
            oCurrencies.Sort();
            Currency oCurrency = oCurrencies[Convert.ToInt32(SelectedIndex.Value) + (gdCurrency.CurrentPageIndex * gdCurrency.PageSize)];
            string JavaScript = string.Empty;

            if (oCurrency.IsDefault == true)
            {
                // Single quotes in the resource text are escaped so the alert's string literal
                // stays intact.
                JavaScript = String.Format("alert('{0}');", GetLocalResourceObject("CannotDeleteDefault").ToString().Replace("'", "\\'"));
                RegisterJavaScript(JavaScript);
                return;
            }

            if (oCurrencies.isRemoveable(oCurrency.ID) == true && oCurrency.ID != 1)
            {
                oCurrencies.Remove(oCurrency.ID);
                ntfCurrency.Text = GetLocalResourceObject("ItemDeleted").ToString();
                ntfCurrency.Show();
            }
            else
            {
                JavaScript = string.Format("alert('{0}');",
                    GetLocalResourceObject("LabelCannotDeleted").ToString().Replace("'", "\\'"));
                RegisterJavaScript(JavaScript); 
            }
            return;
        }

        /// <summary>
        /// Hides the editor and clears the highlighted row.
        /// </summary>
        protected void btnClose_Click(object sender, EventArgs e)
        {
            UIControlUtils.SetControlVisibility(PanelEdit1, false);
            this.hdGridSelected.Value = "-1";
            SetGridsRowSelected();
        }

        /// <summary>
        /// Making a currency the default forces its rate to 1 and locks the field; unchecking only
        /// unlocks it.
        /// </summary>
        protected void chkDefault_CheckedChanged(object sender, EventArgs e)
        {
            if (chkDefault.Checked == true)
            {
                this.txtXrate.Text = "1";
                this.txtXrate.Enabled = false;
            }
            else
                this.txtXrate.Enabled = true;
        }

        /// <summary>
        /// hdGridSelected holds a row index into gdCurrency.Items, or -1 for none.
        /// </summary>
        protected void SetGridsRowSelected()
        {
            if (Convert.ToInt32(hdGridSelected.Value) != -1)
                this.gdCurrency.Items[Convert.ToInt32(this.hdGridSelected.Value)].Selected = true;
        }

        #endregion metodos de los eventos del control

        protected void TxtBox_Editing_TextChanged(object sender, EventArgs e)
        {

        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {

        }

        #endregion  METODOS
    }
}
