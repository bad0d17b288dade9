/*
 * Lets a user browse, add, copy, edit and delete the equipment of one project from a list box with
 * a side edit panel. Initialize stores the project ID in the hdProjectID hidden field, and every
 * later handler parses it back, so Initialize must run before any postback handler. Each handler
 * builds a fresh BeldeRen.EquipmentList for that project and the current UserID, changes it,
 * rebinds ListEquipments and, through Edit, fills the form from one Equipment. Panel1 and
 * PanelEdit are shown or hidden to match whether an item is selected, and most changes end by
 * registering InspectionManager.AfterEquipmentEditted() for the client.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using BeldeRen.Utils;

namespace SharedControls
{
    public class EquipmentProperties : BaseUserControl
    {
        protected LinkButton btnEdit;
        /// <summary>
        /// Each handler reassigns this from the current project and user. The control instance is
        /// rebuilt on every request, so the field carries nothing across postbacks.
        /// </summary>
        protected BeldeRen.EquipmentList oEquipmentList;
        protected RadCodeBlock RadCodeBlock1;
        protected Label Label27;
        protected Label Label1;
        protected ListBox ListEquipments;
        protected LinkButton btnAddNew;
        protected Panel Panel1;
        protected LinkButton btnCopy;
        protected Panel PanelEdit;
        protected HtmlTable TableEdit;
        protected HtmlTableRow Tr1;
        protected HtmlTableCell Td1;
        protected Label Label2;
        protected HtmlTableRow Tr2;
        protected HtmlTableCell Td2;
        protected Label Label3;
        protected HtmlTableCell Td3;
        protected TextBox txtName;
        protected HtmlTableRow Tr3;
        protected HtmlTableCell Td4;
        protected Label Label4;
        protected HtmlTableCell Td5;
        protected TextBox txtDescription;
        protected HtmlTableRow Tr4;
        protected HtmlTableCell Td6;
        protected Label Label5;
        protected HtmlTableCell Td7;
        protected TextBox txtAssetNumber;
        protected HtmlTableRow Tr5;
        protected HtmlTableCell Td8;
        protected HtmlTable Table1;
        protected Label Label6;
        protected Label Label7;
        protected TextBox txtUdef1;
        protected Label Label17;
        protected TextBox txtUdef11;
        protected Label Label8;
        protected TextBox txtUdef2;
        protected Label Label18;
        protected TextBox txtUdef12;
        protected Label Label9;
        protected TextBox txtUdef3;
        protected Label Label19;
        protected TextBox txtUdef13;
        protected Label Label10;
        protected TextBox txtUdef4;
        protected Label Label20;
        protected TextBox txtUdef14;
        protected Label Label11;
        protected TextBox txtUdef5;
        protected Label Label21;
        protected TextBox txtUdef15;
        protected Label Label12;
        protected TextBox txtUdef6;
        protected Label Label22;
        protected TextBox txtUdef16;
        protected Label Label13;
        protected TextBox txtUdef7;
        protected Label Label23;
        protected TextBox txtUdef17;
        protected Label Label14;
        protected TextBox txtUdef8;
        protected Label Label24;
        protected TextBox txtUdef18;
        protected Label Label15;
        protected TextBox txtUdef9;
        protected Label Label25;
        protected TextBox txtUdef19;
        protected Label Label16;
        protected TextBox txtUdef10;
        protected Label Label26;
        protected TextBox txtUdef20;
        protected Label lblDetail1;
        protected Label lblDetail2;
        protected HtmlTableRow Tr6;
        protected HtmlTableCell Td9;
        protected ImageButton btnSaveChange;
        protected ImageButton btnClose;
        protected ImageButton btnDelete;
        /// <summary>
        /// Hidden inputs round-trip through the browser. Of these, only hdProjectID is read or
        /// written in this class, and it holds the project ID as text.
        /// </summary>
        protected HtmlInputHidden FromWhere;
        protected HtmlInputHidden SelectedIndex;
        protected HtmlInputHidden UserContextID;
        protected HtmlInputHidden HeadingID;
        protected HtmlInputHidden hdProjectID;
        protected HtmlInputHidden Sort_Order;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                // The client Delete() can cancel the postback by returning false. Control
                // attributes are kept in view state, so adding this on the first request is
                // enough.
                btnDelete.Attributes.Add("onClick", "return Delete()");
            }
        }

        #region Web Form Designer generated code
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // The three private buttons get their handlers before base.OnInit runs, so the
            // handlers are in place when postback events fire.
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnClose.Click += new System.Web.UI.ImageClickEventHandler(this.btnClose_Click);
            this.btnDelete.Click += new System.Web.UI.ImageClickEventHandler(this.btnDelete_Click);
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
        }
        #endregion

        /// <summary>
        /// The host calls this entry point. It stores the project ID in hdProjectID so the ID
        /// survives postbacks, then binds the list and hides both panels. Later handlers depend on
        /// this call, because Convert.ToInt32 throws on an empty hidden value.
        /// </summary>
        public void Initialize(int iProjectID)
        {
            hdProjectID.Value = iProjectID.ToString();
            start();
        }

        /// <summary>
        /// Binds ListEquipments with each Equipment's ID as value and Name as text. An empty list
        /// hides both panels, because there is nothing to select or edit.
        /// </summary>
        private void BindListEquipment()
        {

            oEquipmentList = new BeldeRen.EquipmentList(Convert.ToInt32(hdProjectID.Value), UserID);

            ListEquipments.DataValueField = "ID";
            ListEquipments.DataTextField = "Name";
            ListEquipments.DataSource = oEquipmentList;
            ListEquipments.DataBind();

            if (oEquipmentList.Count == 0)
            {
                Panel1.Visible = false;
                PanelEdit.Visible = false;
            }

            RegisterJavaScript("InspectionManager.AfterEquipmentEditted();");
        }

        /// <summary>
        /// Both panels are hidden after binding whatever the count, so a fresh start shows only the
        /// list.
        /// </summary>
        private void start()
        {

            BindListEquipment();
            PanelEdit.Visible = false;
            Panel1.Visible = false;
        }

        /// <summary>
        /// Copies the Equipment's fields into the form and shows PanelEdit. It only reads
        /// oEquipment and never writes back to it. The two detail labels fill localized templates
        /// with the full name of the user found by oEquipment.UserID and with the update date.
        /// </summary>
        private void Edit(BeldeRen.Equipment oEquipment)
        {

            txtName.Text = oEquipment.Name;
            txtDescription.Text = oEquipment.Description;
            txtAssetNumber.Text = oEquipment.AssetNumber;

            lblDetail1.Text = string.Format(GetLocalResourceObject("LabelMsg.UpdatedBy").ToString(), new BeldeRen.User(oEquipment.UserID, "").fullName);
            // The dd MMM yyyy pattern gives a two-digit day, the current culture's abbreviated
            // month name and a four-digit year.
            lblDetail2.Text = string.Format(GetLocalResourceObject("LabelMsg.On").ToString(), oEquipment.UpdateDate.ToString("dd MMM yyyy"));

            txtUdef1.Text = oEquipment.UserDefined1;
            txtUdef2.Text = oEquipment.UserDefined2;
            txtUdef3.Text = oEquipment.UserDefined3;
            txtUdef4.Text = oEquipment.UserDefined4;
            txtUdef5.Text = oEquipment.UserDefined5;
            txtUdef6.Text = oEquipment.UserDefined6;
            txtUdef7.Text = oEquipment.UserDefined7;
            txtUdef8.Text = oEquipment.UserDefined8;
            txtUdef9.Text = oEquipment.UserDefined9;
            txtUdef10.Text = oEquipment.UserDefined10;
            txtUdef11.Text = oEquipment.UserDefined11;
            txtUdef12.Text = oEquipment.UserDefined12;
            txtUdef13.Text = oEquipment.UserDefined13;
            txtUdef14.Text = oEquipment.UserDefined14;
            txtUdef15.Text = oEquipment.UserDefined15;
            txtUdef16.Text = oEquipment.UserDefined16;
            txtUdef17.Text = oEquipment.UserDefined17;
            txtUdef18.Text = oEquipment.UserDefined18;
            txtUdef19.Text = oEquipment.UserDefined19;
            txtUdef20.Text = oEquipment.UserDefined20;

            PanelEdit.Visible = true;
        }

        /// <summary>
        /// Needs a selected item, because an empty SelectedValue makes Convert.ToInt32 throw. The
        /// source Equipment is loaded separately to read its name. Add receives the selected ID and
        /// returns the new entry, which is renamed with the localized CopyOf template wrapped
        /// around the source name.
        /// </summary>
        protected void btnCopy_Click(object sender, System.EventArgs e)
        {
            oEquipmentList = new BeldeRen.EquipmentList(Convert.ToInt32(hdProjectID.Value), UserID);

            BeldeRen.Equipment oCopy = new BeldeRen.Equipment(Convert.ToInt32(ListEquipments.SelectedValue), "");
            BeldeRen.Equipment o = oEquipmentList.Add(Convert.ToInt32(ListEquipments.SelectedValue));

            o.Name = string.Format(GetLocalResourceObject("LabelMsg.CopyOf").ToString(), oCopy.Name);

            // The list is reloaded and rebound so the new entry is among the items before its
            // value is selected, since SelectedValue must match an existing item.
            oEquipmentList = new BeldeRen.EquipmentList(Convert.ToInt32(hdProjectID.Value), UserID);
            ListEquipments.DataSource = oEquipmentList;
            ListEquipments.DataBind();

            Edit(o);
            ListEquipments.SelectedValue = o.ID.ToString();

            RegisterJavaScript("InspectionManager.AfterEquipmentEditted();");
        }

        /// <summary>
        /// Deletes the selected equipment after first removing its inspections. Two lists are
        /// loaded for the same equipment ID: the loop enumerates oList while removals go through
        /// oListDel, so the collection being enumerated never changes.
        /// </summary>
        private void btnDelete_Click(object sender, ImageClickEventArgs e)
        {
            int iID = Convert.ToInt32(ListEquipments.SelectedValue);

            oEquipmentList = new BeldeRen.EquipmentList(Convert.ToInt32(hdProjectID.Value), UserID);

            BeldeRen.InspectionList oList = new BeldeRen.InspectionList(iID, UserID);
            BeldeRen.InspectionList oListDel = new BeldeRen.InspectionList(iID, UserID);

            foreach (BeldeRen.Inspection oInspection in oList)
            {
                oListDel.Remove(oInspection.ID);
            }

            // The equipment itself is removed last, after its inspections.
            oEquipmentList.Remove(iID);

            BindListEquipment();

            PanelEdit.Visible = false;
            Panel1.Visible = false;
            // Rebinding replaces the items; SelectedIndex -1 then leaves nothing selected,
            // matching the hidden panels.
            ListEquipments.SelectedIndex = -1;
        }

        /// <summary>
        /// Hides only the edit form. Panel1 and the list selection stay as they were.
        /// </summary>
        private void btnClose_Click(object sender, ImageClickEventArgs e)
        {
            PanelEdit.Visible = false;
        }
        protected void ListEquipment_SelectedIndexChanged(object sender, System.EventArgs e)
        {

            // Only a positive ID loads the Equipment and shows Panel1 and the form. Zero or below
            // changes nothing.
            if (Convert.ToInt32(ListEquipments.SelectedValue) > 0)
            {
                Panel1.Visible = true;

                BeldeRen.Equipment oEquipment = new BeldeRen.Equipment(Convert.ToInt32(ListEquipments.SelectedValue), "");

                Edit(oEquipment);
            }
        }

        /// <summary>
        /// Reloads the selected Equipment into the form, which replaces whatever is typed in the
        /// text boxes.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            BeldeRen.Equipment oEquipment = new BeldeRen.Equipment(Convert.ToInt32(ListEquipments.SelectedValue), "");

            Edit(oEquipment);
            PanelEdit.Visible = true;
        }

        /// <summary>
        /// Adds an entry with the localized LabelDefault name and sorts by Name ascending, so the
        /// new entry lands in name order. It then binds the list and selects the new entry. The
        /// list here is a local variable, so the oEquipmentList field keeps whatever it held.
        /// </summary>
        protected void btnAddNew_Click(object sender, System.EventArgs e)
        {
            BeldeRen.EquipmentList oEquipmentList = new BeldeRen.EquipmentList(Convert.ToInt32(hdProjectID.Value), UserID);

            BeldeRen.Equipment o = oEquipmentList.Add();
            o.Name = GetLocalResourceObject("LabelDefault").ToString();

            oEquipmentList.SortField = "Name";
            oEquipmentList.SortOrder = BeldeRen.SortOrder.Ascending;
            oEquipmentList.Sort();

            ListEquipments.DataSource = oEquipmentList;
            ListEquipments.DataBind();


            // Set after DataBind because the new ID must already be among the list items.
            ListEquipments.SelectedValue = o.ID.ToString();
            Edit(o);

            Panel1.Visible = true;

            RegisterJavaScript("InspectionManager.AfterEquipmentEditted();");
        }

        protected void TextBox15_TextChanged(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Loads the selected Equipment by ID and assigns the form values to it, stamping UserID
        /// and Globals.TimeZoneOffSet as updater and update time. The list is reloaded and rebound
        /// between the assignments. The selection is then restored to the same ID, because
        /// rebinding drops it.
        /// </summary>
        protected void btnSaveChange_Click1(object sender, ImageClickEventArgs e)
        {
            BeldeRen.Equipment oEquipment = new BeldeRen.Equipment(Convert.ToInt32(ListEquipments.SelectedValue), " ");
            oEquipment.Name = txtName.Text;
            oEquipment.Description = txtDescription.Text;
            oEquipment.AssetNumber = txtAssetNumber.Text;
            oEquipment.UserID = UserID;
            oEquipment.UpdateDate = BeldeRen.Utils.Globals.TimeZoneOffSet;
            PanelEdit.Visible = false;

            oEquipmentList = new BeldeRen.EquipmentList(Convert.ToInt32(hdProjectID.Value), UserID);
            oEquipmentList.Load();

            ListEquipments.DataSource = oEquipmentList;
            ListEquipments.DataBind();

            ListEquipments.SelectedValue = oEquipment.ID.ToString();

            // The twenty text boxes map one-to-one onto UserDefined1 to UserDefined20, the same
            // pairing Edit uses to fill them.
            oEquipment.UserDefined1 = txtUdef1.Text;
            oEquipment.UserDefined2 = txtUdef2.Text;
            oEquipment.UserDefined3 = txtUdef3.Text;
            oEquipment.UserDefined4 = txtUdef4.Text;
            oEquipment.UserDefined5 = txtUdef5.Text;
            oEquipment.UserDefined6 = txtUdef6.Text;
            oEquipment.UserDefined7 = txtUdef7.Text;
            oEquipment.UserDefined8 = txtUdef8.Text;
            oEquipment.UserDefined9 = txtUdef9.Text;
            oEquipment.UserDefined10 = txtUdef10.Text;
            oEquipment.UserDefined11 = txtUdef11.Text;
            oEquipment.UserDefined12 = txtUdef12.Text;
            oEquipment.UserDefined13 = txtUdef13.Text;
            oEquipment.UserDefined14 = txtUdef14.Text;
            oEquipment.UserDefined15 = txtUdef15.Text;
            oEquipment.UserDefined16 = txtUdef16.Text;
            oEquipment.UserDefined17 = txtUdef17.Text;
            oEquipment.UserDefined18 = txtUdef18.Text;
            oEquipment.UserDefined19 = txtUdef19.Text;
            oEquipment.UserDefined20 = txtUdef20.Text;

            RegisterJavaScript("InspectionManager.AfterEquipmentEditted();");
        }
    }
}
