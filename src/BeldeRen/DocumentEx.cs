/*
 * Extends a document with cached sub-heading and history lists, and adds static checks that
 * compare one heading against headings loaded from a document or from a parent heading. IsMatch
 * and IsSubHeadingMatch find headings with the same name. They then walk the paragraphs of each
 * match, and each paragraph's details, comparing formatted HTML and attachment names by position,
 * and return false at the first difference. DiffDetail walks the same path but collects localized
 * reasons and joins them into one message. The instance collections start empty and are loaded on
 * first read by their properties, while isNull queries the database on every read.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// Adds lazily loaded sub-headings and histories to the base document, plus static heading
	/// comparisons.
	/// </summary>
	public class DocumentEx:Document
	{
        /// <summary>
        /// Filled only through the DocumentHistories property, which loads it while it is empty.
        /// </summary>
        internal DocumentHistories m_pDocumentHistories;
		private Heading[] headings;
        private Languages m_Languages;
        private Languages m_TSMasterLanguages;
		/// <summary>
		/// Filled on the first read of SubHeadings and emptied by ClearSubHeadings.
		/// </summary>
		protected Headings m_SubHeadings;
        /// <summary>
        /// Chains to the full constructor with a selected vendor ID of 0.
        /// </summary>
        public DocumentEx(int ID, int iContextUserID, int iProjectID) : this(ID, iContextUserID, iProjectID, 0) { }
        public DocumentEx(int ID, int iContextUserID, int iProjectID, int iSelectedVendorID)
            : base(ID, iContextUserID, iProjectID, iSelectedVendorID)
        {
            m_pDocumentHistories = new DocumentHistories();
            m_Languages = new Languages();
            m_TSMasterLanguages = new Languages();
            // m_UserContextID belongs to the base class, and the base constructor has already run
            // before this body.
            m_SubHeadings = new Headings(m_UserContextID);
        }
        /// <summary>
        /// Returns true when the left heading has a sub-heading named like the right heading whose
        /// own sub-headings, paragraphs, details and attachments all match the right heading's. It
        /// returns false if no name matches or any matched one differs.
        /// </summary>
        public static bool IsSubHeadingMatch(int iLHeadingID, int iRHeadingID)
        {
            Heading pLHeading = new Heading(iLHeadingID, "");
            Heading pRHeading = new Heading(iRHeadingID, 1);
            bool bAre = false;
            foreach (Heading pRSubHeading in pLHeading.SubHeadings)
            {
                // Every left sub-heading with this name is checked, so if two share the name, both
                // must pass for the result to be true.
                if (pRSubHeading.Name == pRHeading.Name)
                {
                    bAre = true;
                    // The child counts must be equal. Each child of the right heading must then be
                    // found, by the same recursive test, under this left sub-heading.
                    if (pRHeading.SubHeadings.Count == pRSubHeading.SubHeadings.Count)
                    {
                        foreach (Heading pRSubSubHeading in pRHeading.SubHeadings)
                        {
                            if (!IsSubHeadingMatch(pRSubHeading.ID, pRSubSubHeading.ID))
                                return false;
                        }
                    }
                    else
                      return false;
                    // Paragraphs are paired by index, so the same paragraphs in a different order
                    // count as a mismatch.
                    Paragraphs par = new Paragraphs(pRSubHeading.ID, true);
                    Paragraphs par1 = new Paragraphs(pRHeading.ID, true);
                    if (par.Count != par1.Count)
                        return false;
                    for (int iP = 0; iP < par.Count; iP++)
                    {
                        ParagraphDetails l = new ParagraphDetails(1, par[iP].ID, true);
                        ParagraphDetails r = new ParagraphDetails(1, par1[iP].ID, true);
                        if (l.Count != r.Count)
                        {
                            return false;
                        }
                        else
                        {
                            for (int iPD = 0; iPD < l.Count; iPD++)
                            {
                                // A detail pair passes only when the HTML and the attachment count
                                // are equal. Attachment names are then compared pairwise in list
                                // order.
                                if (l[iPD].DetailHtmlFormatted == r[iPD].DetailHtmlFormatted && l[iPD].Attachments.Count == r[iPD].Attachments.Count)
                                    for (int iA = 0; iA < l[iPD].Attachments.Count; iA++)
                                    {
                                        if (l[iPD].Attachments[iA].Name == r[iPD].Attachments[iA].Name)
                                        {
                                            continue;
                                        }
                                        else
                                            return false;
                                    }
                                else
                                    return false;
                            }
                        }
                    }


                }
            }
            // Still false when no name matched, even though nothing was found to differ.
            return bAre;
        }
        /// <summary>
        /// Like IsSubHeadingMatch, but it matches the right heading against the top-level headings
        /// of a document and does not compare sub-headings.
        /// </summary>
        public static bool IsMatch(int iLDocID, int iRHeadingID)
        {
            // The document is loaded with context user 1 and project 0.
            Document pLDocument = new Document(iLDocID, 1, 0);
            Headings pLHHeadings = new Headings(pLDocument, true, true);
            Heading pRHeading = new Heading(iRHeadingID, 1);
            bool bIs = false;
            foreach (Heading pLHeading in pLHHeadings)
            {
                if (pLHeading.Name == pRHeading.Name)
                {
                    // Set before the content checks, so true is returned only when some name
                    // matched and every same-named heading passed.
                    bIs = true;
                    Paragraphs par = new Paragraphs(pLHeading.ID, true);
                    Paragraphs par1 = new Paragraphs(pRHeading.ID, true);
                    if (par.Count != par1.Count)
                        return false;
                    else
                    {
                        for (int iP = 0; iP < par.Count; iP++)
                        {
                            ParagraphDetails l = new ParagraphDetails(1, par[iP].ID, true);
                            ParagraphDetails r = new ParagraphDetails(1, par1[iP].ID, true);
                            if (l.Count != r.Count)
                                return false;
                            else
                            {
                                for (int iPD = 0; iPD < l.Count; iPD++)
                                {
                                    if (l[iPD].DetailHtmlFormatted == r[iPD].DetailHtmlFormatted && l[iPD].Attachments.Count == r[iPD].Attachments.Count)
                                        for (int iA = 0; iA < l[iPD].Attachments.Count; iA++)
                                        {
                                            if (l[iPD].Attachments[iA].Name == r[iPD].Attachments[iA].Name)
                                                continue;
                                            else
                                                return false;
                                        }
                                    else
                                        return false;
                                }
                            }
                        }
                    }
                }
            }
            return bIs;
        }
        /// <summary>
        /// Returns an empty string when the right heading matches a heading of the document by name
        /// and content. Otherwise it returns the localized NotMatch text filled with a
        /// comma-separated list of distinct reasons.
        /// </summary>
        public static string DiffDetail(int iLDocID, int iRHeadingID)
        {
            ArrayList list = new ArrayList();

            Document pLDocument = new Document(iLDocID, 1, 0);
            Headings pLHeadings = new Headings(pLDocument, true, true);
            Heading pRHeading = new Heading(iRHeadingID, 1);
            bool bEqual = false;
            foreach (Heading pLHeading in pLHeadings)
            {

                if (pLHeading.Name == pRHeading.Name)
                {
                    // Only the sub-heading counts are compared here, and this reason is a literal
                    // rather than a localized string.
                    if (pRHeading.SubHeadings.Count != pLHeading.SubHeadings.Count)
                    {
                        list.Add("Subheadings amount");
                    }
                    bEqual = true;
                    Paragraphs par = new Paragraphs(pLHeading.ID, true);
                    Paragraphs par1 = new Paragraphs(pRHeading.ID, true);
                    // When the paragraph counts differ, no details are compared, so this is the
                    // only reason given for that heading.
                    if (par.Count != par1.Count)
                    {
                        
                        list.Add(Globals.GetBasePageString("DocumentEx.ParagrapuAmount").ToString());
                    }
                    else
                    {
                        for (int iP = 0; iP < par.Count; iP++)
                        {
                            ParagraphDetails l = new ParagraphDetails(1, par[iP].ID, true);
                            ParagraphDetails r = new ParagraphDetails(1, par1[iP].ID, true);
                            if (l.Count != r.Count)
                            {
                                list.Add(Globals.GetBasePageString("DocumentEx.ParagraphDetailAmount").ToString());
                            }
                            else
                            {
                                for (int iPD = 0; iPD < l.Count; iPD++)
                                {
                                    
                                    // Checks run in order: HTML, then attachment count, then each
                                    // attachment name. Every mismatched attachment adds an entry,
                                    // and repeats are removed further down.
                                    if (l[iPD].DetailHtmlFormatted == r[iPD].DetailHtmlFormatted)
                                        if (l[iPD].Attachments.Count == r[iPD].Attachments.Count)
                                            for (int iA = 0; iA < l[iPD].Attachments.Count; iA++)
                                            {
                                                if (l[iPD].Attachments[iA].Name == r[iPD].Attachments[iA].Name)
                                                {
                                                    continue;
                                                }
                                                else
                                                {
                                                    list.Add(Globals.GetBasePageString("DocumentEx.AttachmentNotMatch").ToString());
                                                }
                                            }
                                        else
                                        {
                                            list.Add(Globals.GetBasePageString("DocumentEx.AttachmentAmount").ToString());
                                        }
                                    else
                                    {
                                        list.Add(Globals.GetBasePageString("DocumentEx.ParagraphDetail").ToString());
                                    }
                                }
                            }
                        }
                    }

                }

            }
            // No heading had the right heading's name, so that reason is put first in the list.
            if (!bEqual)
            {
                list.Insert(0, Globals.GetBasePageString("DocumentEx.HeadingName").ToString());
            }
            if (list.Count != 0)
            {
                StringBuilder bl = new StringBuilder();
                ArrayList buffList = new ArrayList();
                // Keeps the first occurrence of each reason in order. For example, ["X","Y","X"]
                // builds "X,Y," and the trailing comma is then cut, leaving "X,Y".
                foreach (string id in list)
                {
                    bool bIs = false;
                    foreach (string d in buffList)
                    {
                        if (id == d)
                        {
                            bIs = true;
                            break;
                        }
                    }
                    if (!bIs)
                    {
                        bl.AppendFormat("{0},", id);
                    }
                    buffList.Add(id.ToString());
                }
                bl.Remove(bl.Length-1,1);
                // The joined list is passed as the first format argument of the localized NotMatch
                // template.
                return string.Format(Globals.GetBasePageString("DocumentEx.NotMatch").ToString(), bl);
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// True when no CURRENCY row has HEADING_ID equal to this ID. A failed query also yields
        /// true, because iResult stays 0 and the message goes to m_StatusMessage. A failure while
        /// opening the connection happens before the try and propagates.
        /// </summary>
        public bool isNull
        {
            get
            {
                SqlConnection oConnection = new SqlConnection();
                oConnection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
                SqlCommand m_Command = new SqlCommand();
                m_Command.Connection = oConnection;
                oConnection.Open();
                int iResult = 0;
                try
                {
                    m_Command.CommandText = "SELECT COUNT(HEADING_ID) FROM CURRENCY WHERE HEADING_ID = " + this.ID;
                    iResult = Convert.ToInt32(m_Command.ExecuteScalar());
                }
                catch (Exception e)
                {
                    m_StatusMessage = e.Message + ": " + m_Command.CommandText;
                }
                oConnection.Close();
                m_Command = null;
                return iResult == 0;
            }
        }
        /// <summary>
        /// Empties the cache so that the next read of SubHeadings loads the list again.
        /// </summary>
        public  void ClearSubHeadings()
        {
            m_SubHeadings.Clear();

        }
        public DocumentHistories DocumentHistories
        {
            get
            {
                // An empty list counts as not loaded, so a document with no histories queries
                // again on every read.
                if (m_pDocumentHistories.Count == 0)
                {
                    m_pDocumentHistories.Load(this.ID);
                }
                return m_pDocumentHistories;
            }
        }
        public Headings SubHeadings
        {
            get
            {
                // Same lazy rule as DocumentHistories: an empty result is reloaded on each access.
                if (m_SubHeadings.Count == 0)
                {
                    m_SubHeadings.Load(this);
                }
                return m_SubHeadings;
            }
        }
    }
}
