/*
 * Shows a user summary with a button that toggles a full profile editor and a link that opens the
 * user's log in the browser. The editor is loaded on demand into a placeholder. Initialize records
 * the user ID and module type in hidden fields, which the toggle handler reads back on later
 * postbacks.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;

namespace SharedControls
{
    public partial class UserInfoDetail : BaseUserControl
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                PanelUserDetails.Visible = false;
            }
        }
        public void Initialize(int iUserID, ModuleType Product)
        {
            // Kept so that the click handler can pass the same module type to the profile control
            // on postback.
            hdModuleType.Value = Convert.ToInt32(Product).ToString();

            PanelUserDetails.Visible = false;

            // The log link runs client script; whatever ShowUserLog returns decides whether the
            // link still posts back.
            btnUserLog.Attributes.Add("onclick", string.Format("JavaScript:return ShowUserLog('{0}');", iUserID.ToString()));
            // The panel was just hidden, so this call only sets the button caption and never reads
            // hdUserID before the next line sets it.
            BindUserData();
            hdUserID.Value = iUserID.ToString();
        }
        private void BindUserData()
        {
            if (PanelUserDetails.Visible)
            {
                if (PlaceHolderEditor.Controls.Count == 0)
                {
                    // Created only once; later calls reuse the control already in the placeholder.
                    PlaceHolderEditor.Controls.Add(new UserProfile());
                }

                ((UserProfile)PlaceHolderEditor.Controls[0]).Initialize(Convert.ToInt32(hdUserID.Value),
                        false, (User.isVendorUser(Convert.ToInt32(hdUserID.Value)) ? BusinessUnitType.VENDOR : BusinessUnitType.CLIENT), false, "UserProperty", (ModuleType)Convert.ToInt32(hdModuleType.Value));

                this.btnFullDetail.Text = this.GetLocalResourceObject("LabelHideDetail").ToString();
            }
            else
            {
                this.btnFullDetail.Text = this.GetLocalResourceObject("LabelShowDetails").ToString();
            }
        }
        /// <summary>
        /// Toggles the detail panel. When the panel is visible, it is hidden and the handler stops.
        /// Otherwise the profile control is created if needed, initialized as a vendor or client
        /// profile for the stored user, and shown.
        /// </summary>
        protected void btnFullDetail_Click(object sender, EventArgs e)
        {
            int UserID = Convert.ToInt32(hdUserID.Value);
            if (PanelUserDetails.Visible)
            {
                this.btnFullDetail.Text = this.GetLocalResourceObject("LabelShowDetails").ToString();
                PanelUserDetails.Visible = false;

                return;
            }
            if (PlaceHolderEditor.Controls.Count == 0)
            {
                PlaceHolderEditor.Controls.Add(new UserProfile());
            }

            ((UserProfile)PlaceHolderEditor.Controls[0]).Initialize(UserID,
                     false, (User.isVendorUser(UserID) ? BusinessUnitType.VENDOR : BusinessUnitType.CLIENT), false, "UserProperty", (ModuleType)Convert.ToInt32(hdModuleType.Value));

            this.btnFullDetail.Text = this.GetLocalResourceObject("LabelHideDetail").ToString();
            PanelUserDetails.Visible = true;
        }
    }
}
