/*
 * Builds HTML for tender projects: whole projects with their documents, single documents and
 * previews, vendor pricing tables, quotation summaries, vendor responses and their history,
 * addenda and correspondence, and writes two pricing reports to .htm files. The public entry
 * points assemble a page head with CSS read by ApplyCss_elreNo, number headings through
 * SetHeadingPrefix, and then walk documents and headings recursively through generateHTMLContent,
 * GenerateAddendum and generatePricing. Each of these returns a string fragment that its caller
 * concatenates. All behaviour is steered by the shared GenerateOptions object, which callers must
 * set up before generating. m_VendorContextID is shared mutable state: generatePricing(project,
 * vendor, currency) overwrites it, and every later response, exclusion, revision and
 * correspondence lookup on the same instance then uses that vendor.
 */
using System;
using System.Text;
using BeldeRen;
using BeldeRen.BaseClasses;
using System.IO;
using System.Web.UI.WebControls;
using System.Web;

namespace BeldeRen
{
    /// <summary>
    /// One instance carries a user context, a vendor context and an options object through every
    /// generation call. Nothing is reset between calls, so options changed for one output and a
    /// vendor context switched by generatePricing both carry over into the next output produced by
    /// the same instance.
    /// </summary>
    public class GenerateDocument
    {
        /// <summary>
        /// Created once in the constructor and handed out by GenerateOptions. Almost every branch
        /// below reads it, so its flags (preview, addendum, pricing, permissions, language, client
        /// script object) must be set before a Generate call starts, not part way through.
        /// </summary>
        GenerateDocumentOptions m_GenerateDocumentOptions;
        /// <summary>
        /// The requesting user's ID. It is passed to permission checks, to the vendor-user tests
        /// and to most business-object constructors, so it decides what is loaded and what the user
        /// may see.
        /// </summary>
        private int m_UserContextID;
        /// <summary>
        /// The vendor business unit whose responses, pricing, revisions and exclusions are shown.
        /// Zero means no vendor, and then generatePricing(project, currency) returns an empty
        /// string. generatePricing(project, vendor, currency) replaces it, and the new value stays
        /// for the rest of the instance's life.
        /// </summary>
        private int m_VendorContextID;
        /// <summary>
        /// Filled only by BindVendorList and then enumerated by the comparison overload of
        /// generateFilePricing. It stays null until BindVendorList has run at least once on this
        /// instance.
        /// </summary>
        protected UnitProjectLinkList UPRL;

        /// <summary>
        /// Delegates with vendor context zero, so vendor-specific pricing stays empty until a
        /// vendor is set through generatePricing(project, vendor, currency).
        /// </summary>
        public GenerateDocument(int iUserContextID) : this(iUserContextID, 0) { }
        public GenerateDocument(int iUserContextID, int iVendorContextID)
        {
            m_UserContextID = iUserContextID;
            m_VendorContextID = iVendorContextID;
            // A fresh options object with its own defaults; callers change its flags through
            // GenerateOptions rather than by replacing it.
            m_GenerateDocumentOptions = new GenerateDocumentOptions();
        }
        /// <summary>
        /// Looks up strKey in the application's global resource class DocGen and converts the
        /// result with ToString. It needs a running ASP.NET application that provides those
        /// resources. The lookup is identical to GetGlobalString; only the callers differ.
        /// </summary>
        protected string GetPricingGlobalString(string strKey)
        {
            //Resource key is specified outside of the actual assembly , allowing client files to be edited without interfereing with the projects code
            return System.Web.HttpContext.GetGlobalResourceObject("DocGen", strKey).ToString();
        }
        /// <summary>
        /// Every label in the generated HTML comes through here. Many of the returned texts are
        /// then used as composite format strings in AppendFormat or String.Format, so the
        /// placeholders in a resource entry must match the number and order of arguments its caller
        /// passes, or formatting throws.
        /// </summary>
        protected string GetGlobalString(string strKey)
        {
            //Resource key is specified outside of the actual assembly , allowing client files to be edited without interfereing with the projects code
            return System.Web.HttpContext.GetGlobalResourceObject("DocGen", strKey).ToString();
        }
        /// <summary>
        /// Returns the shared instance itself, not a copy, so settings changed through it affect
        /// all later generation on this object.
        /// </summary>
        public GenerateDocumentOptions GenerateOptions
        {
            get
            {
                return m_GenerateDocumentOptions;
            }
        }
        /// <summary>
        /// Loads the vendor units linked to the project into UPRL and trims them by stage. In the
        /// request stages units with no bid are removed; in the response and notification stages
        /// units with no bid and TPI are removed. Both groups are then sorted by business name. Any
        /// other approval status leaves the list exactly as loaded, unfiltered and unsorted.
        /// </summary>
        private void BindVendorList(int iProjectID)
        {
            Project oProject = new Project(iProjectID, m_UserContextID);
            // The false is passed through as the list's third constructor argument;
            // LoadVendorUnitsByProject then fills the list for this user and project.
            UPRL = new UnitProjectLinkList(m_UserContextID, iProjectID, false);
            UPRL.LoadVendorUnitsByProject();
            switch (oProject.ApprovalStatus)
            {
                case ApprovalStatus.RFTPrepared:
                case ApprovalStatus.RFTApproved:
                case ApprovalStatus.RFTRequestPosted:
                case ApprovalStatus.RFTRequestClosed:
                    UPRL.FilterNoBids();
                    UPRL.SortField = "BusinessName";
                    UPRL.Sort();
                    break;
                case ApprovalStatus.RFTResponsePosted:
                case ApprovalStatus.RFTEvaluationApproved:
                case ApprovalStatus.TenderNotificationPreparationStarted:
                case ApprovalStatus.TenderNotificationPrepared:
                case ApprovalStatus.TenderNotificationApproved:
                    {
                        UPRL.FilterNoBidsAndTPI();
                        UPRL.SortField = "BusinessName";
                        UPRL.Sort();
                        break;
                    }
               
            }
        }
        /// <summary>
        /// Writes one HTML file holding the pricing table of every vendor unit kept by
        /// BindVendorList and returns a server path to it. The file name is the project ID, then
        /// pricingcompare_, then the user context, then .htm: project 42 and user 7 give
        /// 42pricingcompare_7.htm. Each user therefore has one comparison file per project,
        /// replaced on every call.
        /// </summary>
        public string generateFilePricing(int iProjectId,string path,bool bCompare)
        {
            // Must run before the loop below, because it is what fills UPRL; without it UPRL is
            // null or holds another project's units.
            BindVendorList(iProjectId);
            Project projectInfo = new Project(iProjectId, m_UserContextID);

           
            System.Text.StringBuilder oStringBuilder = new System.Text.StringBuilder();
            System.Text.StringBuilder sbFormatedHTML = new System.Text.StringBuilder();
    
            // The folder is joined with a backslash. Only the file name is used again later, to
            // build the returned path under PDFDocuments; the local folder is never returned.
            FileInfo outFile = new FileInfo(path + "\\" + iProjectId.ToString() + "pricingcompare_" + m_UserContextID + ".htm");
            // The project name heading is followed by a literal hyphen in every report.
            oStringBuilder.Append(" <H1 align=\"center\">" + projectInfo.Name + "- </H1> ");

            if (UPRL.Count != 0)
            {
                // Each generatePricing call below switches m_VendorContextID to the current unit,
                // so when this loop ends the instance's vendor context is the last unit in the
                // business-name order.
                foreach (UnitProjectLink iUnitProjectLink in UPRL)
                {
                    // Every vendor's table is converted to the project's own currency, so all
                    // tables in the comparison share one currency.
                    sbFormatedHTML.Append(generatePricing(iProjectId, iUnitProjectLink.UnitID, projectInfo.CurrencyID));
                }
            }
            oStringBuilder.Append(sbFormatedHTML.ToString());

            // A centered print button row follows all tables; it calls the browser's window.print.
            oStringBuilder.Append("<TABLE width=100%><tr><td></td></tr><tr><td align=center>");
            oStringBuilder.Append("<INPUT ID=\"PRINT\" type=\"button\" value=\"Print\" ");
            oStringBuilder.Append("onclick=\"javascript:window.print();\">");
            oStringBuilder.Append("</td></tr><tr><td></td></tr></TABLE>");

            // FileInfo.CreateText creates the file or overwrites an existing one and writes UTF-8,
            // which matches the charset declared in the page head.
            StreamWriter sw = outFile.CreateText();

            // The head carries no-cache metadata and inlines the stylesheet text instead of
            // linking to it, so the saved file renders with its styles even when opened away from
            // the application.
            string strOutput = "<!DOCTYPE HTML PUBLIC \" -//W3C//DTD HTML 4.01//EN\" \"http://www.w3.org/TR/html4/strict.dtd\">\n "
+ "<HTML> \n"
+ "<HEAD> \n"
+ "<META HTTP-EQUIV=\"Pragma\" CONTENT=\"no-cache\">\n"
+ "<META HTTP-EQUIV=\"Expires\" CONTENT=\"-1\">\n"
+ "<TITLE> " + GetPricingGlobalString("Project") + ": " + projectInfo.Name + " </TITLE> \n"
+ "<META http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">\n"
  + "<meta name=\"GENERATOR\" Content=\"Microsoft Visual Studio .NET 7.1\"> \n"
+ "<meta name=\"CODE_LANGUAGE\" Content=\"C#\"> \n "
+ "<meta name=\"vs_defaultClientScript\" content=\"JavaScript\"> \n"
+ "<meta name=\"vs_targetSchema\" content=\"http://schemas.microsoft.com/intellisense/ie5\">\n"
+ "<style type=\"text/css\"> \n" + ApplyCss_elreNo() + " \n" + ApplyCss_elreNo() + " \n </style> \n"
+ "</HEAD>\n"
+ "<BODY>" + oStringBuilder.ToString() + "</BODY>\n</HTML>";

          
            // WriteLine adds one line break after the page and the explicit NewLine adds a second.
            sw.WriteLine(strOutput);
            sw.Write(sw.NewLine);
            // Closing flushes the buffered text to disk; without it the file could be empty or
            // truncated when the returned path is opened.
            sw.Close();

            // The returned path is built from the PDFDocuments folder name and the file name
            // through PathOnServer, not from the local path the file was written to. The caller's
            // path argument must therefore point at that same folder for the link to work.
            return BeldeRen.Utils.Globals.PathOnServer(String.Format("{0}/{1}", BeldeRen.Utils.Globals.PDFDocuments, outFile.Name));
        }
        /// <summary>
        /// Single-vendor report: writes the pricing of iVendorUnitID alone to the project ID, then
        /// pricing_, then the user context, then .htm, and returns its server path. It skips
        /// BindVendorList and leaves m_VendorContextID set to iVendorUnitID afterwards.
        /// </summary>
        public string generateFilePricing(int iProjectID,string path,int iVendorUnitID)
        {
            System.Text.StringBuilder oSBPricing = new StringBuilder();
            System.Text.StringBuilder oStringBuilder = new StringBuilder();

            Project oProject = new Project(iProjectID, m_UserContextID);
            FileInfo outFile = new FileInfo(path + "\\" +iProjectID.ToString() + "pricing_" + m_UserContextID + ".htm");
            oStringBuilder.Append(" <H1 align=\"center\">" + oProject.Name + "- </H1> ");
            // Uses the project's own currency, as the comparison file does.
            oSBPricing.Append(generatePricing(iProjectID, iVendorUnitID, oProject.CurrencyID));

            oStringBuilder.Append(oSBPricing.ToString());

            oStringBuilder.Append("<TABLE width=100%><tr><td></td></tr><tr><td align=center>");
            oStringBuilder.Append("<INPUT ID=\"PRINT\" type=\"button\" value=\"Print\" ");
            oStringBuilder.Append("onclick=\"javascript:window.print();\">");
            oStringBuilder.Append("</td></tr><tr><td></td></tr></TABLE>");
            StreamWriter sw = outFile.CreateText();

            // The title here joins the resource label and the project name with a space, while the
            // comparison report puts a colon between them.
            string strOutput = "<!DOCTYPE HTML PUBLIC \" -//W3C//DTD HTML 4.01//EN\" \"http://www.w3.org/TR/html4/strict.dtd\">\n "
+ "<HTML> \n"
+ "<HEAD> \n"
+ "<META HTTP-EQUIV=\"Pragma\" CONTENT=\"no-cache\">\n"
+ "<META HTTP-EQUIV=\"Expires\" CONTENT=\"-1\">\n"
+ "<TITLE> " + GetPricingGlobalString("Project") + " " + oProject.Name + " </TITLE> \n"
+ "<META http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">\n"
  + "<meta name=\"GENERATOR\" Content=\"Microsoft Visual Studio .NET 7.1\"> \n"
+ "<meta name=\"CODE_LANGUAGE\" Content=\"C#\"> \n "
+ "<meta name=\"vs_defaultClientScript\" content=\"JavaScript\"> \n"
+ "<meta name=\"vs_targetSchema\" content=\"http://schemas.microsoft.com/intellisense/ie5\">\n"
+ "<style type=\"text/css\"> \n" + ApplyCss_elreNo() + " \n" + ApplyCss_elreNo() + " \n </style> \n"
+ "</HEAD>\n"
+ "<BODY>" + oStringBuilder.ToString() + "</BODY>\n</HTML>";

            sw.WriteLine(strOutput);
            sw.Write(sw.NewLine);
            sw.Close();



            return BeldeRen.Utils.Globals.PathOnServer(String.Format("{0}/{1}", BeldeRen.Utils.Globals.PDFDocuments, outFile.Name));

        }
        /// <summary>
        /// Gives one heading its dotted prefix and numbers its direct children from it, depth
        /// first. With parent prefix 2 and own prefix 3 the heading becomes 2.3, and under Order
        /// its first child becomes 2.3.1. The result is stored on each heading's HeadingPrefix,
        /// which the renderers read later.
        /// </summary>
        private void SetPrefixHeading(Heading heading,  String strParentPrefix, String strOwnPrefix, DocPrefixType DocPrefix)
        {
            String strPrefixText = "";

            // Top-level headings are called with an empty parent prefix, so no leading dot appears
            // before their own number.
            if (strParentPrefix == "")
            {
               strPrefixText =strOwnPrefix ;
            }
            else
            {
                strPrefixText = strParentPrefix + "." + strOwnPrefix;
            }
            heading.HeadingPrefix = strPrefixText;

            String strChildOwnPrefix = "";

            // The child number comes from the entry's position in SubHeadings, not from a count of
            // matching children, so an entry skipped by the ParentID test below still uses up a
            // number.
            for (int i = 0; i < heading.SubHeadings.Count; i++)
            {

                // Only entries whose ParentID is this heading get a prefix and a recursive call;
                // any other entry in the list is left untouched.
                if (heading.SubHeadings[i].ParentID == heading.ID)
                {

                    // Only Order and Roman assign a value here; for any other prefix type the
                    // variable keeps the value it held before this child.
                    switch (DocPrefix)
                    {

                        case DocPrefixType.Order:
                            {
                                // One-based: index 0 becomes 1, index 1 becomes 2.
                                strChildOwnPrefix =Convert.ToString((i+1));
                                break;
                            }
                        case DocPrefixType.Roman:
                            {

                                // Receives the same one-based position as the Order case, passed
                                // to NumberToRoman.
                                strChildOwnPrefix = BeldeRen.Utils.Globals.NumberToRoman(i + 1);
                                break;
                            }


                    }

                    // The newly built full prefix goes down as the parent, so numbering nests:
                    // 2.3, then 2.3.1, then 2.3.1.4.
                    SetPrefixHeading(heading.SubHeadings[i], strPrefixText, strChildOwnPrefix, DocPrefix); 


                }
            }
        
        }
        /// <summary>
        /// Numbers a document's headings before rendering; every generator calls it right after
        /// loading a document so that HeadingPrefix is filled when headings are written. Top-level
        /// headings are sorted by SortOrder and numbered 1, 2, 3 or through NumberToRoman, and
        /// SetPrefixHeading fills each subtree.
        /// </summary>
        private void SetHeadingPrefix(Document oDocument)
        {

            // Incremented only for headings accepted as top level, so numbers have no gaps even
            // when other headings sit between them in the sorted list.
            int iCount = 1;
            string strPrefix = "";
            //Get all the headings in the document
            Headings oHD = oDocument.Subheadings;
            //Sort by sortOrder
            oHD.SortField = "SortOrder";
            oHD.SortOrder = SortOrder.Ascending;
            // Sorting first makes the top-level numbers follow SortOrder rather than load order;
            // swapping these steps would number in load order.
            oHD.Sort();
            //Find the prefix type of the document 
            DocPrefixType DocPrefix = oDocument.DocPrefixType;
            //Find all the parent headings and give them the prefix
            for (int i = 0; i < oHD.Count; i++)
            {

                // A heading is top level when its ParentID equals the document ID.
                if (oHD[i].ParentID == oDocument.ID)
                {

                    switch (oDocument.DocPrefixType)
                    {
                        case DocPrefixType.Order:
                            {
                                strPrefix = Convert.ToString(iCount);
                                break;
                            }
                        case DocPrefixType.Roman:
                            {
                                strPrefix = BeldeRen.Utils.Globals.NumberToRoman(iCount);
                                break;
                            }
                    }

                    // The empty parent prefix makes the top-level heading's prefix just its own
                    // number, such as 3 or the Roman form of 3.
                    SetPrefixHeading(oHD[i],"",strPrefix, DocPrefix);
                    iCount++;
                }
            }

        }


        /// <summary>
        /// Returns one complete HTML page: the master project's banner, documents and optional
        /// quotation, then every linked sub-tender rendered the same way, all with the same
        /// options. Relative clause image paths are rewritten to absolute ones before returning.
        /// </summary>
        public string GenerateAllProjectWithSubTender(int iProjectID, int iUserContext)
        {
            Project oMasterTender = new Project(iProjectID, iUserContext);

            System.Text.StringBuilder oStringBuilder = new System.Text.StringBuilder();

            oStringBuilder.Append("<!DOCTYPE HTML PUBLIC \" -//W3C//DTD HTML 4.01//EN\" \"http://www.w3.org/TR/html4/strict.dtd\">\n ");
            oStringBuilder.Append("<HTML> \n");
            oStringBuilder.Append("<HEAD> \n");
            oStringBuilder.Append("<META HTTP-EQUIV=\"Pragma\" CONTENT=\"no-cache\">\n");
            oStringBuilder.Append("<META HTTP-EQUIV=\"Expires\" CONTENT=\"-1\">\n");
            // The title label is literal English here, unlike the file reports that take it from
            // resources.
            oStringBuilder.AppendFormat("<TITLE> Project: {0}</TITLE> \n", oMasterTender.Name);
            oStringBuilder.Append("<META http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">\n");
            oStringBuilder.Append("<meta name=\"GENERATOR\" Content=\"Microsoft Visual Studio .NET 7.1\"> \n");
            oStringBuilder.Append("<meta name=\"CODE_LANGUAGE\" Content=\"C#\"> \n ");
            oStringBuilder.Append("<meta name=\"vs_defaultClientScript\" content=\"JavaScript\"> \n");
            oStringBuilder.Append("<meta name=\"vs_targetSchema\" content=\"http://schemas.microsoft.com/intellisense/ie5\">\n");
            // The style block embeds the CSS text read from the CSSFile folder in the options.
            oStringBuilder.AppendFormat("<style type=\"text/css\"> \n{0} \n </style> \n", ApplyCss_elreNo());
            oStringBuilder.Append("</HEAD>\n");
            oStringBuilder.Append("<BODY>");
            // Writes into the same builder through the ref parameter, so this content lands right
            // after the opening BODY tag.
            GenerateProjectContent(iProjectID, iUserContext, ref oStringBuilder);

            Projects oSubTenders = new Projects(iUserContext);
            // Loads the tenders linked to iProjectID for this user context; each is then rendered
            // with GenerateProjectContent.
            oSubTenders.LoadLinkedTendersWithAccess(iProjectID);
            // The separator rule is written only when at least one sub-tender was loaded.
            if (oSubTenders.Count> 0)
            {
                oStringBuilder.Append("<br/><br/><HR>\n<br/>");

                foreach (Project oP in oSubTenders)
                    GenerateProjectContent(oP.ID, iUserContext, ref oStringBuilder);

            }
            
            oStringBuilder.Append("</BODY>\n</HTML>");

            // Builds the clause image folder as a site-relative path by stripping the leading ~/
            // marker: an editor image path of ~/img/editor gives img/editor/Clauses.
            string strImageRelativePath = String.Format("{0}/Clauses", BeldeRen.Utils.Globals.EditorImagesPath).Replace("~/", "");
            String strOutput = string.Empty;
            strOutput = oStringBuilder.ToString();
            // Every occurrence of that relative path is prefixed with the application's full path
            // and a slash, so image links resolve when the HTML is viewed outside the site. The
            // match is plain text, so any text identical to the folder path is rewritten as well.
            strOutput = strOutput.Replace(strImageRelativePath, BeldeRen.Utils.Globals.ApplicationFullPath + "/" + strImageRelativePath);

            return strOutput;
        }

        /// <summary>
        /// Appends one project's business-unit banner, its readable documents each with an optional
        /// addendum, and an optional quotation summary to content. A document is shown when the
        /// project is READY or the user has DOCUMENT_READ on it.
        /// </summary>
        private void GenerateProjectContent(int iProjectID, int iUserContext, ref System.Text.StringBuilder content)
        {
            Documents oDocuments = new Documents(iProjectID, iUserContext, true);

            // Company name, business unit and project name are fetched by project ID through
            // static Project calls, not from a loaded Project.
            content.AppendFormat("<DIV class='DocGen_BusinessUnit'>{0} - {1} <br/> {2}</DIV>", BeldeRen.Utils.Globals.CompanyName,
                                                                                            Project.GetBusinessUnitName(iProjectID),
                                                                                            Project.GetName(iProjectID));

            foreach (Document oDocument in oDocuments)
            {
                // Numbering runs for every document, including ones the permission test below then
                // skips.
                SetHeadingPrefix(oDocument);

                // READY status opens every document regardless of role; otherwise the per-document
                // read permission decides.
                if (Project.GetStatus(oDocument.ProjectID) == ProjectStatusType.READY || RoleManager.IsEnable(iUserContext, oDocument.ID, Permisson.DOCUMENT_READ))
                {
                    // The language from the options is set on the document before any content is
                    // generated from it.
                    oDocument.LanguageContextID = this.GenerateOptions.LanguageID;

                    content.AppendFormat("<div class='DocGen_DocumentNameText'> {0} </div> ", oDocument.Name);

                    // PrintOnTop puts the addendum before the body; otherwise it follows the body.
                    // Without ShowAsAddendum no addendum is written at all.
                    if (GenerateOptions.ShowAsAddendum && GenerateOptions.PrintOnTop)
                        content.Append(GenerateAddendum(oDocument));

                    content.Append(generateHTMLContent(oDocument));

                    if (GenerateOptions.ShowAsAddendum && !GenerateOptions.PrintOnTop)
                        content.Append(GenerateAddendum(oDocument));
                }
            }

            // The quotation summary covers the whole project and is written once, after all of its
            // documents.
            if (GenerateOptions.ShowPricingQuotation)
            {
                content.Append("<br /><br />");
                content.Append("<HR><BR><DIV class='DocGen_PricingHeading'>" + GetGlobalString("PricingSummary") + "</DIV><br />");
                content.AppendFormat("{0}", generateHTMLQuotationPricing(iProjectID));
            }

           
          
        }
        /// <summary>
        /// Builds the same page as GenerateAllProjectWithSubTender for one project only, with the
        /// project content written inline rather than through GenerateProjectContent. Both copies
        /// produce the same markup, so a change to one must be made to the other to keep the
        /// outputs alike.
        /// </summary>
        public string GenerateAllProjectDocuments(int iProjectID, int iUserContext)
        {

            Project oMasterTender = new Project(iProjectID, iUserContext);

            System.Text.StringBuilder oStringBuilder = new System.Text.StringBuilder();

            oStringBuilder.Append("<!DOCTYPE HTML PUBLIC \" -//W3C//DTD HTML 4.01//EN\" \"http://www.w3.org/TR/html4/strict.dtd\">\n ");
            oStringBuilder.Append("<HTML> \n");
            oStringBuilder.Append("<HEAD> \n");
            oStringBuilder.Append("<META HTTP-EQUIV=\"Pragma\" CONTENT=\"no-cache\">\n");
            oStringBuilder.Append("<META HTTP-EQUIV=\"Expires\" CONTENT=\"-1\">\n");
            oStringBuilder.AppendFormat("<TITLE> Project: {0}</TITLE> \n", oMasterTender.Name);
            oStringBuilder.Append("<META http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">\n");
            oStringBuilder.Append("<meta name=\"GENERATOR\" Content=\"Microsoft Visual Studio .NET 7.1\"> \n");
            oStringBuilder.Append("<meta name=\"CODE_LANGUAGE\" Content=\"C#\"> \n ");
            oStringBuilder.Append("<meta name=\"vs_defaultClientScript\" content=\"JavaScript\"> \n");
            oStringBuilder.Append("<meta name=\"vs_targetSchema\" content=\"http://schemas.microsoft.com/intellisense/ie5\">\n");
            oStringBuilder.AppendFormat("<style type=\"text/css\"> \n{0} \n </style> \n", ApplyCss_elreNo());
            oStringBuilder.Append("</HEAD>\n");
            oStringBuilder.Append("<BODY>");

            Documents oDocuments = new Documents(iProjectID, iUserContext, true);
            oStringBuilder.AppendFormat("<DIV class='DocGen_BusinessUnit'>{0} - {1} <br/> {2}</DIV>",
                                                                                    BeldeRen.Utils.Globals.CompanyName,
                                                                                    Project.GetBusinessUnitName(iProjectID),
                                                                                    Project.GetName(iProjectID));

            foreach (Document oDocument in oDocuments)
            {
                SetHeadingPrefix(oDocument);
                // Same visibility rule as in GenerateProjectContent: READY projects show every
                // document, otherwise DOCUMENT_READ decides.
                if (Project.GetStatus(oDocument.ProjectID) == ProjectStatusType.READY || RoleManager.IsEnable(iUserContext, oDocument.ID, Permisson.DOCUMENT_READ))
                {
                    oDocument.LanguageContextID = this.GenerateOptions.LanguageID;

                    oStringBuilder.AppendFormat("<div class='DocGen_DocumentNameText'> {0} </div> ", oDocument.Name);

                    if (GenerateOptions.ShowAsAddendum && GenerateOptions.PrintOnTop)
                        oStringBuilder.Append(GenerateAddendum(oDocument));

                    oStringBuilder.Append(generateHTMLContent(oDocument));

                    if (GenerateOptions.ShowAsAddendum && !GenerateOptions.PrintOnTop)
                        oStringBuilder.Append(GenerateAddendum(oDocument));
                }
            }

            if (GenerateOptions.ShowPricingQuotation)
            {
                oStringBuilder.Append("<br /><br />");
                oStringBuilder.Append("<HR><BR><DIV class='DocGen_PricingHeading'>" + GetGlobalString("PricingSummary") + "</DIV><br />");
                oStringBuilder.AppendFormat("{0}", generateHTMLQuotationPricing(iProjectID));
            }
          
            oStringBuilder.Append("</BODY>\n</HTML>");

            // Same absolute-path rewrite for clause images as on the sub-tender page.
            string strImageRelativePath = String.Format("{0}/Clauses", BeldeRen.Utils.Globals.EditorImagesPath).Replace("~/", "");
            String strOutput = string.Empty;
            strOutput = oStringBuilder.ToString();
            strOutput = strOutput.Replace(strImageRelativePath, BeldeRen.Utils.Globals.ApplicationFullPath + "/"+strImageRelativePath);

            return strOutput;
            
        }
        
       /// <summary>
       /// Returns a pricing fragment without a page head: every vendor unit's table when iVendorID
       /// is zero, otherwise one vendor's table. Both no-bid filters are applied whatever the
       /// project's stage, unlike BindVendorList which picks one filter by stage.
       /// </summary>
       public string GeneratePricingPreview(int iProjectId, int iVendorID, int iCurrencyID)
       {
           UnitProjectLinkList unitlist = new UnitProjectLinkList(m_UserContextID, iProjectId, false);
           unitlist.LoadVendorUnitsByProject();
           unitlist.FilterNoBidsAndTPI();
           unitlist.FilterNoBids();
           unitlist.SortField = "BusinessName";
           unitlist.Sort();
           Project projectInfo = new Project(iProjectId, m_UserContextID);
           StringBuilder oStringBuilder = new StringBuilder();
           StringBuilder sbFormatedHTML = new StringBuilder();

           oStringBuilder.Append(" <H1 class=\"DocGen_ProjectNameHeading\" align=\"center\">" + GetGlobalString("PricingInfomationFor") + " " + projectInfo.Name + "</H1> ");

           // Zero selects the all-vendor view; each vendor's table then uses the project currency
           // from Project.GetCurrencyID and ignores iCurrencyID.
           if (iVendorID == 0)
           {
               //Show pricing for all vendors
               if (unitlist.Count != 0)
               {
                   // Each pass sets m_VendorContextID to the unit, so afterwards the instance
                   // holds the last unit in business-name order.
                   foreach (UnitProjectLink n in unitlist)
                   {

                       sbFormatedHTML.Append(generatePricing(iProjectId, n.UnitID, Project.GetCurrencyID(iProjectId)));
                   }
               }
           }
           else
           {//Show pricing for specific vendor
               // For one vendor the caller's currency is used, so amounts can appear converted
               // into it.
               sbFormatedHTML.Append(generatePricing(iProjectId, iVendorID, iCurrencyID));
           }

           oStringBuilder.Append(sbFormatedHTML.ToString());

           return oStringBuilder.ToString();

       }


       /// <summary>
       /// Shows every icon kind the status and permission rules allow.
       /// </summary>
       public string GenerateHeadingEditorIcons(int iProjectID, int iHeadingID, int iVendorID)
       {
           return this.GenerateHeadingEditorIcons(iProjectID, iHeadingID, iVendorID, true, true, true, true, true);
       }
       /// <summary>
       /// Builds the row of clickable icons beside a heading in preview. Each bShow parameter can
       /// only suppress an icon; whether one appears also depends on approval status, whether the
       /// user is a vendor user, submission and paragraph counts and IsPreview. Every icon calls
       /// ClientID.onHeadingItemClientClicking with project, heading, vendor and a kind keyword
       /// such as MESSENGER or CONTENT.
       /// </summary>
       public string GenerateHeadingEditorIcons(int iProjectID, int iHeadingID, int iVendorID, bool bShowMessenger, bool bShowSubmissionEditor, bool bShowDelivery, bool bShowProperties, bool bShowContentEditor)
       {

           System.Text.StringBuilder oStringBuilder = new StringBuilder();

           bool bShowSubmissionEditButton = false;
           bool bShowDeliveryButton = false;
           bool bShowPropertiesButton = false;
           // The messenger icon is on by default; only READY project status or an unsuccessful
           // vendor turns it off.
           bool bShowOldCopyIcon = true;
           // Default hint for the submission icon; vendor users in the RFTRequestPosted stage get
           // EditSubmission instead.
           string strShowSubmissionHint = GetGlobalString("NegotiateScore");
           Project oProject = new Project(iProjectID, m_UserContextID);


        
           ApprovalStatus eApprovalStatus = Project.GetApprovalStatus(iProjectID);
           // Relies on ApprovalStatus values being declared in stage order: past
           // RFTEvaluationApproved only the project's own vendor unit gets icons, and any other
           // vendor gets an empty string.
           if (eApprovalStatus > ApprovalStatus.RFTEvaluationApproved && oProject.VendorUnitID != iVendorID)
           {
               return "";
           }

           switch (eApprovalStatus)
           {
              
               // Specification stages: non-vendor users get the properties icon only when the
               // heading has at least one linked paragraph.
               case ApprovalStatus.SpecPrepared:
               case ApprovalStatus.SpecApproved:
               case ApprovalStatus.SpecPosted:

                   if (!User.isVendorUser(m_UserContextID) && Heading.GetLinkedParagraphCount(iHeadingID) > 0)
                       bShowPropertiesButton = true;

                  
                   break;
               case ApprovalStatus.RFTRequestPosted: // vendor has been invited to tender
                   // Vendor users get the submission icon once at least one submission exists on
                   // this heading for m_VendorContextID.
                   if (User.isVendorUser(m_UserContextID))
                   {
                       strShowSubmissionHint = GetGlobalString("EditSubmission");
                       if (Heading.GetSubmissionCount(iHeadingID, m_VendorContextID) > 0)
                           bShowSubmissionEditButton = true;
                   }

                   break;
               // Evaluation stages show the submission icon whenever the vendor context has a
               // submission, for any kind of user.
               case ApprovalStatus.RFTResponsePosted:
               case ApprovalStatus.RFTEvaluationApproved:
                   if (Heading.GetSubmissionCount(iHeadingID, m_VendorContextID) > 0)
                       bShowSubmissionEditButton = true;


                  
                   break;
               // Notification stages always offer both the submission and the delivery icons.
               case ApprovalStatus.TenderNotificationPreparationStarted:
               case ApprovalStatus.TenderNotificationPrepared:
               case ApprovalStatus.TenderNotificationApproved:

                   bShowSubmissionEditButton = true;
                   bShowDeliveryButton = true;


                   break;

           }

           //if tender is unsuccessful, unable to modify script and price
           if (Project.GetStatus(iProjectID) == ProjectStatusType.READY || BusinessUnit.isUnsuccessful(iProjectID, iVendorID))
               bShowOldCopyIcon = false;

           //Create edit button links

           if (bShowMessenger == true)
           {
               // Format arguments are project, heading, vendor, localized hint, kind keyword and
               // client object, in that order; the hint becomes the image's alt text.
               if (bShowOldCopyIcon)
                   oStringBuilder.AppendFormat("<a href=\"javascript:void(0);\" onclick=\"{5}.onHeadingItemClientClicking({0},{1},{2},'{4}');\"><img src=\"./App_Themes/elreNo/img/icons/MailBtn24.gif\" alt=\"{3}\" class=\"elreNo_HelpGif\" /></a>",
                                        iProjectID, iHeadingID, iVendorID, GetGlobalString("ViewSendMsg"), "MESSENGER", this.GenerateOptions.ClientID);
           }
           if (bShowDelivery == true)
           {
               // The delivery flag is only set in the notification stages above, so the icon
               // appears nowhere else.
               if (bShowDeliveryButton)
                   oStringBuilder.AppendFormat("<a href=\"javascript:void(0);\" onclick=\"{5}.onHeadingItemClientClicking({0},{1},{2},'{4}');\"><img src=\"./App_Themes/elreNo/img/icons/Delivery24.gif\" alt=\"{3}\" class=\"elreNo_HelpGif\" /></a>",
                                           iProjectID, iHeadingID, iVendorID, GetGlobalString("DeliveryMsg"), "DELIVERY", this.GenerateOptions.ClientID);
           }
           if (bShowSubmissionEditor == true)
           {
               if (bShowSubmissionEditButton)
                   
                     oStringBuilder.AppendFormat("<a href=\"javascript:void(0);\" onclick=\"{5}.onHeadingItemClientClicking({0},{1},{2},'{4}');\"><img src=\"./App_Themes/elreNo/img/icons/Submission24.gif\" alt=\"{3}\" class=\"elreNo_HelpGif\" /></a>",
                                           iProjectID, iHeadingID, iVendorID, strShowSubmissionHint, "SUBMISSION", this.GenerateOptions.ClientID);
                  
           }
           if (bShowProperties == true)
           {
               // Properties additionally require preview mode on top of the status rule.
               if (bShowPropertiesButton && GenerateOptions.IsPreview)
                   oStringBuilder.AppendFormat("<a href=\"javascript:void(0);\" onclick=\"{5}.onHeadingItemClientClicking({0},{1},{2},'{4}');\"><img src=\"./App_Themes/elreNo/img/icons/Properties24.gif\" alt=\"{3}\" class=\"elreNo_HelpGif\" /></a>",
                                           iProjectID, iHeadingID, iVendorID, GetGlobalString("ViewProperty"), "PROPERTIES", this.GenerateOptions.ClientID);
           }

           // Content editing is considered only in preview.
           if (bShowContentEditor == true && GenerateOptions.IsPreview)
           {
               bool bShowContentEditButton = false;
               if (User.isVendorUser(m_UserContextID) || BusinessUnit.isUnsuccessful(iProjectID, iVendorID))
                   bShowContentEditButton = false;
               // The outcome rests on this test: non-vendor users get the content icon when the
               // status lies outside the range RFTPrepared to RFTEvaluationApproved, again relying
               // on enum order; vendor users never get it.
               if (!User.isVendorUser(m_UserContextID))
               {
                   if (eApprovalStatus >= ApprovalStatus.RFTPrepared && eApprovalStatus <= ApprovalStatus.RFTEvaluationApproved)
                       bShowContentEditButton = false;
                   else
                       bShowContentEditButton = true;
               }

               if (bShowContentEditButton)
                   oStringBuilder.AppendFormat("<a href=\"javascript:void(0);\" onclick=\"{5}.onHeadingItemClientClicking({0},{1},{2},'{4}');\"><img src=\"./App_Themes/elreNo/img/icons/Edit24.gif\" alt=\"{3}\" class=\"elreNo_HelpGif\" /></a>",
                                           iProjectID, iHeadingID, iVendorID, GetGlobalString("ViewContent"), "CONTENT", this.GenerateOptions.ClientID);
           }

           return oStringBuilder.ToString();
       }

        #region Document/Heading Generation For Preview
        /// <summary>
        /// Returns a full HTML page for one document: banners, an optional addendum before or after
        /// the body, the body and an optional single-document quotation. Editor image references
        /// are then rewritten to absolute URLs built from the current request, so this needs
        /// HttpContext.Current.
        /// </summary>
        public string GenerateSingleDocument(int iDocumentID, int iUserContext)
        {
            Document oDocument = new Document(iDocumentID, iUserContext);
            // Numbering must come before content generation, which reads HeadingPrefix on every
            // heading.
            this.SetHeadingPrefix(oDocument);
            oDocument.LanguageContextID = this.GenerateOptions.LanguageID;

            System.Text.StringBuilder oStringBuilder = new System.Text.StringBuilder();

            oStringBuilder.Append("<!DOCTYPE HTML PUBLIC \" -//W3C//DTD HTML 4.01//EN\" \"http://www.w3.org/TR/html4/strict.dtd\">\n ");
            oStringBuilder.Append("<HTML> \n");
            oStringBuilder.Append("<HEAD> \n");
            oStringBuilder.Append("<META HTTP-EQUIV=\"Pragma\" CONTENT=\"no-cache\">\n");
            oStringBuilder.Append("<META HTTP-EQUIV=\"Expires\" CONTENT=\"-1\">\n");
            oStringBuilder.AppendFormat("<TITLE> Project: {0} - Document: {1}</TITLE> \n", oDocument.ProjectName, oDocument.Name);
            oStringBuilder.Append("<META http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">\n");
            oStringBuilder.Append("<meta name=\"GENERATOR\" Content=\"Microsoft Visual Studio .NET 7.1\"> \n");
            oStringBuilder.Append("<meta name=\"CODE_LANGUAGE\" Content=\"C#\"> \n ");
            oStringBuilder.Append("<meta name=\"vs_defaultClientScript\" content=\"JavaScript\"> \n");
            oStringBuilder.Append("<meta name=\"vs_targetSchema\" content=\"http://schemas.microsoft.com/intellisense/ie5\">\n");
            oStringBuilder.AppendFormat("<style type=\"text/css\"> \n{0} \n </style> \n", ApplyCss_elreNo());
            oStringBuilder.Append("</HEAD>\n");
            oStringBuilder.Append("<BODY>");
            // Two banner rows: company with the business unit link, then project with document
            // name.
            oStringBuilder.AppendFormat("<DIV class='DocGen_BusinessUnit'>{0} - {1} </DIV><DIV class='DocGen_BusinessUnit'> {2} - {3}</DIV> ",
                                        BeldeRen.Utils.Globals.CompanyName,
                                        oDocument.ProjectBusinessUnitLink,
                                        oDocument.ProjectName,
                                        oDocument.Name);

            if (GenerateOptions.ShowAsAddendum && GenerateOptions.PrintOnTop)
                oStringBuilder.Append(GenerateAddendum(oDocument));

            oStringBuilder.Append(generateHTMLContent(oDocument));

            if (GenerateOptions.ShowAsAddendum && !GenerateOptions.PrintOnTop)
                oStringBuilder.Append(GenerateAddendum(oDocument));

            // Unlike the project pages, the quotation here covers only this document.
            if (GenerateOptions.ShowPricingQuotation)
            {
                oStringBuilder.Append("<br /><br />");
                oStringBuilder.Append("<HR><BR><DIV class='DocGen_PricingHeading'>" + oDocument.Name + " " + GetGlobalString("PricingSummary") + "</DIV><br />");
                oStringBuilder.AppendFormat("{0}", GenerateHTMLQuotationSinglePricingDoc(iDocumentID));
            }

            oStringBuilder.Append("</BODY>\n</HTML>");

            // Strips both the ~/ marker and every slash from the editor image path, leaving bare
            // folder text: ~/Editor/Images/ gives EditorImages.
            string strImageRelativePath = String.Format("{0}", BeldeRen.Utils.Globals.EditorImagesPath).Replace("~/", "").Replace("/", "");
            String strOutput = string.Empty;
            String strCurrentAppURL = string.Empty;

            // Cuts the absolute request URI just after the application path. It finds the
            // authority, searches for ApplicationPath starting after it, and ends the substring at
            // the end of that match. With authority host and application path /app, the result is
            // the scheme, host and /app. The searches are lowercased but the cut keeps the
            // original casing.
            strCurrentAppURL = HttpContext.Current.Request.Url.AbsoluteUri.Substring(0,
                                                                               HttpContext.Current.Request.Url.AbsoluteUri.ToLower().IndexOf(HttpContext.Current.Request.ApplicationPath.ToLower(),
                                                                                         HttpContext.Current.Request.Url.AbsoluteUri.ToLower().IndexOf(HttpContext.Current.Request.Url.Authority.ToLower()) + HttpContext.Current.Request.Url.Authority.Length)
                                                                               + HttpContext.Current.Request.ApplicationPath.Length);

            strOutput = oStringBuilder.ToString();
            // Every occurrence of the bare folder text is prefixed with that application base URL.
            strOutput = strOutput.Replace(strImageRelativePath, String.Format("{0}{1}", strCurrentAppURL, strImageRelativePath));
            return strOutput;

        }
        /// <summary>
        /// Returns only a body fragment wrapped in DocGen_BodyText, for embedding in a page that
        /// already supplies styles. Unlike GenerateSingleDocument it sets no language and writes no
        /// addendum.
        /// </summary>
        public string GenerateSingleDocumentPreview(int iDocumentID,int userLoggedin)
        {
            Document oDocument = new Document(iDocumentID,userLoggedin);
            SetHeadingPrefix(oDocument);

            System.Text.StringBuilder oStringBuilder = new System.Text.StringBuilder();

            oStringBuilder.Append("<div class=\"DocGen_BodyText\">");
            oStringBuilder.Append(generateHTMLContent(oDocument));

           
            if (GenerateOptions.ShowPricingQuotation)
            {
                oStringBuilder.Append("<br /><br />");
                oStringBuilder.Append("<HR><BR><DIV class='DocGen_PricingHeading'>" + oDocument.Name + " " + GetGlobalString("PricingSummary") + "</DIV><br />");
                oStringBuilder.AppendFormat("{0}", GenerateHTMLQuotationSinglePricingDoc(iDocumentID));
            }

            oStringBuilder.Append("</div>");
            return oStringBuilder.ToString();
        }
        /// <summary>
        /// Returns the heading's responses only when it requires a submission; otherwise an empty
        /// string. The heading is loaded with an empty second argument rather than the user
        /// context.
        /// </summary>
        public string GenerateHeadingResponse(int iHeadingID)
        {
            Heading oH = new BeldeRen.Heading(iHeadingID, "");
            if (oH.SubmissionRequired)
                return generateHeadingResponse(oH, false);
            return "";
        }
       
        /// <summary>
        /// Public wrapper that loads the heading by ID and renders one response with
        /// GenerateVendorResponse into a new builder.
        /// </summary>
        public string GenerateVendorResponse(Response r, int iHeadingID)
        {
            System.Text.StringBuilder content = new System.Text.StringBuilder();
            Heading oHeading = new Heading(iHeadingID, "");
            this.GenerateVendorResponse(r, oHeading, ref content);
            return content.ToString();

        }
        /// <summary>
        /// History variant of GenerateHeadingResponse: lists past response versions instead of the
        /// current ones, again only for headings that require submissions.
        /// </summary>
        public string GenerateHeadingSubmissionHistory(int iHeadingID)
        {
            Heading oH = new BeldeRen.Heading(iHeadingID, "");
            if(oH.SubmissionRequired)
                return generateHeadingResponse(oH,true);
            return "";
        }
        #endregion

        /// <summary>
        /// Collects the addendum for all of a document's headings. The heading block is prepended
        /// only when something was produced, so a document with nothing to add returns an empty
        /// string.
        /// </summary>
        private string GenerateAddendum(Document oDocument)
        {
            System.Text.StringBuilder oStringBuilder = new System.Text.StringBuilder();

            Headings hs = oDocument.Subheadings;

            for (int n = 0; n < hs.Count; n++)
            {
                // Language is set on each heading before it is rendered.
                hs[n].LanguageContextID = GenerateOptions.LanguageID;
                // Each subtree starts with an empty parent path and level 1; n + 1 is its section
                // number.
                oStringBuilder.Append(GenerateAddendum(hs[n], "", n + 1, 1));
            }

            if (oStringBuilder.Length > 0)
            {
                // AddendumTo is concatenated into the markup and then used as a format string with
                // the document name as {0}; Insert at 0 places it before all headings.
                oStringBuilder.Insert(0, String.Format("<h1 class='DocGen_DocumentAddendumHeading'>" + GetGlobalString("AddendumTo") + "</h1>", oDocument.Name));
                return oStringBuilder.ToString();

            }
            else
                return "";
        }
        /// <summary>
        /// Renders the addendum sections of one heading and then recurses into its children:
        /// paragraph pricing, current and historic submissions, external and internal
        /// correspondence, each gated by an option. Section titles read prefix, parent path and
        /// name, such as 1.2. Pumps/Valves for heading Valves under Pumps with prefix 1.2.
        /// </summary>
        private string GenerateAddendum(Heading oHeading, string ParentHeading, int section, int level)
        {
            string headingPrefix = oHeading.HeadingPrefix;
            // A non-empty prefix gets a dot and a space so it reads as 1.2. before the name.
            if (headingPrefix != "")
                headingPrefix += ". ";

            System.Text.StringBuilder oStringBuilder = new System.Text.StringBuilder();
            // Loaded with an empty second argument; it supplies the currency format and the master
            // flag used below.
            Project oProject = new Project(oHeading.ProjectID, "");


            if (GenerateOptions.ShowPricingQuotation)
            {
                if (oHeading.HasParagraphPricing)
                {
                    oStringBuilder.Append("<DIV class='DocGen_VendorPricingHeading'>");
                    oStringBuilder.AppendFormat(GetGlobalString("AddendumToPricingInformation"), String.Format("{0}{1}{2}", headingPrefix, ParentHeading, oHeading.Name));
                    oStringBuilder.Append("</DIV>");
                }

                // Master projects read paragraphs with getParagraphs, other projects with
                // getParagraphsTSProject.
                Paragraph[] ps = null;

                if (oProject.isMaster == false)
                    ps = oHeading.getParagraphsTSProject();
                else
                    ps = oHeading.getParagraphs();

                for (int m = 0; m < ps.Length; m++)
                {


                    // Called before getParagraphDetails is read, with the language from the
                    // options.
                    ps[m].LanguageID(GenerateOptions.LanguageID);
                    ParagraphDetail[] ds = ps[m].getParagraphDetails;
                    // A priced paragraph emits one pricing table for each of its details, and
                    // every table repeats the paragraph's own unit price and quantity.
                    for (int n = 0; n < ds.Length; n++)
                    {

                        if (GenerateOptions.ShowPricingQuotation && ps[m].isPricedItem)
                        {
                            oStringBuilder.AppendFormat("<p class='DocGen_DetailHeading'>" + GetGlobalString("Item") + "</p>", ds[n].Name);
                            oStringBuilder.Append("<br /><br /><br /><table width=500px cellSpacing=\"1\" cellPadding=\"1\"><tr class='DocGen_DetailHeading'><td  style='text-align:right; width:100px' >" + GetGlobalString("UnitPrice") + "</td>");
                            oStringBuilder.Append("<td style='text-align:right; width:100px' >" + GetGlobalString("Unit") + "</td><td style='text-align:right; width:100px' >" + GetGlobalString("UOM") +"</td><td style='text-align:right; width:100px' >" + GetGlobalString("ExtendedPrice") + "</td></tr><tr>");

                            oStringBuilder.AppendFormat("<td style='text-align:right; width:100px' >{0}</td><td style='text-align:right; width:100px' >{1}</td> <td style='text-align:right; width:100px' >{2}</td>", ps[m].UnitPrice.ToString(oProject.CurrencyFormat), ps[m].Quantity.ToString(), ps[m].UomName);
                            // Extended price is quantity times unit price: 3 units at 12.50 give
                            // 37.50, formatted with the project's currency format.
                            decimal total = ps[m].Quantity * ps[m].UnitPrice;
                            oStringBuilder.AppendFormat("<td style='text-align:right; width:100px' >{0}</td>", total.ToString(oProject.CurrencyFormat));
                            oStringBuilder.Append("</tr></table><br />");
                        }

                    }
                }

            }
            // Submissions appear only for headings that require them and only with ShowSubmissions
            // on.
            if (oHeading.SubmissionRequired == true && GenerateOptions.ShowSubmissions == true)
            {
                // The current vendor context decides whose responses count.
                if (Heading.GetHasVendorResponses(oHeading.ID, m_VendorContextID))
                {
                    oStringBuilder.Append("<DIV class='DocGen_VendorSubmissionHeading'>");
                    oStringBuilder.AppendFormat(GetGlobalString("AddendumToVendorSubmission"), String.Format("{0}{1}{2}", headingPrefix, ParentHeading, oHeading.Name));
                    oStringBuilder.Append("</DIV>");
                    oStringBuilder.Append(generateHeadingResponse(oHeading, false));
                }

                // History needs its own option and its own existence check, separate from current
                // responses.
                if (GenerateOptions.ShowNegotiationHistory == true && Heading.GetHasVendorResponseHistory(oHeading.ID, m_VendorContextID))
                {
                    oStringBuilder.Append("<DIV class='DocGen_NegotiationHistoryHeading'>");
                    oStringBuilder.AppendFormat(GetGlobalString("AddendumToNegHistory"), String.Format("{0}{1}{2}", headingPrefix, ParentHeading, oHeading.Name));
                    oStringBuilder.Append("</DIV>");
                    oStringBuilder.Append(generateHeadingResponse(oHeading, true));
                }


            }
            if (GenerateOptions.ShowExternal == true)
            {
                string strCorrespondence = "";
                // External correspondence; the section title also names the company and the vendor
                // business unit.
                strCorrespondence = GenerateCorrespondence(oHeading, false);
                if (strCorrespondence.Length > 0)
                {
                    oStringBuilder.Append("<DIV class='DocGen_CorrespondenceHeading'>");
                    oStringBuilder.AppendFormat(GetGlobalString("AddendumCorrespond"), String.Format("{0}{1}{2}", headingPrefix, ParentHeading, oHeading.Name), BeldeRen.Utils.Globals.CompanyName, BusinessUnit.GetBusinessName(m_VendorContextID));
                    oStringBuilder.Append("</DIV>");
                    oStringBuilder.Append(strCorrespondence);
                }

            }

            if (GenerateOptions.ShowInternal == true)
            {
                string strPrivateCorrespondence = "";
                // Internal correspondence, shown only with ShowInternal on.
                strPrivateCorrespondence = GenerateCorrespondence(oHeading, true);
                if (strPrivateCorrespondence.Length > 0)
                {
                    oStringBuilder.Append("<DIV class='DocGen_CorrespondenceHeading'>");
                    oStringBuilder.AppendFormat(GetGlobalString("AddendumInternalCorrespond"),  String.Format("{0}{1}{2}", headingPrefix, ParentHeading, oHeading.Name));
                    oStringBuilder.Append("</DIV>");
                    oStringBuilder.Append(strPrivateCorrespondence);
                }
            }



            // Children are rendered last, after all of this heading's own sections.
            Heading[] children = oHeading.getHeadingChildren();

            if (children.Length > 0)
            {
                // Builds the path passed down: for Pumps at the top it is Pumps/, and for Valves
                // beneath it Pumps/Valves/.
                string strParentheading = ParentHeading == "" ? oHeading.Name + "/" : ParentHeading + oHeading.Name + "/";
                for (int n = 0; n < children.Length; n++)
                {

                    // Level grows by one per depth, and n + 1 is the child's one-based position.
                    oStringBuilder.Append(this.GenerateAddendum(children[n], strParentheading, n + 1, (level + 1)));
                }

            }
            return oStringBuilder.ToString();
        }
      
        /// <summary>
        /// Returns correspondence for a heading: internal entries when bPrivateInternal is true,
        /// external ones otherwise, each also gated by the matching option. Entries are separated
        /// by a rule and show poster, text, attachments and read or action state. An empty string
        /// means nothing was loaded or nothing qualified.
        /// </summary>
        private string GenerateCorrespondence(Heading oHeading, bool bPrivateInternal)
        {
            System.Text.StringBuilder oStringBuilder = new System.Text.StringBuilder();
            Correspondences oCPs = new Correspondences(m_UserContextID, m_VendorContextID, oHeading.ID, 0, oHeading.ProjectID, true);
            if (oCPs.Count > 0)
            {
                bool bVendorAllowed = false;
                int n = 0;
                foreach (Correspondence oCorrespondence in oCPs)
                {
                    // Reset for every entry so one match does not carry over to the next.
                    bVendorAllowed = false;
                    if (bPrivateInternal == true)
                    {
                        if (GenerateOptions.ShowInternal == true && oCorrespondence.isInternal == true)
                            bVendorAllowed = true;
                    }
                    else
                    {
                        if (GenerateOptions.ShowExternal == true && oCorrespondence.isInternal == false)
                            bVendorAllowed = true;
                    }
                    if (bVendorAllowed == true)
                    {
                        // n counts entries actually written, so a rule goes only between shown
                        // entries and never before the first.
                        if (n > 0)
                            oStringBuilder.Append("<HR>\n");
                        oStringBuilder.Append("<table><tr><td class='DocGen_Requirement_Item'>");
                        
                        // DatePostedBy is a format string: {0} is the update time and {1} the
                        // encoded updater name. Names and message text are HTML-encoded before
                        // insertion.
                        oStringBuilder.AppendFormat("<p class='DocGen_CorrespondenceDatePostedText'>" + GetGlobalString("DatePostedBy") + "</p>\n", oCorrespondence.UpdateTime, HttpUtility.HtmlEncode(oCorrespondence.UpdaterName));

                        oStringBuilder.Append("<p> " + GetGlobalString("RequestComment") + " " + HttpUtility.HtmlEncode(oCorrespondence.Text) + "</p>\n");

                        if (oCorrespondence.Attachments.Count > 0)
                        {
                            oStringBuilder.Append("<p>" + GetGlobalString("Attachments") + " <BR /> \n");

                            // Attachment links point under the application's controls folder; the
                            // URL is attribute-encoded and the name HTML-encoded.
                            for (int k = 0; k < oCorrespondence.Attachments.Count; k++)
                                oStringBuilder.Append("<A href='" + BeldeRen.Utils.Globals.ApplicationFullPath + "/controls/" + HttpUtility.HtmlAttributeEncode(oCorrespondence.Attachments[k].Url) + "' target=\"_blank\">" + HttpUtility.HtmlEncode(oCorrespondence.Attachments[k].Name) + "</A><BR />\n");
                            oStringBuilder.Append("</p>\n");
                        }

                        // Done equal to 1 marks a handled message: with an acting user it says who
                        // read it and when, otherwise that no action was required.
                        if (oCorrespondence.Done == 1)
                        {
                            if (oCorrespondence.ActionUserID != 0)
                            {
                                oStringBuilder.AppendFormat("<p class=\"DocGen_InfoText\"> " + GetGlobalString("MessageReadBy") + "</p>\n", oCorrespondence.ActionUserName, oCorrespondence.ActionTimeString);
                            }
                            else
                            {
                                oStringBuilder.Append("<p class=\"DocGen_InfoText\"> " + GetGlobalString("MessageReadnTaken") + "</p>\n");// Message is read and action is not required.
                            }
                        }
                        else if (oCorrespondence.ActionApplicable(m_UserContextID))
                        {
                            // Open messages where ActionApplicable holds for the current user are
                            // flagged in red as still awaiting action.
                            oStringBuilder.Append("<p class=\"DocGen_RedText\">" + GetGlobalString("NoAction") + "</p>\n");
                        }
                        else
                        {
                            oStringBuilder.Append("<p class=\"DocGen_InfoText\">" + GetGlobalString("MessageUnread") + "</p>\n");// Message is unread
                        }
                        n++;
                        oStringBuilder.Append("</td></tr></table>");
                    }
                }
                return oStringBuilder.ToString();
            }
            else
                return "";
        }

        /// <summary>
        /// Dispatches on document type: executive summaries and part lists have their own
        /// renderers, and any other type is rendered heading by heading.
        /// </summary>
        private string generateHTMLContent(Document oDocument)
        {
            StringBuilder oStringBuilder = new StringBuilder();
            Project oProject = new Project(oDocument.ProjectID, m_UserContextID);


            if (oDocument.TypeID == (int)DocType.ExecutiveSummary)
                oStringBuilder.Append(GenerateExecSummary(oDocument));
            else if (oDocument.TypeID == (int)DocType.PartList)
                oStringBuilder.Append(GeneratePartList(oDocument));
            else
            {
                // Headings are loaded afresh for the user; each top-level entry is rendered with
                // its whole subtree by the recursive overload.
                Headings HS = new Headings(oDocument.ID, true, m_UserContextID);

                for (int n = 0; n < HS.Count; n++)
                {
                    HS[n].LanguageContextID = GenerateOptions.LanguageID;
                    // parent_section turns the position into 1., 2. and so on, and level 1 marks a
                    // top-level heading.
                    oStringBuilder.Append(generateHTMLContent(oProject, HS[n], parent_section("", n + 1), n + 1, 1));
                }

            }
            return oStringBuilder.ToString();

        }
        /// <summary>
        /// Renders each part as a two-column detail table. Vendor users see their own unit's parts;
        /// other users see specified parts before RFTResponsePosted and the selected vendor's parts
        /// from then on, relying on ApprovalStatus order.
        /// </summary>
        public string GeneratePartList(Document oDocument)
        {
            System.Text.StringBuilder oStringBuilder = new System.Text.StringBuilder();

            Parts ps = new Parts( m_UserContextID);
            ApprovalStatus eApprovalStatus = Project.GetApprovalStatus(oDocument.ProjectID);
            
            if (User.isVendorUser(m_UserContextID))
            {
                ps.LoadVendorParts(User.GetUnitID(m_UserContextID), oDocument.ProjectID);
                
            }
            else
            {
                if (eApprovalStatus < ApprovalStatus.RFTResponsePosted)//spec masterdata as parts
                {
                    ps.LoadSpecifiedParts(oDocument.ProjectID); 
                }
                else
                {
                    ps.LoadVendorParts(m_VendorContextID, oDocument.ProjectID);
                }
            }
        
            string strWarranty;
            // Cost and replacement cost use the project currency format, fetched once outside the
            // loop.
            string strCurrencyFormat = Project.GetCurrencyFormat(oDocument.ProjectID);
            foreach (Part p in ps)
            {

                oStringBuilder.Append("<p><TABLE class=\"DocGen_PartTable\" width=800px border=0 cellspacing=0 cellpadding=0 >\n");

                oStringBuilder.AppendFormat("<tr><td class=\"DocGen_DetailHeading\" colspan=4> {0}</td></tr>", p.Name);

                oStringBuilder.Append("<tr><td class=\"DocGen_DetailHeadingSmall\" style=\"WIDTH: 200px\"> " + GetGlobalString("Number") + " </td><td style=\"WIDTH: 200px\">" + p.Number + "</td>");
                oStringBuilder.Append("<td class=\"DetailheadingSmall\" style=\"WIDTH: 200px\"> " + GetGlobalString("Cost") + " </td><td style=\"WIDTH: 200px\">" + p.Cost.ToString(strCurrencyFormat) + "</td></tr>");
                
                oStringBuilder.Append("<tr><td class=\"DocGen_DetailHeadingSmall\" style=\"WIDTH: 200px\"> " + GetGlobalString("PartType") + "</td><td style=\"WIDTH: 200px\">" + p.PartTypeName + "</td>");
                oStringBuilder.Append("<td class=\"DetailheadingSmall\" style=\"WIDTH: 200px\"> " + GetGlobalString("Location") + " </td><td style=\"WIDTH: 200px\">" + p.Location + "</td></tr>");

                oStringBuilder.Append("<tr><td class=\"DocGen_DetailHeadingSmall\" style=\"WIDTH: 200px\"> " + GetGlobalString("OriginalManufacturer") + " </td><td style=\"WIDTH: 200px\">" + p.OrigManuf + "</td>");
                oStringBuilder.Append("<td class=\"DetailheadingSmall\" style=\"WIDTH: 200px\"> " + GetGlobalString("OriginalManuFacture") + " </td><td style=\"WIDTH: 200px\">" + p.OrigManNo + "</td></tr>");

                // Warranty shows a localized No unless the part's Warranty flag is set.
                strWarranty = GetGlobalString("No");

                if (p.Warranty)
                    strWarranty = GetGlobalString("Yes");
                oStringBuilder.Append("<tr><td class=\"DocGen_DetailHeadingSmall\" style=\"WIDTH: 200px\"> " + GetGlobalString("SpedificationSize") + " </td><td style=\"WIDTH: 200px\">" + p.SpecificationSize + "</td>");
                oStringBuilder.Append("<td class=\"DetailheadingSmall\" style=\"WIDTH: 200px\"> " + GetGlobalString("Warranty") + " </td><td style=\"WIDTH: 200px\">" + strWarranty + "</td></tr>");

                oStringBuilder.Append("<tr><td class=\"DocGen_DetailHeadingSmall\" style=\"WIDTH: 200px\"> " + GetGlobalString("DeliveryPeriodMonths") + " </td><td style=\"WIDTH: 200px\">" + p.DeliveryPeriod + "</td>");
                oStringBuilder.Append("<td class=\"DetailheadingSmall\" style=\"WIDTH: 200px\"> " + GetGlobalString("UnitOfMeasure") + "</td><td style=\"WIDTH: 200px\">" + p.QtyUnit + "</td></tr>");

                oStringBuilder.Append("<tr><td class=\"DocGen_DetailHeadingSmall\" style=\"WIDTH: 200px\"> " + GetGlobalString("QtyCrane") + "</td><td style=\"WIDTH: 200px\">" + p.QtyCrane + "</td>");
                oStringBuilder.Append("<td  class=\"DetailheadingSmall\" style=\"WIDTH: 200px\"> " + GetGlobalString("QtyTotal") + " </td><td style=\"WIDTH: 200px\">" + p.QtyTotal + "</td></tr>");

                oStringBuilder.Append("<tr><td class=\"DocGen_DetailHeadingSmall\" style=\"WIDTH: 200px\"> " + GetGlobalString("ReplacementCost") + "</td><td style=\"WIDTH: 200px\">" + p.ReplaceCost.ToString(strCurrencyFormat) + "</td>");
                oStringBuilder.Append("<td class=\"DetailheadingSmall\" style=\"WIDTH: 200px\"> " + GetGlobalString("RecommendedSpareQty") + " </td><td style=\"WIDTH: 200px\">" + p.RecSpareQty + "</td></tr>");

                oStringBuilder.Append("<tr><td class=\"DocGen_DetailHeadingSmall\" style=\"WIDTH: 200px\">" + GetGlobalString("ReplacementIntervalMonth") + " </td><td style=\"WIDTH: 200px\">" + p.ReplaceIntMonth + "</td>");
                oStringBuilder.Append("<td class=\"DetailheadingSmall\" style=\"WIDTH: 200px\"> " + GetGlobalString("ReplacementIntervalCount") + " </td><td style=\"WIDTH: 200px\">" + p.ReplaceIntCount + "</td></tr></TABLE></p>");

            }
            return oStringBuilder.ToString();
        }
        /// <summary>
        /// Renders the executive summary fields under localized headings, turning CRLF line breaks
        /// into br tags. It then adds last-update details and, when pricing is both shown and
        /// permitted, the pricing table for the current vendor context.
        /// </summary>
        public string GenerateExecSummary(Document oDocument)
        {
            System.Text.StringBuilder oStringBuilder = new StringBuilder();
            ExecSummaries oExecSummaries = new ExecSummaries(oDocument.ProjectID, m_UserContextID, true);


            // The summary is looked up by the document's ID.
            ExecSummary oExecSummary =  oExecSummaries.LoadByHeading(oDocument.ID);
            Project oProject = new Project(oDocument.ProjectID, m_UserContextID);
            oStringBuilder.Append("<H2 class='DocGen_PreviewH2'>" + GetGlobalString("Description") + "</H2>");
            oStringBuilder.Append(String.Format("<p>{0}</p>", oExecSummary.Description.Replace("\r\n", "<br/>")));
            
            oStringBuilder.Append("<H2 class='DocGen_PreviewH2'>" + GetGlobalString("Tenderprocess") + "</H2>");
            oStringBuilder.Append(String.Format("<p>{0}</p>", oExecSummary.TenderProcess.Replace("\r\n", "<br/>")));
            
            oStringBuilder.Append("<H2 class='DocGen_PreviewH2'>" + GetGlobalString("Currency") + "</H2>");
            // Currency is written as stored, without line-break conversion.
            oStringBuilder.Append(String.Format("<p>{0}</p>", oExecSummary.Currency));
            
            oStringBuilder.Append("<H2 class='DocGen_PreviewH2'>" + GetGlobalString("TenderReviewClarification") + "</H2>");
            oStringBuilder.Append(String.Format("<p>{0}</p>", oExecSummary.Review.Replace("\r\n", "<br/>")));
            
            oStringBuilder.Append("<H2 class='DocGen_PreviewH2'>" + GetGlobalString("TenderResultComplete") + "</H2>");
            oStringBuilder.Append(String.Format("<p>{0}</p>", oExecSummary.Clarified.Replace("\r\n", "<br/>")));
            
            oStringBuilder.Append("<H2 class='DocGen_PreviewH2'>" + GetGlobalString("FinalTenderResult") + "</H2>");
            oStringBuilder.Append(String.Format("<p>{0} </p>", oExecSummary.FinalResult.Replace("\r\n", "<br/>")));
            
            oStringBuilder.Append("<H2 class='DocGen_PreviewH2'>" + GetGlobalString("ConclusionsRecommendations") + "</H2>");
            oStringBuilder.AppendFormat("<p>{0}</p>", oExecSummary.Recommendation.Replace("\r\n", "<br/>"));
            // The date prints as day, short month name and year; these two labels are literal
            // English.
            oStringBuilder.AppendFormat("Last updated : {0}<br />", oExecSummary.UpdateTime.ToString("dd MMM yyyy"));
            oStringBuilder.AppendFormat("Updated by :{0}", oExecSummary.UserName);
            if (GenerateOptions.ShowPricing && GenerateOptions.PermissionToViewSubmissionPrice)
            {
                // Uses m_VendorContextID as it stands; with no vendor set this adds nothing.
                oStringBuilder.Append(generatePricing(oProject.ID, oProject.CurrencyID));
            }
            return oStringBuilder.ToString();
            
        }

        /// <summary>
        /// Sets the shared vendor context and then renders that vendor's pricing. The change
        /// outlives the call: later output on the same instance is produced for this vendor.
        /// </summary>
        public string generatePricing(int iProjectID, int iVendorID, int iCurrencyID)
        {
            m_VendorContextID = iVendorID;
            return generatePricing(iProjectID, iCurrencyID);
        }

        /// <summary>
        /// Maps a bid submission status to its localized label; any status not listed returns an
        /// empty string.
        /// </summary>
        public string GetSubmissionString(BidSubmissionStatus SubmissionStatus)
        {
            string strSubmissionStatus = "";
            switch(SubmissionStatus)
            {
            case BeldeRen.BidSubmissionStatus.VendorNotSelected:
                    strSubmissionStatus = GetGlobalString("NoSubmission"); //No Submission
                    break;
                case BeldeRen.BidSubmissionStatus.BidSubmitted:
                    strSubmissionStatus = GetGlobalString("BidSubmitted"); //Bid Submitted
                    break;
                case BeldeRen.BidSubmissionStatus.NoBidSubmitted:
                    strSubmissionStatus = GetGlobalString("NoBIDSubmitted"); //No Bid Submitted
                    break;
                case BeldeRen.BidSubmissionStatus.Shortlisted:
                    strSubmissionStatus = GetGlobalString("ShortlistedVendor"); //Shortlisted Vendor
                    break;
                case BeldeRen.BidSubmissionStatus.Unsuccessful:
                    strSubmissionStatus = GetGlobalString("UnsuccessfulBidder");//Unsuccessful Bidder
                    break;
                case BeldeRen.BidSubmissionStatus.Awarded:
                    strSubmissionStatus = GetGlobalString("AwardedVendor");//Awarded Vendor
                    break;
            }
            return strSubmissionStatus;
        }

        /// <summary>
        /// Builds the pricing table for m_VendorContextID, or returns an empty string when it is
        /// zero. Readable documents accepted by IncludeInPricing are listed with their pricing
        /// headings and flattened subheadings, one row per response, a subtotal per document and a
        /// grand total. Display depends on foreign-currency support, on whether iCurrencyID is the
        /// project's currency, and on each response's currency.
        /// </summary>
        public string generatePricing(int iProjectID, int iCurrencyID)
        {
            if(m_VendorContextID!=0)
            {
                // Vendor users see conversions only when ShowVendorPricingConversion allows it;
                // other users keep the project's setting.
                bool bForeignCurrencySupported = Project.GetIsForeignCurrencySupported(iProjectID);
                if (bForeignCurrencySupported && User.isVendorUser(m_UserContextID))
                    bForeignCurrencySupported = BeldeRen.Utils.Globals.ShowVendorPricingConversion; 
                
                System.Text.StringBuilder strPricingHTML = new System.Text.StringBuilder();
                Project p = new Project(iProjectID, m_UserContextID);
                BusinessUnit oUnit = new BusinessUnit(m_VendorContextID,"");
                decimal fTotalSubmittedPrice = new decimal(0);

                // PricingInformationProject is a format string taking the vendor name and the
                // submission status label.
                strPricingHTML.AppendFormat("<DIV class='DocGen_PricingUnitName'>" + GetGlobalString("PricingInformationProject") + "</DIV> ", oUnit.Name, GetSubmissionString(UnitProjectLink.GetSubmissionStatus(iProjectID, oUnit.ID)));
                strPricingHTML.Append("<table id=Table3 class='DocGen_PricingTable' cellspacing=0 cellpadding=1 border=0 width=800px>");

                Documents oDocuments = new Documents(iProjectID, m_UserContextID, true);
                Documents oPricingDocuments = new Documents();
                foreach (Document d in oDocuments)
                {
                    // A document needs both read permission and IncludeInPricing for this vendor
                    // and currency to be listed.
                    if (RoleManager.IsEnable(m_UserContextID, d.ID, Permisson.DOCUMENT_READ))
                    {
                        if (d.IncludeInPricing(m_VendorContextID,iCurrencyID))
                        {
                            oPricingDocuments.Add(d,m_UserContextID);
                        }
                    }
                }

             


                bool bPriceEvaluationFactor = BeldeRen.Utils.Globals.PriceEvaluationFactor;

                // Heading rows use this as their colspan so they stretch over the whole table:
                // four columns, or five with the evaluation-factor column.
                int tNum = bPriceEvaluationFactor == true ? 5 : 4; // Total count minus the first header item

                foreach (Document oDocument in oPricingDocuments)
                {
                    oDocument.LanguageContextID = this.GenerateOptions.LanguageID;
                    strPricingHTML.Append("<tr><td class=DocGen_DetailHeading>" + oDocument.Name + "</td>");
                    strPricingHTML.Append("<td align=right class=DocGen_DetailHeading>" + GetGlobalString("UnitPrice"));
                    strPricingHTML.Append("</td><td align=right class=DocGen_DetailHeading>" + GetGlobalString("Qty") + " </td> ");
                    if (bPriceEvaluationFactor)
                        strPricingHTML.Append("<td align=right class=DocGen_DetailHeading>EF</td>");
                    strPricingHTML.Append("<td align=right class=DocGen_DetailHeading>" + GetGlobalString("ExtendedPrice") + "</td></tr>");


                    // DocumentEx loads the document's subheadings in the context of this project
                    // and vendor.
                    DocumentEx oDocumentEx = new DocumentEx(oDocument.ID, m_UserContextID, p.ID, m_VendorContextID);
                    Headings HS = oDocumentEx.SubHeadings;

                    // Keeps only headings that need vendor pricing themselves or somewhere beneath
                    // them.
                    HS = ShowOnlyPricingReq(HS);


                    foreach (Heading oHeading in HS)
                    {
                        string strHeadingPrefix = oHeading.HeadingPrefix;
                        // Prefix 1.2 is shown as 1.2. before the name.
                        if (strHeadingPrefix != "")
                            strHeadingPrefix += ". ";

                        oHeading.LanguageContextID = this.GenerateOptions.LanguageID;
                        //Build the heading code only if the heading or the subheading has pricing
                        if (oHeading.IncludeInPricing(m_VendorContextID, iCurrencyID,true))
                        {
                            // The heading row is written when IncludeInPricing with true passes;
                            // its response rows need the test with false below as well.
                            strPricingHTML.Append("<tr><td colspan=" + tNum.ToString() + " class=DocGen_DetailHeadingSmall>");
                            strPricingHTML.AppendFormat("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;{0}</td> </tr>", (strHeadingPrefix + oHeading.Name));

                            if (oHeading.IncludeInPricing(m_VendorContextID, iCurrencyID,false))
                            {
                                // Responses of this heading for the vendor context.
                                Responses rs = new Responses(iProjectID, oHeading.ID, m_VendorContextID, true, m_UserContextID);
                                bool AlternativeAccepted = false;

                                // If any response is accepted, only accepted responses count
                                // toward the extended price; otherwise included responses do.
                                foreach (Response candidateResponse in rs)
                                {
                                    if (candidateResponse.Accept > 0)
                                    {
                                        AlternativeAccepted = true;
                                        break;
                                    }
                                }

                                foreach (Response r in rs)
                                {
                                    strPricingHTML.Append("<tr>");

                                    strPricingHTML.Append("<td align=right>" + r.TranslatedName + "</td>   ");
                                    // Without the evaluation-factor option the factor stays 1 and
                                    // leaves prices unchanged.
                                    decimal fFactor = 1;
                                    if (bPriceEvaluationFactor)
                                        fFactor = r.EvaluateFactor;

                                    // Unit price cell: foreign-currency projects branch on the
                                    // display currency, other projects show the price in the
                                    // project format.
                                    if (Project.GetIsForeignCurrencySupported(iProjectID))
                                    {
                                        if (iCurrencyID == p.CurrencyID)
                                        {
                                            string strForeignCurrencyComponent = string.Empty;
                                            // A positive local cost is appended as a + amount
                                            // after the foreign amount.
                                            if (r.LocalCostComponent > 0)
                                            {
                                                strForeignCurrencyComponent = string.Format(" + {0} ",r.LocalCostComponent.ToString(p.CurrencyFormat));
                                            }
                                            // A response already in project currency shows its
                                            // price; otherwise the converted price with the
                                            // original amount in brackets when conversions are
                                            // shown, or only the original. The pattern puts the
                                            // symbol before the number in positive, negative and
                                            // zero sections: 1234.5 shows as SYM 1,234.50 and zero
                                            // as SYM 0.00.
                                            if (r.CurrencyID == p.CurrencyID)
                                                strPricingHTML.Append("<td align=right>" + r.Price.ToString(p.CurrencyFormat) + "</td> ");
                                            else if(bForeignCurrencySupported)
                                                strPricingHTML.Append("<td align=right>" + r.Price.ToString(p.CurrencyFormat) + String.Format("<br>({0}{1} )", r.ForeignCurrencyComponent.ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(r.CurrencyID))), strForeignCurrencyComponent) + "</td> ");
                                            else
                                                strPricingHTML.Append("<td align=right>" + String.Format("{0}{1}", r.ForeignCurrencyComponent.ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(r.CurrencyID))), strForeignCurrencyComponent) + "</td> ");
                                        }
                                        else
                                        {

                                            // For another display currency the foreign component
                                            // is shown with that currency's symbol.
                                            strPricingHTML.Append("<td align=right>" + r.ForeignCurrencyComponent.ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(iCurrencyID))) + "</td> ");
                                        }
                                    }
                                    else
                                        strPricingHTML.Append("<td align=right>" + r.Price.ToString(p.CurrencyFormat) + "</td> ");

                                    strPricingHTML.AppendFormat("<td align=right> {0} ", r.Units);

                                    // The Units label is a format string whose {0} is a space plus
                                    // Included, or empty.
                                    strPricingHTML.AppendFormat(GetGlobalString("Units") + "</td>", (r.Include ? " " + GetGlobalString("Included") : ""));
                                    //extended price
                                    if (bPriceEvaluationFactor)
                                        strPricingHTML.Append("<td align=right> " + Math.Round(r.EvaluateFactor, 2) + "</td>");

                                    // Counted when the heading is open to this vendor (Exclude 0
                                    // or equal to the vendor) and the response is accepted, or
                                    // when no alternative is accepted and the response is
                                    // included.
                                    if ((r.Accept > 0 && (oHeading.Exclude == 0 || oHeading.Exclude == m_VendorContextID)) || (!AlternativeAccepted && r.Include && (oHeading.Exclude == 0 || oHeading.Exclude == m_VendorContextID)))
                                    {
                                        // Extended price is price times units times factor: 10 at
                                        // 4 units with factor 1.1 gives 44.
                                        decimal fTotalPrice = r.Price * r.Units * fFactor;

                                        if (Project.GetIsForeignCurrencySupported(iProjectID))
                                        {
                                            if (iCurrencyID == p.CurrencyID)
                                            {
                                                if (r.CurrencyID == p.CurrencyID)
                                                {
                                                    strPricingHTML.Append("<td align=right>" + fTotalPrice.ToString(p.CurrencyFormat) + "</td></tr>");
                                                }
                                                else
                                                {
                                                    string strLocalCostComponent = string.Empty;
                                                    if (r.LocalCostComponent > 0)
                                                    {
                                                        // The local cost addition is scaled by units and
                                                        // factor exactly like the total.
                                                        strLocalCostComponent = string.Format(" + {0}", (r.LocalCostComponent * r.Units * fFactor).ToString(p.CurrencyFormat));
                                                    }
                                                    if (bForeignCurrencySupported)
                                                        strPricingHTML.Append("<td align=right>" + fTotalPrice.ToString(p.CurrencyFormat) + String.Format("<br>({0}{1})", (r.ForeignCurrencyComponent * r.Units * fFactor).ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(r.CurrencyID))), strLocalCostComponent) + "</td></tr>");
                                                    else
                                                        strPricingHTML.Append("<td align=right>" + String.Format("{0}{1}", (r.ForeignCurrencyComponent * r.Units * fFactor).ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(r.CurrencyID))), strLocalCostComponent) + "</td></tr>");
                                                }
                                            }
                                            else
                                                strPricingHTML.Append("<td align=right>" + (r.ForeignCurrencyComponent * r.Units * fFactor).ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(iCurrencyID))) + "</td></tr>");
                                        }
                                        else
                                            strPricingHTML.Append("<td align=right>" + fTotalPrice.ToString(p.CurrencyFormat) + "</td></tr>");
                                    }
                                    else
                                        strPricingHTML.AppendFormat("<td align=right>{0}</td></tr>", Currency.GetSymbol(iCurrencyID) + "0.00");
                                }

                            }

                            //Add sub heading list
                            Headings subHeadingsList = new Headings();
                            // Flattens every descendant depth first: heading A with child B, B's
                            // child C and a second child D gives B, C, D, each then priced without
                            // further nesting.
                            subHeadingsList = GetHeadingChildrenList(oHeading, subHeadingsList);
                            foreach (Heading oSubHeading in subHeadingsList)
                            {
                                string strSubHeadingPrefix = oSubHeading.HeadingPrefix;
                                if (strSubHeadingPrefix != "")
                                    strSubHeadingPrefix += ". ";

                                oSubHeading.LanguageContextID = this.GenerateOptions.LanguageID;

                                // Subheadings use only the test with false; a subheading that
                                // fails it is skipped with its rows.
                                if (oSubHeading.IncludeInPricing(m_VendorContextID, iCurrencyID, false))
                                {

                                    strPricingHTML.Append("<tr><td class=DocGen_DetailHeadingSmall colspan=" + tNum.ToString() + " >");
                                    strPricingHTML.Append("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + strSubHeadingPrefix + oSubHeading.Name);
                                    strPricingHTML.Append("</td></tr>");


                                    Responses rs = new Responses(p.ID, oSubHeading.ID, m_VendorContextID, true, m_UserContextID);
                                    // Same acceptance rule as for top-level headings, computed per
                                    // subheading.
                                    bool AlternativeAccepted = false;
                                    foreach (Response r in rs)
                                    {
                                        if ((r.Accept > 0))
                                        {
                                            AlternativeAccepted = true;
                                            break;
                                        }
                                    }


                                    foreach (Response r in rs)
                                    {
                                        decimal fFactor = 1;
                                        if (bPriceEvaluationFactor)
                                            fFactor = r.EvaluateFactor;
                                        strPricingHTML.Append("<tr> <td align=right>  ");
                                        strPricingHTML.Append(r.TranslatedName + "</td>");
                                        if (Project.GetIsForeignCurrencySupported(iProjectID))
                                        {
                                            if (iCurrencyID == p.CurrencyID)
                                            {
                                                string strLocalCostComponent = string.Empty;
                                                if (r.LocalCostComponent > 0)
                                                {
                                                    strLocalCostComponent = string.Format(" + {0} ", r.LocalCostComponent.ToString(p.CurrencyFormat));
                                                }
                                                if (r.CurrencyID == p.CurrencyID)
                                                    strPricingHTML.Append("<td align=right>" + r.Price.ToString(p.CurrencyFormat) + "</td> ");
                                                else if(bForeignCurrencySupported)
                                                    strPricingHTML.Append("<td align=right>" + r.Price.ToString(p.CurrencyFormat) + String.Format("<br>({0}{1} )", r.ForeignCurrencyComponent.ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(r.CurrencyID))), strLocalCostComponent) + "</td> ");
                                                else
                                                    strPricingHTML.Append("<td align=right>" + String.Format("{0}{1}", r.ForeignCurrencyComponent.ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(r.CurrencyID))), strLocalCostComponent) + "</td> ");
                                            }
                                            else
                                            {

                                                strPricingHTML.Append("<td align=right>" + r.ForeignCurrencyComponent.ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(iCurrencyID))) + "</td> ");
                                            }
                                        }
                                        else
                                            strPricingHTML.Append("<td align=right>" + r.Price.ToString(p.CurrencyFormat) + "</td> ");

                                        strPricingHTML.AppendFormat("<td align=right> {0} ", r.Units);
                                        strPricingHTML.AppendFormat(" " + GetGlobalString("Units") + "</td>", (r.Include ? " " + GetGlobalString("Included") : ""));

                                        //extended price
                                        if (bPriceEvaluationFactor)
                                            strPricingHTML.Append("<td align=right> " + Math.Round(r.EvaluateFactor, 2) + "</td>");



                                        // Same counting rule, using the subheading's own Exclude
                                        // value.
                                        if ((r.Accept > 0 && (oSubHeading.Exclude == 0 || oSubHeading.Exclude == m_VendorContextID)) || (!AlternativeAccepted && r.Include && (oSubHeading.Exclude == 0 || oSubHeading.Exclude == m_VendorContextID)))
                                        {
                                            decimal fTotalPrice = r.Price * r.Units * fFactor;
                                            if (Project.GetIsForeignCurrencySupported(iProjectID))
                                            {
                                                if (iCurrencyID == p.CurrencyID)
                                                {
                                                    if (r.CurrencyID == p.CurrencyID)
                                                    {
                                                        strPricingHTML.Append("<td align=right>" + fTotalPrice.ToString(p.CurrencyFormat) + "</td></tr>");
                                                    }
                                                    else
                                                    {
                                                        string strLocalCostComponent = string.Empty;
                                                        if (r.LocalCostComponent > 0)
                                                        {
                                                            strLocalCostComponent = string.Format(" + {0}", (r.LocalCostComponent * r.Units * fFactor).ToString(p.CurrencyFormat));
                                                        }
                                                        if(bForeignCurrencySupported)
                                                            strPricingHTML.Append("<td align=right>" + fTotalPrice.ToString(p.CurrencyFormat) + String.Format("<br>({0}{1})", (r.ForeignCurrencyComponent * r.Units * fFactor).ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(r.CurrencyID))), strLocalCostComponent) + "</td></tr>");
                                                        else
                                                            strPricingHTML.Append("<td align=right>" + String.Format("{0}{1}", (r.ForeignCurrencyComponent * r.Units * fFactor).ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(r.CurrencyID))), strLocalCostComponent) + "</td></tr>");
                                                    }
                                                }
                                                else
                                                    strPricingHTML.Append("<td align=right>" + (r.ForeignCurrencyComponent * r.Units * fFactor).ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(iCurrencyID))) + "</td></tr>");
                                            }
                                            else
                                                strPricingHTML.Append("<td align=right>" + fTotalPrice.ToString(p.CurrencyFormat) + "</td></tr>");

                                        }
                                        else
                                            strPricingHTML.AppendFormat("<td align=right>{0}</td></tr>", Currency.GetSymbol(iCurrencyID) + "0.00");
                                    }


                                }

                            }
                        }
                    }

                    // Subtotal row; an extra empty cell is added for the factor column so the
                    // label stays aligned.
                    strPricingHTML.Append("<tr class=DocGen_DetailHeading><td></td>");
                    if (BeldeRen.Utils.Globals.PriceEvaluationFactor)
                        strPricingHTML.Append("<td></td>");
                    strPricingHTML.Append("<td align=center></td><td align=right>" + GetGlobalString("SubTotal") + "</td>");
                    string strPricing = "";

                    if (p.CurrencyID == iCurrencyID)
                    {
                        // The subtotal comes from Document.GetPricingTotal, not from the rows
                        // above, and is added to the grand total.
                        decimal fDocumentTotal = Document.GetPricingTotal(oDocument.ID, m_VendorContextID, iCurrencyID, m_UserContextID);
                        fTotalSubmittedPrice += fDocumentTotal;
                        strPricing = fDocumentTotal.ToString(p.CurrencyFormat);
                    }
                    else
                    {

                        decimal fDocumentTotal = Document.GetPricingTotal(oDocument.ID, m_VendorContextID, iCurrencyID, m_UserContextID);
                        fTotalSubmittedPrice += fDocumentTotal;
                        // A non-project currency uses the symbol pattern instead of the project's
                        // format.
                        strPricing = fDocumentTotal.ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(iCurrencyID)));
                    }
                    strPricingHTML.AppendFormat("<td align=right>{0}</td></tr>", strPricing);
                    // Spacer row of four cells between documents.
                    strPricingHTML.Append("<tr><td>&nbsp;</td><td></td><td></td> <td></td></tr>"); //blank lines
                }

                strPricingHTML.Append("<tr class=DocGen_DetailHeading><td></td>");
                if (BeldeRen.Utils.Globals.PriceEvaluationFactor)
                    strPricingHTML.Append("<td></td>");
                strPricingHTML.Append("<td align=center></td><td align=right>" + GetGlobalString("Total") + "</td>");
                //build total amount

                string strTotalPricing = "";

                // The grand total uses the same format choice as the subtotals.
                if (p.CurrencyID == iCurrencyID)
                {
                    strTotalPricing = fTotalSubmittedPrice.ToString(p.CurrencyFormat);


                }
                else
                {
                    strTotalPricing = fTotalSubmittedPrice.ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(iCurrencyID)));
                }


                strPricingHTML.AppendFormat("<td align=right>{0}</td></tr>", strTotalPricing);
                strPricingHTML.Append(" </TABLE>");

                return strPricingHTML.ToString();

            }
            else
                return "";


        }

        /// <summary>
        /// Appends all descendants of oHeading to oHeadings in depth-first order and returns the
        /// same list object that was passed in. The false flag is passed through to Headings.Add.
        /// </summary>
        private Headings GetHeadingChildrenList(Heading oHeading, Headings oHeadings)
        {
            if (oHeading.SubHeadings.Count != 0)
            {
                foreach (Heading oSubHeading in oHeading.SubHeadings)
                {
                    oHeadings.Add(oSubHeading, false);
                    GetHeadingChildrenList(oSubHeading, oHeadings);
                }

            }
            return oHeadings;
        }
        /// <summary>
        /// Returns a new list of the headings that need vendor pricing themselves or have a
        /// descendant that does; other headings and their subtrees drop out.
        /// </summary>
        protected Headings ShowOnlyPricingReq(Headings oheadings)
        {
            Headings hs = new Headings();

            foreach (Heading h in oheadings)
            {
                if (h.VendorPriceReq || HasVendorPricingReq(h))
                {
                    hs.Add(h, true);
                }
            }
            return hs;
        }
        /// <summary>
        /// Does any heading below this heading require vendor pricing?
        /// </summary>
        /// <param name="oHeading"></param>
        /// <returns></returns>
        private bool HasVendorPricingReq(Heading oHeading)
        {
            // A child with the flag answers true at once; a child without it but with children is
            // searched in turn, so any depth is covered. A heading with no children yields false.
            foreach (Heading h in oHeading.SubHeadings)
            {
                if (h.VendorPriceReq == true)
                {
                    return true;
                }
                else
                {
                    foreach (Heading hs in h.SubHeadings)
                    {
                        if (HasVendorPricingReq(h))
                            return true;
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// Thin wrapper around the document's HasPricedItems.
        /// </summary>
        private bool ValidatePricingRequired(Document oDoc)
        {
                return oDoc.HasPricedItems;            
        }

        /// <summary>
        /// Builds the project quotation from paragraph prices: for each priced document other than
        /// scope, part list and executive summary, a header, its heading list and a subtotal, then
        /// project total, discount and tax from CreateProjectPriceDetail.
        /// </summary>
        private string generateHTMLQuotationPricing(int iProjectID)
        {
            // Generate list of all priced items in document ...from highest order an those with sub headings
            StringBuilder oStringBuilder = new StringBuilder();
            Project oProject = new Project(iProjectID,"");

            oStringBuilder.Append("<table width=100% class='DocGen_PropertyTable' >");

            Documents oDocuments = new Documents(iProjectID, 1, true);


            foreach (Document d in oDocuments)
            {
                if (d.TypeID != (int)DocType.SCOPE && d.TypeID != (int)DocType.PartList && d.TypeID != (int)DocType.ExecutiveSummary)
                { // Get documents with true pricing
                    if (d.HasPricedItems)
                    { // set document name as first
                        oStringBuilder.AppendFormat( "<tr><td class='DocGen_DetailHeading' colspan=5>{0}</td></tr>", d.Name);
                        oStringBuilder.Append("<tr class='DocGen_DetailHeadingSmall'><td align=left>Item</td>"); // first row to hold document name
                        oStringBuilder.Append("<td align=right>" + GetGlobalString("UnitPrice") + "</td><td align=right>" + GetGlobalString("Unit") + "</td><td align=right>UOM</td><td align=right>" + GetGlobalString("ExtendedPrice") + "</td></tr>");


                        oStringBuilder.AppendFormat("{0}",CreateHeadingList(d));  // begin from document level

                        oStringBuilder.Append("<tr><td colspan=3></td><td align=left>" + GetGlobalString("SubTotal") + ": </td>");                        
                        decimal fPrice = new decimal(0);
                        // The subtotal is TotalQuotationPrice from a Heading built with the
                        // document's ID.
                        Heading h = new Heading(d.ID,"");

                        fPrice = h.TotalQuotationPrice;
                        
                        oStringBuilder.AppendFormat( "<td align=right>{0}</td></tr>", fPrice.ToString(oProject.CurrencyFormat));

                    }
                }
            }
            // The totals rows go inside the same table, after all documents.
            oStringBuilder.AppendFormat("{0}",CreateProjectPriceDetail(iProjectID));
            oStringBuilder.Append("</table>");
            return oStringBuilder.ToString();
        }

        /// <summary>
        /// Single-document quotation with a TotalPrice row and no project totals; excluded types or
        /// documents with no priced items give an empty table.
        /// </summary>
        protected string GenerateHTMLQuotationSinglePricingDoc(int iDocumentID)
        {
            // Generate list of all priced items in document ...from highest order an those with sub headings
            StringBuilder oStringBuilder = new StringBuilder();
            Document oDocument = new Document(iDocumentID, m_UserContextID);
            Project oProject = new Project(oDocument.ProjectID, "");
             
            oStringBuilder.Append("<table width=100% class='DocGen_PropertyTable' >");

            Documents oDocuments = new Documents(oProject.ID, 1, true);

            if (oDocument.TypeID != (int)DocType.SCOPE && oDocument.TypeID != (int)DocType.PartList && oDocument.TypeID != (int)DocType.ExecutiveSummary)
            { // Get document with true pricing
                if (oDocument.HasPricedItems)
                { // set document name as first
                    oStringBuilder.AppendFormat("<tr><td class='DocGen_DetailHeading' colspan=5>{0}</td></tr>",  oDocument.Name);
                    oStringBuilder.Append("<tr class='DocGen_DetailHeadingSmall'><td align=left>Item</td>"); // first row to hold document name
                    oStringBuilder.Append("<td align=right>" + GetGlobalString("UnitPrice") + "</td><td align=right>" + GetGlobalString("Unit") + "</td><td align=right>UOM</td><td align=right>" + GetGlobalString("ExtendedPrice") + "</td></tr>");

                    oStringBuilder.AppendFormat("{0}",CreateHeadingList(oDocument));  // begin from document level

                    oStringBuilder.Append("<tr><td colspan=3></td><td align=left>" + GetGlobalString("TotalPrice") + ": </td>");

                    decimal fPrice = new decimal(0);
                    Heading h = new Heading(oDocument.ID, "");

                    fPrice = h.TotalQuotationPrice;

                    oStringBuilder.AppendFormat( "<td align=right>{0}</td></tr>", fPrice.ToString(oProject.CurrencyFormat));
                }
            }

            oStringBuilder.Append("</table>");
            return oStringBuilder.ToString();
        }
        /// <summary>
        /// For price summary tab with price calculation from response
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <returns></returns>
        protected decimal GetProjectQuotationPrice(int iProjectID)
        {
            // Sums TotalQuotationPrice over the project's documents, always skipping part lists
            // and executive summaries, and skipping scope documents unless the project is READY.
            Project oProject = new Project(iProjectID, "");

            decimal fPrice = new decimal(0);
            Documents oDocuments = new Documents(iProjectID, 1, true);

            foreach (Document oDocument in oDocuments)
            {
                if (oDocument.TypeID != (int)DocType.SCOPE || oProject.Status == ProjectStatusType.READY)
                { // Get documents with true pricing
                    if (oDocument.TypeID != (int)DocType.PartList && oDocument.TypeID != (int)DocType.ExecutiveSummary)
                    {
                        Heading oHeading = new Heading(oDocument.ID, "");
                        fPrice += oHeading.TotalQuotationPrice;
                    }
                }
            }

            return fPrice;
        }

        /// <summary>
        /// Appends total, optional discount, included tax and, when discounted, final total rows.
        /// Tax is treated as already included in the price after discount.
        /// </summary>
        private string CreateProjectPriceDetail(int iProjectID)
        {
            Project oProject = new Project(iProjectID, "");

            System.Text.StringBuilder sbSummaryHTML = new StringBuilder();

            decimal fPrice = GetProjectQuotationPrice(iProjectID);
            sbSummaryHTML.Append("<tr class='DocGen_DetailHeading'><td colspan=3>&nbsp;</td><td align=left>" + GetGlobalString("TotalPrice") + ": </td>");
            sbSummaryHTML.AppendFormat( "<td  align=right>{0}</td></tr>", fPrice.ToString(oProject.CurrencyFormat));

            decimal fAveragePercentage = new decimal(0);
            // Guards the percentage against division by zero: a discount of 50 on 1000 gives 5.
            if (fPrice != 0)
                fAveragePercentage = (oProject.Discount * 100) / fPrice;

            if (oProject.Discount > 0)
            {
                // The rounded percentage is passed as {0} for the Discount label; the cell shows
                // the discount amount.
                sbSummaryHTML.AppendFormat("<tr><td colspan=3>&nbsp;</td><td  align=left>" + GetGlobalString("Discount") + "</td><td align=right>{1}</td></tr>", Math.Round(fAveragePercentage, 2), oProject.Discount.ToString(oProject.CurrencyFormat));
            }

            // The default company tax is divided by 100 to turn a percentage into a fraction.
            decimal fTaxRate = BeldeRen.Utils.Globals.CompanyDefaultTax / 100;
            decimal fPriceFinal = GetProjectQuotationPrice(oProject.ID) - oProject.Discount;

            // Pre-increment makes the divisor 1 plus the rate: at 0.15, a final price of 115 gives
            // 100 before tax and 15 tax.
            decimal fBeforeTaxValue = fPriceFinal / (++fTaxRate);
            decimal fTaxAmount = fPriceFinal - fBeforeTaxValue;
            // {0} carries the tax percentage for the label and {1} the tax amount.
            sbSummaryHTML.AppendFormat("<tr><td colspan=3>&nbsp;</td><td align=left>" + GetGlobalString("IncludedTax") + "</td><td  align=right>{1}</td></tr>", BeldeRen.Utils.Globals.CompanyDefaultTax, fTaxAmount.ToString(oProject.CurrencyFormat));

            if (oProject.Discount > 0)
            {
                sbSummaryHTML.AppendFormat("<tr><td colspan=3>&nbsp;</td><td align=left>" + GetGlobalString("FinalTotal") + "</td><td  align=right>{0}</td></tr>", fPriceFinal.ToString(oProject.CurrencyFormat));
            }

            return sbSummaryHTML.ToString();
        }

        /// <summary>
        /// Recursively lists a heading's priced subheadings, each indented one step deeper, with
        /// priced paragraphs under each. Headings without priced items are skipped along with their
        /// whole subtree.
        /// </summary>
        private string CreateHeadingDetail(Heading oHeading, int iLevel)
        {
            Project oProject = new Project(oHeading.ProjectID, 1);

            // Incremented first, so a call with 1 indents children by two spaces and their
            // children by three.
            iLevel++;

            StringBuilder sbSummaryHTML = new StringBuilder();

            string strGapLevel = string.Empty;
            for (int i = 0; i < iLevel; i++)
                strGapLevel += "&nbsp;";

            foreach (Heading ohd in oHeading.SubHeadings)
            {
                string headingPrefix = ohd.HeadingPrefix;
                if (headingPrefix != "")
                    headingPrefix += ". ";

                if (ohd.HasPricedItems == true)
                { //This top most document has true priced items  and sub header

                   sbSummaryHTML.AppendFormat("<tr><td>{0}</td><td colspan=4></td></tr>", (strGapLevel + "- " + headingPrefix + ohd.Name));

                    if (ohd.HasParagraphPricing)
                    {
                      sbSummaryHTML.AppendFormat("{0}",CreateParagraphHeadingList(ohd, strGapLevel));
                    }
                    sbSummaryHTML.AppendFormat("{0}",CreateHeadingDetail(ohd, iLevel));
                }
            }
            return sbSummaryHTML.ToString();
        }
        //Create Header list from Document level
        private string CreateHeadingList(Document oDocument)
        {

            // Lists the document's top-level priced headings without indent, their priced
            // paragraphs, then deeper levels through CreateHeadingDetail starting at level 1.
            StringBuilder sbSummaryHTML = new StringBuilder();

            // Loaded with 1 and vendor 0, independent of the instance's contexts.
            DocumentEx oDocEx = new DocumentEx(oDocument.ID, 1, oDocument.ProjectID, 0);
            Project oProject = new Project(oDocument.ProjectID, 1);

            foreach (Heading ohd in oDocEx.Subheadings)
            {
                string headingPrefix = ohd.HeadingPrefix;
                if (headingPrefix != "")
                    headingPrefix += ". ";

                if (ohd.HasPricedItems)
                {//this header has true pricing item
                   sbSummaryHTML.AppendFormat("<tr><td>{0}</td><td colspan=4></td></tr>", headingPrefix + ohd.Name);

                    if (ohd.HasParagraphPricing)
                    {
                        sbSummaryHTML.AppendFormat("{0}",CreateParagraphHeadingList(ohd, ""));
                    }

                    sbSummaryHTML.AppendFormat("{0}",CreateHeadingDetail(ohd, 1));
                }
            }
            return sbSummaryHTML.ToString();

        }


     
        //Create paragraph list
        private string CreateParagraphHeadingList(Heading oHeading, string strGapLevel)
        {

            // One row per priced paragraph: name indented eight spaces plus the caller's gap, unit
            // price, quantity, unit of measure and TotalPrice.
            StringBuilder sbSummaryHTML = new StringBuilder();
            string strGap = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + strGapLevel;

            Project projectInfo = new Project(oHeading.ProjectID, "");
            Paragraph[] PS = null;
            if (projectInfo.isMaster == false)
                PS = oHeading.getParagraphsTSProject();
            else
                PS = oHeading.getParagraphs();

            for (int i = 0; i < PS.Length; i++)
            {

                if (PS[i].isPricedItem)
                {
                    sbSummaryHTML.AppendFormat("<tr><td align=left>{0}</td><td align=right>{1}</td><td align=right>{2}</td><td align=right>{3}</td><td  align=right>{4}</td></tr>",
                                                strGap + PS[i].Name,
                                                PS[i].UnitPrice.ToString(projectInfo.CurrencyFormat),
                                                PS[i].Quantity.ToString(),
                                                PS[i].UomName,
                                                PS[i].TotalPrice.ToString(projectInfo.CurrencyFormat));
                }

            }
            return sbSummaryHTML.ToString();
        }

        #region Properties
      
        /// <summary>
        /// Localized Yes or No for a boolean setting.
        /// </summary>
        private string GetHeadingSettingStatus(bool bSetting)
        {
            if (bSetting)
                return GetGlobalString("Yes");
            return GetGlobalString("No");

        }
        #endregion

        #region Document Generation Subroutines

        /// <summary>
        /// Loads the response by ID and applies the same rule.
        /// </summary>
        protected string GetVisibilityClass(int iResponseID)
        {
            Response oResponse = new Response(iResponseID,"");
            return this.GetVisibilityClass(oResponse);
        }
        /// <summary>
        /// ClientShow when the response has ComplianceID 2, which the selector below labels
        /// CannotComply, or when its heading asks for price, response text, or compliance with
        /// responses allowed; otherwise ClientHide.
        /// </summary>
        protected string GetVisibilityClass(Response oResponse)
        {
            if (oResponse.ComplianceID == 2)
                return "ClientShow";
            else
            {
                Heading oHeading = new Heading(oResponse.HeadingID,m_UserContextID);
                if (oHeading.VendorPriceReq || oHeading.ResponseRequired || ((oHeading.ComplianceSelectRequired == true) && (oHeading.ResponseAllowed == true)))
                    return "ClientShow";

            }

            return "ClientHide";
        }

       
        /// <summary>
        /// Renders one response as a table: header with name, compliance, edit link and selector,
        /// text and attachments, then rows for penalty, delivery, commissioning, price, acceptance,
        /// submission time, scores and comments. With ResponseItemEditable, value cells become
        /// inputs wired to ClientID handlers; without content permission texts become notices.
        /// </summary>
        protected void GenerateVendorResponse(Response r, Heading oHeading, ref System.Text.StringBuilder content)
        {
            string strHeadingComplianceStatus = string.Empty;
            int iProjectID = oHeading.ProjectID;

            System.Text.StringBuilder responseLineHTML = new System.Text.StringBuilder();
            System.Text.StringBuilder Response1 = new System.Text.StringBuilder();
            DateTime minDate = DateTime.MinValue;

            if (oHeading.ComplianceSelectRequired == true)
            {
                // The div id carries the response ID so client script can update this status in
                // place.
                strHeadingComplianceStatus = String.Format( "<div id='complianceStatusDiv_{1}'>({0})</div>", r.ComplianceDescription, r.ID);
            }
            responseLineHTML.Append("<table class=\"DocGen_ResponseTable\" id=\"Table" + r.ID + "\" cellSpacing=\"1\" cellPadding=\"1\" >");

            string strEditableScriptHTML = string.Empty;
            // The edit link needs both options and a heading asking for compliance, price or
            // response text.
            if (GenerateOptions.ResponseItemEditable && GenerateOptions.ShowSubmissionEditButton)
            {

                if (oHeading.ComplianceSelectRequired == true || oHeading.VendorPriceReq == true || oHeading.ResponseRequired == true)
                {
                    strEditableScriptHTML = String.Format( "<div id='ViewContent_{0}' class='{3}'><a href='javascript:void(0);' onclick='EditSubmission({0}, {1});'>\r\n                                                    <img src='./App_Themes/elreNo/img/icons/edit24.gif' alt='{2}' title='{2}' class='elreNo_HelpGif' /></a><br/></div>", r.ID, oHeading.ID, GetGlobalString("ClickToEdit"), this.GetVisibilityClass(r));
                }
            }

            #region Compliance
            StringBuilder sbComplianceChoice = new StringBuilder();
            User oUser1 = new User(m_UserContextID,"");

            if (GenerateOptions.ResponseItemEditable)
            {
                // Vendor users choose compliance 0, 1 or 2; the current value is preselected and
                // client script checks each change.
                if (oHeading.ComplianceSelectRequired == true && oUser1.isVendor == true)
                {
                    sbComplianceChoice.AppendFormat("<select id='option_{1}' onFocus='current=this.value' onChange='return {0}.CompliantChecking({1}, this);'>", this.GenerateOptions.ClientID, r.ID);
                    sbComplianceChoice.AppendFormat("<option {0} value='0'> " + GetGlobalString("SelectCompliance") + " </option>", (r.ComplianceID == 0 ? "selected" : ""));
                    sbComplianceChoice.AppendFormat("<option {0} value='1'> " + GetGlobalString("ComplyFully") + " </option>", (r.ComplianceID == 1 ? "selected" : ""));
                    sbComplianceChoice.AppendFormat("<option {0} value='2'> " + GetGlobalString("CannotComply") + " </option>", (r.ComplianceID == 2 ? "selected" : ""));
                }

            }
            #endregion
            
          
            string strResponseNotes = string.Empty;

            // Empty text produces a prompt: must edit for a non-compliant answer under compliance
            // selection, must add detail when a response is required, otherwise an empty status
            // div kept for client updates.
            if (r.Text.Length == 0)
            { //no response is found
                if (oHeading.ComplianceSelectRequired == true && r.ComplianceID == 2)
                {

                    strResponseNotes = String.Format("<div id='responseStatusDiv_{0}' class='DocGen_ResponseDiv'>" +
                                                                                "<span class='elreNo_RedText'>" + GetGlobalString("MustEditSubmission") + ".</span></div><br />",  r.ID);

                }
                else if (oHeading.ResponseRequired == true)
                {
                    strResponseNotes = String.Format("<div id='responseStatusDiv_{0}'><span class='elreNo_RedText'>" + GetGlobalString("MustEditSubmissionDetail") + "</span></div><br />", r.ID);//Must edit submission with more detail
                }
                    
                
                else
                {
                    strResponseNotes = String.Format("<div id='responseStatusDiv_{0}'></div>", r.ID);
                }

            }
            else
            {
                // Response text is HTML-encoded before insertion.
                strResponseNotes = String.Format("<div id='responseStatusDiv_{0}'>{1}</div>", r.ID, HttpUtility.HtmlEncode(r.Text));
            }

            r.ResponseAttachments.Clear();
            StringBuilder sbAttachmentList = new StringBuilder();
            if (r.ResponseAttachments.Count > 0)
            {

                foreach (Attachment anAttachment in r.ResponseAttachments)
                {
                    sbAttachmentList.AppendFormat(
                        "<br /><a href='{0}' target=\"_blank\">{1}</a>",
                        HttpUtility.HtmlAttributeEncode(anAttachment.Url), HttpUtility.HtmlEncode(anAttachment.Name));
                }
            }
                    // Without content permission, text, compliance, selector and attachments are
                    // each replaced by a notice, but only where they had content.
                    if (GenerateOptions.PermissionToViewSubmissionContent == false)
                    {
                        strResponseNotes = "<span class='DocGen_InfoText'>" + GetGlobalString("HaveNoPermission") +"</span><br/>";
                        if (strHeadingComplianceStatus != "")
                        {
                            strHeadingComplianceStatus = "<span class='DocGen_InfoText'>" + GetGlobalString("NoCompliancePermission") + "</span><br/>";
                        }
                        if (sbComplianceChoice.Length > 0)
                        {
                            sbComplianceChoice = new StringBuilder();
                            sbComplianceChoice.Append("<span class='DocGen_InfoText'>" + GetGlobalString("NoCompliancePermission") + "</span><br/>");
                        }
                        if (sbAttachmentList.Length > 0)
                        {
                            sbAttachmentList = new StringBuilder();
                            sbAttachmentList.Append("<span class='DocGen_InfoText'>" + GetGlobalString("NoAttachmentPermission") + "</span><br/>");
                        }
                    }
                    
                    // Response row                            
                    responseLineHTML.AppendFormat("<tr  class=\"DocGen_ResponseOption\"><td colspan=2 >" + GetGlobalString("Response") + ": {0} {2}</td><td>{4}</td></tr>" +
                                                  "<tr><td colspan=3 class=\"DocGen_ResponseText{6}\">{3}{1}{5}</td></tr> ",
                                                  HttpUtility.HtmlEncode(r.Name),
                                                  strResponseNotes,
                                                  strHeadingComplianceStatus,
                                                  strEditableScriptHTML,
                                                  sbComplianceChoice.ToString(),
                                                  sbAttachmentList.ToString(),
                                                  User.isVendorUser(r.UpdateUserID)?"":"Internal");

                    //FOR VENDOR RESPONSE SUBMISSION
                    responseLineHTML.Append("<tr >");

                    // The response column heading follows the stage: Response, CurrencyOffer or
                    // CurrencyContract; other stages leave it empty.
                    string strResponseHeading = string.Empty;
                    Project oProject = new Project(iProjectID, m_UserContextID);
                    switch (oProject.ApprovalStatus)
                    {
                        case ApprovalStatus.RFTPrepared:
                        case ApprovalStatus.RFTApproved:
                        case ApprovalStatus.RFTRequestPosted:
                        case ApprovalStatus.RFTRequestClosed:
                            strResponseHeading = GetGlobalString("Response");
                            break;
                        case ApprovalStatus.RFTResponsePosted:
                        case ApprovalStatus.RFTEvaluationApproved:
                            strResponseHeading = GetGlobalString("CurrencyOffer");
                            break;
                        case ApprovalStatus.TenderNotificationPreparationStarted:
                        case ApprovalStatus.TenderNotificationPrepared:
                        case ApprovalStatus.TenderNotificationApproved:
                            strResponseHeading = GetGlobalString("CurrencyContract");
                            break;
                    }

                    #region Heading requirements
                    responseLineHTML.AppendFormat("<td  style=\"WIDTH: 470\" colspan=2 class=\"DocGen_Requirement_Heading\">" + GetGlobalString("RequirementMsg") + "</td><td class=\"DocGen_Response_Heading\" >{0}</td></tr>", strResponseHeading);
                    // Template for editable value cells: {0} value, {1} response ID, {2} field
                    // key, {3} key-press attribute, {4} client object. When not editable it is
                    // just {0}, so the same Format calls give the plain value and extra arguments
                    // are ignored.
                    string strEditableFieldtHTML = string.Empty;
                    if (GenerateOptions.ResponseItemEditable)
                        strEditableFieldtHTML = "<input type='text' STYLE='text-align:right' {3} id='txt_{1}' name='txt_{1}' value='{0}' onclick='this.focus(); this.select();' onblur='return {4}.ResponseItemEditing({1},\"{2}\",this);' />";
                    else strEditableFieldtHTML = "{0}";


                    //PENALTY RATE
                    if (oHeading.PenaltyDayRate > 0)
                    {
                        Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">{0}</td><td class=\"DocGen_Requirement_Value\" style=\"WIDTH: 235px\" align=right>{1}</td><td style=\"WIDTH: 235px\"  class=\"DocGen_Response_Value\"></td></tr>",
                                                GetGlobalString("PenaltyLateDelivery"), oHeading.PenaltyDayRate.ToString(Project.GetCurrencyFormat(iProjectID)));
                    }


                    // Delivery and commissioning rows appear when the heading sets a date or a day
                    // count for either.
                    if ((oHeading.ReqComDate != minDate || oHeading.ReqDate != minDate ||
                        oHeading.ReqDeliveryDays > 0) || (oHeading.ReqCommissionDays > 0))
                    {
                        //For Delivery
                        if (oHeading.ReqDate != minDate || oHeading.ReqDeliveryDays > 0)
                        {

                            string strResponseData = string.Empty;
                            Response1.Append("<tr>");

                            if (GenerateOptions.PermissionToViewSubmissionContent)
                            {
                                if (GenerateOptions.ResponseItemEditable)
                                {
                                    string strPromDate = string.Empty;
                                    // No promised date yet: a red calendar link when no days are
                                    // entered either, otherwise a plain prompt; the vendor may
                                    // give a date or a number of days.
                                    if (r.PromDate == DateTime.MinValue)
                                    {
                                        if (r.DeliveryDays == 0)
                                            strPromDate = string.Format("<a href='#' onclick='JavaScript:{0}.ShowCalendar({1}, {2}Delivery{2}, [0,0,0]); return false;' style='color:Red !important'>" + GetGlobalString("EnterDate") + "</a>", this.GenerateOptions.ClientID, r.ID, "\"");
                                        else
                                            strPromDate = GetGlobalString("EnterDate");
                                    }
                                    else
                                    {
                                        strPromDate = r.PromDateString;
                                    }
                                    // The key-press check receives the current culture's currency
                                    // decimal separator.
                                    strResponseData = String.Format("\r\n                            <div id='DeliveryCalendarBase_{0}'>\r\n                            <div id='DeliveryContent_{0}'>{4} Or <input name='DeliveryDays_{0}' type='text' id='DeliveryDays_{0}' style='text-align: right; width: 40px' onkeypress='return vNumbers({3}{1}{3},false, false, this.value, event);' onclick='this.focus(); this.select();' onblur='return {5}.ResponseItemEditing({0}, {3}DELIVERYDAYS{3} ,this);' value='{2}' /> {6}</div>\r\n                            </div>\r\n                                ",
                                        r.ID, System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator, r.DeliveryDays, "\"", strPromDate, this.GenerateOptions.ClientID, GetGlobalString("DaysAfterContract"));

                                }
                                else
                                {
                                    // Read-only: a promised date is shown, in red when late and
                                    // before notification stages; otherwise the day count through
                                    // DeliveryDaysAfterContractPlacement.
                                    if (r.PromDate != DateTime.MinValue && r.PromDate != minDate)
                                    {
                                        string strPromDateHighLight = string.Empty;
                                        if (r.DeliveryPromLate && oProject.ApprovalStatus < ApprovalStatus.TenderNotificationPreparationStarted)
                                        {//over due

                                            strPromDateHighLight = String.Format("<div class='elreNo_RedText'>{0}</div>", r.PromDateString);
                                        }
                                        else
                                        {
                                            strPromDateHighLight = r.PromDateString;
                                        }

                                        strResponseData = GetGlobalString("DeliveryOnMsg") + " " + strPromDateHighLight;
                                    }
                                    else
                                    {
                                        if (r.DeliveryPromLate && oProject.ApprovalStatus < ApprovalStatus.TenderNotificationPreparationStarted)
                                        {//over due
                                            strResponseData = String.Format("<div class='elreNo_InfoText'>" + GetGlobalString("DeliveryDaysAfterContractPlacement") + "</div>", r.DeliveryDays);
                                        }
                                        else
                                        {
                                            strResponseData = String.Format(GetGlobalString("DeliveryDaysAfterContractPlacement"), r.DeliveryDays.ToString());
                                        }
                                    }
                                }

                            }
                            else
                            {//hide delivery info
                                strResponseData = "<span class='DocGen_InfoText'>" + GetGlobalString("NoDeliveryPermission") + "s</span><br/>";
                            }

                            // A set requirement date shows that date; otherwise the required
                            // number of days.
                            if (oHeading.ReqDate.CompareTo(DateTime.MinValue) != 0)
                            {
                                Response1.AppendFormat("<td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">{0}</td><td class=\"DocGen_Requirement_Value\"  style=\"WIDTH: 235px\" align=right>{1}</td><td  class=\"DocGen_Response_Value\"    style=\"WIDTH: 235px;text-align:right\" >{2}</td>"
                                                                            , GetGlobalString("Delivery"), oHeading.ReqDateString, strResponseData);
                            }
                            else
                            {
                                Response1.AppendFormat("<td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">Delivery within</td><td class=\"DocGen_Requirement_Value\"    style=\"WIDTH: 235px\" align=right>{1}</td><td  class=\"DocGen_Response_Value\"    style=\"WIDTH: 235px\" align=right>{2}</td>"
                                                                            , GetGlobalString("DeliveryWithin"),(oHeading.ReqDeliveryDays.ToString() + " " + GetGlobalString("Days")), strResponseData);
                            }

                            Response1.Append("</tr>");

                            Response1.Append("<tr>");

                            // new DateTime(1, 1, 1) equals DateTime.MinValue, the unset marker,
                            // shown as unavailable.
                            if (oHeading.DelDate == new DateTime(1, 1, 1))
                            {
                                strResponseData = GetGlobalString("Unavailable");
                            }
                            else
                            {
                                strResponseData = oHeading.DelDate.ToString("dd MMM yyyy");
                            }
                            Response1.AppendFormat("<td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">" + GetGlobalString("ActualDelDate") + "</td> <td class=\"DocGen_Requirement_Value\"  style=\"WIDTH: 235px\" align=right></td> <td  class=\"DocGen_Response_Value\" align=right   style=\"WIDTH: 235px\">{0}</td>", strResponseData);
                            Response1.Append("</tr>");


                        }

                        // Commissioning mirrors the delivery block with its own date and day
                        // fields.
                        if (oHeading.ReqComDate != minDate || oHeading.ReqCommissionDays > 0)
                        {

                            string strResponseData = string.Empty;
                            Response1.Append("<tr>");

                            if (GenerateOptions.PermissionToViewSubmissionContent)
                            {
                                if (GenerateOptions.ResponseItemEditable)
                                {
                                    string strPromComDate = string.Empty;
                                    if (r.PromComDate == DateTime.MinValue)
                                    {
                                        if (r.CommissionDays == 0)
                                            strPromComDate = string.Format("<a href='#'  style='color:Red !important' onclick='JavaScript:{0}.ShowCalendar({1}, {2}Commissioning{2}, [0,0,0])'>" + GetGlobalString("EnterDate") + "</a>", this.GenerateOptions.ClientID, r.ID, "\"");
                                        else
                                            strPromComDate = GetGlobalString("EnterDate");
                                    }
                                    else
                                    {
                                        strPromComDate = r.PromComDateString;
                                    }

                                    strResponseData = String.Format("\r\n                            <div id='CommissioningCalendarBase_{0}'>\r\n                                    <div id='CommissioningContent_{0}'>{4}  Or <input name='CommissioningDays_{0}' type='text' id='CommissioningDays_{0}' style='text-align: right;\r\n                                    width: 40px' onkeypress='return vNumbers({3}{1}{3},false, false, this.value, event);' onclick='this.focus(); this.select();' onblur='return {5}.ResponseItemEditing({0}, {3}COMMISSIONINGDAYS{3} ,this);' value='{2}' />{6}\r\n                                </div>\r\n                            </div>\r\n                          ",
                                        r.ID, System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator, r.CommissionDays, "\"", strPromComDate, GenerateOptions.ClientID, GetGlobalString("DaysAfterContract"));

                                }
                                else
                                {
                                    if (r.PromComDate != DateTime.MinValue && r.PromComDate != minDate)
                                    {
                                        string strPromDateHighLight = string.Empty;
                                        if (r.CommissioningPromLate && oProject.ApprovalStatus < ApprovalStatus.TenderNotificationPreparationStarted)
                                        {//over due

                                            strPromDateHighLight = String.Format("<div class='elreNo_RedText'>{0}</div>", r.PromComDateString);
                                        }
                                        else
                                        {
                                            strPromDateHighLight = r.PromComDateString;
                                        }
                                        strResponseData = strPromDateHighLight;
                                    }
                                    else
                                    {
                                        if (r.CommissioningPromLate && oProject.ApprovalStatus < ApprovalStatus.TenderNotificationPreparationStarted)
                                        {//over due
                                            strResponseData = String.Format("<div class='elreNo_InfoText'>" + GetGlobalString("CommissioningDaysAfterContract") + "</div>", r.CommissionDays);
                                        }
                                        else
                                        {
                                            strResponseData = String.Format(GetGlobalString("CommissioningDaysAfterContract"), r.CommissionDays.ToString());
                                        }
                                    }
                                }


                            }
                            else
                            {//Hide commissioning date
                                strResponseData = "<span class='DocGen_InfoText'>" + GetGlobalString("NoCommissioningPermission") + "</span><br/>";
                            }

                            if (oHeading.ReqComDate.CompareTo(DateTime.MinValue) != 0)
                            {
                                Response1.AppendFormat("<td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">{0}</td><td class=\"DocGen_Requirement_Value\"  style=\"WIDTH: 235px\" align=right>{1}</td><td  class=\"DocGen_Response_Value\" align=right   style=\"WIDTH: 235px\">{2}</td>"
                                                            , GetGlobalString("Commissioning"), oHeading.ReqComDateString, strResponseData);
                            }
                            else
                            {
                                Response1.AppendFormat("<td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">Delivery within</td><td class=\"DocGen_Requirement_Value\"    style=\"WIDTH: 235px\" align=right>{1}</td><td  class=\"DocGen_Response_Value\"  align=right  style=\"WIDTH: 235px\" align=right>{2}</td>", GetGlobalString("CommissioningWithin"), (oHeading.ReqCommissionDays.ToString() + " " + GetGlobalString("Days")), strResponseData);
                            }

                            Response1.Append("</tr>");

                            Response1.Append("<tr>");
                            Response1.AppendFormat("<td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">Actual commissioning date</td> <td class=\"DocGen_Requirement_Value\"  style=\"WIDTH: 235px\" align=right></td> <td  class=\"DocGen_Response_Value\" align=right   style=\"WIDTH: 235px\">{0}</td>", oHeading.ComDateString);
                            Response1.Append("</tr>");


                        }
                       
                    }

                    #endregion

                    #region Price Evaluation Factor
                    // Price rows need both the heading's price requirement and ShowPricing;
                    // permission then chooses between values and a notice.
                    if (oHeading.VendorPriceReq == true && GenerateOptions.ShowPricing)
                    {

                        if (GenerateOptions.PermissionToViewSubmissionPrice)
                        {
                            bool bForeignCurrencySupported = Project.GetIsForeignCurrencySupported(iProjectID);
                            if (bForeignCurrencySupported && User.isVendorUser(m_UserContextID))
                                bForeignCurrencySupported = BeldeRen.Utils.Globals.ShowVendorPricingConversion; 
                            string localPrice;
                            localPrice = string.Format("{0}", r.ForeignCurrencyComponent.ToString(r.CurrencyFormat));
                            String strEverCurrencyConverted = String.Empty;
                            if (bForeignCurrencySupported)
                            {
                                // Holds the converted amount: the project exchange rate for the
                                // response currency times the foreign component.
                                decimal decExchangeRate = Currency.GetProjectExchangeRate(iProjectID, r.CurrencyID) * r.ForeignCurrencyComponent;

                                strEverCurrencyConverted = string.Format("<br />({0})", decExchangeRate.ToString(Project.GetCurrencyFormat(iProjectID)));
                            }
                            // Price inputs allow a decimal separator through the true flag, unlike
                            // the day fields.
                            string strOnKeyPressEvent = String.Format("onkeypress=\"return vNumbers('{0}',true, false,this.value, event);\"", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                            // The local cost input uses field key LOCALCOSTCOMPONENT and is shown
                            // after the project currency symbol.
                            Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">{0}</td><td class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\"  align=right>" + String.Format(GetGlobalString("DefaultCurrency"), oProject.CurrencyName) + "</td><td  class=\"DocGen_Response_Value\"    style=\"WIDTH: 235px\" align=right>{1}{2}</td></tr>",
                                                    GetGlobalString("UnitPriceMsg"),
                                                    Project.GetCurrencySymbol(iProjectID),
                                                    string.Format(strEditableFieldtHTML, r.LocalCostComponent.ToString("#,##0.00;-#,##0.00;0.00"), r.ID, "LOCALCOSTCOMPONENT", strOnKeyPressEvent, GenerateOptions.ClientID, "1"));

                            StringBuilder resCurrencyList = new StringBuilder();
                            string strResCurrencyOption = string.Empty;
                            // Editable mode adds a selector of the project's supported currencies
                            // sorted by name, preselecting the response's currency; with none
                            // supported it offers only the response's own currency.
                            if (GenerateOptions.ResponseItemEditable)
                            {
                                resCurrencyList.Append(string.Format("<select id='select_{1}' onChange='return {0}.ResponseCurrencyUpdated({1},this);'>", this.GenerateOptions.ClientID, r.ID));

                                CurrencyList oclist = new CurrencyList();
                                oclist.LoadSupportedCurrencies(iProjectID);
                                oclist.SortField = "Name";
                                oclist.SortOrder = SortOrder.Ascending;
                                oclist.Sort();

                                foreach (Currency oCurrencyOption in oclist)
                                {
                                    string strSelect = string.Empty;
                                    if (oCurrencyOption.ID == r.CurrencyID)
                                        strSelect = "selected='yes'";
                                    resCurrencyList.Append(String.Format(@"<option {2}  value='{0}'>{1}</option>", oCurrencyOption.ID.ToString(), oCurrencyOption.Symbol, strSelect));
                                }
                                if (oclist.Count == 0)
                                {
                                    resCurrencyList.Append(String.Format(@"<option value='{0}'>{1}</option>", r.CurrencyID, r.CurrencySymbol));
                                }
                                resCurrencyList.Append(@"</select> ");
                                strResCurrencyOption = resCurrencyList.ToString();
                            }

                            // Foreign-currency projects add the foreign price row keyed
                            // LOCALPRICE, with the converted amount below in a div the client can
                            // refresh.
                            if (Project.GetIsForeignCurrencySupported(iProjectID))
                            {
                                Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">{0}</td><td class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\"  align=right>" + GetGlobalString("ForeignCurrency") + "t</td><td  class=\"DocGen_Response_Value\"    style=\"WIDTH: 235px\" align=right>{1}{2}<div id='foreigntotalDiv_{4}'>{3}</div></td></tr>",
                                   GetGlobalString("UnitPriceMsg"),
                                   strResCurrencyOption, string.Format(strEditableFieldtHTML, localPrice, r.ID, "LOCALPRICE", strOnKeyPressEvent, GenerateOptions.ClientID, "2"), strEverCurrencyConverted, r.ID);
                            
                            }
                            if (GenerateOptions.ResponseItemEditable)
                            {
                                // Units are editable only when the heading allows vendors to
                                // change them; otherwise a disabled input shows the value.
                                if (oHeading.AllowVendorUnitEdit)
                                    Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">{0}</td><td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right>{1} ({3})</td><td style=\"WIDTH: 235px\"  class=\"DocGen_Response_Value\"    align=right>{2}</td></tr>",
                                        GetGlobalString("NoUnit"),
                                        oHeading.Unit, string.Format(strEditableFieldtHTML, r.Units, r.ID, "UNIT", strOnKeyPressEvent, GenerateOptions.ClientID, "3"), oHeading.UomName);
                                else
                                    Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">{0}</td><td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right>{1} ({3})</td><td style=\"WIDTH: 235px\"  class=\"DocGen_Response_Value\"    align=right>{2}</td></tr>",
                                        GetGlobalString("NoUnit"),
                                        oHeading.Unit, string.Format("<input type='text' STYLE='text-align:right' disabled='disabled' name='txt' value='{0}' />", r.Units), oHeading.UomName);

                            }
                            else
                            {
                                Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">{0}</td><td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right>{1} ({3})</td><td style=\"WIDTH: 235px\"  class=\"DocGen_Response_Value\"    align=right>{2}</td></tr>",
                                    GetGlobalString("NoUnit"),
                                    oHeading.Unit, r.Units, oHeading.UomName);
                            }

                            string strTotalLocalPrice = string.Empty;

                            // Total: with a foreign component, local times units plus foreign
                            // times units, plus the converted total in brackets when conversions
                            // are shown; otherwise price times units.
                            if (Project.GetIsForeignCurrencySupported(iProjectID))
                            {
                                if (r.ForeignCurrencyComponent == 0)
                                {
                                    strTotalLocalPrice = string.Format(" {0}", (r.Price * r.Units).ToString(Project.GetCurrencyFormat(iProjectID)));
                                }
                                else
                                {
                                    string strForeignCurrencyComponent = string.Empty;
                                    if (bForeignCurrencySupported)
                                    {
                                        strForeignCurrencyComponent = string.Format("<br>({0})<BR /> \n", (r.Price * r.Units).ToString(Project.GetCurrencyFormat(iProjectID)));
                                    }
                                    strTotalLocalPrice = 
                                        string.Format("{0} + {1} {2}", (r.LocalCostComponent * r.Units).ToString(Project.GetCurrencyFormat(iProjectID)),
                                                                       (r.ForeignCurrencyComponent * r.Units).ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(r.CurrencyID))),
                                                                       strForeignCurrencyComponent);
                                }
                            }
                            else
                            {
                                strTotalLocalPrice = string.Format(" {0}", (r.Price * r.Units).ToString(Project.GetCurrencyFormat(iProjectID)));
                            }
                            bool bExcludedItem = true;
                            // && binds before ||: the item is open when Exclude is 0, or when it
                            // is above 1 and equals this vendor. Exclude 1 therefore always shows
                            // ExcludedItem.
                            if (oHeading.Exclude == 0 || oHeading.Exclude > 1 && oHeading.Exclude == m_VendorContextID)
                                bExcludedItem = false;
                            string strDisplayPrice = string.Empty;
                            if(bExcludedItem)
                                strDisplayPrice="<div class='elreNo_InfoText'>"+GetGlobalString("ExcludedItem")+"</div>";
                            else
                                strDisplayPrice=strTotalLocalPrice;
                            Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">{0}</td><td class=\"DocGen_Requirement_Value\"    style=\"WIDTH: 235px\" align=right></td><td  class=\"DocGen_Response_Value\"   style=\"WIDTH: 235px\"  align=right><div id='totalDiv_{2}'>{1}</div></td></tr>", GetGlobalString("ExtendedPriceMsg"), strDisplayPrice, r.ID);
                        }
                        else
                        {

                            Response1.Append("<tr><td colspan=\"2\"></td><td><span class='DocGen_InfoText'>You do not have permission to view submission price</span></td></tr>");

                        }
                    }
                    #endregion

                    #region Amendment
                    // Acceptance is shown in RFTResponsePosted or for amendments. r.Accept is zero
                    // when not accepted; otherwise it is passed to isVendorUser as the accepting
                    // user.
                    if (Project.GetApprovalStatus(iProjectID) == ApprovalStatus.RFTResponsePosted || r.Amendment == 1)
                    {
                        if (!Convert.ToBoolean(r.Accept))
                        {// When the  accept was set to 1, it is accepted
                                // Vendor submission not yet accepted: internal users may get
                                // accept-as-compliant and non-compliant boxes, with a tooltip
                                // wrapper in preview.
                                if (User.isVendorUser(r.UpdateUserID))
                                {
                                    string strAccept = "";

                                    string strAcceptString = string.Empty;
                                    if (GenerateOptions.IsPreview)
                                    {
                                        
                                        strAcceptString = "<div class='elreNo_InfoText' title='"+ GetGlobalString("lblAcceptToolTip")+"'>";
                                    }
                                    if (GenerateOptions.ShowAcceptCheckbox && !User.isVendorUser(m_UserContextID)) //vendor can not accept only for acknowledgement
                                    {


                                        strAccept = String.Format("<table border=\"0\" width=\"100%\"><tr><td><input id=\"AcceptCompliant_{0}\" type=\"checkbox\" title=\"Accept as compliant\" onClick=\"JavaScript:{1}.AcceptResponse({0}, 'ACCEPTCOMPLIANT', this);\" />" + GetGlobalString("AcceptAsCompliant") +
                                                                    "<br><input id=\"AcceptNonCompliant_{0}\" type=\"checkbox\" title=\"" + GetGlobalString("AcceptNonCompliant") + "\" onClick=\"JavaScript:{1}.AcceptResponse({0}, 'ACCEPTNONCOMPLIANT', this);\" />" + GetGlobalString("AcceptNonCompliant") + "t</td></tr></table>", r.ID, this.GenerateOptions.ClientID);


                                    }



                                    Response1.Append("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">" + GetGlobalString("Acceptance") + strAcceptString + GetGlobalString("lblAccept") + (strAcceptString.Length > 0 ? "</div></td>" : "</td>"));
                                    if (r.Amendment == 1)
                                        Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"  style=\"WIDTH: 235px\" align=right><div id=\"AcceptStatus_{1}\"><span class='elreNo_RedText'> " + GetGlobalString("NotRevisionNotAccepted") + "</span>{0}</div></td>", strAccept, r.ID);
                                    else
                                        Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"  style=\"WIDTH: 235px\" align=right><div id=\"AcceptStatus_{1}\"><span class='elreNo_RedText'> " + GetGlobalString("NoOfferNotAccepted") + "</span>{0}</div></td>", strAccept, r.ID);

                                    Response1.Append("<td class=\"DocGen_Response_Value\"    style=\"WIDTH: 235px\" align=right></td></tr>");
                                  

                                }
                                else
                                {
                                    // Non-vendor submission not yet accepted: the not-accepted
                                    // notice goes in the response column.
                                    string accept = "";
                                    if (GenerateOptions.ShowAcceptCheckbox && User.isVendorUser(r.UpdateUserID)) //vendor can not accept only for acknowledgement
                                        accept = String.Format("<table border=\"0\" width=\"100%\"><tr><td><input id=\"Accept_{0}\" type=\"checkbox\" title=\"Accept this item\" onClick=\"JavaScript:{1}.AcceptResponse({0}, 'VENDORACCEPT', this);\" />" + GetGlobalString("AcceptThisItem") + "</td></tr></table>", r.ID, this.GenerateOptions.ClientID);

                                    Response1.Append("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">" + GetGlobalString("Acceptance")+ "</td>");
                                    Response1.Append("<td  class=\"DocGen_Requirement_Value\"  style=\"WIDTH: 235px\" align=right></td>");
                                    if (r.Amendment == 1)
                                        Response1.AppendFormat("<td class=\"DocGen_Response_Value\"    style=\"WIDTH: 235px\" align=right><span class='elreNo_RedText'><div id=\"AcceptStatus_{1}\"> " + GetGlobalString("NotRevisionNotAccepted") + "</span>{0}</div></td></tr>", accept, r.ID);
                                    else
                                        Response1.AppendFormat("<td class=\"DocGen_Response_Value\"    style=\"WIDTH: 235px\" align=right><span class='elreNo_RedText'><div id=\"AcceptStatus_{1}\"> " + GetGlobalString("NoOfferNotAccepted") + "</span>{0}</div></td></tr>", accept, r.ID);
                                }
                        }
                        else
                        {




                            string accept = string.Empty;

                            // Internal acceptances record whether the answer was accepted as
                            // compliant or non-compliant.
                            if (!r.AcceptedUserIsVendor && r.ComplianceID != 0)
                            {
                                if (r.ComplianceID == 1)
                                {
                                    accept = " " + GetGlobalString("AsCompliant");
                                }
                                else
                                {
                                    accept = GetGlobalString("AsNonCompliant");
                                }
                            }

                            Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">" + GetGlobalString("Acceptance") +"</td>");
                            // Vendor acceptances go in the response column, internal ones in the
                            // requirement column.
                            if (User.isVendorUser(r.Accept))
                            {//if Vendor accepted

                                Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right></td><td class=\"DocGen_Response_Value\"   style=\"WIDTH: 235px\" align=right>" + GetGlobalString("AcceptByMsg") + "</td></tr>", r.AcceptedByUser + " " + accept, r.DateAccepted.ToString("dd MMM yyyy, H:mm:ss"));

                            }
                            else
                            {
                                Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right>" +GetGlobalString("AcceptByMsg") + "</td><td class=\"DocGen_Response_Value\"     style=\"WIDTH: 235px\" align=right></td></tr>", r.AcceptedByUser +" " + accept, r.DateAccepted.ToString("dd MMM yyyy, H:mm:ss"));

                            }
                        }
                    }
                    else if (Convert.ToBoolean(r.Accept))
                    {//With Heading Response

                        string accept = string.Empty;

                        if (!r.AcceptedUserIsVendor && r.ComplianceID != 0)
                        {
                            if (r.ComplianceID == 1)
                            {
                                accept = GetGlobalString("AsCompliant");
                            }
                            else
                            {
                                accept = GetGlobalString("AsNonCompliant");
                            }
                        }



                        Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">" + GetGlobalString("Acceptance") + "</td>");
                        if (User.isVendorUser(r.Accept))
                        {//if Vendor accepted
                            
                            Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right></td><td class=\"DocGen_Response_Value\"     style=\"WIDTH: 235px\" align=right>" + GetGlobalString("AcceptByMsg") + "</td></tr>", r.AcceptedByUser + " " + accept, r.DateAccepted.ToString("dd MMM yyyy, H:mm:ss"));
                           
                        }
                        else
                        {
                            Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right>" + GetGlobalString("AcceptByMsg") + "</td><td class=\"DocGen_Response_Value\"     style=\"WIDTH: 235px\" align=right></td></tr>", r.AcceptedByUser + " " + accept, r.DateAccepted.ToString("dd MMM yyyy, H:mm:ss"));
                            
                        }



                    }
                    #endregion

                    #region SubmissionTime

                    // Submission row wording: revision for amendments, offer in RFTResponsePosted,
                    // response otherwise; vendor submissions sit in the right column.
                    if (r.Amendment == 1)
                    {
                        Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">" + GetGlobalString("Submission") + "</td>");

                        if (User.isVendorUser(r.UpdateUserID))
                        {
                            Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right></td><td class=\"DocGen_Response_Value\"  style=\"WIDTH: 235px\" align=right>" + GetGlobalString("RevisionSubmittedByMsg") + "</td></tr>", r.UpdaterName, r.UpdateTime.ToString("dd MMM yyyy, H:mm:ss"));
                        }
                        else
                        {
                            Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right>" + GetGlobalString("RevisionSubmittedByMsg")+ "</td><td class=\"DocGen_Response_Value\"     style=\"WIDTH: 235px\" align=right></td></tr>" , r.UpdaterName, r.UpdateTime.ToString("dd MMM yyyy, H:mm:ss"));
                        }

                    }
                    else if (Project.GetApprovalStatus(iProjectID) == ApprovalStatus.RFTResponsePosted)
                    {
                            Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">"+ GetGlobalString("Submission") +"</td>");
                            if (User.isVendorUser(r.UpdateUserID))
                            {
                                Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right></td><td class=\"DocGen_Response_Value\"     style=\"WIDTH: 235px\" align=right>" + GetGlobalString("OfferSubmittedByMsg") + "</td></tr>", r.UpdaterName, r.UpdateTime.ToString("dd MMM yyyy, H:mm:ss"));
                            }
                            else
                            {
                                Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right>" + GetGlobalString("OfferSubmittedByMsg") + "</td><td class=\"DocGen_Response_Value\"     style=\"WIDTH: 235px\" align=right></td></tr>", r.UpdaterName, r.UpdateTime.ToString("dd MMM yyyy, H:mm:ss"));
                            }
                    }
                    else
                    {
                            Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">"+ GetGlobalString("Submission") +"</td>");
                            if (User.isVendorUser(r.UpdateUserID))
                            {
                                Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right></td><td class=\"DocGen_Response_Value\"     style=\"WIDTH: 235px\" align=right>" + GetGlobalString("ResponseSubmittedByMsg") + "</td></tr>", r.UpdaterName, r.UpdateTime.ToString("dd MMM yyyy, H:mm:ss"));
                            }
                            else
                            {
                                Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right>" + GetGlobalString("ResponseSubmittedByMsg") + "</td><td class=\"DocGen_Response_Value\"     style=\"WIDTH: 235px\" align=right></td></tr>", r.UpdaterName, r.UpdateTime.ToString("dd MMM yyyy, H:mm:ss"));
                            }
                       
                    }
                    #endregion

                    #region Score
                    // Scores are hidden from vendor users; each score row appears only when the
                    // heading's maximum is positive.
                    if (!oUser1.isVendor)
                    {
                        if (Heading.GetMaxCScore(oHeading.ID) > 0)
                        {
                            Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">" + GetGlobalString("CommersialScore") +"</td><td class=\"DocGen_Response_Value\" colspan=\"2\">");
                            Response1.Append("<span class='DocGen_InfoText'>");
                            if (r.WCScore > 0)
                            {
                                // AverageCommercialScore takes the average score, heading points
                                // and weighted score.
                                Response1.AppendFormat(GetGlobalString("AverageCommercialScore"), r.AvgScore, oHeading.Points, r.WCScore);

                            }
                            else
                            {
                                Response1.Append(GetGlobalString("ItemNotScored"));
                            }

                            Response1.Append("</span>");
                            Response1.AppendFormat("<a href='javascript:void(0);' onclick='onHeadingScoreClientClicking({0});'><img src='./App_Themes/elreNo/img/icons/treeicons/Score24.gif' alt='{1}' class='elreNo_HelpGif' /></a>", r.ID, GetGlobalString("ViewScoreDetails"));
                            Response1.AppendFormat("</td></tr>");
                        }

                        if (Heading.GetMaxTScore(oHeading.ID) > 0)
                        {
                            Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">" + GetGlobalString("TechnicalScore") +"</td><td class=\"DocGen_Response_Value\" colspan=\"2\">");
                            Response1.Append("<span class='DocGen_InfoText'>");
                            if (r.WTScore > 0)
                            {
                                Response1.AppendFormat(GetGlobalString("AverageTechnicalScore"), r.AvgTScore, oHeading.TechnicalMaxScore, r.WTScore);
                            }
                            else
                            {
                                Response1.Append(GetGlobalString("ItemNotScored"));
                            }
                            Response1.Append("</span>");
                            Response1.AppendFormat("<a href='javascript:void(0);' onclick='onHeadingScoreClientClicking({0});'><img src='./App_Themes/elreNo/img/icons/treeicons/Score24.gif' alt='{1}' class='elreNo_HelpGif' /></a>", r.ID, GetGlobalString("ViewScoreDetails"));
                            Response1.AppendFormat("</td></tr>");
                        }
                    }
                    #endregion

                    Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">"+ GetGlobalString("Comments") +"</td>");
                    Response1.AppendFormat("<td class=\"DocGen_Response_Value\" colspan=\"2\">{0}</td></tr>", HttpUtility.HtmlEncode(r.Comments));//comments

                    // Response1 always holds at least the submission and comment rows, so the
                    // table is always written.
                    if (Response1.Length > 0)
                    {
                        content.Append(responseLineHTML);
                        content.Append(Response1);
                        content.Append("</table>");
                        // Editable default responses in the request stage get a hint about adding
                        // alternatives.
                        if (GenerateOptions.ResponseItemEditable && r.Option == "Default" && Project.GetApprovalStatus(iProjectID) == ApprovalStatus.RFTRequestPosted)
                        { //add new alternative response
                            content.AppendFormat("<span class=\"DocGen_InfoText\">" + GetGlobalString("AddAlternativeSubmission") + "</span><br/>");
                        }
                        content.Append("<br/>");
                    }
         
        }
        /// <summary>
        /// Read-only rendering of a historic response version, in the same section order as
        /// GenerateVendorResponse but without inputs, selectors, currency lists or scores.
        /// </summary>
        protected void GenerateVendorResponseHistory(ResponseHistory r, Heading oHeading, ref System.Text.StringBuilder content)
        {
            System.Text.StringBuilder responseLineHTML = new System.Text.StringBuilder();
            System.Text.StringBuilder Response1 = new System.Text.StringBuilder();
            DateTime minDate = DateTime.MinValue;
            Project oProject = new Project(oHeading.ProjectID, m_UserContextID);

            string strHeadingComplianceStatus = string.Empty;
            if (oHeading.ComplianceSelectRequired == true)
            {
                strHeadingComplianceStatus = string.Format("({0})", r.ComplianceDescription);
            }
            responseLineHTML.Append("<table class=\"DocGen_ResponseTable\" id=\"Table" + r.ID + "\" cellSpacing=\"1\" cellPadding=\"1\" >");
            //Response Row
          
            System.Text.StringBuilder sbComplianceChoice = new StringBuilder();
            User oUser1 = new User(m_UserContextID, "");
            // History text is HTML-encoded.
            string strResponseNotes = HttpUtility.HtmlEncode(r.Text);

            r.ResponseAttachments.Clear();

            StringBuilder sbAttachmentList = new StringBuilder();
            if (r.ResponseAttachments.Count > 0)
            {
                foreach (Attachment anAttachment in r.ResponseAttachments)
                {
                    sbAttachmentList.AppendFormat("<br /><a href='{0}' target=\"_blank\">{1}</a>",
                        HttpUtility.HtmlAttributeEncode(anAttachment.Url), HttpUtility.HtmlEncode(anAttachment.Name));
                }
            }

            if (GenerateOptions.PermissionToViewSubmissionContent == false)
            {
                strResponseNotes = "<span class='DocGen_InfoText'>" + GetGlobalString("HaveNoPermission") + "</span><br/>";
                if (strHeadingComplianceStatus != "")
                {
                    strHeadingComplianceStatus = "<span class='DocGen_InfoText'>" + GetGlobalString("NoCompliancePermission") + "</span><br/>";
                }
                if (sbComplianceChoice.Length > 0)
                {
                    sbComplianceChoice = new StringBuilder();
                    sbComplianceChoice.Append("<span class='DocGen_InfoText'>" + GetGlobalString("NoCompliancePermission") + "</span><br/>");
                }
                if (sbAttachmentList.Length > 0)
                {
                    sbAttachmentList = new StringBuilder();
                    sbAttachmentList.Append("<span class='DocGen_InfoText'>" + GetGlobalString("NoAttachmentPermission") + "</span><br/>");
                }
            }
            // The header label is literal English; for non-vendor updates the text cell class gets
            // the Internal label as a suffix.
            responseLineHTML.AppendFormat("<tr  class=\"DocGen_ResponseOption\"><td colspan=2 >Response: {0} {1} </td><td>&nbsp;</td></tr>" +
                                              "<tr><td colspan=3 class=\"DocGen_ResponseText{4}\">{2}{3}</td></tr> ",
                                              HttpUtility.HtmlEncode(r.Name),
                                              strHeadingComplianceStatus,
                                              strResponseNotes,
                                              sbAttachmentList.ToString(),
                                              User.isVendorUser(r.UpdateUserID) ? "" : GetGlobalString("Internal"));

            //FOR VENDOR RESPONSE SUBMISSION
            responseLineHTML.Append("<tr >");


            #region Heading requirements
            responseLineHTML.Append("<td  style=\"WIDTH: 470\" colspan=2 class=\"DocGen_Requirement_Heading\">" + GetGlobalString("RequirementMsg") + "</td><td class=\"DocGen_Response_Heading\" >" + GetGlobalString("Response") + "</td></tr>");


            if (oHeading.PenaltyDayRate > 0)
            {
                Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">{0}</td><td class=\"DocGen_Requirement_Value\" style=\"WIDTH: 235px\" align=right>{1}</td><td style=\"WIDTH: 235px\"  class=\"DocGen_Response_Value\"   align=right></td></tr>",
                                        GetGlobalString("PenaltyLateDelivery"), oHeading.PenaltyDayRate.ToString(oProject.CurrencyFormat));
            }
            if ((oHeading.ReqComDate != minDate || oHeading.ReqDate != minDate ||
                oHeading.ReqDeliveryDays > 0) || (oHeading.ReqCommissionDays > 0))
            {
                //For Delivery
                if (oHeading.ReqDate != minDate || oHeading.ReqDeliveryDays > 0)
                {

                    string strResponseData = string.Empty;
                    Response1.Append("<tr>");
                    if (oHeading.ReqDate.CompareTo(DateTime.MinValue) != 0)
                    {
                        if (GenerateOptions.PermissionToViewSubmissionContent)
                        {
                            // A promised date wins over the day count.
                            if (r.PromDate != DateTime.MinValue && r.PromDate != minDate)
                                strResponseData = GetGlobalString("DeliveryOnMsg") + " " + r.PromDateString;
                            else
                                strResponseData = String.Format(GetGlobalString("DeliveryDaysAfterContract"), r.DeliveryDays.ToString());
                        }
                        else
                        {
                            strResponseData = "<span class='DocGen_InfoText'>" + GetGlobalString("NoDeliveryPermission") + "</span><br/>";
                        }
                        Response1.AppendFormat("<td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">{0}</td><td class=\"DocGen_Requirement_Value\"  style=\"WIDTH: 235px\" align=right>{1}</td><td  class=\"DocGen_Response_Value\"    style=\"WIDTH: 235px\" align=right>{2}</td>"
                                        , GetGlobalString("Delivery"), oHeading.ReqDateString, strResponseData);
                    }
                    else
                    {
                        if (GenerateOptions.PermissionToViewSubmissionContent)
                        {

                            if (r.PromDate != minDate && r.PromDate != DateTime.MinValue)
                                strResponseData = GetGlobalString("DeliveryOnMsg") + " " + r.PromDateString;
                            else
                                strResponseData = r.DeliveryDays + " " + GetGlobalString("Days");
                        }
                        else
                        {
                            strResponseData = "<span class='DocGen_InfoText'>" + GetGlobalString("NoDeliveryPermission") + "</span><br/>";
                        }

                        Response1.AppendFormat("<td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">Delivery within</td><td class=\"DocGen_Requirement_Value\"    style=\"WIDTH: 235px\" align=right>{1}</td><td  class=\"DocGen_Response_Value\"    style=\"WIDTH: 235px\" align=right>{2}</td>", GetGlobalString("DeliveryWithin"), (oHeading.ReqDeliveryDays.ToString() + " " + GetGlobalString("Days")), strResponseData);
                    }

                    Response1.Append("</tr>");
                }

                if ((oHeading.ReqComDate != minDate || oHeading.ReqCommissionDays > 0))
                {
                    string strResponseData = string.Empty;
                    Response1.Append("<tr>");
                    if (oHeading.ReqComDate.CompareTo(DateTime.MinValue) != 0)
                    {
                        if (GenerateOptions.PermissionToViewSubmissionContent)
                        {
                            if (r.PromComDate != minDate && r.PromComDate != DateTime.MinValue)
                                strResponseData = r.PromComDateString;
                            else
                                strResponseData = String.Format(GetGlobalString("CommissioningDaysAfterContract"), r.CommissionDays.ToString());
                        }
                        else
                        {
                            strResponseData = "<span class='DocGen_InfoText'>" + GetGlobalString("NoCommissioningPermission") + "</span><br/>";
                        }
                        Response1.Append("<td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">" + GetGlobalString("Commissioning") + "</td><td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right>" + oHeading.ReqComDateString + "</td><td  class=\"DocGen_Response_Value\" style=\"WIDTH: 235px\" align=right>" + strResponseData + "</td>");
                    }
                    else
                    {
                        if (GenerateOptions.PermissionToViewSubmissionContent)
                        {
                            if (r.PromComDate != minDate && r.PromComDate != DateTime.MinValue)
                                strResponseData = r.PromComDateString;
                            else
                                strResponseData = String.Format(GetGlobalString("CommissioningDaysAfterContract"), r.CommissionDays.ToString());
                        }
                        else
                        {
                            strResponseData = "<span class='DocGen_InfoText'>" + GetGlobalString("NoCommissioningPermission") + "</span><br/>";
                        }
                        Response1.Append("<td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">" + GetGlobalString("CommissioningWithin") + "</td><td  class=\"DocGen_Requirement_Value\" style=\"WIDTH: 235px\" align=right>" + oHeading.ReqCommissionDays.ToString() + " " + GetGlobalString("Days") + "</td><td  class=\"DocGen_Response_Value\" style=\"WIDTH: 235px\" align=right>" + strResponseData + "</td>");
                    }

                    Response1.Append("</tr>");
                }
            }

            #endregion

            #region Vendor Pricing Evaluation Factor
            if (oHeading.VendorPriceReq == true && GenerateOptions.ShowPricing)
            {
                if (GenerateOptions.PermissionToViewSubmissionPrice)
                {
                    bool bForeignCurrencySupported = Project.GetIsForeignCurrencySupported(oHeading.ProjectID);
                    if (bForeignCurrencySupported && User.isVendorUser(m_UserContextID))
                        bForeignCurrencySupported = BeldeRen.Utils.Globals.ShowVendorPricingConversion; 
                    // An identity template, so values pass through unchanged.
                    String strOriginalHTML = "{0}";
                    string localPrice;
                    localPrice = string.Format(strOriginalHTML, r.ForeignCurrencyComponent.ToString(r.CurrencyFormat));
                    String strEverCurrencyConverted = String.Empty;
                    if (bForeignCurrencySupported)
                    {
                        decimal decExchangeRate = Currency.GetProjectExchangeRate(oHeading.ProjectID, r.CurrencyID) * r.ForeignCurrencyComponent;

                        strEverCurrencyConverted = string.Format(" ({0})", decExchangeRate.ToString(Project.GetCurrencyFormat(oHeading.ProjectID)));
                    }
                    Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">{0}</td><td class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\"  align=right>" + GetGlobalString("DefaultCurrency") + "</td><td  class=\"DocGen_Response_Value\"    style=\"WIDTH: 235px\" align=right>{1}{2}</td></tr>",
                                            GetGlobalString("UnitPriceMsg"),
                                            oProject.CurrencySymbol,
                                            string.Format(strOriginalHTML, r.LocalCostComponent.ToString("#,##0.00;-#,##0.00;0.00")));

                    if (Project.GetIsForeignCurrencySupported(oHeading.ProjectID))
                    {

                        Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">{0}</td><td class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\"  align=right>" + GetGlobalString("ForeignCurrency") + "</td><td  class=\"DocGen_Response_Value\"    style=\"WIDTH: 235px\" align=right>{1}{2}{3}</td></tr>",
                            GetGlobalString("UnitPriceMsg"),
                            "",
                                                    string.Format(strOriginalHTML, localPrice)
                                                    , strEverCurrencyConverted);
                        
                    }

                    Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">{0}</td><td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right>{1} ({3})</td><td style=\"WIDTH: 235px\"  class=\"DocGen_Response_Value\"    align=right>{2}</td></tr>",
                        GetGlobalString("NoUnit"),
                        oHeading.Unit, r.Units, oHeading.UomName);
                    string strTotalLocalPrice = string.Empty;
                    if (Project.GetIsForeignCurrencySupported(oHeading.ProjectID))
                    {
                        if (r.ForeignCurrencyComponent == 0)
                        {
                            strTotalLocalPrice = string.Format(" {0}", (r.Price * r.Units).ToString(Project.GetCurrencyFormat(oHeading.ProjectID)));
                        }
                        else
                        {
                            string strForeignCurrencyComponent = string.Empty;
                            if (bForeignCurrencySupported)
                            {
                                strForeignCurrencyComponent = string.Format("<br>({0})<BR /> \n", (r.Price * r.Units).ToString(Project.GetCurrencyFormat(oHeading.ProjectID)));
                            }
                            strTotalLocalPrice = string.Format("{0} + {1} {2}", (r.LocalCostComponent * r.Units).ToString(Project.GetCurrencyFormat(oHeading.ProjectID)), (r.ForeignCurrencyComponent * r.Units).ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(r.CurrencyID))), strForeignCurrencyComponent);
                        }
                    }
                    else
                    {
                        strTotalLocalPrice = string.Format(" {0}", (r.Price * r.Units).ToString(Project.GetCurrencyFormat(oHeading.ProjectID)));
                    }

                    bool bExcludedItem = true;
                    // Same exclusion rule as for the live response.
                    if (oHeading.Exclude == 0 || oHeading.Exclude > 1 && oHeading.Exclude == m_VendorContextID)
                        bExcludedItem = false;
                    string strDisplayPrice = string.Empty;
                    if (bExcludedItem)
                        strDisplayPrice = "<div class='elreNo_InfoText'>" + GetGlobalString("ExcludedItem") + "</div>";
                    else
                        strDisplayPrice = strTotalLocalPrice;
                    Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">{0}</td><td class=\"DocGen_Requirement_Value\"    style=\"WIDTH: 235px\" align=right></td><td  class=\"DocGen_Response_Value\"   style=\"WIDTH: 235px\"  align=right>{1}</td></tr>", GetGlobalString("ExtendedPriceMsg"), strDisplayPrice);

                }
                else
                {
                    Response1.Append("<tr><td colspan=\"2\"></td><td><span class='DocGen_InfoText'>" + GetGlobalString("HaveNoPermission") +" </span></td></tr>");
                }
            }
            #endregion

            #region Amendment
            // Acceptance rows mirror the live response without checkboxes.
            if (oProject.ApprovalStatus == ApprovalStatus.RFTResponsePosted || r.Amendment == 1)
            {
                if (!Convert.ToBoolean(r.Accept))
                {// When the  accept was set to 1, it is accepted
                    if (r.Amendment == 1)
                        { // Show edit link
                            if (User.isVendorUser(r.UpdateUserID))
                            {
                                
                                Response1.Append("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">" + GetGlobalString("Acceptance") + "</td>");
                                Response1.Append("<td  class=\"DocGen_Requirement_Value\"  style=\"WIDTH: 235px\" align=right>" + GetGlobalString("NoOfferNotAccepted") + "</td>");
                                Response1.Append("<td class=\"DocGen_Response_Value\"    style=\"WIDTH: 235px\" align=right></td></tr>");
                                
                            }
                            else
                            {
                                Response1.Append("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">" + GetGlobalString("NoOfferNotAccepted") + "</td>");

                                Response1.Append("<td  class=\"DocGen_Requirement_Value\"  style=\"WIDTH: 235px\" align=right></td>");
                                Response1.Append("<td class=\"DocGen_Response_Value\"    style=\"WIDTH: 235px\" align=right>" + GetGlobalString("NoOfferNotAccepted") + "</td></tr>");
                            }
                        }
                   
                    else
                    {
                        if (User.isVendorUser(r.UpdateUserID))
                        { //Submitted by vendor  

                            Response1.Append("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">" + GetGlobalString("NoOfferNotAccepted") + "</td>");

							Response1.Append("<td  class=\"DocGen_Requirement_Value\"  style=\"WIDTH: 235px\" align=right>" + GetGlobalString("NoOfferNotAccepted") + "</td>");
                            Response1.Append("<td class=\"DocGen_Response_Value\"    style=\"WIDTH: 235px\" align=right></td></tr>");

                        }
                        else
                        {
                            Response1.Append("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">" + GetGlobalString("NoOfferNotAccepted") + "</td>");

                            Response1.Append("<td  class=\"DocGen_Requirement_Value\"  style=\"WIDTH: 235px\" align=right></td>");
                            Response1.Append("<td class=\"DocGen_Response_Value\"    style=\"WIDTH: 235px\" align=right>" + GetGlobalString("NoOfferNotAccepted") + "</td></tr>");
                        }
                    }
                }
                else
                {

                    string accept = string.Empty;

                    if (!r.AcceptedUserIsVendor && r.ComplianceID != 0)
                    {
                        if (r.ComplianceID == 1)
                        {
                            accept = GetGlobalString("AsCompliant");
                        }
                        else
                        {
                            accept = GetGlobalString("AsNonCompliant");
                        }
                    }

                    Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">" + GetGlobalString("Acceptance") + "</td>");
                    if (User.isVendorUser(r.Accept))
                    {//if Vendor accepted
                        
                        Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right></td><td class=\"DocGen_Response_Value\"     style=\"WIDTH: 235px\" align=right>" + GetGlobalString("AcceptByMsg") + " </td></tr>", r.AcceptedByUser + " " + accept, r.DateAccepted.ToString("dd MMM yyyy, H:mm:ss"));
                        
                    }
                    else 
                    {
                        Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right>" + GetGlobalString("AcceptByMsg")+ " </td><td class=\"DocGen_Response_Value\"     style=\"WIDTH: 235px\" align=right></td></tr>", r.AcceptedByUser + " " + accept, r.DateAccepted.ToString("dd MMM yyyy, H:mm:ss"));
                        
                    }
                }
            }
            else if (Convert.ToBoolean(r.Accept))
            {//With Heading Response


                string accept = string.Empty;

                if (!r.AcceptedUserIsVendor && r.ComplianceID != 0)
                {
                    if (r.ComplianceID == 1)
                    {
                        accept = GetGlobalString("AsCompliant");
                    }
                    else
                    {
                        accept = GetGlobalString("AsNonCompliant");
                    }
                }

                Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">" + GetGlobalString("Acceptance") + "</td>");
                if (User.isVendorUser(r.Accept))
                {//if Vendor accepted

                    Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right></td><td class=\"DocGen_Response_Value\"     style=\"WIDTH: 235px\" align=right>" + GetGlobalString("AcceptByMsg") + " </td></tr>", r.AcceptedByUser + " " + accept, r.DateAccepted.ToString("dd MMM yyyy, H:mm:ss"));
                }
                else
                {
                    Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right>" + GetGlobalString("AcceptByMsg")+" </td><td class=\"DocGen_Response_Value\"     style=\"WIDTH: 235px\" align=right></td></tr>", r.AcceptedByUser + " " + accept, r.DateAccepted.ToString("dd MMM yyyy, H:mm:ss"));
                }


            }
            #endregion

            #region SubmissionTime
            if (r.Amendment == 1)
            {
                Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">" + GetGlobalString("Submission") + "</td>");

                if (User.isVendorUser(r.UpdateUserID))
                {
                    Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right></td><td class=\"DocGen_Response_Value\"  style=\"WIDTH: 235px\" align=right>" + GetGlobalString("RevisionSubmittedByMsg") + " </td></tr>", r.UpdaterName, r.UpdateTime.ToString("dd MMM yyyy, H:mm:ss"));
                }
                else
                {
                    Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right>" + GetGlobalString("RevisionSubmittedByMsg") + " </td><td class=\"DocGen_Response_Value\"     style=\"WIDTH: 235px\" align=right></td></tr>", r.UpdaterName, r.UpdateTime.ToString("dd MMM yyyy, H:mm:ss"));
                }
            }
            else if (oProject.ApprovalStatus == ApprovalStatus.RFTResponsePosted)
            {
                Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">" + GetGlobalString("Submission") + "</td>");
                if (User.isVendorUser(r.UpdateUserID))
                {
                    Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right></td><td class=\"DocGen_Response_Value\"     style=\"WIDTH: 235px\" align=right>" + GetGlobalString("OfferSubmittedByMsg") + " </td></tr>", r.UpdaterName, r.UpdateTime.ToString("dd MMM yyyy, H:mm:ss"));
                }
                else
                {
                    Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right>" + GetGlobalString("OfferSubmittedByMsg") + " </td><td class=\"DocGen_Response_Value\"     style=\"WIDTH: 235px\" align=right></td></tr>", r.UpdaterName, r.UpdateTime.ToString("dd MMM yyyy, H:mm:ss"));
                }
            }
            else
            {
                Response1.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" valign=\"top\" style=\"WIDTH: 235px\">" + GetGlobalString("Submission") + "</td>");
                if (User.isVendorUser(r.UpdateUserID))
                {
                    Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right></td><td class=\"DocGen_Response_Value\"     style=\"WIDTH: 235px\" align=right>" + GetGlobalString("ResponseSubmittedByMsg") + " </td></tr>", r.UpdaterName, r.UpdateTime.ToString("dd MMM yyyy, H:mm:ss"));
                }
                else
                {
                    Response1.AppendFormat("<td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right>" + GetGlobalString("ResponseSubmittedByMsg") + " </td><td class=\"DocGen_Response_Value\"     style=\"WIDTH: 235px\" align=right></td></tr>", r.UpdaterName, r.UpdateTime.ToString("dd MMM yyyy, H:mm:ss"));
                }
            }
            #endregion


            if (Response1.Length > 0)
            {
                content.Append(responseLineHTML);
                content.Append(Response1);
                content.Append("</table><br />");
            }

        }

        /// <summary>
        /// This provides a list of responses on this heading by the vendor that is logged in , populated as a string builder for direct injection into UI
        /// </summary>
        /// <param name="oHeading">Current heading for which the response is being generated</param>
        protected void GenerateHeadingVendorResponse(Heading oHeading, ref System.Text.StringBuilder content, bool isHistory)
        {
            // Renders current or historic responses of the vendor context for a heading; with none
            // of either, a placeholder table of requirements still to be completed.
            Project oProject = new Project(oHeading.ProjectID, m_UserContextID);

            // The vendor is set on the heading before its Responses are read.
            oHeading.SelectedVendorUnitID = m_VendorContextID;

            Responses RS = oHeading.Responses; 
           
            // From the notification stages on, unaccepted responses are filtered out.
            if (Project.GetApprovalStatus(oHeading.ProjectID) >= ApprovalStatus.TenderNotificationPreparationStarted) //with unaccepted items
                RS.FilterUnaccepted();
         
            ResponseHistories RSHS = new ResponseHistories(m_UserContextID, true, oHeading.ProjectID, oHeading.ID, m_VendorContextID);

            RS.SortField = "Option"; // Sorted by first the option and then by name
            RS.Sort();

            RSHS.SortField = "ID";
            // History shows newest first by descending ID.
            RSHS.SortOrder = SortOrder.Descending;
            RSHS.Sort();

            if (RS.Count > 0 || RSHS.Count > 0)
            {
                if (isHistory == false)
                {
                    bool bVendorAllowed = true;

                    // With ShowExclusion, a heading reserved for another vendor shows no current
                    // responses; history is unaffected.
                    if (GenerateOptions.ShowExclusion == true && oHeading.Exclude != 0 && oHeading.Exclude != m_VendorContextID)
                    {
                        bVendorAllowed = false;

                    }

                    if (bVendorAllowed == true)
                    {
                        foreach (Response r in RS)
                            GenerateVendorResponse(r, oHeading, ref content);
                    }
                }
                else
                {
                    foreach (ResponseHistory r in RSHS)
                        GenerateVendorResponseHistory(r, oHeading, ref content);
                }
            }
            else
            {
                //Show empty response...(this is done to allow response addition etc....!!)
                System.Text.StringBuilder responseLineHTML = new System.Text.StringBuilder();
                System.Text.StringBuilder requestHTML = new System.Text.StringBuilder();
                responseLineHTML.Append("<table class=\"DocGen_ResponseTable\" id=\"Tablehd" + oHeading.ID + "\" width=100% cellSpacing=\"1\" cellPadding=\"1\" >");
                responseLineHTML.Append("<tr class=\"DocGen_DetailHeading\">");

                #region Heading title
                string strAddResponseOption = string.Empty;
                // The add-response link appears only with the option on and the project at
                // RFTRequestPosted.
                if (GenerateOptions.ShowAddResponseButton && oProject.ApprovalStatus == ApprovalStatus.RFTRequestPosted)
                {
                    strAddResponseOption += String.Format("<a href='javascript:void(0);' onclick='return {0}.AddResponse({1});'>{2}</a>", this.GenerateOptions.ClientID, oHeading.ID, GetGlobalString("AddResponse"));
                }
                // The ResponseItem label receives the add link as {0}.
                responseLineHTML.AppendFormat("<td  style=\"WIDTH: 470px\" colspan=2 class=\"DocGen_Requirement_Heading\">" + GetGlobalString("RequirementMsg") + "</td><td  style=\"WIDTH: 235px\" class=\"DocGen_Response_Heading\">" + GetGlobalString("ResponseItem") + "</td></tr>", strAddResponseOption);
                #endregion

                #region Heading requirements
                //PENALTY RATE
                if (oHeading.PenaltyDayRate > 0)
                {
                    requestHTML.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">{0}</td><td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right></td><td   class=\"DocGen_Response_Value\"    style=\"WIDTH: 235px\"align=right>{1}</td></tr>",
                        GetGlobalString("PenaltyLateDelivery"),
                        oHeading.PenaltyDayRate.ToString(oProject.CurrencyFormat));
                }

                //Delivery Date
                if (oHeading.ReqComDateShow || oHeading.ReqDateShow)
                {
                    if (oHeading.ReqDateShow)
                    {

                        requestHTML.Append("<tr>");
                        if (oHeading.ReqDate.CompareTo(DateTime.MinValue) != 0)
                            requestHTML.AppendFormat("<td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">{0}</td><td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right>{1}</td><td  style=\"WIDTH: 235px\" align=right class=\"DocGen_InfoText\">{2}</td>", GetGlobalString("Delivery"), oHeading.ReqDateString, GetGlobalString("ToBeCompleted"));
                        else
                            requestHTML.AppendFormat("<td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">{0}</td><td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right>{1}</td><td  style=\"WIDTH: 235px\" align=right class=\"DocGen_InfoText\">{2}</td>", GetGlobalString("DeliveryWithin"), (oHeading.ReqDeliveryDays.ToString() + " " + GetGlobalString("Days")), GetGlobalString("ToBeCompleted"));

                        requestHTML.Append("</tr>");

                    }

                    if (oHeading.ReqComDateShow)
                    {
                        requestHTML.Append("<tr>");
                        if (oHeading.ReqComDate.CompareTo(DateTime.MinValue) != 0)
                            requestHTML.Append("<td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">" + GetGlobalString("Commissioning")+ "</td><td class=\"DocGen_Requirement_Value\"    style=\"WIDTH: 235px\" align=right>" + oHeading.ReqComDateString + "</td><td style=\"WIDTH: 235px\"  align=right class=\"DocGen_InfoText\">To be completed</td>");
                        else
                            requestHTML.Append("<td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">" + GetGlobalString("CommissioningWithin") + "</td><td  class=\"DocGen_Requirement_Value\"    style=\"WIDTH: 235px\"align=right>" + oHeading.ReqCommissionDays + " " + GetGlobalString("Days")+ "</td><td style=\"WIDTH: 235px\"  align=right class=\"DocGen_InfoText\">To be completed</td>");
                        requestHTML.Append("</tr>");
                    }

                }
                   

                #endregion

                #region Price Evaluation Factor
                if (oHeading.VendorPriceReq == true)
                {
                    requestHTML.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">{0}</td><td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right></td><td  align=right  style=\"WIDTH: 235px\" class=\"DocGen_InfoText\">{1}</td></tr>",
                        GetGlobalString("UnitPriceMsg"),
                        GetGlobalString("ToBeCompleted"));

                    requestHTML.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">{0}</td><td  class=\"DocGen_Requirement_Value\"   style=\"WIDTH: 235px\" align=right>{1} ({3})</td><td  align=right style=\"WIDTH: 235px\" class=\"DocGen_InfoText\">{2}</td></tr>", GetGlobalString("NoUnit"),
                        oHeading.Unit, GetGlobalString("ToBeCompleted"), oHeading.UomName);
                }

                #endregion
               
                content.Append(responseLineHTML);
                content.Append(requestHTML);
                content.Append("</table><br />");
            }


        }

        /// <summary>
        /// Two-column requirement table for users who may not see responses yet; written only when
        /// at least one requirement row exists.
        /// </summary>
        protected void GenerateHeadingRequest(Heading oHeading, ref System.Text.StringBuilder content)
        {

            System.Text.StringBuilder responseLineHTML = new System.Text.StringBuilder();
            System.Text.StringBuilder requestHTML = new System.Text.StringBuilder();
            responseLineHTML.Append("<table class=\"DocGen_ResponseTable\" id=\"Table" + oHeading.ID + "\" width=100% cellSpacing=\"1\" cellPadding=\"1\" >");
            responseLineHTML.Append("<tr class=\"DocGen_Requirement_Heading\">");
            responseLineHTML.Append("<td colspan=2>" + GetGlobalString("RequirementMsg") + "</td></tr>");
            Project oProject = new Project(oHeading.ProjectID, m_UserContextID);
            //PENALTY RATE
            if (oHeading.PenaltyDayRate > 0)
            {
                requestHTML.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">{0}</td><td  class=\"DocGen_Requirement_Value\"   align=right>{1}</td></tr>",
                       GetGlobalString("PenaltyLateDelivery"),
                        oHeading.PenaltyDayRate.ToString(oProject.CurrencyFormat));
            }

            //Delivery Date
            if (oHeading.ReqComDateShow || oHeading.ReqDateShow)
            {
                if (oHeading.ReqDateShow)
                {

                    requestHTML.Append("<tr>");
                    if (oHeading.ReqDate.CompareTo(DateTime.MinValue) != 0)
                        requestHTML.AppendFormat("<td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">{0}</td><td   class=\"DocGen_Requirement_Value\"  align=right>{1}</td>", GetGlobalString("Delivery"), oHeading.ReqDateString);
                    else
                        requestHTML.AppendFormat("<td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">{0}</td><td  class=\"DocGen_Requirement_Value\"   align=right>{1}</td>", GetGlobalString("DeliveryWithin"), (oHeading.ReqDeliveryDays.ToString() + " " + GetGlobalString("Days")));

                    requestHTML.Append("</tr>");

                }

                if (oHeading.ReqComDateShow)
                {
                    requestHTML.Append("<tr>");
                    if (oHeading.ReqComDate.CompareTo(DateTime.MinValue) != 0)
                        requestHTML.Append("<td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">" + GetGlobalString("Commissioning") + "</td><td  class=\"DocGen_Requirement_Value\"   align=right>" + oHeading.ReqComDateString + "</td>");
                    else
                        requestHTML.Append("<td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">" + GetGlobalString("CommissioningWithin")+ "</td><td  class=\"DocGen_Requirement_Value\"   align=right>" + oHeading.ReqCommissionDays + " " + GetGlobalString("Days")+ "</td>");
                    requestHTML.Append("</tr>");
                }
            }
            if (oHeading.VendorPriceReq == true)
            {
                requestHTML.AppendFormat("<tr><td class=\"DocGen_Requirement_Item\" style=\"WIDTH: 235px\">{0}</td><td  class=\"DocGen_Requirement_Value\"   align=right>{1} ({2})</td></tr>", GetGlobalString("NoUnit"),
                    oHeading.Unit, oHeading.UomName);
            }
            if (requestHTML.Length > 0)
            {
                content.Append(responseLineHTML);
                content.Append(requestHTML);
                content.Append("</table><br />");
            }

        }
        /// <summary>
        /// Chooses per stage: up to RFTApproved non-vendor users see requirements unless the
        /// project is READY; at RFTRequestPosted non-vendors see requirements; later stages show
        /// responses to all. Statuses not listed give an empty string.
        /// </summary>
        private string generateHeadingResponse(Heading oHeading, bool isHistory)
        {
            Project oProject = new Project(oHeading.ProjectID, m_UserContextID);
            System.Text.StringBuilder content = new System.Text.StringBuilder();
            bool isVendor = User.isVendorUser(m_UserContextID);
            
            switch (oProject.ApprovalStatus)
            {
                case ApprovalStatus.SpecPrepared:
                case ApprovalStatus.SpecApproved:
                case ApprovalStatus.SpecPosted:
                case ApprovalStatus.RFTPrepared:
                case ApprovalStatus.RFTApproved:
                    {
                        if (isVendor || oProject.Status == ProjectStatusType.READY)
                            GenerateHeadingVendorResponse(oHeading, ref content, isHistory);
                        else
                            GenerateHeadingRequest(oHeading, ref content);
                        break;

                    }
                case ApprovalStatus.RFTRequestPosted:
                    if (isVendor)
                        GenerateHeadingVendorResponse(oHeading, ref content, isHistory);
                    else
                        GenerateHeadingRequest(oHeading, ref content);
                    break;
                case ApprovalStatus.RFTRequestClosed:
                case ApprovalStatus.RFTResponsePosted:
                case ApprovalStatus.RFTEvaluationApproved:
                    GenerateHeadingVendorResponse(oHeading, ref content, isHistory);
                    break;
                case ApprovalStatus.TenderNotificationPreparationStarted:
                case ApprovalStatus.TenderNotificationPrepared:
                case ApprovalStatus.TenderNotificationApproved:
                case ApprovalStatus.PendingBIDAccepted:
                case ApprovalStatus.PendingPostBIDProcessing:
                case ApprovalStatus.BusinessCaseApproved:
                    {
                        GenerateHeadingVendorResponse(oHeading, ref content, isHistory);
                        break;
                    }
            }
            return content.ToString();
        }

        /// <summary>
        /// Exclusion notice once responses are posted. Headings without submissions, or in projects
        /// with sub-projects, get nothing. An excluded vendor sees a notice and an acknowledgement
        /// box or who acknowledged; internal users see who can be awarded and the acknowledgement
        /// status.
        /// </summary>
        private string generateExclusion(Heading oHeading, Project oProject)
        {

            if (oHeading.SubmissionRequired == false || Project.GetHasSubProjects(oHeading.ProjectID)) //For header looks different and its permission controled outside
                return "";



            System.Text.StringBuilder content = new System.Text.StringBuilder();
           
            if (oProject.ApprovalStatus >= ApprovalStatus.RFTResponsePosted)
            {
                if (User.isVendorUser(m_UserContextID))
                {
                    // Exclude above 0 naming another unit means this vendor is excluded.
                    if (oHeading.Exclude > 0 && oHeading.Exclude != User.GetUnitID(m_UserContextID))
                    { //vendor can accept for only once
                        content.Append("<span class='elreNo_InfoText'>" + GetGlobalString("ItemExcluded")+ " </span>");
                        
						content.AppendFormat("<div id='ExcludeStatus_{0}'>", oHeading.ID);
                        if (Heading.GetHasVendorAcceptExclusion(oHeading.ID, User.GetUnitID(m_UserContextID)))
                        {
                            
                            content.AppendFormat("<span class='elreNo_InfoText'>"+GetGlobalString("AcknowledgedBy")+"</span>", User.GetFullName(Heading.GetVendorAcceptExclusionUser(oHeading.ID, m_VendorContextID)), Heading.GetVendorAcceptExclusionDate(oHeading.ID, m_VendorContextID).ToString("dd MMM yyyy"));
                        }
                        else
                        {
                            
                            content.AppendFormat("<span class=\"elreNo_InfoText\"><input id=\"Accept_{0}\" type=\"checkbox\" title=\"" + GetGlobalString("IAcknowledge")+"\" onClick=\"JavaScript:{1}.AcceptExclusion({0});\" />" + GetGlobalString("IAcknowledge")+ "</span></div>", oHeading.ID, this.GenerateOptions.ClientID);
                        }
                        
                        content.Append("</div>");
                    }
                }
                else
                {
                    //vendor name if any for vendor level tender else any vendor
                    content.AppendFormat(@"<span class='elreNo_InfoText'>" + GetGlobalString("ItemCanbeAwarded") + "</span>", GetExclusion(oHeading));


                    // Acknowledgement status is shown only when the heading is reserved for
                    // someone other than the vendor context.
                    if (oHeading.Exclude > 0 && oHeading.Exclude != m_VendorContextID)
                    {
                        if (Heading.GetHasVendorAcceptExclusion(oHeading.ID, m_VendorContextID))
                        {
                            content.AppendFormat(@"<span class='elreNo_InfoText'>" + GetGlobalString("AcknowledgedBy")+ "</span>", User.GetFullName(Heading.GetVendorAcceptExclusionUser(oHeading.ID, m_VendorContextID)), Heading.GetVendorAcceptExclusionDate(oHeading.ID, m_VendorContextID).ToString("dd MMM yyyy"));
                        }
                        else
                        { //Identify if the current user is a vendor and they have been shorlisted
                            if (BusinessUnit.isShortlisted(oProject.ID, m_VendorContextID))
                            {
                                //If the vendor has been shorlisted let them know that they have't acknowleded exclusion
                                content.Append("<span class='elreNo_RedText'>" + GetGlobalString("AcknowedgedByVendor") + "</span>");
                            }
                        }

                    }
                    //Suggest to switch to outline mode
                    if (oProject.ApprovalStatus == ApprovalStatus.RFTResponsePosted)
                    {
                        content.Append(@"<div><span class='elreNo_InfoText'>" + GetGlobalString("SwitchToOutline") + " </span><div>");
                    }

                }
            }
            return content.ToString();
        }
        /// <summary>
        /// 0 means any vendor, 1 excluded for all, any other value the business unit with that ID.
        /// </summary>
        private string GetExclusion(Heading oHeading)
        {
            switch (oHeading.Exclude)
            {
                case 0:
                    return GetGlobalString("AnyVendor");
                case 1:
                    return GetGlobalString("ExcludedAll");
                default:
                    return BusinessUnit.GetBusinessName(oHeading.Exclude);
            }
        }
        /// <summary>
        /// Settings grid for a heading. Settings with a document default get class suffix Small
        /// when equal to it and NotDefault otherwise, so changed values stand out.
        /// </summary>
        private string generateHeadingSettings(Heading oHeading)
        {
            Document Doc = new Document(oHeading.DocumentID, m_UserContextID);

            System.Text.StringBuilder content = new System.Text.StringBuilder();
            content.Append("<table border='0' class='DocGen_SettingsTable' width='100%'>");
            content.Append("<tr><td colspan='2' class='DocGen_SettingsHeading'>" + GetGlobalString("InternalSetting") + "</td>");
            content.Append("<td colspan='2' class='DocGen_SettingsHeading'>" + GetGlobalString("ExternalSetting") + "</td></tr>");
            content.AppendFormat("<tr><td  class='DocGen_SettingsHeadingSmall'>{1}</td><td>{0}</td>", GetHeadingSettingStatus(oHeading.ReqDateShow), GetGlobalString("UserEnterDeliveryDate"));
            content.AppendFormat("<td  class='DocGen_SettingsHeading{1}'>" + GetGlobalString("VendorResponseText") + "</td><td>{0}</td></tr>", GetHeadingSettingStatus(oHeading.ResponseRequired), (Doc.ResponseRequiredDefault == oHeading.ResponseRequired ? "Small" : "NotDefault"));//ResponseRequired

            content.AppendFormat("<tr><td  class='DocGen_SettingsHeadingSmall'>" + GetGlobalString("UserEnterComDate")+ "</td><td>{0}</td>", GetHeadingSettingStatus(oHeading.ReqComDateShow));
            content.AppendFormat("<td  class='DocGen_SettingsHeading{1}'> " + GetGlobalString("VendorMustSelectCompliance")+ "</td><td>{0}</td></tr>", GetHeadingSettingStatus(oHeading.ComplianceSelectRequired), (Doc.ComplianceSelectRequiredDefault == oHeading.ComplianceSelectRequired ? "Small" : "NotDefault"));//ComplianceSelect

            content.AppendFormat("<tr><td  class='DocGen_SettingsHeadingSmall'>" + GetGlobalString("Weighting") + "</td><td>{0}</td>", oHeading.Weighting.ToString());
            content.AppendFormat("<td  class='DocGen_SettingsHeading{1}'>&nbsp; &nbsp; &nbsp; &nbsp; &nbsp; &nbsp; " + GetGlobalString("AllowDataCompliant")+ "</td><td>{0}</td></tr>", GetHeadingSettingStatus(oHeading.ResponseAllowed), (Doc.ResponseAllowedDefault == oHeading.ResponseAllowed ? "Small" : "NotDefault"));//ResponseAllowed

            content.AppendFormat("<tr><td  class='DocGen_SettingsHeadingSmall'>" + GetGlobalString("WeightingEditable") + "</td><td>{0}</td>", GetHeadingSettingStatus(oHeading.EditWeighting));
            content.AppendFormat("<td  class='DocGen_SettingsHeadingSmall'>" + GetGlobalString("VendorViewWeighting") + "</td><td>{0}</td></tr>", GetHeadingSettingStatus(oHeading.ShowVendorWeight));//ShowVendorWeight

            content.AppendFormat("<tr><td  class='DocGen_SettingsHeadingSmall'>" + GetGlobalString("Penalty") + "</td><td>{0}</td>", oHeading.PenaltyDayRate.ToString("#,##0.00"));
            content.AppendFormat("<td class='DocGen_SettingsHeading{1}'>" + GetGlobalString("VendorPricingItem") + "</td><td>{0}</td>", GetHeadingSettingStatus(oHeading.VendorPriceReq), (Doc.VendorPriceReqDefault == oHeading.VendorPriceReq ? "Small" : "NotDefault"));//VendorPriceReq      


            content.AppendFormat("<tr><td  class='DocGen_SettingsHeadingSmall'>" + GetGlobalString("MaxScore") + "</td><td>{0}</td>", oHeading.Points.ToString());
            content.AppendFormat("<td  class='DocGen_SettingsHeadingSmall'>" + GetGlobalString("NoUnit") + "</td><td>{0}</td></tr>", oHeading.Unit.ToString());


            content.AppendFormat("<tr><td  class='DocGen_SettingsHeadingSmall'> " + GetGlobalString("MaxTScore") +"</td><td>{0}</td>", oHeading.TechnicalMaxScore.ToString());//MaxTScore
            Paragraphs ps = oHeading.Paragraphs;
            bool bEditable = false;
            // Editable is Yes when any paragraph is editable; the search stops at the first one.
            foreach (Paragraph p in ps)
            {
                if (p.Editable)
                {
                    bEditable = true;
                    break;
                }
            } //EditParagraphs
            content.AppendFormat("<td  class='DocGen_SettingsHeadingSmall'>" + GetGlobalString("strUom") + "</td><td>{0}</td></tr>", oHeading.UomName);//Uom
            content.AppendFormat("<tr><td  class='DocGen_SettingsHeadingSmall'>" + GetGlobalString("Editable") + "</td><td>{0}</td>", GetHeadingSettingStatus(bEditable));//EditParagraphs
            content.AppendFormat("<td  class='DocGen_SettingsHeading{1}'>" + GetGlobalString("VendorEditUnit") + "</td><td>{0}</td></tr></table> ", GetHeadingSettingStatus(oHeading.AllowVendorUnitEdit), (Doc.AllowVendorUnitEditDefault == oHeading.AllowVendorUnitEdit ? "Small" : "NotDefault"));//AllowVendorUnitEdit        
            return content.ToString();
        }

        /// <summary>
        /// Generates the heading,request/response,paragraph,detail content as a string
        /// </summary>
        /// <param name="oProject">Current project under consideration</param>
        /// <param name="oHeading">Current heading for which the content is being generated</param>
        /// <param name="parent_sec"></param>
        /// <param name="section">Current section of the heading that is being generated as a string , depends on number , roman etc ordering</param>
        /// <param name="level">Current level of the heading that is being generated as a string , depends on number , roman etc ordering</param>
        /// <returns></returns>
        private string generateHTMLContent(Project oProject, Heading oHeading, string parent_sec, int section, int level)
        {


            // Renders a heading, its settings, responses, paragraphs with pricing, attachments and
            // revisions, submissions and correspondence, then recurses into its children one level
            // deeper.
            string headingPrefix = oHeading.HeadingPrefix;
            if (headingPrefix != "")
                headingPrefix += ". ";

            System.Text.StringBuilder content = new StringBuilder(); // Used to hold heading excluding children , paragraph, submission, correspondece content/
            
            // Level 1 keeps the section string from the caller; deeper levels append their own
            // number, so 1. becomes 1.2.
            if (level > 1)
                parent_sec = parent_section(parent_sec, section);
            System.Text.StringBuilder output = new System.Text.StringBuilder();
            // Preview wraps the validated name in a span carrying the heading ID and may add
            // editor icons; print output uses the plain name.
            if (GenerateOptions.IsPreview)
            {
                if (GenerateOptions.ShowHeadingPreviewButton)
                {
                    bool bShowHeadingEditor = true;
                    // The submission editor icon is withheld before responses are posted.
                    if (oProject.ApprovalStatus < ApprovalStatus.RFTResponsePosted)
                        bShowHeadingEditor = false;
                    output.AppendFormat("<span id=\"Heading_{0}\">{1}</span>{2}", oHeading.ID, oHeading.GetValidatedName(m_VendorContextID,false),
                        this.GenerateHeadingEditorIcons(oHeading.ProjectID, oHeading.ID, m_VendorContextID, true, bShowHeadingEditor, true, true, true));
                }
                else { output.AppendFormat("<span id=\"Heading_{0}\">{1}</span>", oHeading.ID, oHeading.GetValidatedName(m_VendorContextID,false)); }
            }
            else
                output.AppendFormat("{0}", oHeading.Name);

            // The class follows level, capped at 5: level 3 uses DocGen_PreviewH3, level 6 and
            // deeper DocGen_PreviewH5.
            if (level > 5)
            {
                content.AppendFormat("<div class='DocGen_PreviewH5'>{0}</div>\n\n", headingPrefix + output.ToString());
            }
            else
            {
                content.AppendFormat("<div class='DocGen_PreviewH{0}'>{1}</div>\n\n", level, headingPrefix + output.ToString());
            }
            if (GenerateOptions.IsPreview)
            {
                content.Append(generateExclusion(oHeading, oProject));

            }
           

            if (GenerateOptions.ShowHeadingSettings)
                content.Append(generateHeadingSettings(oHeading));

            // Preview shows responses directly under the heading.
            if (GenerateOptions.IsPreview && oHeading.SubmissionRequired)
                content.Append(generateHeadingResponse(oHeading, false));

            Paragraph[] PS = null;
            if (oProject.isMaster == false)
                PS = oHeading.getParagraphsTSProject();
            else
                PS = oHeading.getParagraphs();
            for (int i = 0; i < PS.Length; i++)
            {
                PS[i].LanguageID(GenerateOptions.LanguageID);
                ParagraphDetail[] Details = PS[i].getParagraphDetails;
                for (int j = 0; j < Details.Length; j++)
                {
                    // Inline pricing only when not printing as an addendum, because the addendum
                    // carries it then.
                    if (GenerateOptions.ShowPricingQuotation && !GenerateOptions.ShowAsAddendum && PS[i].isPricedItem)
                    {
                        content.AppendFormat("<p class='DocGen_DetailHeading'>Item: {0}</p>", Details[j].Name);
                        content.Append("");

                        content.Append("<table width=500px><tr class='DocGen_DetailHeading'><td  style='text-align:right; width:100px' >" + GetGlobalString("UnitPrice") + "</td>");
                        content.Append("<td style='text-align:right; width:100px' >" + GetGlobalString("Unit") + "</td><td style='text-align:right; width:100px' >" + GetGlobalString("UOM") +"</td><td style='text-align:right; width:100px' >" + GetGlobalString("ExtendedPrice") + "</td></tr><tr>");

                        content.AppendFormat("<td style='text-align:right; width:100px' >{0}</td><td style='text-align:right; width:100px' >{1}</td> <td style='text-align:right; width:100px' >{2}</td>", PS[i].UnitPrice.ToString(oProject.CurrencyFormat), PS[i].Quantity.ToString(), PS[i].UomName);
                        decimal total = PS[i].Quantity * PS[i].UnitPrice;
                        content.AppendFormat("<td style='text-align:right; width:100px' >{0}</td>", total.ToString(oProject.CurrencyFormat));
                        content.Append("</tr></table><br><br>");
                    }

                    if (Details[j].Attachments.Count > 0)
                    {
                        content.Append("<p> " + GetGlobalString("Attachments") + " <br /> \n");

                        for (int k = 0; k < Details[j].Attachments.Count; k++)
                            content.Append("<A href='" + BeldeRen.Utils.Globals.ApplicationFullPath + "/controls/" + HttpUtility.HtmlAttributeEncode(Details[j].Attachments[k].Url) + "' target=\"_blank\">" + HttpUtility.HtmlEncode(Details[j].Attachments[k].Name) + "</A><BR />\n");
                        content.Append("</p>\n");
                    }

                    //Show paragraph
                    content.AppendFormat("\n<div class='DocGen_Content' style=\"width:100%;{0}\">{1}\n</div>\n", HasRevisions(Details[j]), Details[j].DetailHtmlFormatted);

                    // The paragraph's style gets the revision border from HasRevisions, and the
                    // revision status line follows it.
                    content.Append(GenerateRevision(Details[j]));
                    content.Append("");
                }
            }

            content.Append("\n\n");
            // Print output adds submissions inline when not an addendum; preview already shows
            // them above.
            if (GenerateOptions.IsPreview == false && oHeading.SubmissionRequired == true && GenerateOptions.ShowSubmissions == true && GenerateOptions.ShowAsAddendum == false)
            {
                if (Heading.GetHasVendorResponses(oHeading.ID, m_VendorContextID))
                {
                    content.AppendFormat("<DIV class='DocGen_VendorSubmissionHeading'>" + GetGlobalString("AddendumToVendorSubmission") + "</DIV>", headingPrefix + oHeading.Name);
                    content.Append(generateHeadingResponse(oHeading, false));
                }

                if (GenerateOptions.ShowNegotiationHistory == true && Heading.GetHasVendorResponseHistory(oHeading.ID, m_VendorContextID))
                {
                    content.AppendFormat("<DIV class='DocGen_NegotiationHistoryHeading'>" + GetGlobalString("AddendumToNegHistory") + "</DIV>", headingPrefix + oHeading.Name);
                    content.Append(generateHeadingResponse(oHeading, true));
                }

            }
            if (GenerateOptions.ShowExternal == true && GenerateOptions.ShowAsAddendum == false)
            {
                string strCorrespondence = "";
                strCorrespondence = GenerateCorrespondence(oHeading, false);
                if (strCorrespondence.Length > 0)
                {
                    content.AppendFormat("<DIV class='DocGen_CorrespondenceHeading'>" + GetGlobalString("AddendumCorrespond") + "</DIV>", headingPrefix + oHeading.Name, BeldeRen.Utils.Globals.CompanyName, BusinessUnit.GetBusinessName(m_VendorContextID));
                    content.Append(strCorrespondence);
                }

            }

            if (GenerateOptions.ShowInternal == true && GenerateOptions.ShowAsAddendum == false)
            {
                string strPrivateCorrespondence = "";
                strPrivateCorrespondence = GenerateCorrespondence(oHeading, true);
                if (strPrivateCorrespondence.Length > 0)
                {
                    content.AppendFormat("<DIV class='DocGen_CorrespondenceHeading'>" + GetGlobalString("AddendumInternalCorrespond") + "</DIV>", (headingPrefix + oHeading.Name));
                    content.Append(strPrivateCorrespondence);
                }
            }

            // Children are rendered recursively one level deeper, with their position as section
            // number.
            Heading[] oChildrenHeadings = oHeading.getHeadingChildren();
            if (oChildrenHeadings.Length > 0)
            {
                for (int n = 0; n < oChildrenHeadings.Length; n++)
                {
                    oChildrenHeadings[n].LanguageContextID = GenerateOptions.LanguageID;
                    content.Append(generateHTMLContent(oProject, oChildrenHeadings[n], parent_sec, n + 1, (level + 1)));
                }
            }
            content.Append("<br/>");
            return content.ToString();
        }
        /// <summary>
        /// Provides revision ( to be accepted/accepted ) details if required to show
        /// </summary>
        /// <param name="oParagraphDetail">Current paragraph details contained in the paragraph under consideration , this accout for multilingual chages etc</param>
        /// <returns>resivion to be accepted/accepted as a string</returns>
        private string GenerateRevision(ParagraphDetail oParagraphDetail)
        {
            
            // Only the first revision for the vendor context decides the returned text.
            foreach (Revision oRevision in oParagraphDetail.Revisions)
            {
                if(oRevision.VendorID==m_VendorContextID)
                {
                    if (!oRevision.Accepted)
                    {
                        BusinessUnit oVendor = new BusinessUnit(oRevision.VendorID,"");
                        System.Text.StringBuilder sbHTML = new System.Text.StringBuilder();
                        string strNotAcceptedMessage=string.Empty;
                        User currentUser = new User(this.m_UserContextID,"");
                        if (currentUser.isVendor)
                        {
                            // Vendor users get a hint to use outline mode for accepting.
                            strNotAcceptedMessage = "<br />Switch to outline mode to review and accept this revision.";
                        }

                        sbHTML.AppendFormat("\n<div style=\"text-align:right; width:100%;\" class=\"DocGen_RevisionStatusText\">" + GetGlobalString("RevisionNotAccepted") + "\n" + strNotAcceptedMessage + "</div>\n", oVendor.Name);
                        return sbHTML.ToString();
                    }
                    else
                    {
                        User oUser = new User(oRevision.AcceptedUserID,"");
                        // RevisionAccepted is formatted with the accepting user's name, unit and
                        // date.
                        return String.Format("\n<div style=\"text-align:right; width:100%;\" class=\"DocGen_RevisionStatusText\">" + GetGlobalString("RevisionAccepted") + "\n</div>\n", oUser.fullName, oUser.BusinessUnitName, oRevision.AcceptedDate.ToString("dd MMM yyyy"));
                    }
                }
            }
            return "";

        
        }

        private string HasRevisions(ParagraphDetail oParagraphDetail)
        {

            // Style fragment: red 5px border when unaccepted, green 1px when accepted, empty
            // otherwise; it is placed in a style attribute.
            foreach (Revision oRevision in oParagraphDetail.Revisions)
            {
                if (oRevision.VendorID == m_VendorContextID)
                {
                    if (!oRevision.Accepted)
                    {
                        return "border-right:solid 5px red";
                    }
                    else
                        return "border-right:solid 1px green";

                }
            }
            return "";

        }
        #endregion
        

       

        
        #region Helper subroutines


        /// <summary>
        /// Provides the parent
        /// </summary>
        /// <param name="parent_sec"></param>
        /// <param name="section"></param>
        /// <returns></returns>
        private string parent_section(string parent_sec, int section)
        {
            // Appends the number and a dot: an empty string and 1 give 1., then 1. and 2 give 1.2.
            return parent_sec + section.ToString() + ".";
        }

        /// <summary>
        /// Reads custom.css, then DocGen.css, from the CSSFile folder and adds " \n " after each
        /// line. A missing file is skipped, so with neither file the result is empty. DocGen.css
        /// comes later, so its rules win over equally specific rules in custom.css.
        /// </summary>
        private string ApplyCss_elreNo()
        {
            //Original elreNo.css file in main application is embeded into dll and changed could not be apply to CSS in print function
            //Implement the following function to add css 
            string result = "";
            string cssFilePath = GenerateOptions.CSSFile + "\\custom.css";
            if (System.IO.File.Exists(cssFilePath))
            {
                using (StreamReader sr = System.IO.File.OpenText(cssFilePath))
                {
                    String input = "";
                    while ((input = sr.ReadLine()) != null)
                    {
                        result = result + input + " \n ";
                    }
                    sr.Close();
                }
            }

            cssFilePath = GenerateOptions.CSSFile + "\\DocGen.css";
            if (System.IO.File.Exists(cssFilePath))
            {
                using (StreamReader sr = System.IO.File.OpenText(cssFilePath))
                {
                    String input = "";
                    while ((input = sr.ReadLine()) != null)
                    {
                        result = result + input + " \n ";
                    }
                    sr.Close();
                }
            }



            return result;
        }
        #endregion
    }
}
