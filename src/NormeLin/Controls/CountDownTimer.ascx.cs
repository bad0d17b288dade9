/*
 * Shows a message and a countdown target. Initialize stores the start date text and the configured
 * time zone's UTC offset in protected fields, then registers script that makes the TimerDiv
 * element visible.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace NormeLin.Controls
{
    public partial class CountDownTimer : BaseUserControl
    {
        /// <summary>
        /// Both fields default to "0" and are not read anywhere in this class; because they are
        /// protected, the control's markup can reach them.
        /// </summary>
        protected String TargetDate="0";
        protected String strOffSet = "0";

        protected void Page_Load(object sender, EventArgs e)
        {

        }

		/// <summary>
        /// Initialize function.
        /// </summary>
        /// <param name="strMessage">string</param>
        /// <param name="strStartDateTime">string</param>
        public void Initialize(string strMessage, String strStartDateTime)
        {
            LabelTimerMessage.Text = strMessage;

            TargetDate = strStartDateTime;
            TimeZoneInfo tzi = TimeZoneInfo.FindSystemTimeZoneById(BeldeRen.Utils.Globals.TimeZoneID);
            // BaseUtcOffset is the standard offset and ignores daylight saving; a UTC+1 zone gives
            // "1". FindSystemTimeZoneById throws if the configured ID is unknown.
            strOffSet = tzi.BaseUtcOffset.TotalHours.ToString();

            RegisterJavaScript("document.getElementById('TimerDiv').style.visibility='visible'; document.getElementById('TimerDiv').style.display='block'; ");

        }

    }
}
