/*
 * Base class for the application's user controls, supplying resource lookups that fall back to
 * visible text, script registration that works with or without a RadAjaxManager on the page, the
 * encrypted session user ID, Telerik skin selection by theme, and mapping of validation results to
 * messages. PieChart builds on it: Initialize binds the first table of a DataSet to RadChart1,
 * RadChart1_ItemDataBound names and hides the items that binding creates, and Initialize then
 * colours them. Alert depends on RegisterJavaScript, and GetStringFromResource depends on the
 * class's own GetLocalResourceObject, so text meant for script passes through both.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using BeldeRen.Utils;

namespace NormeLin.Controls
{
    /// <summary>
    /// BaseUserControl is the base class for all user controls
    /// It offers the basic functionality for acces to the common code in BasePage
    /// </summary>
    public partial class BaseUserControl : System.Web.UI.UserControl
    {
       /// <summary>
       /// Last user ID read from or written to the session by this instance; the UserID getter
       /// returns it when the session has no entry, so it stays 0 unless it was set earlier on the
       /// same control instance.
       /// </summary>
       private int m_UserID;

		/// <summary>
        /// GetStringFromResource function.
        /// </summary>
        /// <param name="strKey">string</param>
        /// <returns>string</returns>
        public string GetStringFromResource(string strKey)
        {
            try
            {
                // This call resolves to this class's string-returning GetLocalResourceObject,
                // which already turns a failed lookup into "TRANSLATION ERROR:" text. Each single
                // quote is escaped as \' so the result can sit inside a single-quoted JavaScript
                // string, such as the one Alert builds; for example, the value Don't becomes
                // Don\'t.
                return GetLocalResourceObject(strKey).ToString().Replace("'","\\'");
            }
            catch
            {
                return strKey;
            }
        }

        /// <summary>
        /// RegisterJavaScript function.
        /// </summary>
        /// <param name="strScript">string</param>
        public void RegisterJavaScript(string strScript)
        {
     
            // Prefers the RadAjaxManager's ResponseScripts so the script also runs after an AJAX
            // partial postback; when the page has no manager, GetCurrent gives null, the Add call
            // throws, and control moves to the fallback below.
            try
           {
                RadAjaxManager.GetCurrent(this.Page).ResponseScripts.Add(strScript);
                
            }
            catch
            {
            
             // Startup scripts are keyed by type and key, and a second registration under an
             // existing key is ignored, so a new Guid on each call keeps every script; the final
             // true wraps the text in script tags.
             this.Page.ClientScript.RegisterStartupScript(this.GetType(), Guid.NewGuid().ToString(), strScript, true);
            }
        }

        /// <summary>
        /// Alert function.
        /// </summary>
        /// <param name="strAlertMessage">string</param>
        public void Alert(string strAlertMessage)
        {
            // The message is placed between single quotes unchanged, so its own single quotes must
            // already be escaped, as they are in text from GetStringFromResource.
            RegisterJavaScript(string.Format("alert('{0}'); ", strAlertMessage ));
        }


		/// <summary>
        /// UserID property.
        /// </summary>
        /// <value>int</value>
        protected int UserID
        {
            // The session holds the ID only as an encrypted string; each read decrypts it again
            // when present and refreshes m_UserID.
            get
            {
                if( Session["UserID"] != null) 
                {
                    m_UserID = Convert.ToInt32(Globals.Decrypt(Session["UserID"].ToString()));
                }

                return m_UserID;
            }
            set
            {
                // Zero is treated as no user: the session entry is removed instead of storing an
                // encrypted 0.
                if (value == 0)
                {
                    Session["UserID"] = null;
                }
                else
                {
                    Session["UserID"] = Globals.Encrypt(value.ToString());
                    m_UserID = value;
                }
            }
        }

        /// <summary>
        /// Maps the page theme to a Telerik skin name: themes elreNo and TW give Office2010Blue,
        /// OpenBee gives Office2010Black, and History switches either of them to Office2010Silver.
        /// Any other theme name is returned unchanged as the skin name. Example: theme OpenBee with
        /// History true returns Office2010Silver.
        /// </summary>
        public string Skin(bool NoSelect = false, bool History = false)
        {
            String strSkin;
            if (this.Page.Theme == "elreNo" || this.Page.Theme == "TW")
            {
                if (History)
                    strSkin = "Office2010Silver" ;
                else
                    strSkin = "Office2010Blue" ;
            }
            else if (this.Page.Theme == "OpenBee")
            {
                if (History)
                    strSkin = "Office2010Silver";
                else
                    strSkin = "Office2010Black";
            }
           else
            {
                strSkin = this.Page.Theme;
            }

            return strSkin;
        }
        /// <summary>
        /// Hides the base method with one that returns text. If the lookup or its ToString throws,
        /// the key comes back prefixed with "TRANSLATION ERROR:", so a missing entry shows on the
        /// page instead of failing the request. Calls that pass only a key from within these
        /// controls reach this version.
        /// </summary>
        public string GetLocalResourceObject(string strKey)
        {
            try
            {
                return base.GetLocalResourceObject(strKey).ToString();
            }
            catch
            {
                return "TRANSLATION ERROR:" + strKey;
            }

        }
        /// <summary>
        /// Turns a ValidateError into a message from the global BasePage resources, with one key
        /// per listed value; NONE and any value without a case give an empty string. These lookups
        /// have no try/catch, so unlike the local resource methods, a failing lookup propagates to
        /// the caller.
        /// </summary>
        public string GetValidationText(BeldeRen.ValidateError ValidationResult)
        {
            String retVal = "";
            switch (ValidationResult)
            {
                case BeldeRen.ValidateError.NONE:
                    retVal = "";
                    break;
                case BeldeRen.ValidateError.ATTACHMENTS_MISSING:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.AttachmentsMissing").ToString();
                    break;

                case BeldeRen.ValidateError.COMS_DATE_NOT_SET:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.ComsDate").ToString();
                    break;
                case BeldeRen.ValidateError.JOB_REVISION_NOT_ACCEPTED:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.RevisionAccepted").ToString();
                    break;
                case BeldeRen.ValidateError.CORRESPONDENCE_DONE:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.CorrespondenceDone").ToString();
                    break;
                case BeldeRen.ValidateError.DELIVERY_FAILURE:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.DeliveryFailure").ToString();
                    break;
                case BeldeRen.ValidateError.DELIVERY_IMMINENT:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.DeliveryImminent").ToString();
                    break;
                case BeldeRen.ValidateError.DELIVERY_DATE_NOT_SET:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.DeliveryDate").ToString();
                    break;
                case BeldeRen.ValidateError.JOB_NOT_SUBMITTED:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.MustSubmit").ToString();
                    break;

                case BeldeRen.ValidateError.JOB_HAS_ATTACHMENTS:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.HasAttachments").ToString();
                    break;
                
                case BeldeRen.ValidateError.JOB_HAS_CORRESPONDENCE:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.HasCorrespondence").ToString();
                    break;
          
                case BeldeRen.ValidateError.JOB_HAS_NO_PUBLISHED_INSPECTION:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.InspectionPublished").ToString();
                    break;

                case BeldeRen.ValidateError.JOB_NOT_PARTLY_SUBMITTED:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.NoSubmission").ToString();
                    break;

                case BeldeRen.ValidateError.OPTION_NOT_ACCEPTED:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.OptionAccepted").ToString();
                    break;

                case BeldeRen.ValidateError.EXCLUSION_NOT_ACCEPTED:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.ExclusionAccepted").ToString();
                    break;

                case BeldeRen.ValidateError.SCORING_NOT_COMPLETED:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.ScoringCompleted").ToString();
                    break;

                case BeldeRen.ValidateError.HAS_LIB_PARARAGRPHS:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.ParagraphAvailable").ToString();
                    break;

                case BeldeRen.ValidateError.HAS_LIB_PARARAGRPHS_EDITABLE:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.ParagraphEditable").ToString();
                    break;

                case BeldeRen.ValidateError.HAS_LIB_PARARAGRPHS_EDITABLE_NOT_HISTORY:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.ParagraphEditableNoHistory").ToString();
                    break;

                case BeldeRen.ValidateError.ARRAY_EDITED:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.ParagraphEdited").ToString();
                    break;
                
                case BeldeRen.ValidateError.JOB_HAS_SUBPART:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.PartLinked").ToString();
                    break;

                case BeldeRen.ValidateError.JOB_HAS_PRICE:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.PriceEntered").ToString();
                    break;

                case BeldeRen.ValidateError.FOC_INPUT_TOO_SHORT:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.SparesInput").ToString();
                    break;

                case BeldeRen.ValidateError.UNITS_INPUT_EXIST:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.UnitsEntered").ToString();
                    break;

                case BeldeRen.ValidateError.JOB_HAS_CONTENT:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.HasContent").ToString();
                    break;

                case BeldeRen.ValidateError.TRANSLATION_DONE:
                    retVal = this.GetGlobalResourceObject("BasePage", "Error.TranslationDone").ToString();
                    break;
            }

            return retVal;
        }

    }


    public partial class PieChart : BaseUserControl
    {
        #region Events

        /// <summary>
        /// Page_Load event function.
        /// </summary>
        /// <param name="sender">System object</param>
        /// <param name="e">EventArgs</param>
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Optional per-item fill colours for the pie; Initialize uses its own four-colour palette
        /// when this is null or empty.
        /// </summary>
        private Color[] _MainColor;
        public Color[] MainColor
        {
            get
            {
                return _MainColor;
            }
            set
            {
                _MainColor = value;
            }
        }

        /// <summary>
        /// Gradient second colours, paired by index with MainColor, with the same fallback to a
        /// built-in palette.
        /// </summary>
        private Color[] _SecondColor;
        public Color[] SecondColor
        {
            get
            {
                return _SecondColor;
            }
            set
            {
                _SecondColor = value;
            }
        }

        /// <summary>
        /// Height and Width read and write RadChart1's own size; no value is stored in this
        /// control.
        /// </summary>
        public System.Web.UI.WebControls.Unit Height
        {
            get { return RadChart1.Height; }
            set { RadChart1.Height = value; }
        }
        public System.Web.UI.WebControls.Unit Width
        {
            get { return RadChart1.Width; }
            set { RadChart1.Width = value; }
        }

        /// <summary>
        /// Initialize function.
        /// </summary>
        /// <param name="ds">DataSet</param>
        /// <param name="strHeading">string</param>
        public void Initialize(System.Data.DataSet ds,  string strHeading)
        {
            // Series are cleared so that DataBind rebuilds them from the data. The binding must
            // yield at least one series, because the lines below index Series[0].
            RadChart1.Series.Clear();
            RadChart1.DataSource = ds.Tables[0].DefaultView;
            RadChart1.DataBind();

            // The legend shows one entry per item label rather than one per series.
            RadChart1.Series[0].Appearance.LegendDisplayMode = Telerik.Charting.ChartSeriesLegendDisplayMode.ItemLabels;

            Color[] MainColors;
            if (MainColor != null && MainColor.Length > 0)
            {
                MainColors = MainColor;
            }
            else
            {
                MainColors = new Color[] { Color.FromArgb(255, 0, 0), Color.FromArgb(255, 128, 0), Color.Green, Color.FromArgb(0, 0, 255) };
            }
 
            Color[] SecondColors;
            
            if (SecondColor != null && SecondColor.Length > 0)
            {
                SecondColors = SecondColor;
            }
            else
            {
                SecondColors = new Color[] { Color.FromArgb(255, 150, 150), Color.FromArgb(255, 224, 192), Color.FromArgb(192, 255, 192), Color.FromArgb(150, 150, 255) };
            }


            int i = 0;
            foreach (Telerik.Charting.ChartSeriesItem si in RadChart1.Series[0].Items)
            {
                // Colours repeat by index modulo palette length; with the four default colours the
                // fifth item (i = 4) gets 4 % 4 = 0, which is red again. The two palettes may
                // differ in length and cycle independently, and hidden zero-value items still use
                // up an index.
                si.Appearance.FillStyle.MainColor = MainColors[i % MainColors.Length];
                si.Appearance.FillStyle.SecondColor = SecondColors[i % SecondColors.Length];
                i++;
            }

            RadChart1.ChartTitle.TextBlock.Text = strHeading;


        }

        #endregion

        protected void RadChart1_ItemDataBound(object sender, Telerik.Charting.ChartItemDataBoundEventArgs e)
        {
            // Each item takes its name from the CHARTITEM column; the cast holds because
            // Initialize binds a DataView, whose rows arrive as DataRowView.
            e.SeriesItem.Name = ((DataRowView)e.DataItem)["CHARTITEM"].ToString(); 
         
            // A zero value is hidden and marked empty, so zero-value rows draw no slice.
            if (e.SeriesItem.YValue == 0)
            {
               e.SeriesItem.Visible = false;
               e.SeriesItem.Empty = true;
            }

        }


    }

}
