/*
 * Holds a typed list of Language objects in the base collection's m_Items and fills it from
 * different SQL queries. Every Load method follows the same path: it clears the list, opens its
 * own connection, and reads rows of (LANGUAGE_ID, NAME) into new Language objects. It then returns
 * the item count. Load errors are only traced, so a failed load gives an empty or partly filled
 * list. The constructors can call a loader right away. Add, isRemoveable and Remove report
 * failures through m_StatusMessage instead of throwing.
 */
namespace BeldeRen {
	using System;
	using System.Web;
	using System.Data;
	using System.Web.UI;
	using System.Data.SqlClient;
	using System.ComponentModel;
    using BeldeRen.Utils;

    ///<summary>
    ///	Handles a collection of Language
    ///</summary>
    public class Languages : BeldeRen.BaseClasses.BaseCollection {
		#region public members
		/// <summary>
		/// Gets the Language at the given index
		/// </summary>
		[Description("Sets or returns the Language at the given index")]
		public new Language this[int index] {
			// The cast assumes every stored item is a Language, which holds as long as only this
			// class's loaders and Add fill m_Items. An index out of range throws from the
			// underlying list.
			get { return (Language) m_Items[index];	}
		}
 		/// <summary>
		/// Returns the Language with the given Name.
		/// </summary>
		public new Language ItemByID(string Name) {
			// Hides the base lookup by name and only casts its result. A missing item gives
			// whatever the base returns.
			return (Language) base.ItemByID(Name);
		}
		/// <summary>
		/// Returns the Language with the given ID.
		/// </summary>
		public new Language ItemByID(int ID) {
			// Same as the name lookup, but keyed by the numeric language ID.
			return (Language) base.ItemByID(ID);
		}
		#endregion

		#region ctor
		/// <summary>
		/// ctor
		/// </summary>
		public Languages() {
		}
		/// <summary>
		/// Initialize the collection and load data from the database, if Preload is set
		/// </summary>
		public Languages(bool Preload) {	
			// With Preload false the collection stays empty until a Load method is called.
			if (Preload){  Load();	}
		}
		/// <summary>
		/// Initialize the collection and load with Publication Heading selections, if Preload is set
		/// </summary>
		public Languages(bool Preload, string HeadingIDList) {	
			// HeadingIDList is passed on unchanged as the comma-separated heading list for
			// LoadBySelections.
			if (Preload){ LoadBySelections(HeadingIDList); }      
		}		
		/// <summary>
		/// Initialize the collection and load the languages of a project, if Preload is set
		/// </summary>
		public Languages(bool Preload, int ProjectID) {	
			// Loads only languages that actually have paragraph text in the project, through
			// LoadByProject.
			if (Preload){ LoadByProject(ProjectID); }
		}

        /// <summary>
        /// Adds a parameter for each ID of a comma delimitered ID list.
        /// </summary>
        /// <param name="cmd">The command receiving the parameters.</param>
        /// <param name="str">comma delimitered ID list</param>
        /// <returns>Comma delimitered list of the parameter names</returns>
        private static string AddIDListParameters(SqlCommand cmd, string str) {
            // The returned placeholder list is pasted into an SQL IN clause, while the ID values
            // themselves go in as parameters.
            string strNames = string.Empty;
            // A null list adds no parameters and yields an empty placeholder list. The IN () built
            // from it fails, and the loader's error is only traced.
            if (str == null) return strNames;

            // Example: "5, ,7" splits into "5", " " and "7". The blank middle entry is skipped, so
            // the names become "@ID0,@ID2" and the parameters are @ID0="5" and @ID2="7".
            string[] ids = str.Split(',');
            for (int i = 0; i < ids.Length; i++) {
                string id = ids[i].Trim();
                if (id.Length == 0) continue;
                if (strNames.Length > 0) strNames += ",";
                // The suffix is the position in the split array, not a running counter. Names
                // therefore stay unique even when blank entries are skipped.
                strNames += "@ID" + i;
                cmd.Parameters.AddWithValue("@ID" + i, id);
            }
            return strNames;
        }

        /// <summary>
        /// Loads all available template languages.
        /// </summary>
        /// <param name="iTemplateID">The i template ID.</param>
        /// <returns></returns>
        public int LoadAvailableTemplateLanguages(int iTemplateID) {
            // Clearing first makes the returned count and the contents reflect only this query.
            this.Clear();

            SqlCommand cmd = new SqlCommand();
            try {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // Takes languages marked AVAILABLE = 1 for the template in PROJECT_LANGUAGE. It
                // also adds the template's own BASE_LANGUAGE_ID from PROJECT, even when that
                // language has no PROJECT_LANGUAGE row. The template ID is matched against
                // PROJECT_ID in both places.
                cmd.CommandText = @"SELECT DISTINCT LANGUAGE_ID, NAME FROM LANGUAGE WHERE LANGUAGE_ID IN 
(SELECT DISTINCT LANGUAGE_ID FROM PROJECT_LANGUAGE WHERE PROJECT_ID = @TemplateID AND AVAILABLE = 1) 
OR LANGUAGE_ID = (SELECT BASE_LANGUAGE_ID FROM PROJECT WHERE PROJECT_ID = @TemplateID)";
                cmd.Parameters.AddWithValue("@TemplateID", iTemplateID);
                // Column 0 must be the integer LANGUAGE_ID and column 1 the NAME. A NULL name
                // makes GetString throw, which ends the load with the rows read so far.
                SqlDataReader rd = cmd.ExecuteReader();
                while (rd.Read())
                    m_Items.Add(new Language((int)rd.GetSqlInt32(0), rd.GetString(1)));
                rd.Close();
            } catch (Exception e) {
                Debug.Trace(e.Message);
            } finally {
                cmd.Connection.Close();
                cmd = null;
            }

            return m_Items.Count;
        }

        /// <summary>
        /// Loads all supported languages for a specified template.
        /// </summary>
        /// <param name="iTemplateID">The i template ID.</param>
        /// <returns></returns>
        public int LoadSupportedTemplateLanguages(int iTemplateID) {
            this.Clear();

            SqlCommand cmd = new SqlCommand();
            try {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // Same as the available list but without the AVAILABLE filter, so every language
                // linked to the template plus its base language is returned.
                cmd.CommandText = @"SELECT DISTINCT LANGUAGE_ID, NAME FROM LANGUAGE WHERE LANGUAGE_ID IN 
(SELECT DISTINCT LANGUAGE_ID FROM PROJECT_LANGUAGE WHERE PROJECT_ID = @TemplateID) 
OR LANGUAGE_ID = (SELECT BASE_LANGUAGE_ID FROM PROJECT WHERE PROJECT_ID = @TemplateID)";
                cmd.Parameters.AddWithValue("@TemplateID", iTemplateID);
                SqlDataReader rd = cmd.ExecuteReader();
                while (rd.Read())
                    m_Items.Add(new Language((int)rd.GetSqlInt32(0), rd.GetString(1)));
                rd.Close();
            } catch (Exception e) {
                Debug.Trace(e.Message);
            } finally {
                cmd.Connection.Close();
                cmd = null;
            }

            return m_Items.Count;
        }
        /// <summary>
        /// Loads all additional supported languages for a specified template.
        /// </summary>
        /// <param name="iTemplateID">The i template ID.</param>
        /// <returns></returns>
        public int LoadAdditionalSupportedLanguages(int iTemplateID) {
            this.Clear();

            SqlCommand cmd = new SqlCommand();
            try {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // Only languages linked through PROJECT_LANGUAGE are returned. The base language
                // appears only if it also has its own link row.
                cmd.CommandText = @"SELECT DISTINCT LANGUAGE_ID, NAME FROM LANGUAGE WHERE LANGUAGE_ID IN 
(SELECT DISTINCT LANGUAGE_ID FROM PROJECT_LANGUAGE WHERE PROJECT_ID = @TemplateID)";
                cmd.Parameters.AddWithValue("@TemplateID", iTemplateID);
                SqlDataReader rd = cmd.ExecuteReader();
                while (rd.Read())
                    m_Items.Add(new Language((int)rd.GetSqlInt32(0), rd.GetString(1)));
                rd.Close();
            } catch (Exception e) {
                Debug.Trace(e.Message);
            } finally {
                cmd.Connection.Close();
                cmd = null;
            }

            return m_Items.Count;
        }

        /// <summary>
        /// Loads all Additional available languages.
        /// </summary>
        /// <param name="iBaseLanguageID">The i base language ID.</param>
        /// <returns></returns>
        public int LoadAdditionalLanguages(int iBaseLanguageID) {
            this.Clear();

            SqlCommand cmd = new SqlCommand();
            try {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // Every language except the given base language, regardless of any project.
                cmd.CommandText = @"SELECT DISTINCT LANGUAGE_ID, NAME FROM LANGUAGE WHERE LANGUAGE_ID <> @BaseLanguageID";
                cmd.Parameters.AddWithValue("@BaseLanguageID", iBaseLanguageID);
                SqlDataReader rd = cmd.ExecuteReader();
                while (rd.Read())
                    m_Items.Add(new Language((int)rd.GetSqlInt32(0), rd.GetString(1)));
                rd.Close();
            } catch (Exception e) {
                Debug.Trace(e.Message);
            } finally {
                cmd.Connection.Close();
                cmd = null;
            }

            return m_Items.Count;
        }

        /// <summary>
        /// Load all Available Languages
        /// </summary>
		/// <returns>Count of items</returns>
        public int Load() {
            this.Clear();

            SqlCommand cmd = new SqlCommand();
            try {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // TOP 100 PERCENT returns all rows. Without an ORDER BY, the list order is
                // whatever order the server returns.
                cmd.CommandText = "SELECT TOP 100 PERCENT LANGUAGE_ID, NAME FROM LANGUAGE";
                SqlDataReader rd = cmd.ExecuteReader();
                while (rd.Read())
                    m_Items.Add(new Language((int)rd.GetSqlInt32(0), rd.GetString(1)));
                rd.Close();
            } catch (Exception e) {
                Debug.Trace(e.Message);
            } finally {
                cmd.Connection.Close();
                cmd = null;
            }

            return m_Items.Count;
        }
		
        /// <summary>
        /// Load all Languages by Publication selected Headings
        /// </summary>
        /// <param name="str"> comma delimitered heading ID list</param>
        /// <returns>Count of items</returns>
		public int LoadBySelections(string str) {
            // Delegates to the two-argument overload with true.
            return LoadBySelections(str, true);
		}

        /// <summary>
        /// Load all Languages by Publication selected Headings
        /// </summary>
        /// <param name="str">comma delimitered heading ID list</param>
        /// <param name="bIgnoreSelection">if set to <c>true</c> [b ignore selection].</param>
        /// <returns>Count of items</returns>
        public int LoadBySelections(string str, bool bIgnoreSelection) {
            this.Clear();

            SqlCommand cmd = new SqlCommand();
            try {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // Walks from language through paragraph detail and paragraph to the heading link.
                // DISTINCT collapses the many paragraphs per language into one row each. The
                // placeholders are added to cmd while the text is built, before execution.
                cmd.CommandText = "SELECT DISTINCT LANGUAGE.LANGUAGE_ID, LANGUAGE.NAME " +
                    "FROM LANGUAGE " +
                    "INNER JOIN PARAGRAPH_DETAIL ON PARAGRAPH_DETAIL.LANGUAGE_ID = LANGUAGE.LANGUAGE_ID " +
                    "INNER JOIN  PARAGRAPH ON PARAGRAPH.PARAGRAPH_ID = PARAGRAPH_DETAIL.PARAGRAPH_ID " +
                    "INNER JOIN PARAGRAPH_HEADING_LINK ON PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = PARAGRAPH.PARAGRAPH_ID " +
                    "WHERE PARAGRAPH_HEADING_LINK.HEADING_ID IN (" + AddIDListParameters(cmd, str) + ")";
                SqlDataReader rd = cmd.ExecuteReader();
                while (rd.Read())
                    m_Items.Add(new Language((int)rd.GetSqlInt32(0), rd.GetString(1)));
                rd.Close();
            } catch (Exception e) {
                Debug.Trace(e.Message);
            } finally {
                cmd.Connection.Close();
                cmd = null;
            }

            return m_Items.Count;
        }
        /// <summary>
        /// Load all Languages by Project 
        /// </summary>
        /// <param name="ProjectID"></param>
        /// <returns></returns>
		public int LoadByProject(int ProjectID)
 		{
			this.Clear();

			SqlCommand cmd = new SqlCommand();
			try 
			{
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();

				// Extends the heading chain to HEADING and PROJECT, so the result depends on which
				// languages have paragraph content under the project's headings, not on
				// PROJECT_LANGUAGE links.
				cmd.CommandText =
					@"SELECT DISTINCT LANGUAGE.LANGUAGE_ID, LANGUAGE.NAME " + 
					@"FROM LANGUAGE INNER JOIN PARAGRAPH_DETAIL " + 
					@"ON PARAGRAPH_DETAIL.LANGUAGE_ID = LANGUAGE.LANGUAGE_ID " + 
					@"INNER JOIN  PARAGRAPH " + 
					@"ON PARAGRAPH.PARAGRAPH_ID = PARAGRAPH_DETAIL.PARAGRAPH_ID " + 
					@"INNER JOIN PARAGRAPH_HEADING_LINK " + 
					@"ON PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = PARAGRAPH.PARAGRAPH_ID  " + 
					@"INNER JOIN HEADING " + 
					@"ON PARAGRAPH_HEADING_LINK.HEADING_ID = HEADING.HEADING_ID " +
					@"INNER JOIN PROJECT " +
					@"ON PROJECT.PROJECT_ID = HEADING.PROJECT_ID " +
					@"WHERE PROJECT.PROJECT_ID = @ProjectID";
				cmd.Parameters.AddWithValue("@ProjectID", ProjectID);
				SqlDataReader rd = cmd.ExecuteReader();
				while (rd.Read())
					m_Items.Add(new Language((int)rd.GetSqlInt32(0), rd.GetString(1)));
				rd.Close();
			}
			catch (Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally
			{
				cmd.Connection.Close();
				cmd = null;
			}
			return m_Items.Count;
		} 
		/// <summary>
		/// Load all Languages by IxneBex selected Headings
		/// </summary>
		/// <param name="str"> comma delimitered heading ID list</param>
		/// <returns>Count of items</returns>
		public int IxneBexLoadBySelections(string str) {
			this.Clear();

			SqlCommand cmd = new SqlCommand();
			try {
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();

				// Runs the same heading-selection query as LoadBySelections.
				cmd.CommandText = "SELECT DISTINCT LANGUAGE.LANGUAGE_ID, LANGUAGE.NAME " +
                    "FROM LANGUAGE " +
                    "INNER JOIN PARAGRAPH_DETAIL ON PARAGRAPH_DETAIL.LANGUAGE_ID = LANGUAGE.LANGUAGE_ID " +
                    "INNER JOIN  PARAGRAPH ON PARAGRAPH.PARAGRAPH_ID = PARAGRAPH_DETAIL.PARAGRAPH_ID " +
                    "INNER JOIN PARAGRAPH_HEADING_LINK ON PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = PARAGRAPH.PARAGRAPH_ID " +
                    "WHERE PARAGRAPH_HEADING_LINK.HEADING_ID IN (" + AddIDListParameters(cmd, str) + ")";
				SqlDataReader rd = cmd.ExecuteReader();
				while (rd.Read())
					m_Items.Add(new Language((int)rd.GetSqlInt32(0), rd.GetString(1)));
				rd.Close();
			}
			catch (Exception e) {
				Debug.Trace(e.Message);
			}
			finally {
				cmd.Connection.Close();
				cmd = null;
			}

			return m_Items.Count;
		}
        /// <summary>
        /// Add a Language to the project
        /// </summary>
        /// <returns></returns>
        public Language Add()
        {
            SqlConnection dbConn = new SqlConnection();
            dbConn.ConnectionString = Globals.ConnectionString;

            SqlCommand dbCmd = new SqlCommand();
            dbCmd.Connection = dbConn;

            // Opening happens outside the try, so a connection failure propagates to the caller
            // instead of setting m_StatusMessage.
            dbConn.Open();
            try
            {
                dbCmd.CommandText = "INSERT INTO LANGUAGE (NAME) VALUES(@Name)";
                // A new language always starts with the resource text Language.New as its name. A
                // caller would set Name afterwards.
                dbCmd.Parameters.AddWithValue("@Name", Globals.GetBasePageString("Language.New"));

                int RowCount = dbCmd.ExecuteNonQuery();

                // Runs on the same open connection as the INSERT, because @@IDENTITY is tied to
                // that session.
                dbCmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                int iID = Convert.ToInt32(dbCmd.ExecuteScalar().ToString());

                m_Items.Add(
                    new Language(iID, Globals.GetBasePageString("Language.New")));
            }
            catch (Exception e)
            {
                // On any failure nothing is added to m_Items, the failing SQL text is stored, and
                // null is returned.
                m_StatusMessage = e.Message +": "+ dbCmd.CommandText;
                dbConn.Close();
                return null;
            }

            dbConn.Close();
            dbCmd = null;
            dbConn = null;
            // The item just added is the last one in m_Items, so it is returned.
            if (m_Items.Count > 0)
                return (Language)m_Items[m_Items.Count - 1];
            else
                return null;
        }
		
		/// <summary>
		/// Check if a Language can be safely removed
		/// </summary>
		/// <param name="iID"></param>
		/// <returns></returns>
		public bool isRemoveable(int iID)
		{
			// Starting at -1 means that if the first query fails, the sum is -2 and the method
			// reports false.
			int iCount1 = -1;
			int iCount2 = -1;

			SqlConnection dbConn = new SqlConnection();
			dbConn.ConnectionString = Globals.ConnectionString;

			SqlCommand dbCmd = new SqlCommand();
			dbCmd.Connection = dbConn;

			dbConn.Open();
			try
			{
				dbCmd.CommandText = "SELECT COUNT(LANGUAGE_ID) FROM LANGUAGE";
                int iLanguageCount = Convert.ToInt32(dbCmd.ExecuteScalar());

                // The only remaining language can never be removed. The early return closes the
                // connection first.
                if (iLanguageCount == 1)
                {
                    dbConn.Close();
                    return false;
                }

                // The parameter is added once and reused by both count queries that follow.
                dbCmd.Parameters.AddWithValue("@ID", iID);
                dbCmd.CommandText = "SELECT COUNT(PARAGRAPH_DETAIL_ID) FROM PARAGRAPH_DETAIL WHERE LANGUAGE_ID = @ID";
				iCount1 = Convert.ToInt32(dbCmd.ExecuteScalar());

                dbCmd.CommandText = "SELECT COUNT(PARAGRAPH_DETAIL_HISTORY_ID) FROM PARAGRAPH_DETAIL_HISTORY WHERE LANGUAGE_ID = @ID";
				iCount2 = Convert.ToInt32(dbCmd.ExecuteScalar());
			}
			catch (Exception e) {
				m_StatusMessage = e.Message + " " + dbCmd.CommandText;
            }

			dbConn.Close();
			dbCmd = null;
			dbConn = null;
            
            // A language is removable only if no paragraph detail and no history row refers to it.
            // For example, 0 + 0 gives true, and 3 + 0 gives false.
            return (iCount1+iCount2 == 0);
		}
 		/// <summary>
		/// Remove a Language from the project
		/// </summary>
		/// <param name="iID">ID of the item to remove</param>
		public void Remove(int iID) 
		{
 
			SqlConnection dbConn = new SqlConnection();
			dbConn.ConnectionString = Globals.ConnectionString;

			SqlCommand dbCmd = new SqlCommand();
			dbCmd.Connection = dbConn;

			// As in Add, an open failure is raised to the caller and not stored in
			// m_StatusMessage.
			dbConn.Open();
			try
			{
				dbCmd.CommandText = 
					"DELETE FROM LANGUAGE WHERE(LANGUAGE_ID = @ID)";
				dbCmd.Parameters.AddWithValue("@ID", iID);
                
                int iRowCount = dbCmd.ExecuteNonQuery();
                // When exactly one row is deleted, the whole cached list is cleared, so callers
                // must load it again. Zero rows sets a status message that ends with the ID.
                if (iRowCount == 1) 
                    this.Clear();
                else                     
                    m_StatusMessage = HttpContext.GetGlobalResourceObject("BasePage", "AttchmentGroupNotRemove").ToString() + " " + iID;
			}
			catch(Exception e)
			{
				m_StatusMessage = e.Message+": "+ dbCmd.CommandText;
			}

			dbConn.Close();
			dbCmd = null;
			dbConn = null;            
		}
		#endregion
	}
}
