/*
 * Streams a generated project file or document to the browser as a download, after RequireLogin is
 * called. Page_Load reads DOCID and PROJID, resolves the vendor unit to print for, and builds a
 * GenerateDocument. Its options come from query flags through SetAllOption and, for non-vendor
 * users, from role permissions on the project. A nonzero DOCID yields one Word document. Otherwise
 * a nonzero PROJID yields either a Microsoft Project file, when TYPE is present, or a Word file of
 * all project documents, with or without linked sub-tenders. If either id is missing, the user is
 * redirected to the site root.
 */
using System;
using System.Text;
using System.Web;

namespace NormeLin
{
	public class PrintDocument : NormeLin.App_Data.BasePage
	{
		protected System.Web.UI.HtmlControls.HtmlHead Head1;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			RequireLogin();

            // Both DOCID and PROJID must be present even when only one is used later, because the
            // permission checks always read PROJID.
            if (Request.QueryString["DOCID"] != null && Request.QueryString["PROJID"] != null)
			{
                #region Other Variables
                // The value passed as the second GenerateDocument argument is chosen in order: the
                // vendor selected in session, then a vendor user's own unit ID, and otherwise 0.
                int userid = 0;
                if (Session["SelectedVendorID"] != null)
                {
                    userid = Convert.ToInt32(Session["SelectedVendorID"]);
                }
                else
                {
                    if (BeldeRen.User.isVendorUser(UserID))
                    {
                        userid = BeldeRen.User.GetUnitID(UserID);
                    }
                }

                BeldeRen.GenerateDocument oGenerateDoc = new BeldeRen.GenerateDocument(UserID, userid);
                // Maps the current theme folder to its physical path; for example, theme "Blue"
                // resolves ~/App_Themes/Blue to its folder on disk.
                oGenerateDoc.GenerateOptions.CSSFile = Server.MapPath(this.Page.ResolveUrl(string.Format("~/App_Themes/{0}", this.Page.Theme)));

                oGenerateDoc.GenerateOptions.ShowPricing = true;

                // SetAllOption assigns every option it handles, whether or not the flag is given,
                // so any earlier value for those options would be overwritten; ShowPricing is not
                // among them.
                SetAllOption(ref oGenerateDoc);
                #endregion

                #region Check Permissions
                // Vendor users skip this block, so the two submission permission options keep
                // whatever value GenerateOptions starts with.
                if (!BeldeRen.User.isVendorUser(UserID))
                {
                    oGenerateDoc.GenerateOptions.PermissionToViewSubmissionContent = BeldeRen.RoleManager.IsEnable(UserID,Convert.ToInt32(Request.QueryString["PROJID"]), BeldeRen.Function.SETTINGS_RFP_Submissions_View, BeldeRen.Permisson.VIEW);
                    oGenerateDoc.GenerateOptions.PermissionToViewSubmissionPrice = BeldeRen.RoleManager.IsEnable(UserID,Convert.ToInt32(Request.QueryString["PROJID"]), BeldeRen.Function.SETTINGS_RFP_Submissions_Pricing, BeldeRen.Permisson.VIEW);
                }
                #endregion

                // A DOCID of 0 falls through to the project branch; a non-numeric DOCID makes
                // Convert.ToInt32 throw a FormatException.
                if (Convert.ToInt32(Request.QueryString["DOCID"]) != 0)
                {
                    // The loaded document supplies the download file name, and its language
                    // context follows the LANG option chosen in SetAllOption.
                    BeldeRen.Document oDocument = new BeldeRen.Document(Convert.ToInt32(Request.QueryString["DOCID"]), 1);
                    oDocument.LanguageContextID = oGenerateDoc.GenerateOptions.LanguageID;

                    UTF8Encoding encoding = new UTF8Encoding();
                    // The generated content is a string, encoded as UTF-8 bytes and served with
                    // the Word MIME type and a .doc extension.
                    byte[] byteData = encoding.GetBytes(oGenerateDoc.GenerateSingleDocument(Convert.ToInt32(Request.QueryString["DOCID"]),UserID));

                    // Clear drops any page output already buffered so only the file bytes are
                    // sent, and End stops the page after writing them.
                    HttpContext.Current.Response.Clear();
                    HttpContext.Current.Response.ContentType = "application/msword";
                    HttpContext.Current.Response.AddHeader("content-disposition", String.Format("attachment;filename={0}.doc", oDocument.Name));
                    HttpContext.Current.Response.OutputStream.Write(byteData, 0, byteData.Length);
                    HttpContext.Current.Response.End();
                }
                else
                {
                    #region Init params
                    // When both ids are 0, nothing is written here and the page renders normally.
                    if (Convert.ToInt32(Request.QueryString["PROJID"]) != 0)
                    {
                        // Any TYPE value, even an empty one, selects the project export; its text
                        // is never inspected.
                        if (Request.QueryString["TYPE"] != null)
                        {
                            //Only Project!!
                            byte[] byteMSP = BeldeRen.GenerateMSProject.GetProjectFile(Convert.ToInt32(Request.QueryString["PROJID"]), UserID);
                            HttpContext.Current.Response.Clear();
                            HttpContext.Current.Response.ContentType = "application/vnd.ms-project";
                            // Slashes in the project name become underscores so it stays one file
                            // name; for example, "Phase 1/2" becomes "Phase 1_2.mpx".
                            HttpContext.Current.Response.AddHeader("content-disposition", String.Format("attachment;filename={0}.mpx", BeldeRen.Project.GetName(Convert.ToInt32(Request.QueryString["PROJID"])).Replace('/', '_')));
                            HttpContext.Current.Response.OutputStream.Write(byteMSP, 0, byteMSP.Length);
                            HttpContext.Current.Response.End();
                        }
						else
						{
							UTF8Encoding encoding = new UTF8Encoding();

							byte[] byteData = null;

							BeldeRen.Projects oLinkedTenders = new BeldeRen.Projects(UserID);
							oLinkedTenders.LoadLinkedTendersWithAccess(Convert.ToInt32(Request.QueryString["PROJID"]));

							// BINCLUDESUB must be "true" or "false" in any letter case; when
							// absent it is false, and other text throws a FormatException.
							bool bIncludeSub = Request.QueryString["BINCLUDESUB"] != null ? Convert.ToBoolean(Request.QueryString["BINCLUDESUB"]) : false;

							// Sub-tenders are printed only when requested and the user can access
							// at least one linked tender; otherwise only the project's own
							// documents are generated.
							if(bIncludeSub && oLinkedTenders.Count > 0)
							{
								//Print Project + Event + Tender
								byteData = encoding.GetBytes(oGenerateDoc.GenerateAllProjectWithSubTender(Convert.ToInt32(Request.QueryString["PROJID"]), UserID));
							}
							else
							{
								//Print Project + Event + Tender
								byteData = encoding.GetBytes(oGenerateDoc.GenerateAllProjectDocuments(Convert.ToInt32(Request.QueryString["PROJID"]), UserID));
							}

							HttpContext.Current.Response.Clear();
							HttpContext.Current.Response.ContentType = "application/msword";
							// Uses the same slash-to-underscore naming as the project export, but
							// with a .doc extension.
							HttpContext.Current.Response.AddHeader("content-disposition", String.Format("attachment;filename={0}.doc", BeldeRen.Project.GetName(Convert.ToInt32(Request.QueryString["PROJID"])).Replace('/', '_')));
							HttpContext.Current.Response.OutputStream.Write(byteData, 0, byteData.Length);
							HttpContext.Current.Response.End();
						}
                    }
                    #endregion
                }
			}
			else
			{
				Response.Redirect("~/");
			}
		}

        /// <summary>
        /// Each option takes its query flag when present and otherwise a fixed default of false, or
        /// 1 for LANG. The INC_ flags from INC_SUB through INC_EC must be boolean text such as
        /// "true".
        /// </summary>
        private void SetAllOption(ref BeldeRen.GenerateDocument oGenerateDocument)
        {
            oGenerateDocument.GenerateOptions.IsPreview = false;

            if (Request.QueryString["INC_SUB"] != null)
            {
                oGenerateDocument.GenerateOptions.ShowSubmissions = Convert.ToBoolean(Request.QueryString["INC_SUB"]);
            }
            else
            {
                oGenerateDocument.GenerateOptions.ShowSubmissions = false;
            }

            if (Request.QueryString["INC_HEADING_SETTINGS"] != null)
            {
                oGenerateDocument.GenerateOptions.ShowHeadingSettings = Convert.ToBoolean(Request.QueryString["INC_HEADING_SETTINGS"]);
            }
            else
            {
                oGenerateDocument.GenerateOptions.ShowHeadingSettings = false;
            }

            if (Request.QueryString["INC_FC"] != null)
            {
                oGenerateDocument.GenerateOptions.ShowFullyCompliant = Convert.ToBoolean(Request.QueryString["INC_FC"]);
            }
            else
            {
                oGenerateDocument.GenerateOptions.ShowFullyCompliant = false;
            }

            if (Request.QueryString["INC_NH"] != null)
            {
                oGenerateDocument.GenerateOptions.ShowNegotiationHistory = Convert.ToBoolean(Request.QueryString["INC_NH"]);
            }
            else
            {
                oGenerateDocument.GenerateOptions.ShowNegotiationHistory = false;
            }

            if (Request.QueryString["INC_IC"] != null)
            {
                oGenerateDocument.GenerateOptions.ShowInternal = Convert.ToBoolean(Request.QueryString["INC_IC"]);
            }
            else
            {
                oGenerateDocument.GenerateOptions.ShowInternal = false;
            }

            if (Request.QueryString["INC_EC"] != null)
            {
                oGenerateDocument.GenerateOptions.ShowExternal = Convert.ToBoolean(Request.QueryString["INC_EC"]);
            }
            else
            {
                oGenerateDocument.GenerateOptions.ShowExternal = false;
            }

            // INC_ADDENDUM and ADDENDUM_POS are parsed as integers and then converted to bool, so
            // "0" gives false and "2" gives true, while "true" throws a FormatException.
            if (Request.QueryString["INC_ADDENDUM"] != null)
            {
                oGenerateDocument.GenerateOptions.ShowAsAddendum = Convert.ToBoolean(Convert.ToInt32(Request.QueryString["INC_ADDENDUM"]));
            }
            else
            {
                oGenerateDocument.GenerateOptions.ShowAsAddendum = false;
            }

            if (Request.QueryString["ADDENDUM_POS"] != null)
            {
                oGenerateDocument.GenerateOptions.PrintOnTop = Convert.ToBoolean(Convert.ToInt32(Request.QueryString["ADDENDUM_POS"]));
            }
            else
            {
                oGenerateDocument.GenerateOptions.PrintOnTop = false;
            }

            // When LANG is absent, language ID 1 is used; the value also sets the document's
            // language context when a single document is printed.
            if (Request.QueryString["LANG"] != null)
            {
                oGenerateDocument.GenerateOptions.LanguageID = Convert.ToInt32(Request.QueryString["LANG"]);
            }
            else
            {
                oGenerateDocument.GenerateOptions.LanguageID = 1;
            }
        }
	}
}
