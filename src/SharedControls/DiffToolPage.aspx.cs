/*
 * Code-behind for a page that compares a stored history version of a paragraph with its current
 * version and hands the result to a DiffTool control. On the first request, Page_Load reads both
 * IDs from the query string, and TextDiff loads the two texts and runs DiffEngine. The chunk list
 * it produces goes to DiffTool1. Failures become a JavaScript alert registered as a startup
 * script.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DifferenceEngine;


namespace SharedControls
{
public class DiffToolPage :SharedControls.BasePage
{
    protected HtmlForm Form1;
    protected Label label1;
    protected Label label2;
    protected DiffTool DiffTool1;

    /// <summary>
    /// FastImperfect is the level passed to every ProcessDiff call on this page.
    /// </summary>
    DiffEngineLevel _level = DiffEngineLevel.FastImperfect;
    protected void Page_Load(object sender, EventArgs e)
    {
        RequireLogin();
        // The diff runs only on the first GET and only when both IDs are present; a postback or a
        // missing ID skips it.
        if (!Page.IsPostBack && Request.QueryString["ParagraphDetailsID"] != null && Request.QueryString["HistoryID"] != null)
        {           
            TextDiff(Convert.ToInt32(Request.QueryString["ParagraphDetailsID"]), Convert.ToInt32(Request.QueryString["HistoryID"]));
        }
        
        //Load User's Language culture
        InitializeCulture();
    }
    /// <summary>
    /// InitializeCulture() Method is used to load the saved culture of the user from cookie.
    /// </summary>
    protected override void InitializeCulture()
    {
        string language = string.Empty;
        HttpCookie langCookie = Request.Cookies["SelLang"];
        if (langCookie != null && langCookie.Value != null)
        {
            language = langCookie.Value;
            System.Threading.Thread.CurrentThread.CurrentUICulture
                = System.Globalization.CultureInfo.GetCultureInfo(language);
            // GetCultureInfo may yield a neutral culture for UI resources, while
            // CreateSpecificCulture turns "fr" into a specific culture such as fr-FR, which number
            // and date formatting need.
            System.Threading.Thread.CurrentThread.CurrentCulture
                = System.Globalization.CultureInfo.CreateSpecificCulture(language);
        }
        base.InitializeCulture();
    }
    private void TextDiff(int iCurrentVersionID, int iHistoryID)
    {
        DiffList_TextFile oldFile = null;
        DiffList_TextFile newFile = null;

        try
        {
            // The history version is the old side and the current version the new side, so the
            // report reads as changes from history to current.
            oldFile = new DifferenceEngine.DiffList_TextFile(iHistoryID, CompareItem.History);
            newFile = new DifferenceEngine.DiffList_TextFile(iCurrentVersionID, CompareItem.Current);
        }
        catch (Exception ex)
        {
            // Both texts are encoded so a quote in the message cannot break the alert string; a
            // load failure returns before any diff runs.
            string script = String.Format("<SCRIPT>alert('{0} {1}')</SCRIPT>",
                HttpUtility.JavaScriptStringEncode(GetLocalResourceObject("LabelMsg.ReadError").ToString()),
                HttpUtility.JavaScriptStringEncode(ex.Message));
            ClientScript.RegisterStartupScript(this.GetType(), "err", script);
            return;
        }

        try
        {
            DiffEngine de = new DiffEngine();
            de.ProcessDiff(oldFile, newFile, _level);
            ArrayList chunks = de.DiffReport();
            DiffTool1.Initialize(oldFile, newFile, chunks);
        }
        catch (Exception ex)
        {
            // The trace entry is the message, a blank line, the localized stack label between
            // asterisks, a newline, then the stack trace.
            string details = string.Format("{0}{1}{1}***{3}***{1}{2}", ex.Message, Environment.NewLine,
                        ex.StackTrace, GetLocalResourceObject("LabelMsg.STACK").ToString());
            Trace.Warn("DiffTool", details);
            string script = String.Format("<SCRIPT>alert('{0}')</SCRIPT>",
                HttpUtility.JavaScriptStringEncode(ex.Message));
            ClientScript.RegisterStartupScript(this.GetType(), "diffErr", script);
        }
    }
    protected override void OnInit(EventArgs e)
    {
        // InitializeComponent runs before base.OnInit.
        InitializeComponent();
        base.OnInit(e);
    }
    private void InitializeComponent()
    {
    }
}
}
