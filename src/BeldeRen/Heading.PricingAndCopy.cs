/*
 * Adds pricing, tree navigation, deletion and deep copying to Heading. Members either open their
 * own SqlConnection from Globals.ConnectionString or run on a SqlCommand the caller passes in. The
 * pricing members read HEADING columns through the base class, or total the PARAGRAPH rows linked
 * through PARAGRAPH_HEADING_LINK. They keep only selected paragraphs unless HeadingSelectionID is
 * 1. The public Copy opens a serializable transaction and hands its command to the internal Copy.
 * That method inserts the new heading row, then copies exclusions, translations and paragraphs
 * according to CopyType, then recurses into every subheading on the same command, so the whole
 * tree commits or rolls back as one unit.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Data.SqlTypes;
using BeldeRen.BaseClasses;
using System.Web;
using BeldeRen.Utils;

namespace BeldeRen
{
	public partial class Heading: BeldeRen.BaseClasses.BaseObject
	{
        /// <summary>
        /// Gets the total quotation price of the heading
        /// </summary>
        public decimal TotalQuotationPrice
        {
            // Sums UNIT_PRICE × QTY over pricing paragraphs linked to any heading returned by
            // GetSubHeadings for this ID; a NULL price or quantity counts as 0, so a row with
            // price 10 and no quantity adds nothing.
            get
            {
                decimal dTotalQuotationPrice = 0;

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                // Open sits outside the try, so a connection failure reaches the caller instead of
                // returning 0.
                cmd.Connection.Open();
                try
                {
                    string _sSQL2 = string.Empty;
                    // When HeadingSelectionID is 1 every linked paragraph counts; for any other
                    // value only rows with PARAGRAPH_SELECTED = 1 are summed.
                    if (this.HeadingSelectionID != 1)
                    {
                        _sSQL2 = " AND PARAGRAPH_SELECTED = 1 ";
                    }
                    System.Text.StringBuilder sbSQL = new System.Text.StringBuilder();
                    sbSQL.Append(" SELECT SUM(ISNULL(UNIT_PRICE, 0) * ISNULL(QTY, 0)) FROM PARAGRAPH WHERE ");
                    sbSQL.AppendFormat(" ISNULL(ISPRICING,0) = 1 {0} AND PARAGRAPH_ID IN ", _sSQL2);
                    sbSQL.AppendFormat(" (SELECT PARAGRAPH_ID FROM PARAGRAPH_HEADING_LINK WHERE HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0}))) ", ID);
                    cmd.CommandText = sbSQL.ToString();
                    // When no paragraph matches, SUM yields NULL, Convert.ToDecimal throws on the
                    // DBNull, the empty catch absorbs it, and the property returns 0.
                    dTotalQuotationPrice = Convert.ToDecimal(cmd.ExecuteScalar());
                }
                catch
                {
                }
                finally
                {
                    cmd.Connection.Close();
                    cmd = null;
                }
                return dTotalQuotationPrice;
            }
        }
		
		public int HeadingSelectionID
		{
			get{return base.GetIntProperty("HEADING_SELECTION_ID","HEADING");}
			set{base.UpdateField("HEADING_SELECTION_ID","HEADING",value);}
		}

        public decimal TotalPrice
        {
            // Computed on each read from the two stored fields, with the int quantity widened to
            // decimal: a unit price of 12.50 and quantity 4 give 50.00.
            get { return UnitPrice * Quantity; }
        }

		/// <summary>
        /// Gets or sets the Unit price
        /// </summary>
        public decimal UnitPrice
        {
			get{return base.GetDecimalProperty("UNIT_PRICE","HEADING");}
            set { base.UpdateField("UNIT_PRICE", "HEADING", value); }
        }
		/// <summary>
        /// Gets or sets the Currency ID
        /// </summary>
        public int CurrencyID
        {
			get{return base.GetIntProperty("CURRENCY_ID","HEADING");}
            set { base.UpdateField("CURRENCY_ID", "HEADING", value); }
        }
		/// <summary>
        /// Gets the name of the currency
        /// </summary>
        public string CurrencyName
        {
            get
            {
                // A CurrencyID of 0 means no currency is set, so a localized "NotApplicable" text
                // is returned instead of a lookup in CURRENCY.
                if (this.CurrencyID != 0)
                {
                    return base.GetStringProperty("NAME", "CURRENCY", CurrencyID);
                }
                else
                {
                    return Globals.GetBasePageString("NotApplicable");
                }

            }
        }
		/// <summary>
        /// Gets or sets the Quantity for heading
        /// </summary>
        public int Quantity
        {
			get{return base.GetIntProperty("QTY","HEADING");}
            set { base.UpdateField("QTY", "HEADING", value); }
        }
		/// <summary>
        /// Gets or sets the Priced Items for heading
        /// </summary>
        public bool isPricedItem
        {
			get{return base.GetBoolProperty("ISPRICING","HEADING");}
            set { base.UpdateField("ISPRICING", "HEADING", value); }
        }

         public bool  HasParagraphPricing
        {
            // Unlike TotalQuotationPrice, this checks only paragraphs linked directly to this
            // heading, not those under its subheadings.
            get
            {
                // Starts as true, so if the query throws and the catch absorbs it, the heading is
                // still reported as having pricing.
                bool bIsPricing = true;

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                try
                {
                    string _sSQL2 = string.Empty;
                    if (this.HeadingSelectionID != 1)
                    {
                        _sSQL2 = " AND PARAGRAPH_SELECTED = 1 ";
                    }
                    System.Text.StringBuilder sbSQL = new System.Text.StringBuilder();
                    sbSQL.Append(" SELECT COUNT(*) FROM PARAGRAPH WHERE ");
                    sbSQL.AppendFormat(" ISNULL(ISPRICING,0) = 1 {0} AND PARAGRAPH_ID IN ", _sSQL2);
                    sbSQL.AppendFormat(" (SELECT PARAGRAPH_ID FROM PARAGRAPH_HEADING_LINK WHERE HEADING_ID ={0}) ", ID);
                    cmd.CommandText = sbSQL.ToString();
                    // COUNT converts to bool as zero → false and any positive count → true; 3
                    // pricing paragraphs give true.
                    bIsPricing = Convert.ToBoolean(cmd.ExecuteScalar());
                }
                catch { }
                finally
                {
                    cmd.Connection.Close();
                }
                return bIsPricing;
            }
        }

		/// <summary>
		/// Returns the paragraphs of this heading that belong to its own project, ordered by
		/// SORT_ORDER, with the same selection filter as the pricing members.
		/// </summary>
		public Paragraph[] getParagraphsTSProject()
		{
			SqlCommand cmd=new SqlCommand();
			Paragraph[] ret;
			cmd.Connection=new SqlConnection();
			cmd.Connection.ConnectionString = Globals.ConnectionString;
			cmd.Connection.Open();
			
			if(this.HeadingSelectionID==1)
			{
				cmd.CommandText=" SELECT COUNT(dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID) FROM dbo.PARAGRAPH_HEADING_LINK INNER JOIN dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID WHERE dbo.PARAGRAPH.PROJECT_ID = " + this.ProjectID + " AND dbo.PARAGRAPH_HEADING_LINK.HEADING_ID = "+ this.ID;
			}
			else
			{
				cmd.CommandText=" SELECT COUNT(dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID) FROM dbo.PARAGRAPH_HEADING_LINK INNER JOIN dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID WHERE dbo.PARAGRAPH.PROJECT_ID = " + this.ProjectID + " AND dbo.PARAGRAPH_HEADING_LINK.HEADING_ID = "+ this.ID + " AND PARAGRAPH_SELECTED = 1";
			}
			
			// The array is sized from the COUNT query, so the reader loop below depends on the
			// second query matching exactly as many rows as the count.
			ret=new Paragraph[Convert.ToInt32(cmd.ExecuteScalar())];
			
			if(this.HeadingSelectionID==1)
			{
				cmd.CommandText=" SELECT  dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID, dbo.PARAGRAPH.NAME FROM dbo.PARAGRAPH_HEADING_LINK INNER JOIN dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID WHERE dbo.PARAGRAPH.PROJECT_ID = " + this.ProjectID + 
					" AND dbo.PARAGRAPH_HEADING_LINK.HEADING_ID = "+ this.ID + " ORDER BY SORT_ORDER ASC ";
			}
			else
			{
				cmd.CommandText=" SELECT  dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID, dbo.PARAGRAPH.NAME FROM dbo.PARAGRAPH_HEADING_LINK INNER JOIN dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID WHERE dbo.PARAGRAPH.PROJECT_ID = " + this.ProjectID + 
					" AND dbo.PARAGRAPH_HEADING_LINK.HEADING_ID = "+ this.ID + " AND PARAGRAPH_SELECTED = 1 ORDER BY SORT_ORDER ASC ";
			}

			SqlDataReader dr=cmd.ExecuteReader();
			int i=0;
			while(dr.Read())
			{
				// Only column 0, the paragraph id, is used to build each Paragraph under the
				// current user context.
				ret[i]=new Paragraph((int)dr.GetSqlInt32(0), m_UserContextID);
				i++;
			}

			dr.Close();
			cmd.Connection.Close();
			cmd.Connection.Dispose();
			cmd.Dispose();
			return ret;
		}

		/// <summary>
		/// Returns the direct children whose PARENT_ID equals this ID, in SORT_ORDER; grandchildren
		/// are not included.
		/// </summary>
		public Heading[] getHeadingChildren()
		{
			SqlCommand cmd=new SqlCommand();
			Heading[] ret;
			cmd.Connection=new SqlConnection();
			cmd.Connection.ConnectionString = Globals.ConnectionString;
			cmd.Connection.Open();

			
			cmd.CommandText="SELECT COUNT(HEADING_ID) FROM HEADING WHERE PARENT_ID = "+ this.ID;

			// As with the paragraph list, the array length comes from a separate COUNT, and the
			// reader then fills slots 0..count-1 in order.
			ret=new Heading[Convert.ToInt32(cmd.ExecuteScalar())];
			
			cmd.CommandText="SELECT TOP 100 PERCENT HEADING_ID, NAME FROM HEADING WHERE PARENT_ID = "+ this.ID + " ORDER BY SORT_ORDER ASC";
			SqlDataReader dr=cmd.ExecuteReader();
			int i=0;
			while(dr.Read())
			{
				ret[i]=new Heading((int)dr.GetSqlInt32(0), m_UserContextID);
				i++;
			}

			dr.Close();
			cmd.Connection.Close();
			cmd.Connection.Dispose();
			cmd.Dispose();
			return ret;
		}

		public Headings SubHeadings
		{
			get
			{
				// Loads lazily on first access; a heading with no children has a count of 0 every
				// time, so Load runs again on each read.
				if(this.m_SubHeadings.Count==0)
					this.m_SubHeadings.Load(this);
				return this.m_SubHeadings;
			}
		}


		internal bool Delete(SqlCommand cmd)
		{
			// A heading with submissions is refused outright and the reason is left in
			// m_StatusMessage for the caller to show.
			if(HasSubmissions(cmd))
			{
				m_StatusMessage = Globals.GetBasePageString("Heading.NotAllowDelete");
				return false;
			}
			
			m_SubHeadings.Load(this, cmd);
			// The ids are copied into an array before any removal so the loop does not enumerate
			// m_SubHeadings while Remove changes it.
			int[] iSubHeadingsToDelete = new int[m_SubHeadings.Count];
			int j = 0;
			foreach(Heading h in m_SubHeadings)
			{
				iSubHeadingsToDelete[j] = h.ID;
				j++;
			}
			for(int i = 0; i < iSubHeadingsToDelete.Length; i++)
			{
				// Stops at the first subheading that fails to be removed; removals already made
				// stay on cmd, leaving the caller's transaction to decide their fate.
				if(!this.m_SubHeadings.Remove(iSubHeadingsToDelete[i], cmd))
					return false;
				// Reloads after each removal so the collection reflects what is still in the
				// database before the next Remove.
				this.m_SubHeadings.Load(this, cmd);
			}

			// True means every subheading was removed; this method issues no statement against the
			// heading's own row.
			return true;
		}

        /// <summary>
        /// Copies the heading and subheadings as well as all individual paragraph detail within them and assigns it to the selected project ID
        /// </summary>
        /// <param name="iProjectID">Selected Project ID</param>
        /// <returns>The Copied Heading</returns>
		public Heading Copy(int iProjectID, CopyType CopyAction, int iLanguageID)
		{
			SqlConnection cnn2 = new SqlConnection();
			cnn2.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = cnn2;
			cnn2.Open();
			// Serializable isolation plus a single shared command means every insert of the
			// recursive copy belongs to one transaction.
			SqlTransaction tr = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
			cmd.Transaction = tr;
			Heading h = null;
			try
			{
				h = Copy(iProjectID, cmd, CopyAction,iLanguageID);
				cmd.Transaction.Commit();
			}
			catch
			{
				// Any failure anywhere in the tree copy rolls back all inserted rows, and the
				// exception is rethrown unchanged to the caller.
				cmd.Transaction.Rollback();
				throw;
			}
			finally
			{
				cmd.Connection.Close();
				cnn2.Close();
				cmd = null;
				cnn2 = null;
			}
			return h;
		}

		/// <summary>
		/// Copies this heading into project iProjectID on the caller's command and returns the new
		/// Heading; the caller owns the transaction and its commit or rollback.
		/// </summary>
		internal Heading Copy(int iProjectID, SqlCommand cmd, CopyType copyType, int iLanguageID)
		{
			Heading ret = null;
			try
			{
                //Copy heading, top node
                cmd.CommandText = string.Format(@"
IF((SELECT APPROVAL_STATUS_ID FROM PROJECT WHERE PROJECT_ID = {1}) = 8) 
    BEGIN 
    INSERT INTO HEADING(VERSION_ID, NAME, DESCRIPTION, SORT_ORDER, PART_ID, HEADING_TYPE_ID, PARENT_ID, PROJECT_ID, FUNCTION_OF, TRACKID, 
        HEADING_SELECTION_ID, REQ_DATE, REQ_DATE_SHOW, PENALTY_DAYRATE, PENALTY_START, DEL_DATE, WEIGHTING, EDIT_WEIGHTING, SHOW_VENDOR_WEIGHT, VENDOR_PRICE_REQ,DELIVERY_DATE_REQ, POINTS, UPDATE_TIME, UPDATE_USER_ID, MASTER, COM_DATE, REQ_COM_DATE, REQ_COM_DATE_SHOW, COMMENTS, COMPLETED_DATE, REQ_DATE_DAYS, REQ_COM_DATE_DAYS, RESPONSE_ALLOWED, RESPONSE_REQUIRED, COMPLIANCE_SELECT_REQUIRED, UNIT, UOM_ID, ALLOW_UNIT_CHANGE_VENDOR, ALLOW_UNIT_CHANGE_VENDOR_DEFAULT, T_MAX,CONTENT_DEFAULT, UNIT_PRICE, QTY, ISPRICING, CURRENCY_ID, COMMODITY_ID, CDB_ITEM_ID, WEIGHTING_DEFAULT, POINTS_DEFAULT, T_MAX_DEFAULT, PENALTY_DAYRATE_DEFAULT, HEADING_SELECTION_ID_DEFAULT, UNIT_DEFAULT,UOM_ID_DEFAULT, REQ_DATE_DAYS_DEFAULT,REQ_DATE_SHOW_DEFAULT, REQ_DATE_DEFAULT, REQ_COM_DATE_DAYS_DEFAULT, REQ_COM_DATE_DEFAULT, REQ_COM_DATE_SHOW_DEFAULT, SHOW_VENDOR_WEIGHT_DEFAULT, EDIT_WEIGHTING_DEFAULT, VENDOR_ID, INCLUDED, EXCLUDE)
        SELECT VERSION_ID, NAME, DESCRIPTION, SORT_ORDER, PART_ID, HEADING_TYPE_ID, PARENT_ID, PROJECT_ID, FUNCTION_OF, TRACKID, HEADING_SELECTION_ID, REQ_DATE, REQ_DATE_SHOW,
        PENALTY_DAYRATE, PENALTY_START, DEL_DATE, WEIGHTING, EDIT_WEIGHTING, SHOW_VENDOR_WEIGHT, VENDOR_PRICE_REQ,DELIVERY_DATE_REQ, POINTS, UPDATE_TIME, UPDATE_USER_ID, MASTER, COM_DATE, REQ_COM_DATE, REQ_COM_DATE_SHOW, COMMENTS, COMPLETED_DATE , REQ_DATE_DAYS, REQ_COM_DATE_DAYS, ISNULL(RESPONSE_ALLOWED,0), ISNULL(RESPONSE_REQUIRED,0), ISNULL(COMPLIANCE_SELECT_REQUIRED,0), ISNULL(UNIT, 0), UOM_ID, ALLOW_UNIT_CHANGE_VENDOR, ALLOW_UNIT_CHANGE_VENDOR_DEFAULT, T_MAX,CONTENT_DEFAULT, UNIT_PRICE, QTY, ISPRICING, CURRENCY_ID, COMMODITY_ID,CDB_ITEM_ID, WEIGHTING_DEFAULT, POINTS_DEFAULT, T_MAX_DEFAULT, PENALTY_DAYRATE_DEFAULT, HEADING_SELECTION_ID_DEFAULT, UNIT_DEFAULT,UOM_ID_DEFAULT, REQ_DATE_DAYS_DEFAULT,REQ_DATE_SHOW_DEFAULT, REQ_DATE_DEFAULT, REQ_COM_DATE_DAYS_DEFAULT, REQ_COM_DATE_DEFAULT, REQ_COM_DATE_SHOW_DEFAULT, SHOW_VENDOR_WEIGHT_DEFAULT, EDIT_WEIGHTING_DEFAULT, VENDOR_ID, INCLUDED, EXCLUDE FROM HEADING WHERE HEADING_ID = {0}
    END
ELSE
    BEGIN
    INSERT INTO HEADING(VERSION_ID, NAME, DESCRIPTION, SORT_ORDER, PART_ID, HEADING_TYPE_ID, PARENT_ID, PROJECT_ID, FUNCTION_OF, TRACKID, 
        HEADING_SELECTION_ID, REQ_DATE, REQ_DATE_SHOW, PENALTY_DAYRATE, PENALTY_START, DEL_DATE, WEIGHTING, EDIT_WEIGHTING, SHOW_VENDOR_WEIGHT, VENDOR_PRICE_REQ,DELIVERY_DATE_REQ, POINTS, UPDATE_TIME, UPDATE_USER_ID, MASTER, COM_DATE, REQ_COM_DATE, REQ_COM_DATE_SHOW, COMMENTS, COMPLETED_DATE, REQ_DATE_DAYS, REQ_COM_DATE_DAYS, RESPONSE_ALLOWED, RESPONSE_REQUIRED, COMPLIANCE_SELECT_REQUIRED, UNIT, UOM_ID, ALLOW_UNIT_CHANGE_VENDOR, ALLOW_UNIT_CHANGE_VENDOR_DEFAULT, T_MAX,CONTENT_DEFAULT, UNIT_PRICE, QTY, ISPRICING, CURRENCY_ID, COMMODITY_ID, CDB_ITEM_ID, WEIGHTING_DEFAULT, POINTS_DEFAULT, T_MAX_DEFAULT, PENALTY_DAYRATE_DEFAULT, HEADING_SELECTION_ID_DEFAULT, UNIT_DEFAULT,UOM_ID_DEFAULT, REQ_DATE_DAYS_DEFAULT,REQ_DATE_SHOW_DEFAULT, REQ_DATE_DEFAULT, REQ_COM_DATE_DAYS_DEFAULT, REQ_COM_DATE_DEFAULT, REQ_COM_DATE_SHOW_DEFAULT, SHOW_VENDOR_WEIGHT_DEFAULT, EDIT_WEIGHTING_DEFAULT, VENDOR_ID, INCLUDED, EXCLUDE)
        SELECT VERSION_ID, NAME, DESCRIPTION, SORT_ORDER, PART_ID, HEADING_TYPE_ID, PARENT_ID, PROJECT_ID, FUNCTION_OF, TRACKID, HEADING_SELECTION_ID, REQ_DATE, REQ_DATE_SHOW,
        PENALTY_DAYRATE, PENALTY_START, DEL_DATE, WEIGHTING, EDIT_WEIGHTING, SHOW_VENDOR_WEIGHT, VENDOR_PRICE_REQ,DELIVERY_DATE_REQ, POINTS, UPDATE_TIME, UPDATE_USER_ID, MASTER, COM_DATE, REQ_COM_DATE, REQ_COM_DATE_SHOW, COMMENTS, COMPLETED_DATE , REQ_DATE_DAYS, REQ_COM_DATE_DAYS, ISNULL(RESPONSE_ALLOWED,0), ISNULL(RESPONSE_REQUIRED,0), ISNULL(COMPLIANCE_SELECT_REQUIRED,0), ISNULL(UNIT, 0), UOM_ID, ALLOW_UNIT_CHANGE_VENDOR, ALLOW_UNIT_CHANGE_VENDOR_DEFAULT, T_MAX,CONTENT_DEFAULT, UNIT_PRICE, QTY, ISPRICING, CURRENCY_ID, COMMODITY_ID,CDB_ITEM_ID, WEIGHTING_DEFAULT, POINTS_DEFAULT, T_MAX_DEFAULT, PENALTY_DAYRATE_DEFAULT, HEADING_SELECTION_ID_DEFAULT, UNIT_DEFAULT,UOM_ID_DEFAULT, REQ_DATE_DAYS_DEFAULT,REQ_DATE_SHOW_DEFAULT, REQ_DATE_DEFAULT, REQ_COM_DATE_DAYS_DEFAULT, REQ_COM_DATE_DEFAULT, REQ_COM_DATE_SHOW_DEFAULT, SHOW_VENDOR_WEIGHT_DEFAULT, EDIT_WEIGHTING_DEFAULT, VENDOR_ID, INCLUDED, EXCLUDE FROM HEADING WHERE HEADING_ID = {0}
    END",
                    this.ID, iProjectID);
				// The IF tests the target project's approval status; in either branch a single row
				// is inserted, copied column by column from the source heading, with some flags
				// and UNIT defaulted to 0 when NULL.
				cmd.ExecuteNonQuery();
				// The identity of this insert is the new heading's id. The exclusions,
				// translations, paragraphs and subheadings that follow all hang off this id.
				cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				int iHeadingID = 0;

				iHeadingID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
				ret = new Heading(iHeadingID, this.m_UserContextID);

                //Vendors excluded are copied also
                if (copyType != CopyType.CopyProject)
                {
                    cmd.CommandText = string.Format("INSERT INTO HEADING_EXCLUDE(HEADING_ID, VENDOR_ID, ACCEPTED, ACCEPTED_DATE) SELECT {0} AS HEADING_ID, VENDOR_ID, ACCEPTED, ACCEPTED_DATE FROM HEADING_EXCLUDE WHERE HEADING_ID = {1}", iHeadingID, this.ID);
                    cmd.ExecuteNonQuery();
                }

                if (copyType == CopyType.OnlyLanguage)
                {
                    cmd.CommandText = string.Format("SELECT COUNT(*) FROM HEADING_LANGUAGE WHERE HEADING_ID = {0} AND LANGUAGE_ID = {1}", this.ID, iLanguageID);

                    int iTranslationAvaiable = Convert.ToInt32(cmd.ExecuteScalar());

                    // The name is replaced only when exactly one translation exists for the
                    // language; with none, or more than one, the copy keeps the source name.
                    if (iTranslationAvaiable == 1)
                    {
                        cmd.CommandText = string.Format("UPDATE HEADING SET [NAME] = (SELECT [NAME] FROM HEADING_LANGUAGE WHERE HEADING_ID = {0} AND LANGUAGE_ID = {1}) WHERE HEADING_ID = {2}", this.ID, iLanguageID, iHeadingID);
                        cmd.ExecuteNonQuery();
                    }
                }
                else if (copyType == CopyType.Tender || copyType == CopyType.DeviationList || copyType == CopyType.TS)
                {
                    //copy all translations of heading names
                    cmd.CommandText = string.Format(@"INSERT INTO HEADING_LANGUAGE (HEADING_ID, LANGUAGE_ID, NAME, UPDATE_USER_ID, UPDATE_DATE) SELECT HEADING_ID, LANGUAGE_ID, NAME, {0} AS UPDATE_USER_ID, " + Globals.SqlTimeZoneOffset + " AS UPDATE_DATE FROM HEADING_LANGUAGE WHERE HEADING_ID = {1}", this.m_UserContextID, this.ID);
                    cmd.ExecuteNonQuery();
                }

				// The inserted row still carries the source's PROJECT_ID and TRACKID, so this
				// moves it into the target project and makes TRACKID equal to its own new id.
				cmd.CommandText = string.Format("UPDATE HEADING SET PROJECT_ID={0}, TRACKID = HEADING_ID WHERE HEADING_ID = {1}", iProjectID, iHeadingID);
				cmd.ExecuteNonQuery();
				
				Paragraphs prs =null;
				Paragraphs newPrs = null;

                switch (copyType)
                {
                    //Link existing paragraphs
                    case CopyType.Tender:
                    // Tender and DeviationList copy no paragraph rows; the new heading is linked
                    // to the same paragraph ids as the source.
                    case CopyType.DeviationList:
                        prs = new Paragraphs(this.ID);
                        prs.Load(this.ID, cmd);
                        // newPrs is loaded for the freshly inserted heading before Add, so the
                        // link inserts go into its collection.
                        newPrs = new Paragraphs(ret.ID);
                        newPrs.Load(ret.ID, cmd);
                        foreach(Paragraph p in prs)
                        {
                            newPrs.Add(p.ID, cmd);
                        }
                        break;
                    //Copy submission paragraphs
                    case CopyType.TS:
                        //Determine whether the heading has paragraphs
                        cmd.CommandText = string.Format(@"SELECT COUNT(*) FROM PARAGRAPH_HEADING_LINK WHERE HEADING_ID = {0}", this.ID);
                        int iParagraphCount = Convert.ToInt32(cmd.ExecuteScalar());
                        // With no linked paragraphs, the group and type lookups are skipped
                        // entirely and no paragraph-group rows are created.
                        if (iParagraphCount > 0)
                        {

                            cmd.CommandText = string.Format(@"SELECT NAME FROM PROJECT WHERE PROJECT_ID = {0}", iProjectID);
                            string sProjectName = cmd.ExecuteScalar().ToString();

                            //Does the paragraph group exist?
                            cmd.CommandText = string.Format(@"SELECT COUNT(*) FROM PARAGRAPH_GROUP WHERE NAME = '{0}' AND PROJECT_ID = 0", sProjectName.Replace("'", "''"));
                            int iParGroupCount = Convert.ToInt32(cmd.ExecuteScalar());
                            int iParagraphGroupID = 0;
                            // Find-or-create: a PARAGRAPH_GROUP with PROJECT_ID 0 named after the
                            // target project is reused when present, otherwise inserted and its
                            // identity taken.
                            if (iParGroupCount == 0)
                            {
                                //Project Paragraph Group doesn't exist : Create it!
                                cmd.CommandText = string.Format(@"INSERT INTO [PARAGRAPH_GROUP]([NAME],[PROJECT_ID]) VALUES ('{0}',0)", sProjectName.Replace("'", "''"));
                                cmd.ExecuteNonQuery();
                                cmd.CommandText = "SELECT @@IDENTITY";
                                iParagraphGroupID = Convert.ToInt32(cmd.ExecuteScalar());
                            }
                            else
                            {
                                cmd.CommandText = string.Format(@"SELECT TOP 1 PARAGRAPH_GROUP_ID FROM PARAGRAPH_GROUP WHERE NAME = '{0}' AND PROJECT_ID = 0", sProjectName.Replace("'", "''"));
                                iParagraphGroupID = Convert.ToInt32(cmd.ExecuteScalar());
                            }
                            // The paragraph type is named after the top-level heading found by
                            // walking up PARENT_ID, not after this heading.
                            cmd.CommandText = string.Format(@"SELECT NAME FROM HEADING WHERE HEADING_ID = {0} ", this.GetDocumentID(this.ID, cmd));
                            string sTSName = cmd.ExecuteScalar().ToString();
                            int iParagraphTypeID = 0;
                            //Does the paragraph type exist?
                            cmd.CommandText = string.Format(@"SELECT COUNT(*) FROM PARAGRAPH_TYPE WHERE PARAGRAPH_GROUP_ID = {0} AND NAME = '{1}'", iParagraphGroupID, sTSName.Replace("'", "''"));
                            int iParTypeCount = Convert.ToInt32(cmd.ExecuteScalar());
                            if (iParTypeCount == 0)
                            {
                                //Paragraph Type doesn't exist : Create it!
                                cmd.CommandText = string.Format(@"INSERT INTO [PARAGRAPH_TYPE]([NAME],[DELIVER],[PARAGRAPH_GROUP_ID],[PM_TASK])
                                                                VALUES('{0}', 0, {1}, 0)", sTSName.Replace("'", "''"), iParagraphGroupID);
                                cmd.ExecuteNonQuery();
                                cmd.CommandText = "SELECT @@IDENTITY";
                                iParagraphTypeID = Convert.ToInt32(cmd.ExecuteScalar());
                            }
                            else
                            {
                                cmd.CommandText = string.Format(@"SELECT TOP 1 PARAGRAPH_TYPE_ID FROM PARAGRAPH_TYPE WHERE PARAGRAPH_GROUP_ID = {0} AND NAME = '{1}'", iParagraphGroupID, sTSName.Replace("'", "''"));
                                iParagraphTypeID = Convert.ToInt32(cmd.ExecuteScalar());
                            }
                            prs = new Paragraphs(this.ID);
                            prs.Load(this.ID, cmd);
                            newPrs = new Paragraphs(ret.ID);
                            newPrs.Load(ret.ID, cmd);
                            foreach (Paragraph p in prs)
                            {
                                // For TS each paragraph is copied with project 0 and the found or
                                // created paragraph type, then linked to the new heading.
                                Paragraph p1 = p.Copy(0, cmd, copyType, iLanguageID, iParagraphTypeID);
                                newPrs.Add(p1.ID, cmd);
                            }
                        }
                        break;

                    //Copy paragraph with all details
                    default:
                        prs = new Paragraphs(this.ID);
                        prs.Load(this.ID, cmd);
                        newPrs = new Paragraphs(ret.ID);
                        newPrs.Load(ret.ID, cmd);
                        foreach (Paragraph p in prs)
                        {
                            // Every other copy type makes full paragraph copies in the target
                            // project and links each new paragraph id to the new heading.
                            Paragraph p1 = p.Copy(iProjectID, cmd, copyType, iLanguageID);
                            newPrs.Add(p1.ID, cmd);
                        }
                        //Copy submissions also
                        if (copyType == CopyType.CopyProject)
                        {
                            // Only a full project copy also carries over vendor submissions,
                            // correspondence and exclusion acceptance for this heading.
                            CopyVendorSubmissions(iProjectID, iHeadingID, cmd);
                            CopyCorrespondence(iProjectID, iHeadingID, cmd);
                            CopyVendorExclusionAcceptance(iProjectID, iHeadingID, cmd);
                        }
                        //the approved project was copied to another approved project, we have only to copy the commodities bacause the submissions exist
                        if (copyType == CopyType.CopyProjectToApprovedProject)
                        {
                            cmd.CommandText = string.Format(@"SELECT ISNULL(APPROVAL_STATUS_ID,0) FROM PROJECT WHERE PROJECT_ID = {0}", iProjectID);
                            // A NULL approval status is read as 0, and default submissions are
                            // created only when the status is ProjectApproved or later.
                            ApprovalStatus approvalStatus = (ApprovalStatus)Convert.ToInt32(cmd.ExecuteScalar());
                            if ((int)approvalStatus >= (int)ApprovalStatus.ProjectApproved)
                            {
                                CreateDefaultSubmissions(iProjectID, iHeadingID, cmd);
                            }
                        }
                        break;
                }

				ArrayList al = new ArrayList();
			
				// The source children are snapshotted into al first, so the copy loop walks a
				// fixed list.
				this.m_SubHeadings.Load(this,cmd);
				foreach(Heading h in this.m_SubHeadings)
				{
					al.Add(h);
				}

				ret.m_SubHeadings.Load(ret,cmd);
                //Copy each subheading and all their children
				for(int i=0; i < al.Count; i++)
				{
					// Each child is copied recursively on the same command, depth first, and its
					// copy is added under the new heading, so the whole subtree is reproduced.
					ret.m_SubHeadings.Add( ((Heading)al[i]).Copy(iProjectID, cmd, copyType, iLanguageID), cmd );
				}
			}
			catch(Exception ex)
			{
				// The new exception's message is the SQL last assigned to the shared command, with
				// the original as inner exception; each recursion level wraps again with that same
				// text.
				throw new Exception(cmd.CommandText, ex);
			}
			return ret;
		}

        /// <summary>
        /// Gets the DocumentHeadingID of a heading
        /// </summary>
        /// <param name="iHeadingID"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        private int GetDocumentID(int iHeadingID, SqlCommand cmd)
        {
            // Walks up PARENT_ID one query per level: heading 57 with parent 12, whose parent is
            // 0, returns 12.
            cmd.CommandText = string.Format(@"SELECT PARENT_ID FROM HEADING WHERE HEADING_ID = {0}", iHeadingID);
            int iParentID = Convert.ToInt32(cmd.ExecuteScalar());

            // ExecuteScalar returns null when the heading row is missing, and Convert.ToInt32
            // turns that into 0, which also ends the walk at the current id.
            if (iParentID == 0)
            {
                return iHeadingID;
            }
            else
            {
                return this.GetDocumentID(iParentID, cmd);
            }
        }

        /// <summary>
        /// Copies the vendor exclusion and acceptance
        /// </summary>
        private void CopyVendorExclusionAcceptance(int iProjectID, int iNewHeadingID, SqlCommand cmd)
        {
            // Copies every exclusion row of the source heading, with vendor and acceptance data,
            // onto the new heading id.
            cmd.CommandText = string.Format(@"INSERT INTO [HEADING_EXCLUDE] ([HEADING_ID] ,[VENDOR_ID] ,[ACCEPTED] ,[ACCEPTED_DATE])
               SELECT {0} AS HEADING_ID ,[VENDOR_ID] ,[ACCEPTED] ,[ACCEPTED_DATE] FROM HEADING_EXCLUDE WHERE HEADING_ID = {1}"
                    , iNewHeadingID, this.ID);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// copies the correspondence of a heading
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <param name="iNewHeadingID"></param>
        /// <param name="cmd"></param>
        private void CopyCorrespondence(int iProjectID, int iNewHeadingID, SqlCommand cmd)
        {
            //List to save the correspondent ids
            ArrayList alCorresponendIDsToCopy = new ArrayList();
            // Ids are read fully and the reader is closed before any insert, because the same
            // command and connection are reused for the inserts that follow.
            cmd.CommandText = string.Format(@"SELECT CORRESPOND_ID FROM CORRESPOND WHERE HEADING_ID = {0}", this.ID);
            SqlDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                alCorresponendIDsToCopy.Add(dr.GetInt32(0));
            }
            dr.Close();
            int iNewCorrespondID;
            foreach (int iCorresponedId in alCorresponendIDsToCopy)
            {
                // Each correspondence row is duplicated under the new heading, keeping text,
                // vendor, flags and original update stamps.
                cmd.CommandText = string.Format(@"INSERT INTO CORRESPOND (HEADING_ID, TEXT, ATTACHMENT, PUBLICVIEW, UPDATE_USER_ID, UPDATE_TIME, VENDOR_ID, DONE, 
                  RELEVANT_BUSINESSUNIT_ID, INSPECTION_ID, ACTION_USER_ID, ACTION_UPDATE_TIME) SELECT {0} AS HEADING_ID, TEXT, ATTACHMENT, PUBLICVIEW, UPDATE_USER_ID, UPDATE_TIME, VENDOR_ID, DONE, 
                  RELEVANT_BUSINESSUNIT_ID, INSPECTION_ID, ACTION_USER_ID, ACTION_UPDATE_TIME FROM CORRESPOND WHERE CORRESPOND_ID = {1}", 
                    iNewHeadingID, iCorresponedId);
                cmd.ExecuteNonQuery();
//Get new correspond ID
                cmd.CommandText = "SELECT @@IDENTITY";
                // The identity of the correspondence insert is needed so its attachments can be
                // pointed at the new row.
                iNewCorrespondID = Convert.ToInt32(cmd.ExecuteScalar());
//correspondence_Attachment  COPY
                cmd.CommandText = string.Format(@"INSERT INTO ATTACHMENT (PARAGRAPH_DETAIL_ID, RESPONSE_ID, NAME, PATH, RESPONSE_HISTORY_ID, ITEM_PROPERTY_DATA_LINK_ID, HEADING_ID, 
                      CONTENT_TYPE, CORRESPOND_ID, REMINDER_ID, ATTACHFILE, ATTACHMENT_LIBRARY_ID) SELECT  PARAGRAPH_DETAIL_ID, RESPONSE_ID, NAME, PATH, RESPONSE_HISTORY_ID, ITEM_PROPERTY_DATA_LINK_ID, HEADING_ID, 
                      CONTENT_TYPE, {0} AS CORRESPONDID, REMINDER_ID, ATTACHFILE, ATTACHMENT_LIBRARY_ID FROM ATTACHMENT WHERE CORRESPOND_ID = {1}",
                    iNewCorrespondID, iCorresponedId);
                cmd.ExecuteNonQuery();
            }
        }
	}
}
