/*
 * Treats one PRICING row, whose key is the ID held in BaseObject, as an object. Each stored
 * property hands a column name and the table name to a typed base getter or to UpdateField. The
 * computed properties combine those values into line totals, cost differences and contract
 * figures. Copy duplicates the row as a new PRICING record, gives it a fresh TRACKID, moves it to
 * a given project and heading, and returns a Pricing for the new ID. The one-argument Copy owns
 * the connection and a serializable transaction, while the SqlCommand overload expects the caller
 * to have opened both and to commit or roll back. Computed properties call the stored getters
 * again on every read, so a figure such as FinalPriceWithSpares calls dozens of getters each time
 * it is read; a few properties also look up USER, UNIT, PROJECT and CURRENCY data by IDs stored in
 * the row.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	/// <summary>
	/// Adds to BaseObject a per-instance history collection and a fixed mapping from properties to
	/// PRICING columns; the table name "PRICING" is repeated as a literal in every accessor.
	/// </summary>
	public class Pricing : BaseObject
	{
		/// <summary>
		/// Each constructor creates a new PricingHistories, so no two Pricing objects share one.
		/// Being internal, other types in the assembly can reach it directly as well as through
		/// AddToHistory.
		/// </summary>
		internal PricingHistories m_pPricingHistories;

		#region Constructors
		/// <summary>
		/// Passes the context user ID on to the base. Copy later hands m_UserContextID to the
		/// Pricing it builds, so a copy made from an object created here carries the same context
		/// user.
		/// </summary>
		public Pricing(int iID, string Name, int iContextUserID) : base (iID, Name, iContextUserID)
		{
			m_pPricingHistories = new PricingHistories();
		}

		/// <summary>
		/// Builds the object without a context user ID. Whatever m_UserContextID the base leaves is
		/// what Copy passes on to any copy made from this instance.
		/// </summary>
		public Pricing(int iID, string name)
			: base(iID, name)
		{
			m_pPricingHistories = new PricingHistories();
		}

		#endregion

		#region Methods
		/// <summary>
		/// Runs the whole copy as one unit. It opens a new connection from
		/// Globals.ConnectionString, begins a serializable transaction, and lends the command to
		/// the overload below, which issues every statement on it. Either all statements commit
		/// together or, on any exception, the transaction is rolled back and the exception, already
		/// wrapped by the overload, is rethrown.
		/// </summary>
		public Pricing Copy(int iProjectID, int iDocumentID)
		{
			SqlConnection oConn = new SqlConnection();
			oConn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = oConn;
			oConn.Open();
			// Serializable is the strictest isolation level: locks taken by the overload's reads,
			// including the MAX(TRACKID) scan over PRICING, are held until Commit or Rollback, so
			// other sessions touching those rows wait until then.
			SqlTransaction oSqlTrans = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
			// The transaction has to be attached before the overload runs, because SqlClient
			// refuses to execute a command on a connection with a pending local transaction unless
			// the command's Transaction is set to it.
			cmd.Transaction = oSqlTrans;
			Pricing oPricing = null;
			try
			{
				// The insert, the identity read and both updates all run through this one command,
				// so they share the transaction begun above.
				oPricing = Copy(iProjectID, iDocumentID, cmd);
				//Commits database changes
				cmd.Transaction.Commit();

			}
			catch
			{
				// Rollback discards the inserted row and both updates together; the bare throw
				// keeps the wrapped exception and its stack trace as they were.
				cmd.Transaction.Rollback();
				throw;
			}

			finally
			{
				// Runs on success and on failure alike. cmd.Connection is oConn, so this closes
				// the connection opened above after Commit or Rollback, and the command is then
				// disposed.
				cmd.Connection.Close();
				cmd.Dispose();
			}
			// On success this is the Pricing the overload built for the new row; on failure the
			// method has already thrown before reaching here.
			return oPricing;
		}

		/// <summary>
		/// Copies this object's PRICING row into a new row, using a command whose connection is
		/// already open and whose Transaction the caller has set. It neither commits nor rolls
		/// back, so several copies can share one caller-owned transaction. The steps run in a fixed
		/// order: insert-select, read the new identity, renumber TRACKID, then retarget project and
		/// heading; both updates need the ID read in the second step. Any failure is rethrown as a
		/// new Exception whose message is the SQL that was running.
		/// </summary>
		public Pricing Copy(int iProjectID, int iDocumentID, SqlCommand cmd)
		{
			Pricing oPricing = null;
			try
			{
				// INSERT ... SELECT copies the source row, found by PRICING_ID = base.ID ({0}),
				// column by column in the same order as the target list. Placeholder {1} puts the
				// text of Globals.SqlTimeZoneOffset in place of UPDATE_TIME, so the copy gets
				// whatever that SQL evaluates to rather than the source's time. If no row has that
				// PRICING_ID, nothing is inserted. The CBN_SELECT_ and SP_SELECT_ columns read by
				// properties below appear in neither list, so the new row does not receive them
				// from the source. A column added here must sit at the same position in both
				// lists.
				cmd.CommandText = string.Format(@"INSERT INTO PRICING (HEADING_ID,TRACKID, PROJECT_ID, VERSION_ID, VENDOR_UNIT_ID, UPDATE_TIME, UPDATE_USER_ID, SUBMIT_PRICE_1, SUBMIT_PRICE_2, SUBMIT_PRICE_3, SUBMIT_PRICE_4, SUBMIT_PRICE_5, SUBMIT_PRICE_6, SUBMIT_PRICE_7, SUBMIT_PRICE_8, SUBMIT_PRICE_9, SUBMIT_PRICE_10, SP_UNITS_1, SP_UNITS_2, SP_UNITS_3, SP_UNITS_4, SP_UNITS_5, SP_UNITS_6, SP_UNITS_7, SP_UNITS_8, SP_UNITS_9, SP_UNITS_10, COST_BREAKDOWN_COMPLY_1, COST_BREAKDOWN_COMPLY_2, COST_BREAKDOWN_COMPLY_3, COST_BREAKDOWN_COMPLY_4, COST_BREAKDOWN_COMPLY_5, COST_BREAKDOWN_COMPLY_6, COST_BREAKDOWN_COMPLY_7, COST_BREAKDOWN_COMPLY_8, COST_BREAKDOWN_COMPLY_9, COST_BREAKDOWN_COMPLY_10, COST_BREAKDOWN_COMPLY_11, COST_BREAKDOWN_COMPLY_12,  COST_BREAKDOWN_COMPLY_13,  COST_BREAKDOWN_COMPLY_14, COST_BREAKDOWN_COMPLY_15, COST_BREAKDOWN_NONCOMPLY_1, COST_BREAKDOWN_NONCOMPLY_2,  COST_BREAKDOWN_NONCOMPLY_3, COST_BREAKDOWN_NONCOMPLY_4, COST_BREAKDOWN_NONCOMPLY_5, COST_BREAKDOWN_NONCOMPLY_6, COST_BREAKDOWN_NONCOMPLY_7,  COST_BREAKDOWN_NONCOMPLY_8, COST_BREAKDOWN_NONCOMPLY_9, COST_BREAKDOWN_NONCOMPLY_10, COST_BREAKDOWN_NONCOMPLY_11, COST_BREAKDOWN_NONCOMPLY_12,  COST_BREAKDOWN_NONCOMPLY_13, COST_BREAKDOWN_NONCOMPLY_14, COST_BREAKDOWN_NONCOMPLY_15, NEG_DISCOUNT, FINAL_PRICE_1, FINAL_PRICE_2, FINAL_PRICE_3, FINAL_PRICE_4, FINAL_PRICE_5, FN_UNITS_1, FN_UNITS_2, FN_UNITS_3, FN_UNITS_4, FN_UNITS_5, SPARES_1, SPARES_2, SPARES_3, SPARES_4, SPARES_5,  SUBMIT_1, SUBMIT_2, SUBMIT_3, SUBMIT_4, SUBMIT_5, SUBMIT_6, SUBMIT_7, SUBMIT_8, SUBMIT_9, SUBMIT_10,  CB_1, CB_2, CB_3, CB_4, CB_5, CB_6, CB_7, CB_8, CB_9, CB_10, CB_11, CB_12, CB_13, CB_14, CB_15,  FINAL_1, FINAL_2, FINAL_3, FINAL_4, FINAL_5, SPARES_LABEL_1, SPARES_LABEL_2, SPARES_LABEL_3, SPARES_LABEL_4, SPARES_LABEL_5) SELECT HEADING_ID,TRACKID, PROJECT_ID, VERSION_ID, VENDOR_UNIT_ID, {1} AS UPDATE_TIME, UPDATE_USER_ID, SUBMIT_PRICE_1, SUBMIT_PRICE_2, SUBMIT_PRICE_3, SUBMIT_PRICE_4, SUBMIT_PRICE_5, SUBMIT_PRICE_6, SUBMIT_PRICE_7, SUBMIT_PRICE_8, SUBMIT_PRICE_9, SUBMIT_PRICE_10, SP_UNITS_1, SP_UNITS_2, SP_UNITS_3, SP_UNITS_4, SP_UNITS_5, SP_UNITS_6, SP_UNITS_7, SP_UNITS_8, SP_UNITS_9, SP_UNITS_10, COST_BREAKDOWN_COMPLY_1, COST_BREAKDOWN_COMPLY_2, COST_BREAKDOWN_COMPLY_3, COST_BREAKDOWN_COMPLY_4, COST_BREAKDOWN_COMPLY_5, COST_BREAKDOWN_COMPLY_6, COST_BREAKDOWN_COMPLY_7, COST_BREAKDOWN_COMPLY_8, COST_BREAKDOWN_COMPLY_9, COST_BREAKDOWN_COMPLY_10, COST_BREAKDOWN_COMPLY_11, COST_BREAKDOWN_COMPLY_12,  COST_BREAKDOWN_COMPLY_13,  COST_BREAKDOWN_COMPLY_14, COST_BREAKDOWN_COMPLY_15, COST_BREAKDOWN_NONCOMPLY_1, COST_BREAKDOWN_NONCOMPLY_2,  COST_BREAKDOWN_NONCOMPLY_3, COST_BREAKDOWN_NONCOMPLY_4, COST_BREAKDOWN_NONCOMPLY_5, COST_BREAKDOWN_NONCOMPLY_6, COST_BREAKDOWN_NONCOMPLY_7,  COST_BREAKDOWN_NONCOMPLY_8, COST_BREAKDOWN_NONCOMPLY_9, COST_BREAKDOWN_NONCOMPLY_10, COST_BREAKDOWN_NONCOMPLY_11, COST_BREAKDOWN_NONCOMPLY_12,  COST_BREAKDOWN_NONCOMPLY_13, COST_BREAKDOWN_NONCOMPLY_14, COST_BREAKDOWN_NONCOMPLY_15, NEG_DISCOUNT, FINAL_PRICE_1, FINAL_PRICE_2, FINAL_PRICE_3, FINAL_PRICE_4, FINAL_PRICE_5, FN_UNITS_1, FN_UNITS_2, FN_UNITS_3, FN_UNITS_4, FN_UNITS_5, SPARES_1, SPARES_2, SPARES_3, SPARES_4, SPARES_5,  SUBMIT_1, SUBMIT_2, SUBMIT_3, SUBMIT_4, SUBMIT_5, SUBMIT_6, SUBMIT_7, SUBMIT_8, SUBMIT_9, SUBMIT_10,  CB_1, CB_2, CB_3, CB_4, CB_5, CB_6, CB_7, CB_8, CB_9, CB_10, CB_11, CB_12, CB_13, CB_14, CB_15,  FINAL_1, FINAL_2, FINAL_3, FINAL_4, FINAL_5, SPARES_LABEL_1, SPARES_LABEL_2, SPARES_LABEL_3, SPARES_LABEL_4, SPARES_LABEL_5 FROM PRICING WHERE PRICING_ID = {0}", base.ID, Globals.SqlTimeZoneOffset);
				cmd.ExecuteNonQuery();
				//Updates the Track ID to make sure we're in sync
				cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				// If the connection has inserted no identity, @@IDENTITY yields NULL and
				// ExecuteScalar returns DBNull. Its ToString gives an empty string, Convert.ToInt32
				// then throws FormatException, and the catch below wraps it.
				int iPricingID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
				// After the insert the copy still holds the source's TRACKID. This gives it one
				// more than the largest TRACKID in the whole table, read in the same statement.
				// For example, if the highest TRACKID in PRICING is 41, the new row gets 42,
				// whatever the source held.
				cmd.CommandText = string.Format("UPDATE PRICING SET TRACKID = ((SELECT MAX(TRACKID) FROM PRICING) + 1) WHERE PRICING_ID = {0}", iPricingID);
				cmd.ExecuteNonQuery();

				// Until this runs, the new row carries the source's PROJECT_ID and HEADING_ID from
				// the insert. Here HEADING_ID takes the iDocumentID argument and PROJECT_ID takes
				// iProjectID.
				cmd.CommandText = string.Format("UPDATE PRICING SET PROJECT_ID = {0}, HEADING_ID = {1} WHERE PRICING_ID = {2}", iProjectID, iDocumentID, iPricingID);
				cmd.ExecuteNonQuery();

				// The new object holds only the new ID, an empty name and this object's
				// m_UserContextID. Its stored values are read later through the base getters, not
				// copied into it here.
				oPricing = new Pricing(iPricingID, "", m_UserContextID);
			}
			catch (Exception ex)
			{
				// Wraps any failure with the CommandText set when it happened, so the message
				// shows which of the four statements failed; the original exception stays as
				// InnerException. The thrown type becomes Exception, so callers cannot catch a
				// SqlException from here directly.
				throw new Exception(cmd.CommandText, ex);
			}
			return oPricing;
		}

		/// <summary>
		/// Hands this object to its own PricingHistories instance; what gets recorded is decided by
		/// AddPricingHistory.
		/// </summary>
		public void AddToHistory()
		{
			m_pPricingHistories.AddPricingHistory(this);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Each stored property below follows one pattern. The getter passes a column name and
		/// "PRICING" to a typed base getter, and the setter passes the same pair and the new value
		/// to base.UpdateField. Nothing is cached here, so each read or write calls the base again.
		/// C# names and column strings differ in form (ProjectID against PROJECT_ID), so search for
		/// the upper-case name when tracing a column.
		/// </summary>
		public int ProjectID
		{
			get { return base.GetIntProperty("PROJECT_ID", "PRICING"); }
			set { base.UpdateField("PROJECT_ID", "PRICING", value); }
		}
		/// <summary>
		/// Copy keeps the source's VERSION_ID on the new row, since it is copied and never updated
		/// afterwards.
		/// </summary>
		public int VersionID
		{
			get { return base.GetIntProperty("VERSION_ID", "PRICING"); }
			set { base.UpdateField("VERSION_ID", "PRICING", value); }
		}
		/// <summary>
		/// TRACKID is the column Copy renumbers to MAX + 1; a value set through this setter does
		/// not go through that numbering.
		/// </summary>
		public int TrackID
		{
			get { return base.GetIntProperty("TRACKID", "PRICING"); }
			set { base.UpdateField("TRACKID", "PRICING", value); }
		}
		/// <summary>
		/// Copy overwrites HEADING_ID on the new row with its iDocumentID argument.
		/// </summary>
		public int HeadingID
		{
			get { return base.GetIntProperty("HEADING_ID", "PRICING"); }
			set { base.UpdateField("HEADING_ID", "PRICING", value); }
		}
		/// <summary>
		/// VendorUnitName reads the same VENDOR_UNIT_ID column directly through the base getter.
		/// </summary>
		public int VendorUnitID
		{
			get { return base.GetIntProperty("VENDOR_UNIT_ID", "PRICING"); }
			set { base.UpdateField("VENDOR_UNIT_ID", "PRICING", value); }
		}
		/// <summary>
		/// Read through the date getter; on a copied row this column holds the SqlTimeZoneOffset
		/// expression's result instead of the source time.
		/// </summary>
		public DateTime UpdateTime
		{
			get { return base.GetDateProperty("UPDATE_TIME", "PRICING"); }
			set { base.UpdateField("UPDATE_TIME", "PRICING", value); }
		}
		/// <summary>
		/// UserName uses this ID to look up first and last names in USER; Copy keeps the source's
		/// value on the copy.
		/// </summary>
		public int UpdateUserID
		{
			get { return base.GetIntProperty("UPDATE_USER_ID", "PRICING"); }
			set { base.UpdateField("UPDATE_USER_ID", "PRICING", value); }
		}
		/// <summary>
		/// Ten submitted prices that pair by index with SpUnits1 to SpUnits10 and SpSelect1 to
		/// SpSelect10. TotalSubmitN multiplies a price by its units, and the SpSelect value decides
		/// which pre-negotiated and contract totals include that line.
		/// </summary>
		public decimal SubmitPrice1
		{
			get { return base.GetDecimalProperty("SUBMIT_PRICE_1", "PRICING"); }
			set { base.UpdateField("SUBMIT_PRICE_1", "PRICING", value); }
		}
		public decimal SubmitPrice2
		{
			get { return base.GetDecimalProperty("SUBMIT_PRICE_2", "PRICING"); }
			set { base.UpdateField("SUBMIT_PRICE_2", "PRICING", value); }
		}
		public decimal SubmitPrice3
		{
			get { return base.GetDecimalProperty("SUBMIT_PRICE_3", "PRICING"); }
			set { base.UpdateField("SUBMIT_PRICE_3", "PRICING", value); }
		}
		public decimal SubmitPrice4
		{
			get { return base.GetDecimalProperty("SUBMIT_PRICE_4", "PRICING"); }
			set { base.UpdateField("SUBMIT_PRICE_4", "PRICING", value); }
		}
		public decimal SubmitPrice5
		{
			get { return base.GetDecimalProperty("SUBMIT_PRICE_5", "PRICING"); }
			set { base.UpdateField("SUBMIT_PRICE_5", "PRICING", value); }
		}
		public decimal SubmitPrice6
		{
			get { return base.GetDecimalProperty("SUBMIT_PRICE_6", "PRICING"); }
			set { base.UpdateField("SUBMIT_PRICE_6", "PRICING", value); }
		}
		public decimal SubmitPrice7
		{
			get { return base.GetDecimalProperty("SUBMIT_PRICE_7", "PRICING"); }
			set { base.UpdateField("SUBMIT_PRICE_7", "PRICING", value); }
		}
		public decimal SubmitPrice8
		{
			get { return base.GetDecimalProperty("SUBMIT_PRICE_8", "PRICING"); }
			set { base.UpdateField("SUBMIT_PRICE_8", "PRICING", value); }
		}
		public decimal SubmitPrice9
		{
			get { return base.GetDecimalProperty("SUBMIT_PRICE_9", "PRICING"); }
			set { base.UpdateField("SUBMIT_PRICE_9", "PRICING", value); }
		}
		public decimal SubmitPrice10
		{
			get { return base.GetDecimalProperty("SUBMIT_PRICE_10", "PRICING"); }
			set { base.UpdateField("SUBMIT_PRICE_10", "PRICING", value); }
		}
		/// <summary>
		/// Unit counts are ints. Multiplied by a decimal price, each count is converted to decimal,
		/// so the product keeps the price's scale: 12.50 times 4 gives 50.00.
		/// </summary>
		public int SpUnits1
		{
			get { return base.GetIntProperty("SP_UNITS_1", "PRICING"); }
			set { base.UpdateField("SP_UNITS_1", "PRICING", value); }
		}
		public int SpUnits2
		{
			get { return base.GetIntProperty("SP_UNITS_2", "PRICING"); }
			set { base.UpdateField("SP_UNITS_2", "PRICING", value); }
		}
		public int SpUnits3
		{
			get { return base.GetIntProperty("SP_UNITS_3", "PRICING"); }
			set { base.UpdateField("SP_UNITS_3", "PRICING", value); }
		}
		public int SpUnits4
		{
			get { return base.GetIntProperty("SP_UNITS_4", "PRICING"); }
			set { base.UpdateField("SP_UNITS_4", "PRICING", value); }
		}
		public int SpUnits5
		{
			get { return base.GetIntProperty("SP_UNITS_5", "PRICING"); }
			set { base.UpdateField("SP_UNITS_5", "PRICING", value); }
		}
		public int SpUnits6
		{
			get { return base.GetIntProperty("SP_UNITS_6", "PRICING"); }
			set { base.UpdateField("SP_UNITS_6", "PRICING", value); }
		}
		public int SpUnits7
		{
			get { return base.GetIntProperty("SP_UNITS_7", "PRICING"); }
			set { base.UpdateField("SP_UNITS_7", "PRICING", value); }
		}
		public int SpUnits8
		{
			get { return base.GetIntProperty("SP_UNITS_8", "PRICING"); }
			set { base.UpdateField("SP_UNITS_8", "PRICING", value); }
		}
		public int SpUnits9
		{
			get { return base.GetIntProperty("SP_UNITS_9", "PRICING"); }
			set { base.UpdateField("SP_UNITS_9", "PRICING", value); }
		}
		public int SpUnits10
		{
			get { return base.GetIntProperty("SP_UNITS_10", "PRICING"); }
			set { base.UpdateField("SP_UNITS_10", "PRICING", value); }
		}
		/// <summary>
		/// Fifteen compliant cost amounts. PotentialCostSaveN subtracts the noncompliant amount of
		/// the same index from each one.
		/// </summary>
		public decimal CostBreakdownComply1
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_1", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_COMPLY_1", "PRICING", value); }
		}
		public decimal CostBreakdownComply2
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_2", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_COMPLY_2", "PRICING", value); }
		}
		public decimal CostBreakdownComply3
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_3", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_COMPLY_3", "PRICING", value); }
		}
		public decimal CostBreakdownComply4
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_4", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_COMPLY_4", "PRICING", value); }
		}
		public decimal CostBreakdownComply5
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_5", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_COMPLY_5", "PRICING", value); }
		}
		public decimal CostBreakdownComply6
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_6", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_COMPLY_6", "PRICING", value); }
		}
		public decimal CostBreakdownComply7
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_7", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_COMPLY_7", "PRICING", value); }
		}
		public decimal CostBreakdownComply8
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_8", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_COMPLY_8", "PRICING", value); }
		}
		public decimal CostBreakdownComply9
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_9", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_COMPLY_9", "PRICING", value); }
		}
		public decimal CostBreakdownComply10
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_10", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_COMPLY_10", "PRICING", value); }
		}
		public decimal CostBreakdownComply11
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_11", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_COMPLY_11", "PRICING", value); }
		}
		public decimal CostBreakdownComply12
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_12", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_COMPLY_12", "PRICING", value); }
		}
		public decimal CostBreakdownComply13
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_13", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_COMPLY_13", "PRICING", value); }
		}
		public decimal CostBreakdownComply14
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_14", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_COMPLY_14", "PRICING", value); }
		}
		public decimal CostBreakdownComply15
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_15", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_COMPLY_15", "PRICING", value); }
		}
		/// <summary>
		/// Fifteen noncompliant cost amounts. CbnSelectN decides which of them
		/// TotalSelectedNonComply adds, and the same index feeds PotentialCostSaveN.
		/// </summary>
		public decimal CostBreakdownNoncomply1
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_1", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_NONCOMPLY_1", "PRICING", value); }
		}
		public decimal CostBreakdownNoncomply2
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_2", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_NONCOMPLY_2", "PRICING", value); }
		}
		public decimal CostBreakdownNoncomply3
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_3", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_NONCOMPLY_3", "PRICING", value); }
		}
		public decimal CostBreakdownNoncomply4
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_4", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_NONCOMPLY_4", "PRICING", value); }
		}
		public decimal CostBreakdownNoncomply5
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_5", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_NONCOMPLY_5", "PRICING", value); }
		}
		public decimal CostBreakdownNoncomply6
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_6", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_NONCOMPLY_6", "PRICING", value); }
		}
		public decimal CostBreakdownNoncomply7
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_7", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_NONCOMPLY_7", "PRICING", value); }
		}
		public decimal CostBreakdownNoncomply8
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_8", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_NONCOMPLY_8", "PRICING", value); }
		}
		public decimal CostBreakdownNoncomply9
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_9", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_NONCOMPLY_9", "PRICING", value); }
		}
		public decimal CostBreakdownNoncomply10
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_10", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_NONCOMPLY_10", "PRICING", value); }
		}
		public decimal CostBreakdownNoncomply11
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_11", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_NONCOMPLY_11", "PRICING", value); }
		}
		public decimal CostBreakdownNoncomply12
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_12", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_NONCOMPLY_12", "PRICING", value); }
		}
		public decimal CostBreakdownNoncomply13
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_13", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_NONCOMPLY_13", "PRICING", value); }
		}
		public decimal CostBreakdownNoncomply14
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_14", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_NONCOMPLY_14", "PRICING", value); }
		}
		public decimal CostBreakdownNoncomply15
		{
			get { return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_15", "PRICING"); }
			set { base.UpdateField("COST_BREAKDOWN_NONCOMPLY_15", "PRICING", value); }
		}
		/// <summary>
		/// Subtracted once from TotalPreNegotiated in ItemFinalPrice, before that result is scaled
		/// by SpUnits1.
		/// </summary>
		public decimal NegDiscount
		{
			get { return base.GetDecimalProperty("NEG_DISCOUNT", "PRICING"); }
			set { base.UpdateField("NEG_DISCOUNT", "PRICING", value); }
		}
		/// <summary>
		/// FinalPrice1 to 5 and FnUnits1 to 5 are only stored and read; none of the computed totals
		/// in this class use them.
		/// </summary>
		public decimal FinalPrice1
		{
			get { return base.GetDecimalProperty("FINAL_PRICE_1", "PRICING"); }
			set { base.UpdateField("FINAL_PRICE_1", "PRICING", value); }
		}
		public decimal FinalPrice2
		{
			get { return base.GetDecimalProperty("FINAL_PRICE_2", "PRICING"); }
			set { base.UpdateField("FINAL_PRICE_2", "PRICING", value); }
		}
		public decimal FinalPrice3
		{
			get { return base.GetDecimalProperty("FINAL_PRICE_3", "PRICING"); }
			set { base.UpdateField("FINAL_PRICE_3", "PRICING", value); }
		}
		public decimal FinalPrice4
		{
			get { return base.GetDecimalProperty("FINAL_PRICE_4", "PRICING"); }
			set { base.UpdateField("FINAL_PRICE_4", "PRICING", value); }
		}
		public decimal FinalPrice5
		{
			get { return base.GetDecimalProperty("FINAL_PRICE_5", "PRICING"); }
			set { base.UpdateField("FINAL_PRICE_5", "PRICING", value); }
		}
		public int FnUnits1
		{
			get { return base.GetIntProperty("FN_UNITS_1", "PRICING"); }
			set { base.UpdateField("FN_UNITS_1", "PRICING", value); }
		}
		public int FnUnits2
		{
			get { return base.GetIntProperty("FN_UNITS_2", "PRICING"); }
			set { base.UpdateField("FN_UNITS_2", "PRICING", value); }
		}
		public int FnUnits3
		{
			get { return base.GetIntProperty("FN_UNITS_3", "PRICING"); }
			set { base.UpdateField("FN_UNITS_3", "PRICING", value); }
		}
		public int FnUnits4
		{
			get { return base.GetIntProperty("FN_UNITS_4", "PRICING"); }
			set { base.UpdateField("FN_UNITS_4", "PRICING", value); }
		}
		public int FnUnits5
		{
			get { return base.GetIntProperty("FN_UNITS_5", "PRICING"); }
			set { base.UpdateField("FN_UNITS_5", "PRICING", value); }
		}
		/// <summary>
		/// Spares1 to 5 are summed as plain amounts, with no unit count, in TotalSparesPrice.
		/// </summary>
		public decimal Spares1
		{
			get { return base.GetDecimalProperty("SPARES_1", "PRICING"); }
			set { base.UpdateField("SPARES_1", "PRICING", value); }
		}
		public decimal Spares2
		{
			get { return base.GetDecimalProperty("SPARES_2", "PRICING"); }
			set { base.UpdateField("SPARES_2", "PRICING", value); }
		}
		public decimal Spares3
		{
			get { return base.GetDecimalProperty("SPARES_3", "PRICING"); }
			set { base.UpdateField("SPARES_3", "PRICING", value); }
		}
		public decimal Spares4
		{
			get { return base.GetDecimalProperty("SPARES_4", "PRICING"); }
			set { base.UpdateField("SPARES_4", "PRICING", value); }
		}
		public decimal Spares5
		{
			get { return base.GetDecimalProperty("SPARES_5", "PRICING"); }
			set { base.UpdateField("SPARES_5", "PRICING", value); }
		}
		/// <summary>
		/// Submit1 to 10 are strings read through the string getter; like CB, Final and SparesLabel
		/// below, they take no part in any calculation in this class.
		/// </summary>
		public string Submit1
		{
			get { return base.GetStringProperty("SUBMIT_1", "PRICING"); }
			set { base.UpdateField("SUBMIT_1", "PRICING", value); }
		}
		public string Submit2
		{
			get { return base.GetStringProperty("SUBMIT_2", "PRICING"); }
			set { base.UpdateField("SUBMIT_2", "PRICING", value); }
		}
		public string Submit3
		{
			get { return base.GetStringProperty("SUBMIT_3", "PRICING"); }
			set { base.UpdateField("SUBMIT_3", "PRICING", value); }
		}
		public string Submit4
		{
			get { return base.GetStringProperty("SUBMIT_4", "PRICING"); }
			set { base.UpdateField("SUBMIT_4", "PRICING", value); }
		}
		public string Submit5
		{
			get { return base.GetStringProperty("SUBMIT_5", "PRICING"); }
			set { base.UpdateField("SUBMIT_5", "PRICING", value); }
		}
		public string Submit6
		{
			get { return base.GetStringProperty("SUBMIT_6", "PRICING"); }
			set { base.UpdateField("SUBMIT_6", "PRICING", value); }
		}
		public string Submit7
		{
			get { return base.GetStringProperty("SUBMIT_7", "PRICING"); }
			set { base.UpdateField("SUBMIT_7", "PRICING", value); }
		}
		public string Submit8
		{
			get { return base.GetStringProperty("SUBMIT_8", "PRICING"); }
			set { base.UpdateField("SUBMIT_8", "PRICING", value); }
		}
		public string Submit9
		{
			get { return base.GetStringProperty("SUBMIT_9", "PRICING"); }
			set { base.UpdateField("SUBMIT_9", "PRICING", value); }
		}
		public string Submit10
		{
			get { return base.GetStringProperty("SUBMIT_10", "PRICING"); }
			set { base.UpdateField("SUBMIT_10", "PRICING", value); }
		}
		/// <summary>
		/// CB1 to CB15 are string columns, distinct from the CbnSelect flags and the cost breakdown
		/// amounts that share their indexes.
		/// </summary>
		public string CB1
		{
			get { return base.GetStringProperty("CB_1", "PRICING"); }
			set { base.UpdateField("CB_1", "PRICING", value); }
		}
		public string CB2
		{
			get { return base.GetStringProperty("CB_2", "PRICING"); }
			set { base.UpdateField("CB_2", "PRICING", value); }
		}
		public string CB3
		{
			get { return base.GetStringProperty("CB_3", "PRICING"); }
			set { base.UpdateField("CB_3", "PRICING", value); }
		}
		public string CB4
		{
			get { return base.GetStringProperty("CB_4", "PRICING"); }
			set { base.UpdateField("CB_4", "PRICING", value); }
		}
		public string CB5
		{
			get { return base.GetStringProperty("CB_5", "PRICING"); }
			set { base.UpdateField("CB_5", "PRICING", value); }
		}
		public string CB6
		{
			get { return base.GetStringProperty("CB_6", "PRICING"); }
			set { base.UpdateField("CB_6", "PRICING", value); }
		}
		public string CB7
		{
			get { return base.GetStringProperty("CB_7", "PRICING"); }
			set { base.UpdateField("CB_7", "PRICING", value); }
		}
		public string CB8
		{
			get { return base.GetStringProperty("CB_8", "PRICING"); }
			set { base.UpdateField("CB_8", "PRICING", value); }
		}
		public string CB9
		{
			get { return base.GetStringProperty("CB_9", "PRICING"); }
			set { base.UpdateField("CB_9", "PRICING", value); }
		}
		public string CB10
		{
			get { return base.GetStringProperty("CB_10", "PRICING"); }
			set { base.UpdateField("CB_10", "PRICING", value); }
		}
		public string CB11
		{
			get { return base.GetStringProperty("CB_11", "PRICING"); }
			set { base.UpdateField("CB_11", "PRICING", value); }
		}
		public string CB12
		{
			get { return base.GetStringProperty("CB_12", "PRICING"); }
			set { base.UpdateField("CB_12", "PRICING", value); }
		}
		public string CB13
		{
			get { return base.GetStringProperty("CB_13", "PRICING"); }
			set { base.UpdateField("CB_13", "PRICING", value); }
		}
		public string CB14
		{
			get { return base.GetStringProperty("CB_14", "PRICING"); }
			set { base.UpdateField("CB_14", "PRICING", value); }
		}
		public string CB15
		{
			get { return base.GetStringProperty("CB_15", "PRICING"); }
			set { base.UpdateField("CB_15", "PRICING", value); }
		}
		public string Final1
		{
			get { return base.GetStringProperty("FINAL_1", "PRICING"); }
			set { base.UpdateField("FINAL_1", "PRICING", value); }
		}
		public string Final2
		{
			get { return base.GetStringProperty("FINAL_2", "PRICING"); }
			set { base.UpdateField("FINAL_2", "PRICING", value); }
		}
		public string Final3
		{
			get { return base.GetStringProperty("FINAL_3", "PRICING"); }
			set { base.UpdateField("FINAL_3", "PRICING", value); }
		}
		public string Final4
		{
			get { return base.GetStringProperty("FINAL_4", "PRICING"); }
			set { base.UpdateField("FINAL_4", "PRICING", value); }
		}
		public string Final5
		{
			get { return base.GetStringProperty("FINAL_5", "PRICING"); }
			set { base.UpdateField("FINAL_5", "PRICING", value); }
		}
		/// <summary>
		/// Stored next to Spares1 to 5 but not used by TotalSparesPrice.
		/// </summary>
		public string SparesLabel1
		{
			get { return base.GetStringProperty("SPARES_LABEL_1", "PRICING"); }
			set { base.UpdateField("SPARES_LABEL_1", "PRICING", value); }
		}
		public string SparesLabel2
		{
			get { return base.GetStringProperty("SPARES_LABEL_2", "PRICING"); }
			set { base.UpdateField("SPARES_LABEL_2", "PRICING", value); }
		}
		public string SparesLabel3
		{
			get { return base.GetStringProperty("SPARES_LABEL_3", "PRICING"); }
			set { base.UpdateField("SPARES_LABEL_3", "PRICING", value); }
		}
		public string SparesLabel4
		{
			get { return base.GetStringProperty("SPARES_LABEL_4", "PRICING"); }
			set { base.UpdateField("SPARES_LABEL_4", "PRICING", value); }
		}
		public string SparesLabel5
		{
			get { return base.GetStringProperty("SPARES_LABEL_5", "PRICING"); }
			set { base.UpdateField("SPARES_LABEL_5", "PRICING", value); }
		}
		/// <summary>
		/// Flags that pick which of the fifteen cost lines count. For each flag that is true,
		/// TotalSelectedNonComply adds the noncompliant amount and TotalSelectedCBN adds the
		/// comply-minus-noncomply difference. These columns are not among those Copy carries over.
		/// </summary>
		public bool CbnSelect1
		{
			get { return base.GetBoolProperty("CBN_SELECT_1", "PRICING"); }
			set { base.UpdateField("CBN_SELECT_1", "PRICING", value); }
		}
		public bool CbnSelect2
		{
			get { return base.GetBoolProperty("CBN_SELECT_2", "PRICING"); }
			set { base.UpdateField("CBN_SELECT_2", "PRICING", value); }
		}
		public bool CbnSelect3
		{
			get { return base.GetBoolProperty("CBN_SELECT_3", "PRICING"); }
			set { base.UpdateField("CBN_SELECT_3", "PRICING", value); }
		}
		public bool CbnSelect4
		{
			get { return base.GetBoolProperty("CBN_SELECT_4", "PRICING"); }
			set { base.UpdateField("CBN_SELECT_4", "PRICING", value); }
		}
		public bool CbnSelect5
		{
			get { return base.GetBoolProperty("CBN_SELECT_5", "PRICING"); }
			set { base.UpdateField("CBN_SELECT_5", "PRICING", value); }
		}
		public bool CbnSelect6
		{
			get { return base.GetBoolProperty("CBN_SELECT_6", "PRICING"); }
			set { base.UpdateField("CBN_SELECT_6", "PRICING", value); }
		}
		public bool CbnSelect7
		{
			get { return base.GetBoolProperty("CBN_SELECT_7", "PRICING"); }
			set { base.UpdateField("CBN_SELECT_7", "PRICING", value); }
		}
		public bool CbnSelect8
		{
			get { return base.GetBoolProperty("CBN_SELECT_8", "PRICING"); }
			set { base.UpdateField("CBN_SELECT_8", "PRICING", value); }
		}
		public bool CbnSelect9
		{
			get { return base.GetBoolProperty("CBN_SELECT_9", "PRICING"); }
			set { base.UpdateField("CBN_SELECT_9", "PRICING", value); }
		}
		public bool CbnSelect10
		{
			get { return base.GetBoolProperty("CBN_SELECT_10", "PRICING"); }
			set { base.UpdateField("CBN_SELECT_10", "PRICING", value); }
		}
		public bool CbnSelect11
		{
			get { return base.GetBoolProperty("CBN_SELECT_11", "PRICING"); }
			set { base.UpdateField("CBN_SELECT_11", "PRICING", value); }
		}
		public bool CbnSelect12
		{
			get { return base.GetBoolProperty("CBN_SELECT_12", "PRICING"); }
			set { base.UpdateField("CBN_SELECT_12", "PRICING", value); }
		}
		public bool CbnSelect13
		{
			get { return base.GetBoolProperty("CBN_SELECT_13", "PRICING"); }
			set { base.UpdateField("CBN_SELECT_13", "PRICING", value); }
		}
		public bool CbnSelect14
		{
			get { return base.GetBoolProperty("CBN_SELECT_14", "PRICING"); }
			set { base.UpdateField("CBN_SELECT_14", "PRICING", value); }
		}
		public bool CbnSelect15
		{
			get { return base.GetBoolProperty("CBN_SELECT_15", "PRICING"); }
			set { base.UpdateField("CBN_SELECT_15", "PRICING", value); }
		}
		/// <summary>
		/// An int, not a bool. Lines with 1 feed TotalPreNegotiated and SumOfPrenegotiated, and
		/// lines with 0 feed FinalContractPrice. Any other value, such as 2, leaves the line out of
		/// all three.
		/// </summary>
		public int SpSelect1
		{
			get { return base.GetIntProperty("SP_SELECT_1", "PRICING"); }
			set { base.UpdateField("SP_SELECT_1", "PRICING", value); }
		}
		public int SpSelect2
		{
			get { return base.GetIntProperty("SP_SELECT_2", "PRICING"); }
			set { base.UpdateField("SP_SELECT_2", "PRICING", value); }
		}
		public int SpSelect3
		{
			get { return base.GetIntProperty("SP_SELECT_3", "PRICING"); }
			set { base.UpdateField("SP_SELECT_3", "PRICING", value); }
		}
		public int SpSelect4
		{
			get { return base.GetIntProperty("SP_SELECT_4", "PRICING"); }
			set { base.UpdateField("SP_SELECT_4", "PRICING", value); }
		}
		public int SpSelect5
		{
			get { return base.GetIntProperty("SP_SELECT_5", "PRICING"); }
			set { base.UpdateField("SP_SELECT_5", "PRICING", value); }
		}
		public int SpSelect6
		{
			get { return base.GetIntProperty("SP_SELECT_6", "PRICING"); }
			set { base.UpdateField("SP_SELECT_6", "PRICING", value); }
		}
		public int SpSelect7
		{
			get { return base.GetIntProperty("SP_SELECT_7", "PRICING"); }
			set { base.UpdateField("SP_SELECT_7", "PRICING", value); }
		}
		public int SpSelect8
		{
			get { return base.GetIntProperty("SP_SELECT_8", "PRICING"); }
			set { base.UpdateField("SP_SELECT_8", "PRICING", value); }
		}
		public int SpSelect9
		{
			get { return base.GetIntProperty("SP_SELECT_9", "PRICING"); }
			set { base.UpdateField("SP_SELECT_9", "PRICING", value); }
		}
		public int SpSelect10
		{
			get { return base.GetIntProperty("SP_SELECT_10", "PRICING"); }
			set { base.UpdateField("SP_SELECT_10", "PRICING", value); }
		}

		/// <summary>
		/// Builds the name from two USER lookups keyed by UpdateUserID, so it names the user stored
		/// in UPDATE_USER_ID, not the context user. A single space is always inserted, so an empty
		/// last name leaves a trailing space.
		/// </summary>
		public string UserName
		{
			get
			{
				string firstName = base.GetStringProperty("FIRSTNAME", "USER", this.UpdateUserID);
				return firstName + " " + base.GetStringProperty("LASTNAME", "USER", this.UpdateUserID);
			}
		}
        public decimal TotalSubmit1
        {
            get
            {
                return (this.SubmitPrice1) * (this.SpUnits1);
            }
        }
        public decimal TotalSubmit2
        {
            get
            {
                return (this.SubmitPrice2) * (this.SpUnits2);
            }
        }
        public decimal TotalSubmit3
        {
            get
            {
                return (this.SubmitPrice3) * (this.SpUnits3);
            }
        }
        public decimal TotalSubmit4
        {
            get
            {
                return (this.SubmitPrice4) * (this.SpUnits4);
            }
        }
        public decimal TotalSubmit5
        {
            get
            {
                return (this.SubmitPrice5) * (this.SpUnits5);
            }
        }
        public decimal TotalSubmit6
        {
            get
            {
                return (this.SubmitPrice6) * (this.SpUnits6);
            }
        }
        public decimal TotalSubmit7
        {
            get
            {
                return (this.SubmitPrice7) * (this.SpUnits7);
            }
        }
        public decimal TotalSubmit8
        {
            get
            {
                return (this.SubmitPrice8) * (this.SpUnits8);
            }
        }
        public decimal TotalSubmit9
        {
            get
            {
                return (this.SubmitPrice9) * (this.SpUnits9);
            }
        }
        public decimal TotalSubmit10
        {
            get
            {
                return (this.SubmitPrice10) * (this.SpUnits10);
            }
        }
        public decimal PotentialCostSave1
        {
            get {
                return this.CostBreakdownComply1 - this.CostBreakdownNoncomply1;
            }
        }

        public decimal PotentialCostSave2
        {
            get
            {
                return this.CostBreakdownComply2 - this.CostBreakdownNoncomply2;
            }
        }
        public decimal PotentialCostSave3
        {
            get
            {
                return this.CostBreakdownComply3 - this.CostBreakdownNoncomply3;
            }
        }
        public decimal PotentialCostSave4
        {
            get
            {
                return this.CostBreakdownComply4- this.CostBreakdownNoncomply4;
            }
        }
        public decimal PotentialCostSave5
        {
            get
            {
                return this.CostBreakdownComply5 - this.CostBreakdownNoncomply5;
            }
        }
        public decimal PotentialCostSave6
        {
            get
            {
                return this.CostBreakdownComply6 - this.CostBreakdownNoncomply6;
            }
        }
        public decimal PotentialCostSave7
        {
            get
            {
                return this.CostBreakdownComply7 - this.CostBreakdownNoncomply7;
            }
        }
        public decimal PotentialCostSave8
        {
            get
            {
                return this.CostBreakdownComply8 - this.CostBreakdownNoncomply8;
            }
        }
        public decimal PotentialCostSave9
        {
            get
            {
                return this.CostBreakdownComply9 - this.CostBreakdownNoncomply9;
            }
        }
        public decimal PotentialCostSave10
        {
            get
            {
                return this.CostBreakdownComply10 - this.CostBreakdownNoncomply10;
            }
        }
        public decimal PotentialCostSave11
        {
            get
            {
                return this.CostBreakdownComply11 - this.CostBreakdownNoncomply11;
            }
        }
        public decimal PotentialCostSave12
        {
            get
            {
                return this.CostBreakdownComply12 - this.CostBreakdownNoncomply12;
            }
        }
        public decimal PotentialCostSave13
        {
            get
            {
                return this.CostBreakdownComply13 - this.CostBreakdownNoncomply13;
            }
        }
        public decimal PotentialCostSave14
        {
            get
            {
                return this.CostBreakdownComply14 - this.CostBreakdownNoncomply14;
            }
        }
        public decimal PotentialCostSave15
        {
            get
            {
                return this.CostBreakdownComply15 - this.CostBreakdownNoncomply15;
            }
        }
        /// <summary>
        /// Sums all ten line totals whatever their SpSelect value, unlike SumOfPrenegotiated and
        /// FinalContractPrice, which split the lines by it.
        /// </summary>
        public decimal TotalSubmitPrice
        {
            get
            {
                return this.TotalSubmit1 + this.TotalSubmit2 + this.TotalSubmit3 + this.TotalSubmit4 + this.TotalSubmit5 + this.TotalSubmit6 + this.TotalSubmit7 + this.TotalSubmit8 + this.TotalSubmit9 + this.TotalSubmit10;
            }
        }
        /// <summary>
        /// Sums all fifteen differences regardless of the CbnSelect flags; TotalSelectedCBN is the
        /// filtered counterpart.
        /// </summary>
        public decimal TotalCBNPrice
        {
            get
            {
                return this.PotentialCostSave1 + this.PotentialCostSave2 + this.PotentialCostSave3 + this.PotentialCostSave4 + this.PotentialCostSave5 + this.PotentialCostSave6 + this.PotentialCostSave7 + this.PotentialCostSave8 + this.PotentialCostSave9 + this.PotentialCostSave10 + this.PotentialCostSave11 + this.PotentialCostSave12 + this.PotentialCostSave13 + this.PotentialCostSave14 + this.PotentialCostSave15;
            }
        }
        /// <summary>
        /// Starts at zero and adds the noncompliant amount of each cost line whose CbnSelect flag
        /// is true, so with no flag set it returns 0. For example, flags 1 and 3 set with amounts
        /// 80 and 20 give 100. TotalPreNegotiated and SumOfPrenegotiated both add this result.
        /// </summary>
        public decimal TotalSelectedNonComply
        {
            get
            {
                decimal dTotalNonCompliance = new decimal(0);
				if (this.CbnSelect1 == true)
				{
					dTotalNonCompliance += this.CostBreakdownNoncomply1;
				}
                if (this.CbnSelect2 == true)
                {
                    dTotalNonCompliance += this.CostBreakdownNoncomply2;
                }
                if (this.CbnSelect3 == true)
                {
                    dTotalNonCompliance += this.CostBreakdownNoncomply3;
                }
                if (this.CbnSelect4 == true)
                {
                    dTotalNonCompliance += this.CostBreakdownNoncomply4;
                }
                if (this.CbnSelect5 == true)
                {
                    dTotalNonCompliance += this.CostBreakdownNoncomply5;
                }
                if (this.CbnSelect6 == true)
                {
                    dTotalNonCompliance += this.CostBreakdownNoncomply6;
                }
                if (this.CbnSelect7 == true)
                {
                    dTotalNonCompliance += this.CostBreakdownNoncomply7;
                }
                if (this.CbnSelect8 == true)
                {
                    dTotalNonCompliance += this.CostBreakdownNoncomply8;
                }
                if (this.CbnSelect9 == true)
                {
                    dTotalNonCompliance += this.CostBreakdownNoncomply9;
                }
                if (this.CbnSelect10 == true)
                {
                    dTotalNonCompliance += this.CostBreakdownNoncomply10;
                }
                if (this.CbnSelect11 == true)
                {
                    dTotalNonCompliance += this.CostBreakdownNoncomply11;
                }
                if (this.CbnSelect12 == true)
                {
                    dTotalNonCompliance += this.CostBreakdownNoncomply12;
                }
                if (this.CbnSelect13 == true)
                {
                    dTotalNonCompliance += this.CostBreakdownNoncomply13;
                }
                if (this.CbnSelect14 == true)
                {
                    dTotalNonCompliance += this.CostBreakdownNoncomply14;
                }
                if (this.CbnSelect15 == true)
                {
                    dTotalNonCompliance += this.CostBreakdownNoncomply15;
                }
                return dTotalNonCompliance;
            }
        }
        /// <summary>
        /// Adds the unit SubmitPrice, not the line total, for each line whose SpSelect is 1, then
        /// adds TotalSelectedNonComply. With SubmitPrice1 10, SpUnits1 3, SpSelect1 1 and selected
        /// noncompliant amounts of 100, this gives 10 + 100 = 110, where SumOfPrenegotiated gives
        /// 30 + 100 = 130. ItemFinalPrice builds on this value.
        /// </summary>
        public decimal TotalPreNegotiated
        {
            get
            {
                decimal dTotalPreNeg = new decimal(0);
                if (this.SpSelect1 == 1)
                {
                    dTotalPreNeg += this.SubmitPrice1;
                }
                if (this.SpSelect2 == 1)
                {
                    dTotalPreNeg += this.SubmitPrice2;
                }

                if (this.SpSelect3 == 1)
                {
                    dTotalPreNeg += this.SubmitPrice3;
                }
                if (this.SpSelect4 == 1)
                {
                    dTotalPreNeg += this.SubmitPrice4;
                }
                if (this.SpSelect5 == 1)
                {
                    dTotalPreNeg += this.SubmitPrice5;
                }
                if (this.SpSelect6 == 1)
                {
                    dTotalPreNeg += this.SubmitPrice6;
                }
                if (this.SpSelect7 == 1)
                {
                    dTotalPreNeg += this.SubmitPrice7;
                }
                if (this.SpSelect8 == 1)
                {
                    dTotalPreNeg += this.SubmitPrice8;
                }
                if (this.SpSelect9 == 1)
                {
                    dTotalPreNeg += this.SubmitPrice9;
                }
                if (this.SpSelect10 == 1)
                {
                    dTotalPreNeg += this.SubmitPrice10;
                }
                return dTotalPreNeg + this.TotalSelectedNonComply ;

            }
        }
        /// <summary>
        /// Adds PotentialCostSaveN for each cost line whose CbnSelect flag is true, so a selected
        /// line whose noncompliant amount exceeds its compliant one lowers the total. For example,
        /// selected differences of 20 and -5 give 15. PreNegPrice adds this result to
        /// TotalSubmitPrice.
        /// </summary>
        public decimal TotalSelectedCBN
			{
            get
            {
                decimal dTotalSelectedCBN = new decimal(0);
                if (this.CbnSelect1 == true)
                {
                    dTotalSelectedCBN += this.PotentialCostSave1;
                }
                if (this.CbnSelect2 == true)
                {
                    dTotalSelectedCBN += this.PotentialCostSave2;
                }
                if (this.CbnSelect3 == true)
                {
                    dTotalSelectedCBN += this.PotentialCostSave3;
                }
                if (this.CbnSelect4 == true)
                {
                    dTotalSelectedCBN += this.PotentialCostSave4;
                }
                if (this.CbnSelect5 == true)
                {
                    dTotalSelectedCBN += this.PotentialCostSave5;
                }
                if (this.CbnSelect6 == true)
                {
                    dTotalSelectedCBN += this.PotentialCostSave6;
                }
                if (this.CbnSelect7 == true)
                {
                    dTotalSelectedCBN += this.PotentialCostSave7;
                }
                if (this.CbnSelect8 == true)
                {
                    dTotalSelectedCBN += this.PotentialCostSave8;
                }
                if (this.CbnSelect9 == true)
                {
                    dTotalSelectedCBN += this.PotentialCostSave9;
                }
                if (this.CbnSelect10 == true)
                {
                    dTotalSelectedCBN += this.PotentialCostSave10;
                }
                if (this.CbnSelect11 == true)
                {
                    dTotalSelectedCBN += this.PotentialCostSave11;
                }
                if (this.CbnSelect12 == true)
                {
                    dTotalSelectedCBN += this.PotentialCostSave12;
                }
                if (this.CbnSelect13 == true)
                {
                    dTotalSelectedCBN += this.PotentialCostSave13;
                }
                if (this.CbnSelect14 == true)
                {
                    dTotalSelectedCBN += this.PotentialCostSave14;
                }
                if (this.CbnSelect15 == true)
                {
                    dTotalSelectedCBN += this.PotentialCostSave15;
                }
                return dTotalSelectedCBN;
            }
        }
        /// <summary>
        /// Uses the same selection as TotalPreNegotiated but adds full line totals (price times
        /// units) for lines with SpSelect 1, then adds TotalSelectedNonComply.
        /// </summary>
        public decimal SumOfPrenegotiated
        {
            get
            {
                decimal PreNeg = new decimal(0);
                if (this.SpSelect1 == 1)
                {
                    PreNeg += this.TotalSubmit1;
                }
                if (this.SpSelect2 == 1)
                {
                    PreNeg += this.TotalSubmit2;
                }
                if (this.SpSelect3 == 1)
                {
                    PreNeg += this.TotalSubmit3;
                }
                if (this.SpSelect4 == 1)
                {
                    PreNeg += this.TotalSubmit4;
                }
                if (this.SpSelect5 == 1)
                {
                    PreNeg += this.TotalSubmit5;
                }
                if (this.SpSelect6 == 1)
                {
                    PreNeg += this.TotalSubmit6;
                }
                if (this.SpSelect7 == 1)
                {
                    PreNeg += this.TotalSubmit7;
                }
                if (this.SpSelect8 == 1)
                {
                    PreNeg += this.TotalSubmit8;
                }
                if (this.SpSelect9 == 1)
                {
                    PreNeg += this.TotalSubmit9;
                }
                if (this.SpSelect10 == 1)
                {
                    PreNeg += this.TotalSubmit10;
                }
				return this.TotalSelectedNonComply + PreNeg;
            }
        }

        /// <summary>
        /// TotalPreNegotiated minus the stored discount, so 110 minus 15 gives 95. No lower bound
        /// is applied, so a discount above the total yields a negative price.
        /// </summary>
        public decimal ItemFinalPrice
        {
            get
            {
                 return (this.TotalPreNegotiated-this.NegDiscount);
            }
        }
        public decimal TotalItemFinalPrice
        {
            get
            {
                return this.ItemFinalPrice * this.SpUnits1;
                
            }
        }
        public decimal FinalContractPrice
        {
            get
            {
				decimal dFinalContractPrice = new decimal(0);

                if (this.SpSelect1 == 0)
                {
                    dFinalContractPrice += this.TotalSubmit1;
                }
                if (this.SpSelect2 == 0)
                {
                    dFinalContractPrice += this.TotalSubmit2;
                }
                if (this.SpSelect3 == 0)
                {
                    dFinalContractPrice += this.TotalSubmit3;
                }
                if (this.SpSelect4 == 0)
                {
                    dFinalContractPrice += this.TotalSubmit4;
                }

                if (this.SpSelect5 == 0)
                {
                    dFinalContractPrice += this.TotalSubmit5;
                }

                if (this.SpSelect6 == 0)
                {
                    dFinalContractPrice += this.TotalSubmit6;
                }

                if (this.SpSelect7 == 0)
                {
                    dFinalContractPrice += this.TotalSubmit7;
                }

                if (this.SpSelect8 == 0)
                {
                    dFinalContractPrice += this.TotalSubmit8;
                }
                if (this.SpSelect9 == 0)
                {
                    dFinalContractPrice += this.TotalSubmit9;
                }
                if (this.SpSelect10 == 0)
                {
                    dFinalContractPrice += this.TotalSubmit10;
                }
				return dFinalContractPrice;
            }
        }
        /// <summary>
        /// Adds the five spares amounts as stored; the zero the variable starts with is replaced at
        /// once by the sum.
        /// </summary>
        public decimal TotalSparesPrice
        {
            get
            {
				decimal dTotalSparePrice = new decimal(0);
				dTotalSparePrice = this.Spares1 + this.Spares2 + this.Spares3 + this.Spares4 + this.Spares5;
                return dTotalSparePrice;
            }
        }
        /// <summary>
        /// FinalContractPrice plus all spares, so the 30 above and spares of 25 give 55.
        /// </summary>
        public decimal TotalFinalContractPrice
        {
            get
            {
                decimal TotalfinalContract = new decimal(0);
                TotalfinalContract = this.TotalSparesPrice + this.FinalContractPrice;
                return TotalfinalContract;
            }
        }
        /// <summary>
        /// Every submitted line total, regardless of SpSelect, plus the selected CBN differences. A
        /// TotalSubmitPrice of 80 and a TotalSelectedCBN of 15 give 95.
        /// </summary>
        public decimal PreNegPrice
        {
            get
            {
                decimal PreNeg = new decimal(0);
               PreNeg= this.TotalSubmitPrice + this.TotalSelectedCBN;
               return PreNeg;
            }
        }
        /// <summary>
        /// The same product as TotalItemFinalPrice plus TotalSparesPrice. ItemFinalPrice 95,
        /// SpUnits1 2 and spares of 25 give 190 + 25 = 215.
        /// </summary>
        public decimal FinalPriceWithSpares
        {
            get
            {
                decimal dFinalPriceWithSpares = new decimal(0);

                dFinalPriceWithSpares = (this.ItemFinalPrice * this.SpUnits1)+this.TotalSparesPrice;
                return dFinalPriceWithSpares;
            }
        }
        /// <summary>
        /// Looks up the UNIT name for this row's VENDOR_UNIT_ID on a new connection of its own,
        /// outside any transaction a Copy may hold. Failures of the query are not thrown to the
        /// caller. They are passed to Debug.Trace, formatted by the "GroupManager.Error" resource
        /// string with the message and SQL text, and the property then returns an empty string.
        /// </summary>
        public string VendorUnitName
        {
            get
            {
                // Reads the ID through the base getter directly rather than through VendorUnitID,
                // which uses the same column.
                int iVendorUnitID = base.GetIntProperty("VENDOR_UNIT_ID", "PRICING");
                SqlConnection oConn = new SqlConnection(Globals.ConnectionString);
                oConn.Open();
                SqlCommand cmd = new SqlCommand();
                string strVendorUnitName = string.Empty;
                try
                {
                    cmd.Connection = oConn;
                    cmd.CommandText = string.Format("SELECT NAME  FROM UNIT WHERE UNIT_ID = {0}", iVendorUnitID);
                    // If no UNIT row matches, ExecuteScalar returns null and ToString throws,
                    // which the catch turns into an empty result. A NULL NAME comes back as
                    // DBNull, whose ToString is also empty.
                    strVendorUnitName = cmd.ExecuteScalar().ToString();
                }
                catch (Exception e)
                {
                    Debug.Trace(string.Format(Globals.GetBasePageString("GroupManager.Error"), e.Message, cmd.CommandText));
                }
                // Reached after success or after a caught failure, since the catch does not
                // rethrow; the references are cleared afterwards.
                oConn.Close();
                oConn = null;
                cmd = null;

                return strVendorUnitName;
            }
        }
        /// <summary>
        /// Reads NAME from PROJECT through the three-argument base getter, passing this row's
        /// ProjectID as the key.
        /// </summary>
        public string ProjectName
        {
            get { 
                return base.GetStringProperty("NAME", "PROJECT", this.ProjectID);
            }
        }
        /// <summary>
        /// Takes CURRENCY_ID from this row's project and treats 0 as no currency, returning the
        /// localized "NotApplicable" string instead of doing a CURRENCY lookup. Any other ID is
        /// looked up as a NAME in CURRENCY, so a project with CURRENCY_ID 3 returns the name stored
        /// for currency 3.
        /// </summary>
        public string Currency
        {
            get
            {
                int iCurrencyID = base.GetIntProperty("CURRENCY_ID", "PROJECT", this.ProjectID);
                if (iCurrencyID == 0)
                {
                    return Globals.GetBasePageString("NotApplicable");
                }
                else
                {
                    return base.GetStringProperty("NAME", "CURRENCY", iCurrencyID);
                }
            }
        }
		#endregion
	}
}
