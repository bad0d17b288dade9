/*
 * Compares a paragraph's stored history version with its current version when the page is first
 * requested with both IDs in the query string. TextDiff loads each one as a DiffList_TextFile,
 * runs DiffEngine over them at the granularity held in _level, and passes both lists and the
 * report to the DiffTool1 control. Load and compare failures become a localized browser alert
 * instead of propagating.
 */
namespace SharedControls
{
    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using DifferenceEngine;

    public partial class ParagraphDetailDiff : BasePage
    {
        /// <summary>
        /// Granularity handed to ProcessDiff for every comparison this page makes.
        /// </summary>
        DiffEngineLevel _level = DiffEngineLevel.SlightlyFiner;

        
        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();
            // The diff is built only on the first request and only when both IDs are given, so
            // postbacks keep the rendered result.
            if (!Page.IsPostBack &&  Request.QueryString["ParagraphDetailsID"] != null && Request.QueryString["HistoryID"] != null)
            {
                TextDiff(Convert.ToInt32(Request.QueryString["ParagraphDetailsID"]), Convert.ToInt32(Request.QueryString["HistoryID"]));
            }
        }

        
        private void TextDiff(int iCurrentVersionID, int iHistoryID)
        {
            DiffList_TextFile textFileA = null;
            DiffList_TextFile textFileB = null;

            // "try" block for file loading and building DiffLists
            try
            {
                // The history version is list A and the current version is list B, so the report
                // reads from old to current.
                textFileA = new DiffList_TextFile(iHistoryID, CompareItem.HistoryVersion);
                textFileB = new DiffList_TextFile(iCurrentVersionID, CompareItem.CurrentVersion);
            }
            catch (Exception ee)
            {
                // Alert user that files could NOT be read 
                string alert = string.Format("<SCRIPT>alert({0} {1})</SCRIPT>", GetLocalResourceObject("LabelMsg.ReadError").ToString(), ee.Message);
                ClientScript.RegisterStartupScript(GetType(), "err", alert);

                // Both lists are needed for the diff, so a single failed load ends the method.
                return; // Nothing more to do here
            }

            // "try" block for initializing, running, and outputting the diff
            try
            {
                // Initialize the DiffEngine
                DiffEngine de = new DiffEngine();

                de.ProcessDiff(textFileA, textFileB, _level);
                // DiffReport is read only after ProcessDiff has run on the same engine.
                DiffTool1.Initialize(textFileA, textFileB, de.DiffReport());
            }
            catch (Exception e)
            {
                // Display a simple message if the whole thing blew up
                System.Diagnostics.Trace.TraceError(string.Format("{0}{1}{1}***{3}***{1}{2}", e.Message, Environment.NewLine, e.StackTrace, "STACK"));
                string err = string.Empty;
                string alert = "<SCRIPT>alert(" + GetLocalResourceObject("LabelMsg.CompareError").ToString()+" '" + err + "')</SCRIPT>";
                ClientScript.RegisterStartupScript(GetType(), "err", alert);
            }
        }

    }
}
