/*
 * Shows the standard reports in a RadGrid sorted by Name and hosts a FileUploader captioned Upload
 * Report. The host must call Initialize, because Page_Load only sets the grid skin. Initialize
 * sets up the uploader with this control's ClientID and the StandardReport attachment type, styles
 * the header label and binds the grid.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;

namespace SharedControls
{
    public class ManageSettingReport : BaseUserControl
    {
        protected Label Label1;
        protected RadGrid RadGrid1;
        protected Panel PanelEdit1;
        protected Label Label2;
        protected Label Label3;
        protected FileUploader FileUploader1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                RadGrid1.Skin = Skin();
            }
        }

        public void Initialize()
        {
            FileUploader1.Initialize(0, "Upload Report", this.ClientID, BeldeRen.AttachmentType.StandardReport);
            // The CSS class is FillHeader followed by Globals.GetProduct, so a value of X gives
            // FillHeaderX.
            Label1.CssClass = string.Format("FillHeader{0}", BeldeRen.Utils.Globals.GetProduct);
            BindGrid();
        }

        private void BindGrid()
        {
            BeldeRen.Reports oList = new BeldeRen.Reports(true);
            
            oList.SortOrder = BeldeRen.SortOrder.Ascending;
            oList.SortField = "Name";

            oList.Sort();

            RadGrid1.DataSource = oList;
            RadGrid1.DataBind();
        }

    }
}
