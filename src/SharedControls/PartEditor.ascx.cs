/*
 * Loads one part by ID into an editing panel of text boxes and drop-downs, and copies the edited
 * values back onto the part when the user submits. Initialize is the entry point. It stores the
 * part ID and working mode in hidden fields, fills the form through BindFields, and attaches
 * client-side keypress filters that depend on the current culture's decimal separator. Both submit
 * buttons go through SavePart, which validates the required fields, parses each box into the part,
 * rebinds the form and raises a client-side 'OnPartEdited' event. ButtonAction_Click lets client
 * script show or hide the editor by writing a command into hdButtonAction and posting back.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Threading;

using BeldeRen;

namespace SharedControls
{
    public partial class PartEditor : BaseUserControl
    {
        /// <summary>
        /// Loading does nothing: fields are filled only through Initialize, so an ordinary postback
        /// keeps what the user typed, held in view state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A part ID of zero means there is nothing to edit, so the panel is hidden and the hidden
        /// fields keep their earlier values.
        /// </summary>
        public void Initialize(int iPartID, WorkingMode workingMode)
        {
            if (iPartID != 0)
            {
                // These hidden fields carry the mode and ID across postbacks. hdPartID must be
                // written before BindFields, because BindFields and SavePart read the ID back from
                // it.
                hdWorkingMode.Value = ((int)workingMode).ToString();
                hdPartID.Value = iPartID.ToString();
                BindFields();

                // Each filter passes the culture's currency decimal separator plus two flags to
                // the client function vNumbers. The five free number boxes use (false, true), the
                // currency boxes and the part cost use (true, false), and the count and period
                // boxes use (false, false).
                txtNumber1.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, true,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                txtNumber2.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, true,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                txtNumber3.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, true,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                txtNumber4.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, true,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                txtNumber5.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, true,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));

                TextCurrency1.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                TextCurrency2.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                TextCurrency3.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                TextCurrency4.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                TextCurrency5.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));

                txtDeliveryPeriod.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                txtPartCost.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                txtQtyCrane.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                txtQtyTotal.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                txtRecSpareQty.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                txtReplaceIntMonth.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                txtReplaceIntQty.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            }
            else
            {
                PanelEditor.Visible = false;
            }
        }


        /// <summary>
        /// The designer hook runs before the base initialisation, as the existing comment requires.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }


        /// <summary>
        /// Builds fresh Part and Project objects from the ID stored in hdPartID and overwrites
        /// every form control with their values, so any unsaved input in the form is replaced.
        /// </summary>
        private void BindFields()
        {
            BeldeRen.Part part = new BeldeRen.Part(Convert.ToInt32(hdPartID.Value), UserID);

            Project current = new Project(part.ProjectID, UserID);

            txtPartNumber.Text = part.Number;
            // The three-section format gives positives, negatives and zero separate patterns with
            // two decimals, e.g. 1234.5 becomes "1,234.50" (grouping per culture), -3 becomes
            // "-3.00" and 0 becomes "0.00".
            txtPartCost.Text = part.Cost.ToString("#,##0.00;-#,##0.00;0.00");

            LabelCostSimbol.Text = current.CurrencySymbol;
            // The cost label turns red only when all three hold: the cost is zero, the user is a
            // vendor user, and the project is in Draft_Revise status.
            if (part.Cost == 0 && User.isVendorUser(UserID) && Project.GetApprovalStatus(part.ProjectID) == BeldeRen.ApprovalStatus.Draft_Revise)
            {
                LabelCost.CssClass = "elreNo_RedText";
            }
            else
            {
                LabelCost.CssClass = "";
            }

            txtPartName.Text = part.Name;
            txtManPartNo.Text = part.ManPartNo;
            txtMarkDwg.Text = part.MarkDwg;
            txtSpecSize.Text = part.SpecificationSize;
            txtPartLocations.Text = part.Location;
            txtOrigManuf.Text = part.OrigManuf;
            txtOrigManNo.Text = part.OrigManNo;

            txtDeliveryPeriod.Text = part.DeliveryPeriod.ToString();

            // Index 1 is the fallback selection when no item matches. Index 0 is the entry that
            // SavePart rejects as "no unit selected".
            drpQtyUnit.SelectedIndex = 1;
            int i = 0;
            foreach (ListItem item in drpQtyUnit.Items)
            {
                // CompareTo returns 0 only on an equal string. A null QtyUnit compares greater
                // than nothing, so it matches no item and the fallback stays.
                if (item.Value.CompareTo(part.QtyUnit) == 0)
                {
                    item.Selected = true;
                    drpQtyUnit.SelectedIndex = i;
                    break;
                }
                i++;
            }

            txtQtyCrane.Text = part.QtyCrane.ToString();
            txtQtyTotal.Text = part.QtyTotal.ToString();
            // Uses the same vendor and Draft_Revise rule as the cost label, applied to a total
            // quantity of zero.
            if (part.QtyTotal == 0 && User.isVendorUser(UserID) && Project.GetApprovalStatus(part.ProjectID) == BeldeRen.ApprovalStatus.Draft_Revise)
            {
                LabelQty.CssClass = "elreNo_RedText";
            }
            else {
                LabelQty.CssClass = "";
            }

            txtRecSpareQty.Text = part.RecSpareQty.ToString();
            txtReplaceIntMonth.Text = part.ReplaceIntMonth.ToString();
            txtReplaceIntQty.Text = part.ReplaceIntCount.ToString();
            txtReplaceCost.Text = part.ReplaceCost.ToString("#,##0.00;-#,##0.00;0.00");
            LabelReplacementSymbol.Text = current.CurrencySymbol;

            // Passes true to the PartTypes constructor, rebinds the list on every call, and only
            // then selects the stored type.
            drpPartType.DataSource = new PartTypes(true);
            drpPartType.DataTextField = "Name";
            drpPartType.DataValueField = "ID";
            drpPartType.DataBind();

            // Any exception from setting the selection is swallowed, so a part type that is not in
            // the list leaves the list's default selection in place.
            try
            {
                drpPartType.SelectedValue = part.PartTypeID.ToString();
            }
            catch
            {
            }

            txtText1.Text = part.Detail1;
            txtText2.Text = part.Detail2;
            txtText3.Text = part.Detail3;
            txtText4.Text = part.Detail4;
            txtText5.Text = part.Detail5;
            txtText6.Text = part.Detail6;
            txtText7.Text = part.Detail7;
            txtText8.Text = part.Detail8;
            txtText9.Text = part.Detail9;
            txtText10.Text = part.Detail10;

            // Plain ToString uses the current culture, and SavePart parses with Convert.ToDecimal
            // in the same culture, so the values make the round trip.
            txtNumber1.Text = part.NUMBER_1.ToString();
            txtNumber2.Text = part.NUMBER_2.ToString();
            txtNumber3.Text = part.NUMBER_3.ToString();
            txtNumber4.Text = part.NUMBER_4.ToString();
            txtNumber5.Text = part.NUMBER_5.ToString();

            TextCurrency1.Text = part.MONEY_1.ToString();
            TextCurrency2.Text = part.MONEY_2.ToString();
            TextCurrency3.Text = part.MONEY_3.ToString();
            TextCurrency4.Text = part.MONEY_4.ToString();
            TextCurrency5.Text = part.MONEY_5.ToString();
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            SavePart();
        }

        /// <summary>
        /// Both required checks run before the part is loaded. A failed check shows a localized
        /// alert and returns without changing anything.
        /// </summary>
        private void SavePart()
        {
            if (txtPartNumber.Text.Trim() == "" || txtPartName.Text.Trim() == "")
            {
                // Apostrophes in the resource text are escaped so that they do not end the quoted
                // JavaScript string early.
                RegisterJavaScript(string.Format("alert('{0}')", GetLocalResourceObject("LabelMsg.PleaseInputPartDesc").ToString().Replace("'", @"\'")));
                return;
            }
            // Index 0 of the unit list counts as "no unit selected".
            if (drpQtyUnit.SelectedIndex == 0)
            {
                RegisterJavaScript(string.Format("alert('{0}')", GetLocalResourceObject("LabelMsg.PleaseSelectUOM").ToString().Replace("'", @"\'")));
                return;
            }

            // Reloads the part by the ID in hdPartID, then overwrites its fields from the form.
            BeldeRen.Part part = new BeldeRen.Part(Convert.ToInt32(hdPartID.Value), UserID);

            Project project = new Project(part.ProjectID, UserID);

            part.Name = txtPartName.Text;
            part.Number = txtPartNumber.Text;
            // Strips the project's currency symbol and every '-' before parsing, so the stored
            // cost is never negative. For example, with symbol "$", "-$1,234.50" becomes
            // "1,234.50", and the number-style parse reads it as 1234.50. This box has no empty
            // check, so it must hold a number or Convert.ToDecimal throws.
            if (project.CurrencySymbol != "")
                part.Cost = Convert.ToDecimal(txtPartCost.Text.Replace(project.CurrencySymbol, "").Replace("-", "")); // delete '-' on cost
            else
                part.Cost = Convert.ToDecimal(txtPartCost.Text.Replace("-", "")); // delete '-' on cost

            part.ManPartNo = txtManPartNo.Text;
            part.MarkDwg = txtMarkDwg.Text;
            part.SpecificationSize = txtSpecSize.Text;
            part.Location = txtPartLocations.Text;
            part.OrigManuf = txtOrigManuf.Text;
            part.OrigManNo = txtOrigManNo.Text;
            part.QtyUnit = drpQtyUnit.SelectedValue;
            // An empty box maps to 0. Any other text that is not an integer makes Convert.ToInt32
            // throw, which ends SavePart before the later fields are assigned.
            part.DeliveryPeriod = txtDeliveryPeriod.Text == "" ? 0 : Convert.ToInt32(txtDeliveryPeriod.Text);
            part.QtyCrane = txtQtyCrane.Text == "" ? 0 : Convert.ToInt32(txtQtyCrane.Text);
            part.QtyTotal = txtQtyTotal.Text == "" ? 0 :  Convert.ToInt32(txtQtyTotal.Text);
            part.RecSpareQty = txtRecSpareQty.Text == "" ? 0 : Convert.ToInt32(txtRecSpareQty.Text);
            part.ReplaceIntMonth = txtReplaceIntMonth.Text == "" ? 0 : Convert.ToInt32(txtReplaceIntMonth.Text);
            part.ReplaceIntCount = txtReplaceIntQty.Text == "" ? 0 : Convert.ToInt32(txtReplaceIntQty.Text);
            // Uses the same symbol and minus stripping as the part cost, except that an empty box
            // gives 0 here.
            if (project.CurrencySymbol != "")
                part.ReplaceCost = txtReplaceCost.Text == "" ? 0 : Convert.ToDecimal(txtReplaceCost.Text.Replace(project.CurrencySymbol, "").Replace("-" , ""));
            else
                part.ReplaceCost = txtReplaceCost.Text == "" ? 0 : Convert.ToDecimal(txtReplaceCost.Text.Replace("-" , ""));

            part.Detail1 = txtText1.Text;
            part.Detail2 = txtText2.Text;
            part.Detail3 = txtText3.Text;
            part.Detail4 = txtText4.Text;
            part.Detail5 = txtText5.Text;
            part.Detail6 = txtText6.Text;
            part.Detail7 = txtText7.Text;
            part.Detail8 = txtText8.Text;
            part.Detail9 = txtText9.Text;
            part.Detail10 = txtText10.Text;

            // An empty box maps to 0. Other text is parsed in the current culture, matching how
            // BindFields wrote it.
            part.NUMBER_1 = txtNumber1.Text == "" ? 0 : Convert.ToDecimal(txtNumber1.Text);
            part.NUMBER_2 = txtNumber2.Text == "" ? 0 : Convert.ToDecimal(txtNumber2.Text);
            part.NUMBER_3 = txtNumber3.Text == "" ? 0 : Convert.ToDecimal(txtNumber3.Text);
            part.NUMBER_4 = txtNumber4.Text == "" ? 0 : Convert.ToDecimal(txtNumber4.Text);
            part.NUMBER_5 = txtNumber5.Text == "" ? 0 : Convert.ToDecimal(txtNumber5.Text);

            part.MONEY_1 = TextCurrency1.Text == "" ? 0 : Convert.ToDecimal(TextCurrency1.Text);
            part.MONEY_2 = TextCurrency2.Text == "" ? 0 : Convert.ToDecimal(TextCurrency2.Text);
            part.MONEY_3 = TextCurrency3.Text == "" ? 0 : Convert.ToDecimal(TextCurrency3.Text);
            part.MONEY_4 = TextCurrency4.Text == "" ? 0 : Convert.ToDecimal(TextCurrency4.Text);
            part.MONEY_5 = TextCurrency5.Text == "" ? 0 : Convert.ToDecimal(TextCurrency5.Text);          
            
            // BindFields rebuilds the part from hdPartID and refills every control. The client
            // event then passes the part ID to any listener registered for 'OnPartEdited'.
            BindFields();
            RegisterJavaScript("EventManager.RaiseEvent('OnPartEdited',[" + hdPartID.Value + "])");

        }

        protected void btnSubmit_PreRender(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Goes through the same SavePart path as btnSubmit_Click.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            SavePart();
        }

        protected void txtRecSpareQty_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// hdButtonAction must hold "COMMAND|id[,...]". For example, "SHOW|42" calls Initialize(42,
        /// Edit) and shows the panel, while "HIDE|0" only hides it. The value must contain a '|',
        /// or reading arrValue[1] throws.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string[] arrValue;
            string[] arrValue1;
            string arrValue2;

            string messages = hdButtonAction.Value;
            arrValue = messages.Split('|');

            string message2 = arrValue[1];
            arrValue1 = message2.Split(',');

            arrValue2 = arrValue[0];

            // Any command other than SHOW or HIDE is ignored.
            switch (arrValue2)
            {
                case "SHOW":
                    Initialize(Convert.ToInt32(arrValue1[0]), WorkingMode.Edit);
                    // Initialize hides the panel when the ID is zero, and this line then makes it
                    // visible again, so "SHOW|0" shows an empty, unbound editor.
                    PanelEditor.Visible = true;
                    break;

                case "HIDE":
                    PanelEditor.Visible = false;
                    break;
            }
        }

        protected void TextBox4_TextChanged(object sender, EventArgs e)
        {

        }
    }
}
