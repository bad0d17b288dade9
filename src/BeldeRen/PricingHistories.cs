/*
 * Keeps an in-memory list of pricing history entries and copies rows of the PRICING table into
 * PRICING_HISTORY as snapshots. AddPricingHistory and Add each run one INSERT ... SELECT on a
 * fresh connection, read the new row's identity, append a PricingHistory built from it and return
 * that last item. The two Load overloads clear the list and refill it from one track's
 * PRICING_HISTORY rows, building each entry from only its id and update user id. Two fields
 * differing only in case hold a track id: setTrackID feeds the parameterless Load, while Load(int)
 * sets the one that Add uses as a PRICING_ID. Errors raised while a command runs are rethrown as
 * an Exception whose message is the command text, with the original kept as the inner exception.
 */
namespace BeldeRen 
{ 
	using System;
	using System.Data.SqlClient;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using BeldeRen.BaseClasses;
	using BeldeRen.Utils;

	#region BaseCollection: class for the collection definition
	/// <summary>
	/// Contains a collection of Prices
	/// </summary>
	public class PricingHistories : BaseCollection
	{
		/// <summary>
		/// Set only by Load(int) and read by Add as the PRICING_ID of the row to copy, so it stays
		/// 0 until Load(int) runs. It differs from trackID only by case, and C# treats the two as
		/// separate fields.
		/// </summary>
		private int TrackID;
        /// <summary>
        /// Set only by setTrackID and read only by the parameterless Load; Load(int) does not
        /// change it.
        /// </summary>
        private int trackID;
		
		/// <summary>
		/// Positional access into the base list, cast to PricingHistory; positions follow the order
		/// in which Load or the Add methods appended the items.
		/// </summary>
		public PricingHistory this[int index]
		{
			get { return (PricingHistory) m_Items[index]; }
		}

		/// <summary>
		/// Delegates the lookup to the base collection and casts the result; a null result passes
		/// through the cast as null, while an item of another type would throw
		/// InvalidCastException.
		/// </summary>
		public PricingHistory ItemByID(string Name)
		{
			return (PricingHistory) base.ItemByID(Name);
		}

		/// <summary>
		/// Same as the string overload but keyed by an integer id, with the same cast behaviour.
		/// </summary>
		public PricingHistory ItemByID(int ID)
		{
			return (PricingHistory) base.ItemByID(ID);
		}

        /// <summary>
		/// Initialize a new PricingHistories Collection
		/// </summary>
		public PricingHistories()
            : base()
		{}


        public PricingHistory AddPricingHistory(Pricing oPricing)
        {
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = Globals.ConnectionString;

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            // The connection opens before the try, so a failure to open escapes without the
            // command-text wrapper.
            cn.Open();

            try
            {
                // INSERT ... SELECT maps columns by position, so the INSERT list and the SELECT
                // list must keep the same order and length; adding a column means editing both
                // lists here and the matching pair in Add.
                cmd.CommandText
                    = string.Format("INSERT INTO PRICING_HISTORY (TRACKID, PROJECT_ID,HEADING_ID, VERSION_ID, VENDOR_UNIT_ID, UPDATE_TIME, UPDATE_USER_ID, SUBMIT_PRICE_1, SUBMIT_PRICE_2, SUBMIT_PRICE_3, SUBMIT_PRICE_4, SUBMIT_PRICE_5, "
                    + " SUBMIT_PRICE_6, SUBMIT_PRICE_7, SUBMIT_PRICE_8, SUBMIT_PRICE_9, SUBMIT_PRICE_10, SP_UNITS_1, SP_UNITS_2, "
                    + " SP_UNITS_3, SP_UNITS_4, SP_UNITS_5, SP_UNITS_6, SP_UNITS_7, SP_UNITS_8, SP_UNITS_9, SP_UNITS_10, "
                    + " COST_BREAKDOWN_COMPLY_1, COST_BREAKDOWN_COMPLY_2, COST_BREAKDOWN_COMPLY_3, COST_BREAKDOWN_COMPLY_4, COST_BREAKDOWN_COMPLY_5, "
                    + " COST_BREAKDOWN_COMPLY_6, COST_BREAKDOWN_COMPLY_7, COST_BREAKDOWN_COMPLY_8, COST_BREAKDOWN_COMPLY_9, COST_BREAKDOWN_COMPLY_10, "
                    + " COST_BREAKDOWN_COMPLY_11, COST_BREAKDOWN_COMPLY_12, COST_BREAKDOWN_COMPLY_13, COST_BREAKDOWN_COMPLY_14, COST_BREAKDOWN_COMPLY_15, "
                    + " COST_BREAKDOWN_NONCOMPLY_1, COST_BREAKDOWN_NONCOMPLY_2, COST_BREAKDOWN_NONCOMPLY_3, COST_BREAKDOWN_NONCOMPLY_4, COST_BREAKDOWN_NONCOMPLY_5, "
                    + " COST_BREAKDOWN_NONCOMPLY_6, COST_BREAKDOWN_NONCOMPLY_7, COST_BREAKDOWN_NONCOMPLY_8, COST_BREAKDOWN_NONCOMPLY_9, COST_BREAKDOWN_NONCOMPLY_10, "
                    + " COST_BREAKDOWN_NONCOMPLY_11, COST_BREAKDOWN_NONCOMPLY_12, COST_BREAKDOWN_NONCOMPLY_13, COST_BREAKDOWN_NONCOMPLY_14, COST_BREAKDOWN_NONCOMPLY_15, "
                    + " NEG_DISCOUNT, FINAL_PRICE_1, FINAL_PRICE_2, FINAL_PRICE_3, FINAL_PRICE_4, FINAL_PRICE_5, FN_UNITS_1, FN_UNITS_2, FN_UNITS_3, FN_UNITS_4, FN_UNITS_5, "
                    + " SPARES_1, SPARES_2, SPARES_3, SPARES_4, SPARES_5, SUBMIT_1, SUBMIT_2, SUBMIT_3, SUBMIT_4, SUBMIT_5, SUBMIT_6, SUBMIT_7, SUBMIT_8, SUBMIT_9, SUBMIT_10, "
                    + " CB_1, CB_2, CB_3, CB_4, CB_5, CB_6, CB_7, CB_8, CB_9, CB_10, CB_11, CB_12, CB_13, CB_14, CB_15, FINAL_1, FINAL_2, FINAL_3, FINAL_4, FINAL_5, "
                    + " SPARES_LABEL_1, SPARES_LABEL_2, SPARES_LABEL_3, SPARES_LABEL_4, SPARES_LABEL_5 "
                    + " , CBN_SELECT_1, CBN_SELECT_2, CBN_SELECT_3, CBN_SELECT_4, CBN_SELECT_5, CBN_SELECT_6, CBN_SELECT_7, CBN_SELECT_8, CBN_SELECT_9, CBN_SELECT_10, CBN_SELECT_11, CBN_SELECT_12, CBN_SELECT_13, CBN_SELECT_14, CBN_SELECT_15, "
                    + " SP_SELECT_1, SP_SELECT_2, SP_SELECT_3, SP_SELECT_4, SP_SELECT_5, SP_SELECT_6, SP_SELECT_7, SP_SELECT_8, SP_SELECT_9, SP_SELECT_10) "
                    + " SELECT TRACKID, PROJECT_ID,HEADING_ID, VERSION_ID, VENDOR_UNIT_ID, UPDATE_TIME, UPDATE_USER_ID, SUBMIT_PRICE_1, SUBMIT_PRICE_2, SUBMIT_PRICE_3, SUBMIT_PRICE_4, SUBMIT_PRICE_5, "
                    + " SUBMIT_PRICE_6, SUBMIT_PRICE_7, SUBMIT_PRICE_8, SUBMIT_PRICE_9, SUBMIT_PRICE_10, SP_UNITS_1, SP_UNITS_2, "
                    + " SP_UNITS_3, SP_UNITS_4, SP_UNITS_5, SP_UNITS_6, SP_UNITS_7, SP_UNITS_8, SP_UNITS_9, SP_UNITS_10, "
                    + " COST_BREAKDOWN_COMPLY_1, COST_BREAKDOWN_COMPLY_2, COST_BREAKDOWN_COMPLY_3, COST_BREAKDOWN_COMPLY_4, COST_BREAKDOWN_COMPLY_5, "
                    + " COST_BREAKDOWN_COMPLY_6, COST_BREAKDOWN_COMPLY_7, COST_BREAKDOWN_COMPLY_8, COST_BREAKDOWN_COMPLY_9, COST_BREAKDOWN_COMPLY_10, "
                    + " COST_BREAKDOWN_COMPLY_11, COST_BREAKDOWN_COMPLY_12, COST_BREAKDOWN_COMPLY_13, COST_BREAKDOWN_COMPLY_14, COST_BREAKDOWN_COMPLY_15, "
                    + " COST_BREAKDOWN_NONCOMPLY_1, COST_BREAKDOWN_NONCOMPLY_2, COST_BREAKDOWN_NONCOMPLY_3, COST_BREAKDOWN_NONCOMPLY_4, COST_BREAKDOWN_NONCOMPLY_5, "
                    + " COST_BREAKDOWN_NONCOMPLY_6, COST_BREAKDOWN_NONCOMPLY_7, COST_BREAKDOWN_NONCOMPLY_8, COST_BREAKDOWN_NONCOMPLY_9, COST_BREAKDOWN_NONCOMPLY_10, "
                    + " COST_BREAKDOWN_NONCOMPLY_11, COST_BREAKDOWN_NONCOMPLY_12, COST_BREAKDOWN_NONCOMPLY_13, COST_BREAKDOWN_NONCOMPLY_14, COST_BREAKDOWN_NONCOMPLY_15, "
                    + " NEG_DISCOUNT, FINAL_PRICE_1, FINAL_PRICE_2, FINAL_PRICE_3, FINAL_PRICE_4, FINAL_PRICE_5, FN_UNITS_1, FN_UNITS_2, FN_UNITS_3, FN_UNITS_4, FN_UNITS_5, "
                    + " SPARES_1, SPARES_2, SPARES_3, SPARES_4, SPARES_5, SUBMIT_1, SUBMIT_2, SUBMIT_3, SUBMIT_4, SUBMIT_5, SUBMIT_6, SUBMIT_7, SUBMIT_8, SUBMIT_9, SUBMIT_10, "
                    + " CB_1, CB_2, CB_3, CB_4, CB_5, CB_6, CB_7, CB_8, CB_9, CB_10, CB_11, CB_12, CB_13, CB_14, CB_15, FINAL_1, FINAL_2, FINAL_3, FINAL_4, FINAL_5, "
                    + " SPARES_LABEL_1, SPARES_LABEL_2, SPARES_LABEL_3, SPARES_LABEL_4, SPARES_LABEL_5, "
                    + " CBN_SELECT_1, CBN_SELECT_2, CBN_SELECT_3, CBN_SELECT_4, CBN_SELECT_5, CBN_SELECT_6, CBN_SELECT_7, CBN_SELECT_8, CBN_SELECT_9, CBN_SELECT_10, CBN_SELECT_11, CBN_SELECT_12, CBN_SELECT_13, CBN_SELECT_14, CBN_SELECT_15, "
                    + " SP_SELECT_1, SP_SELECT_2, SP_SELECT_3, SP_SELECT_4, SP_SELECT_5, SP_SELECT_6, SP_SELECT_7, SP_SELECT_8, SP_SELECT_9, SP_SELECT_10 FROM PRICING WHERE PRICING_ID = {0}", oPricing.ID);

                // Runs the copy; the affected row count is not checked.
                cmd.ExecuteNonQuery();

                // The new entry's id is this insert's identity, read on the same connection.
                cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                // With no identity yet on the connection, @@IDENTITY yields DBNull, whose text is empty,
                // so Convert.ToInt32 throws and the catch below wraps the error.
                int iMax = Convert.ToInt32(cmd.ExecuteScalar().ToString());

                // Unlike Add, this passes the pricing's name and this collection to the
                // constructor along with the new identity.
                m_Items.Add(new PricingHistory(iMax, oPricing.Name, this));
            }
            catch (Exception ex)
            {
                // The message is the SQL that failed, either the INSERT or, if the failure came
                // later, the identity SELECT.
                throw new Exception(cmd.CommandText, ex);
            }
            // Reached only when the whole try block succeeded.
            cn.Close();

            cmd = null; cn = null;

            // After a successful insert the list holds at least the new item, so this returns it
            // and the null branch is not taken on that path.
            if (m_Items.Count > 0)
                return (PricingHistory)m_Items[m_Items.Count - 1];
            else
                return null;
        }
        

		/// <summary>
		/// Same snapshot as AddPricingHistory, but the PRICING row is chosen by using the TrackID
		/// field, set by Load(int), as its PRICING_ID; if Load(int) was never called that value is
		/// 0. The new entry gets an empty name and no parent collection.
		/// </summary>
		public PricingHistory Add()
		{
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = Globals.ConnectionString;

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            cn.Open();

            try
            {
                // This list copies the same key and version columns as the column list in
                // AddPricingHistory.
                cmd.CommandText
                    = string.Format("INSERT INTO PRICING_HISTORY (TRACKID, PROJECT_ID,HEADING_ID, VERSION_ID, VENDOR_UNIT_ID, UPDATE_TIME, UPDATE_USER_ID, SUBMIT_PRICE_1, SUBMIT_PRICE_2, SUBMIT_PRICE_3, SUBMIT_PRICE_4, SUBMIT_PRICE_5, "
                    + " SUBMIT_PRICE_6, SUBMIT_PRICE_7, SUBMIT_PRICE_8, SUBMIT_PRICE_9, SUBMIT_PRICE_10, SP_UNITS_1, SP_UNITS_2, "
                    + " SP_UNITS_3, SP_UNITS_4, SP_UNITS_5, SP_UNITS_6, SP_UNITS_7, SP_UNITS_8, SP_UNITS_9, SP_UNITS_10, "
                    + " COST_BREAKDOWN_COMPLY_1, COST_BREAKDOWN_COMPLY_2, COST_BREAKDOWN_COMPLY_3, COST_BREAKDOWN_COMPLY_4, COST_BREAKDOWN_COMPLY_5, "
                    + " COST_BREAKDOWN_COMPLY_6, COST_BREAKDOWN_COMPLY_7, COST_BREAKDOWN_COMPLY_8, COST_BREAKDOWN_COMPLY_9, COST_BREAKDOWN_COMPLY_10, "
                    + " COST_BREAKDOWN_COMPLY_11, COST_BREAKDOWN_COMPLY_12, COST_BREAKDOWN_COMPLY_13, COST_BREAKDOWN_COMPLY_14, COST_BREAKDOWN_COMPLY_15, "
                    + " COST_BREAKDOWN_NONCOMPLY_1, COST_BREAKDOWN_NONCOMPLY_2, COST_BREAKDOWN_NONCOMPLY_3, COST_BREAKDOWN_NONCOMPLY_4, COST_BREAKDOWN_NONCOMPLY_5, "
                    + " COST_BREAKDOWN_NONCOMPLY_6, COST_BREAKDOWN_NONCOMPLY_7, COST_BREAKDOWN_NONCOMPLY_8, COST_BREAKDOWN_NONCOMPLY_9, COST_BREAKDOWN_NONCOMPLY_10, "
                    + " COST_BREAKDOWN_NONCOMPLY_11, COST_BREAKDOWN_NONCOMPLY_12, COST_BREAKDOWN_NONCOMPLY_13, COST_BREAKDOWN_NONCOMPLY_14, COST_BREAKDOWN_NONCOMPLY_15, "
                    + " NEG_DISCOUNT, FINAL_PRICE_1, FINAL_PRICE_2, FINAL_PRICE_3, FINAL_PRICE_4, FINAL_PRICE_5, FN_UNITS_1, FN_UNITS_2, FN_UNITS_3, FN_UNITS_4, FN_UNITS_5, "
                    + " SPARES_1, SPARES_2, SPARES_3, SPARES_4, SPARES_5, SUBMIT_1, SUBMIT_2, SUBMIT_3, SUBMIT_4, SUBMIT_5, SUBMIT_6, SUBMIT_7, SUBMIT_8, SUBMIT_9, SUBMIT_10, "
                    + " CB_1, CB_2, CB_3, CB_4, CB_5, CB_6, CB_7, CB_8, CB_9, CB_10, CB_11, CB_12, CB_13, CB_14, CB_15, FINAL_1, FINAL_2, FINAL_3, FINAL_4, FINAL_5, "
                    + " SPARES_LABEL_1, SPARES_LABEL_2, SPARES_LABEL_3, SPARES_LABEL_4, SPARES_LABEL_5 "
                    + " , CBN_SELECT_1, CBN_SELECT_2, CBN_SELECT_3, CBN_SELECT_4, CBN_SELECT_5, CBN_SELECT_6, CBN_SELECT_7, CBN_SELECT_8, CBN_SELECT_9, CBN_SELECT_10, CBN_SELECT_11, CBN_SELECT_12, CBN_SELECT_13, CBN_SELECT_14, CBN_SELECT_15, "
                    + " SP_SELECT_1, SP_SELECT_2, SP_SELECT_3, SP_SELECT_4, SP_SELECT_5, SP_SELECT_6, SP_SELECT_7, SP_SELECT_8, SP_SELECT_9, SP_SELECT_10) "
                    + " SELECT TRACKID, PROJECT_ID,HEADING_ID, VERSION_ID, VENDOR_UNIT_ID, UPDATE_TIME, UPDATE_USER_ID, SUBMIT_PRICE_1, SUBMIT_PRICE_2, SUBMIT_PRICE_3, SUBMIT_PRICE_4, SUBMIT_PRICE_5, "
                    + " SUBMIT_PRICE_6, SUBMIT_PRICE_7, SUBMIT_PRICE_8, SUBMIT_PRICE_9, SUBMIT_PRICE_10, SP_UNITS_1, SP_UNITS_2, "
                    + " SP_UNITS_3, SP_UNITS_4, SP_UNITS_5, SP_UNITS_6, SP_UNITS_7, SP_UNITS_8, SP_UNITS_9, SP_UNITS_10, "
                    + " COST_BREAKDOWN_COMPLY_1, COST_BREAKDOWN_COMPLY_2, COST_BREAKDOWN_COMPLY_3, COST_BREAKDOWN_COMPLY_4, COST_BREAKDOWN_COMPLY_5, "
                    + " COST_BREAKDOWN_COMPLY_6, COST_BREAKDOWN_COMPLY_7, COST_BREAKDOWN_COMPLY_8, COST_BREAKDOWN_COMPLY_9, COST_BREAKDOWN_COMPLY_10, "
                    + " COST_BREAKDOWN_COMPLY_11, COST_BREAKDOWN_COMPLY_12, COST_BREAKDOWN_COMPLY_13, COST_BREAKDOWN_COMPLY_14, COST_BREAKDOWN_COMPLY_15, "
                    + " COST_BREAKDOWN_NONCOMPLY_1, COST_BREAKDOWN_NONCOMPLY_2, COST_BREAKDOWN_NONCOMPLY_3, COST_BREAKDOWN_NONCOMPLY_4, COST_BREAKDOWN_NONCOMPLY_5, "
                    + " COST_BREAKDOWN_NONCOMPLY_6, COST_BREAKDOWN_NONCOMPLY_7, COST_BREAKDOWN_NONCOMPLY_8, COST_BREAKDOWN_NONCOMPLY_9, COST_BREAKDOWN_NONCOMPLY_10, "
                    + " COST_BREAKDOWN_NONCOMPLY_11, COST_BREAKDOWN_NONCOMPLY_12, COST_BREAKDOWN_NONCOMPLY_13, COST_BREAKDOWN_NONCOMPLY_14, COST_BREAKDOWN_NONCOMPLY_15, "
                    + " NEG_DISCOUNT, FINAL_PRICE_1, FINAL_PRICE_2, FINAL_PRICE_3, FINAL_PRICE_4, FINAL_PRICE_5, FN_UNITS_1, FN_UNITS_2, FN_UNITS_3, FN_UNITS_4, FN_UNITS_5, "
                    + " SPARES_1, SPARES_2, SPARES_3, SPARES_4, SPARES_5, SUBMIT_1, SUBMIT_2, SUBMIT_3, SUBMIT_4, SUBMIT_5, SUBMIT_6, SUBMIT_7, SUBMIT_8, SUBMIT_9, SUBMIT_10, "
                    + " CB_1, CB_2, CB_3, CB_4, CB_5, CB_6, CB_7, CB_8, CB_9, CB_10, CB_11, CB_12, CB_13, CB_14, CB_15, FINAL_1, FINAL_2, FINAL_3, FINAL_4, FINAL_5, "
                    + " SPARES_LABEL_1, SPARES_LABEL_2, SPARES_LABEL_3, SPARES_LABEL_4, SPARES_LABEL_5 "
                    + " , CBN_SELECT_1, CBN_SELECT_2, CBN_SELECT_3, CBN_SELECT_4, CBN_SELECT_5, CBN_SELECT_6, CBN_SELECT_7, CBN_SELECT_8, CBN_SELECT_9, CBN_SELECT_10, CBN_SELECT_11, CBN_SELECT_12, CBN_SELECT_13, CBN_SELECT_14, CBN_SELECT_15, "
                    + " SP_SELECT_1, SP_SELECT_2, SP_SELECT_3, SP_SELECT_4, SP_SELECT_5, SP_SELECT_6, SP_SELECT_7, SP_SELECT_8, SP_SELECT_9, SP_SELECT_10" 
                    + " FROM PRICING WHERE PRICING_ID = {0}", TrackID);

                // CommandText keeps the INSERT text until the next assignment, so a failure here
                // is reported with that text.
                cmd.ExecuteNonQuery();

                cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                int iMax = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                // Built with the two-argument constructor, the same one both Load overloads use.
                m_Items.Add(new PricingHistory(iMax, ""));
            }
            catch (Exception ex)
            {
                // Unlike AddPricingHistory, this closes the connection before the wrapped rethrow.
                cn.Close();
                throw new Exception(cmd.CommandText, ex);
            }
            cn.Close();

            cmd = null; cn = null;

            if (m_Items.Count > 0)
                return (PricingHistory)m_Items[m_Items.Count - 1];
            else
                return null;
		}

        /// <summary>
        /// Only the parameterless Load reads this value, so it has to be called before that Load to
        /// have any effect.
        /// </summary>
        public void setTrackID(int id) { trackID = id; }
		
		/// <summary>
		/// Loads the pricing history entries of the current track
		/// </summary>
		public int Load()
		{
			// Clearing first makes a reload replace the list rather than add to it; a load that
			// fails midway leaves the list empty or partly filled.
			Clear();
            SqlCommand cmd = new SqlCommand();

			try
			{
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();

             // With trackID zero or negative (0 until setTrackID is called), no query runs: the
             // connection just opens and closes, and Load returns 0.
             if(trackID >0)
                {   
			// TOP 100 PERCENT returns every matching row; with no ORDER BY, the items come in
			// whatever order the server returns them.
			cmd.CommandText = string.Format("SELECT TOP 100 PERCENT PRICING_HISTORY_ID , UPDATE_USER_ID, UPDATE_TIME FROM PRICING_HISTORY WHERE TRACKID = {0}", trackID);  
			SqlDataReader dr = cmd.ExecuteReader();

			while (dr.Read()) 
			{
				// The explicit (int) cast on SqlInt32 throws SqlNullValueException for a NULL id,
				// while a NULL UPDATE_USER_ID becomes the text "Null" through SqlInt32.ToString.
				m_Items.Add(new PricingHistory((int)dr.GetSqlInt32(0),dr.GetSqlInt32(1).ToString()));
			}
			dr.Close();
            
                }

			}
            catch (Exception ex)
            {
                // If opening the connection failed, CommandText is still empty, so the wrapper's
                // message is blank.
                throw new Exception(cmd.CommandText, ex);
            }

			finally
			{
				// The finally runs after the catch rethrows too, so the connection is closed on
				// both the success and the failure path.
				cmd.Connection.Close();
                cmd = null;
			}

			
			// The number of entries now loaded, 0 when trackID is not positive.
			return m_Items.Count;
		}//end of load

        /// <summary>
        /// Stores the argument in the TrackID field that Add later reads, then loads that track's
        /// history. Unlike Load(), it runs the query without checking for a positive id, and it
        /// leaves trackID unchanged.
        /// </summary>
        public int Load(int TrackID)
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            // The this. qualifier is needed because the parameter hides the field of the same
            // name.
            this.TrackID = TrackID;

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // The comma join with u.USER_ID = p.UPDATE_USER_ID behaves as an inner join, so a
                // history row whose update user has no [USER] row is left out. USER is bracketed
                // because it is a T-SQL reserved word.
                cmd.CommandText = string.Format("SELECT TOP 100 PERCENT p.PRICING_HISTORY_ID , p.UPDATE_USER_ID, p.UPDATE_TIME , u.FIRSTNAME  + ' ' +  u.LASTNAME AS USERNAME, p.VENDOR_UNIT_ID, p.SUBMIT_PRICE_1, p.SUBMIT_PRICE_2, p.SUBMIT_PRICE_3, p.SUBMIT_PRICE_4, p.SUBMIT_PRICE_5, p.SUBMIT_PRICE_6,p.SUBMIT_PRICE_7, p.SUBMIT_PRICE_8, p.SUBMIT_PRICE_9, p.SUBMIT_PRICE_10," 
                      + "p.SP_UNITS_1,p.SP_UNITS_2, p.SP_UNITS_3, p.SP_UNITS_4, p.SP_UNITS_5, p.SP_UNITS_6, p.SP_UNITS_7, p.SP_UNITS_8, p.SP_UNITS_9, p.SP_UNITS_10,"
                      + "p.COST_BREAKDOWN_COMPLY_1, p.COST_BREAKDOWN_COMPLY_2, p.COST_BREAKDOWN_COMPLY_3, p.COST_BREAKDOWN_COMPLY_4, p.COST_BREAKDOWN_COMPLY_5,p.COST_BREAKDOWN_COMPLY_6, p.COST_BREAKDOWN_COMPLY_7, p.COST_BREAKDOWN_COMPLY_8, p.COST_BREAKDOWN_COMPLY_9, p.COST_BREAKDOWN_COMPLY_10,p.COST_BREAKDOWN_COMPLY_11, p.COST_BREAKDOWN_COMPLY_12, p.COST_BREAKDOWN_COMPLY_13, p.COST_BREAKDOWN_COMPLY_14, p.COST_BREAKDOWN_COMPLY_15,"
                      + "p.COST_BREAKDOWN_NONCOMPLY_1, p.COST_BREAKDOWN_NONCOMPLY_2, p.COST_BREAKDOWN_NONCOMPLY_3, p.COST_BREAKDOWN_NONCOMPLY_4, p.COST_BREAKDOWN_NONCOMPLY_5,p.COST_BREAKDOWN_NONCOMPLY_6, p.COST_BREAKDOWN_NONCOMPLY_7, p.COST_BREAKDOWN_NONCOMPLY_8, p.COST_BREAKDOWN_NONCOMPLY_9, p.COST_BREAKDOWN_NONCOMPLY_10,p.COST_BREAKDOWN_NONCOMPLY_11, p.COST_BREAKDOWN_NONCOMPLY_12, p.COST_BREAKDOWN_NONCOMPLY_13, p.COST_BREAKDOWN_NONCOMPLY_14, p.COST_BREAKDOWN_NONCOMPLY_15,"
                      + "p.NEG_DISCOUNT, p.FINAL_PRICE_1, p.FINAL_PRICE_2, p.FINAL_PRICE_3, p.FINAL_PRICE_4, p.FINAL_PRICE_5, p.SPARES_1, p.SPARES_2, p.SPARES_3, p.SPARES_4, p.SPARES_5,"
                      + "p.SUBMIT_1, p.SUBMIT_2, p.SUBMIT_3, p.SUBMIT_4, p.SUBMIT_5, p.SUBMIT_6, p.SUBMIT_7, p.SUBMIT_8, p.SUBMIT_9, p.SUBMIT_10,"
                      + "p.CB_1, p.CB_2, p.CB_3, p.CB_4, p.CB_5, p.CB_6, p.CB_7, p.CB_8, p.CB_9, p.CB_10, p.CB_11, p.CB_12, p.CB_13, p.CB_14, p.CB_15,"
                      + "p.FINAL_1, p.FINAL_2, p.FINAL_3, p.FINAL_4, p.FINAL_5, p.SPARES_LABEL_1, p.SPARES_LABEL_2, p.SPARES_LABEL_3, p.SPARES_LABEL_4, p.SPARES_LABEL_5,"
                      + "p.CBN_SELECT_1, p.CBN_SELECT_2, p.CBN_SELECT_3, p.CBN_SELECT_4, p.CBN_SELECT_5, p.CBN_SELECT_6, p.CBN_SELECT_7, p.CBN_SELECT_8,"
                      + " p.CBN_SELECT_9, p.CBN_SELECT_10,p.CBN_SELECT_11, p.CBN_SELECT_12, p.CBN_SELECT_13, p.CBN_SELECT_14, p.CBN_SELECT_15,"
                      + "p.SP_SELECT_1, p.SP_SELECT_2, p.SP_SELECT_3, p.SP_SELECT_4, p.SP_SELECT_5, p.SP_SELECT_6, p.SP_SELECT_7, p.SP_SELECT_8, p.SP_SELECT_9, p.SP_SELECT_10 FROM PRICING_HISTORY p ,[USER] u WHERE p.TRACKID = {0} and u.USER_ID = p.UPDATE_USER_ID ", this.TrackID);
                
                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    // Each row yields an entry from its id and update user id, built the same way
                    // Load() builds them, so the same NULL handling applies.
                    m_Items.Add(new PricingHistory((int)dr.GetSqlInt32(0),dr.GetSqlInt32(1).ToString()));
                }
                
                dr.Close();

            }
            catch (Exception ex)
            {
                throw new Exception(cmd.CommandText, ex);
            }

            finally
            {
                // Closes the connection after success and after the rethrow alike.
                cmd.Connection.Close();

            }


            // The number of history rows that matched both the track and an existing user.
            return m_Items.Count;
        }//end of load
    }	
    #endregion
}
