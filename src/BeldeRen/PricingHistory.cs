/*
 * Models one saved version of a vendor price quote as a row of PRICING_HISTORY. Stored values are
 * exposed as properties, and totals are derived from them. Each computed total calls the column
 * getters again, so two totals read in a row can reflect different stored values if a setter runs
 * between them. Two flag sets route the numbers. The CbnSelect booleans pick which cost-breakdown
 * lines count. The SpSelect integers send each submitted slot to the pre-negotiated totals (value
 * 1) or the final contract price (value 0). RollBack copies this version over a live PRICING row,
 * and a few read-only properties look up names by related ids.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// One saved version of a vendor's price quote. Each property reads or writes one column
    /// through the BaseObject helpers keyed by this object's ID. Nothing is cached in this class, so
    /// every getter, and every total built from getters, calls the helpers again on each read.
    /// </summary>
    public class PricingHistory : BeldeRen.BaseClasses.BaseObject
    {
        /// <summary>
        /// Back-reference to the owning collection. It is set only by the three-argument
        /// constructor and stays null when the two-argument one is used.
        /// </summary>
        internal PricingHistories m_pPricingHistories;
        #region Constructors

        /// <summary>
        /// Use this constructor when the entry belongs to a PricingHistories collection, so that
        /// m_pPricingHistories points to it.
        /// </summary>
        public PricingHistory(int ID, string Name, PricingHistories pPricingHistories)
            : base(ID, Name)
        {
            // The reference is stored as given, with no null check, so passing null here leaves
            // the entry in the same state the two-argument constructor produces.
            m_pPricingHistories = pPricingHistories;
        }
        /// <summary>
        /// Leaves m_pPricingHistories null. Nothing else in this class reads that field.
        /// </summary>
        public PricingHistory(int iID, string name)
            : base(iID, name)
        { }

        #endregion
        #region Methods
        /// <summary>
        /// PricingID names the live quote to overwrite, and this history entry is the version
        /// copied into it. UpdateUserID is recorded as the user who made the change. The method
        /// opens its own connection and does not join any transaction of the caller.
        /// </summary>
        public void RollBack(int PricingID, int UpdateUserID)
        {
            // The connection is built for this call alone from Globals.ConnectionString, the same
            // source VendorUnitName uses, so both reach whichever database that setting names.
            SqlConnection pConnection = new SqlConnection();
            pConnection.ConnectionString = Globals.ConnectionString;
            // The command text is assigned inside the try, so the catch can quote the exact SQL
            // that was sent.
            SqlCommand pCommand = new SqlCommand();
            pCommand.Connection = pConnection;
            // Open runs before the try. A failure to connect therefore reaches the caller as the
            // original exception, without the SQL-text wrapper the catch adds.
            pConnection.Open();
            try
            {
                // Restores the live PRICING row chosen by PricingID from the PRICING_HISTORY row
                // whose id is this object's ID. Every listed column is copied straight across.
                // UPDATE_TIME comes from the Globals.SqlTimeZoneOffset text and UPDATE_USER_ID
                // from UpdateUserID. A column added to both tables must also be added to this
                // list, or a rollback leaves that column as it is on the live row.
                pCommand.CommandText = string.Format(
                    @"UPDATE P SET P.PROJECT_ID = PH.PROJECT_ID, P.VERSION_ID = PH.VERSION_ID, P.TRACKID = PH.TRACKID,P.VENDoR_UNIT_ID = PH.VENDoR_UNIT_ID, P.UPDATE_TIME = " + Globals.SqlTimeZoneOffset + ", P.UPDATE_USER_ID = {2} ,P.SUBMIT_PRICE_1 = PH.SUBMIT_PRICE_1, P.SUBMIT_PRICE_2 = PH.SUBMIT_PRICE_2, P.SUBMIT_PRICE_3 = PH.SUBMIT_PRICE_3,  P.SUBMIT_PRICE_4 = PH.SUBMIT_PRICE_4, P.SUBMIT_PRICE_5 = PH.SUBMIT_PRICE_5, P.SUBMIT_PRICE_6 = PH.SUBMIT_PRICE_6, P.SUBMIT_PRICE_7 = PH.SUBMIT_PRICE_7, P.SUBMIT_PRICE_8 = PH.SUBMIT_PRICE_8, P.SUBMIT_PRICE_9 = PH.SUBMIT_PRICE_9, P.SUBMIT_PRICE_10 = PH.SUBMIT_PRICE_10,P.SP_UNITS_1 = PH.SP_UNITS_1, P.SP_UNITS_2 = PH.SP_UNITS_2, P.SP_UNITS_3 = PH.SP_UNITS_3, P.SP_UNITS_4 = PH.SP_UNITS_4, P.SP_UNITS_5 = PH.SP_UNITS_5, P.SP_UNITS_6 = PH.SP_UNITS_6,P.SP_UNITS_7 = PH.SP_UNITS_7, P.SP_UNITS_8 = PH.SP_UNITS_8, P.SP_UNITS_9 = PH.SP_UNITS_9, P.SP_UNITS_10 = PH.SP_UNITS_10, P.COST_BREAKDOWN_COMPLY_1 = PH.COST_BREAKDOWN_COMPLY_1, P.COST_BREAKDOWN_COMPLY_2 = PH.COST_BREAKDOWN_COMPLY_2, P.COST_BREAKDOWN_COMPLY_3 = PH.COST_BREAKDOWN_COMPLY_3, P.COST_BREAKDOWN_COMPLY_4 = PH.COST_BREAKDOWN_COMPLY_4, P.COST_BREAKDOWN_COMPLY_5 = PH.COST_BREAKDOWN_COMPLY_5, P.COST_BREAKDOWN_COMPLY_6 = PH.COST_BREAKDOWN_COMPLY_6, P.COST_BREAKDOWN_COMPLY_7 = PH.COST_BREAKDOWN_COMPLY_7, P.COST_BREAKDOWN_COMPLY_8 = PH.COST_BREAKDOWN_COMPLY_8, P.COST_BREAKDOWN_COMPLY_9 = PH.COST_BREAKDOWN_COMPLY_9, P.COST_BREAKDOWN_COMPLY_10 = PH.COST_BREAKDOWN_COMPLY_10, P.COST_BREAKDOWN_COMPLY_11 = PH.COST_BREAKDOWN_COMPLY_11, P.COST_BREAKDOWN_COMPLY_12 = PH.COST_BREAKDOWN_COMPLY_12, P.COST_BREAKDOWN_COMPLY_13 = PH.COST_BREAKDOWN_COMPLY_13, P.COST_BREAKDOWN_COMPLY_14 = PH.COST_BREAKDOWN_COMPLY_14, P.COST_BREAKDOWN_COMPLY_15 = PH.COST_BREAKDOWN_COMPLY_15, P.COST_BREAKDOWN_NONCOMPLY_1 = PH.COST_BREAKDOWN_NONCOMPLY_1, P.COST_BREAKDOWN_NONCOMPLY_2 = PH.COST_BREAKDOWN_NONCOMPLY_2, P.COST_BREAKDOWN_NONCOMPLY_3 = PH.COST_BREAKDOWN_NONCOMPLY_3, P.COST_BREAKDOWN_NONCOMPLY_4 = PH.COST_BREAKDOWN_NONCOMPLY_4, P.COST_BREAKDOWN_NONCOMPLY_5 = PH.COST_BREAKDOWN_NONCOMPLY_5, P.COST_BREAKDOWN_NONCOMPLY_6 = PH.COST_BREAKDOWN_NONCOMPLY_6, P.COST_BREAKDOWN_NONCOMPLY_7 = PH.COST_BREAKDOWN_NONCOMPLY_7, P.COST_BREAKDOWN_NONCOMPLY_8 = PH.COST_BREAKDOWN_NONCOMPLY_8, P.COST_BREAKDOWN_NONCOMPLY_9 = PH.COST_BREAKDOWN_NONCOMPLY_9, P.COST_BREAKDOWN_NONCOMPLY_10 = PH.COST_BREAKDOWN_NONCOMPLY_10, P.COST_BREAKDOWN_NONCOMPLY_11 = PH.COST_BREAKDOWN_NONCOMPLY_11, P.COST_BREAKDOWN_NONCOMPLY_12 = PH.COST_BREAKDOWN_NONCOMPLY_12, P.COST_BREAKDOWN_NONCOMPLY_13 = PH.COST_BREAKDOWN_NONCOMPLY_13, P.COST_BREAKDOWN_NONCOMPLY_14 = PH.COST_BREAKDOWN_NONCOMPLY_14, P.COST_BREAKDOWN_NONCOMPLY_15 = PH.COST_BREAKDOWN_NONCOMPLY_15, P.NEG_DISCOUNT = PH.NEG_DISCOUNT, P.FINAL_PRICE_1 = PH.FINAL_PRICE_1, P.FINAL_PRICE_2 = PH.FINAL_PRICE_2, P.FINAL_PRICE_3 = PH.FINAL_PRICE_3, P.FINAL_PRICE_4 = PH.FINAL_PRICE_4, P.FINAL_PRICE_5 = PH.FINAL_PRICE_5,P.FN_UNITS_1 = PH.FN_UNITS_1, P.FN_UNITS_2 = PH.FN_UNITS_2, P.FN_UNITS_3 = PH.FN_UNITS_3, P.FN_UNITS_4 = PH.FN_UNITS_4, P.FN_UNITS_5 = PH.FN_UNITS_5, P.SPARES_1 = PH.SPARES_1, P.SPARES_2 = PH.SPARES_2, P.SPARES_3 = PH.SPARES_3, P.SPARES_4 = PH.SPARES_4, P.SPARES_5 = PH.SPARES_5,P.SUBMIT_1 = PH.SUBMIT_1, P.SUBMIT_2 = PH.SUBMIT_2, P.SUBMIT_3 = PH.SUBMIT_3, P.SUBMIT_4 = PH.SUBMIT_4, P.SUBMIT_5 = PH.SUBMIT_5, P.SUBMIT_6 = PH.SUBMIT_6, P.SUBMIT_7 = PH.SUBMIT_7, P.SUBMIT_8 = PH.SUBMIT_8, P.SUBMIT_9 = PH.SUBMIT_9, P.SUBMIT_10 = PH.SUBMIT_10,P.CB_1 = PH.CB_1, P.CB_2 = PH.CB_2, P.CB_3 = PH.CB_3, P.CB_4 = PH.CB_4, P.CB_5 = PH.CB_5 , P.CB_6 = PH.CB_6, P.CB_7 = PH.CB_7, P.CB_8 = PH.CB_8,P.CB_9 = PH.CB_9, P.CB_10 = PH.CB_10, P.CB_11 = PH.CB_11, P.CB_12 = PH.CB_12, P.CB_13 = PH.CB_13, P.CB_14 = PH.CB_14, P.CB_15 = PH.CB_15, P.FINAL_1 = PH.FINAL_1, P.FINAL_2 = PH.FINAL_2, P.FINAL_3 = PH.FINAL_3, P.FINAL_4 = PH.FINAL_4, P.FINAL_5 = PH.FINAL_5,P.SPARES_LABEL_1 = PH.SPARES_LABEL_1, P.SPARES_LABEL_2 = PH.SPARES_LABEL_2, P.SPARES_LABEL_3 = PH.SPARES_LABEL_3, P.SPARES_LABEL_4 = PH.SPARES_LABEL_4, P.SPARES_LABEL_5 = PH.SPARES_LABEL_5 ,P.CBN_SELECT_1 = PH.CBN_SELECT_1, P.CBN_SELECT_2 = PH.CBN_SELECT_2, P.CBN_SELECT_3 = PH.CBN_SELECT_3, P.CBN_SELECT_4 = PH.CBN_SELECT_4, P.CBN_SELECT_5 = PH.CBN_SELECT_5, P.CBN_SELECT_6 = PH.CBN_SELECT_6, P.CBN_SELECT_7 = PH.CBN_SELECT_7, P.CBN_SELECT_8 = PH.CBN_SELECT_8,P.CBN_SELECT_9 = PH.CBN_SELECT_9, P.CBN_SELECT_10 = PH.CBN_SELECT_10, P.CBN_SELECT_11 = PH.CBN_SELECT_11, P.CBN_SELECT_12 = PH.CBN_SELECT_12, P.CBN_SELECT_13 = PH.CBN_SELECT_13, P.CBN_SELECT_14 = PH.CBN_SELECT_14, P.CBN_SELECT_15 = PH.CBN_SELECT_15, P.SP_SELECT_1 = PH.SP_SELECT_1, P.SP_SELECT_2 = PH.SP_SELECT_2, P.SP_SELECT_3 = PH.SP_SELECT_3, P.SP_SELECT_4 = PH.SP_SELECT_4, P.SP_SELECT_5 = PH.SP_SELECT_5, P.SP_SELECT_6 = PH.SP_SELECT_6, P.SP_SELECT_7 = PH.SP_SELECT_7, P.SP_SELECT_8 = PH.SP_SELECT_8, P.SP_SELECT_9 = PH.SP_SELECT_9, P.SP_SELECT_10 = PH.SP_SELECT_10  FROM PRICING AS P, PRICING_HISTORY AS PH WHERE PRICING_ID = {0} AND PRICING_HISTORY_ID = {1} ",
                    PricingID, this.ID, UpdateUserID);
                // If no row matches either id, the statement updates nothing and raises no error.
                // The returned row count is not checked, so the caller gets no signal that nothing
                // was restored.
                pCommand.ExecuteNonQuery();
            }
            catch (System.Exception ex)
            {
                // The full SQL text becomes the message of the new exception, and the database
                // error is kept as its inner exception. Callers that show the message will
                // therefore show the SQL.
                throw new System.Exception(pCommand.CommandText, ex);
            }
            // This runs once ExecuteNonQuery has returned. With no explicit transaction, SQL
            // Server has committed the single UPDATE by this point, so closing the connection
            // cannot undo the restored values.
            pConnection.Close();
            // Clearing the locals only drops the references. It has no effect on the row already
            // written.
            pCommand = null;
            pConnection = null;
        }
        #endregion
        #region Properties
        /// <summary>
        /// The project this version belongs to. ProjectName and Currency both start from this
        /// value.
        /// </summary>
        public int ProjectID
        {
            get
            {
                // Reads PROJECT_ID from this history row. Because nothing is stored locally, a
                // later write through the setter is seen on the next read.
                return base.GetIntProperty("PROJECT_ID", "PRICING_HISTORY");
            }
            set
            {
                // The setter changes the history row only. The live PRICING row takes the new
                // project only if RollBack is run from this entry afterwards, since RollBack
                // copies PROJECT_ID across.
                base.UpdateField("PROJECT_ID", "PRICING_HISTORY", value);
            }
        }
        public int VersionID
        {
            get
            {
                // VERSION_ID is in RollBack's column list, so after a rollback the live row
                // carries this entry's version value instead of keeping its own.
                return base.GetIntProperty("VERSION_ID", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("VERSION_ID", "PRICING_HISTORY", value);
            }
        }
        public int TrackID
        {
            get
            {
                // The column is spelled TRACKID, without the underscore the other id columns have.
                // RollBack's SET list uses the same spelling on both tables.
                return base.GetIntProperty("TRACKID", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("TRACKID", "PRICING_HISTORY", value);
            }
        }
        public int HeadingID
        {
            get
            {
                // HEADING_ID is not among the columns RollBack copies. Restoring this version
                // therefore leaves the live row's heading as it is, whatever value this history
                // row holds.
                return base.GetIntProperty("HEADING_ID", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("HEADING_ID", "PRICING_HISTORY", value);
            }
        }
        /// <summary>
        /// The UNIT row that VendorUnitName looks up by this id.
        /// </summary>
        public int VendorUnitID
        {
            get
            {
                // Both this getter and VendorUnitName read VENDOR_UNIT_ID. RollBack also copies
                // this column, so after a rollback the live row points at the same unit as this
                // entry.
                return base.GetIntProperty("VENDOR_UNIT_ID", "PRICING_HISTORY");
            }
            set
            {
                // Writing a new id changes what VendorUnitName returns on its next read, because
                // that property queries UNIT afresh every time.
                base.UpdateField("VENDOR_UNIT_ID", "PRICING_HISTORY", value);
            }
        }
        /// <summary>
        /// Set on the live row by RollBack from Globals.SqlTimeZoneOffset, not from the client
        /// clock.
        /// </summary>
        public DateTime UpdateTime
        {
            get
            {
                // RollBack never copies this column to the live row. After a rollback, the live
                // row's UPDATE_TIME therefore does not match this entry's value.
                return base.GetDateProperty("UPDATE_TIME", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("UPDATE_TIME", "PRICING_HISTORY", value);
            }
        }
        /// <summary>
        /// The user whose name UserName returns. RollBack writes its caller's user id to the live
        /// row, not to this history row.
        /// </summary>
        public int UpdateUserID
        {
            get
            {
                // UserName reads this column twice per call, once for each name part, so a change
                // through the setter shows in the next UserName read.
                return base.GetIntProperty("UPDATE_USER_ID", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("UPDATE_USER_ID", "PRICING_HISTORY", value);
            }
        }
        /// <summary>
        /// Submitted unit prices for slots 1 to 10. Each one pairs with the SP_UNITS column of the
        /// same number in the TotalSubmit properties.
        /// </summary>
        public Decimal SubmitPrice1
        {
            get
            {
                // Returned as a Decimal through GetDecimalProperty. TotalSubmit1 reads
                // SUBMIT_PRICE_1 itself rather than calling this getter, so both depend on the
                // same helper.
                return base.GetDecimalProperty("SUBMIT_PRICE_1", "PRICING_HISTORY");
            }
            set
            {
                // A new price shows up on the next read of TotalSubmit1, TotalSubmitPrice and
                // PreNegPrice. When SpSelect1 is 1 it also shows in TotalPreNegotiated,
                // ItemFinalPrice and SumOfPrenegotiated, and when SpSelect1 is 0 in
                // FinalContractPrice. None of these totals keeps an earlier result.
                base.UpdateField("SUBMIT_PRICE_1", "PRICING_HISTORY", value);
            }
        }
        public Decimal SubmitPrice2
        {
            get
            {
                // Slots 2 to 10 work like slot 1. Each price feeds its own TotalSubmit line and,
                // when its SpSelect is 1, TotalPreNegotiated as a bare unit price.
                return base.GetDecimalProperty("SUBMIT_PRICE_2", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SUBMIT_PRICE_2", "PRICING_HISTORY", value);
            }
        }
        public Decimal SubmitPrice3
        {
            get
            {
                return base.GetDecimalProperty("SUBMIT_PRICE_3", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SUBMIT_PRICE_3", "PRICING_HISTORY", value);
            }
        }
        public Decimal SubmitPrice4
        {
            get
            {
                return base.GetDecimalProperty("SUBMIT_PRICE_4", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SUBMIT_PRICE_4", "PRICING_HISTORY", value);
            }
        }
        public Decimal SubmitPrice5
        {
            get
            {
                return base.GetDecimalProperty("SUBMIT_PRICE_5", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SUBMIT_PRICE_5", "PRICING_HISTORY", value);
            }
        }
        public Decimal SubmitPrice6
        {
            get
            {
                return base.GetDecimalProperty("SUBMIT_PRICE_6", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SUBMIT_PRICE_6", "PRICING_HISTORY", value);
            }
        }
        public Decimal SubmitPrice7
        {
            get
            {
                return base.GetDecimalProperty("SUBMIT_PRICE_7", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SUBMIT_PRICE_7", "PRICING_HISTORY", value);
            }
        }
        public Decimal SubmitPrice8
        {
            get
            {
                return base.GetDecimalProperty("SUBMIT_PRICE_8", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SUBMIT_PRICE_8", "PRICING_HISTORY", value);
            }
        }
        public Decimal SubmitPrice9
        {
            get
            {
                return base.GetDecimalProperty("SUBMIT_PRICE_9", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SUBMIT_PRICE_9", "PRICING_HISTORY", value);
            }
        }
        public Decimal SubmitPrice10
        {
            get
            {
                // Slot 10 is the last submitted slot. Every slot-based total stops at ten, so a
                // price stored in any further column would count nowhere here.
                return base.GetDecimalProperty("SUBMIT_PRICE_10", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SUBMIT_PRICE_10", "PRICING_HISTORY", value);
            }
        }
        /// <summary>
        /// Unit counts for submitted slots 1 to 10. SpUnits1 alone also scales the final item price
        /// in TotalItemFinalPrice and FinalPriceWithSpares.
        /// </summary>
        public int SpUnits1
        {
            get
            {
                // A zero here makes TotalItemFinalPrice zero and leaves only the spares in
                // FinalPriceWithSpares. Example: ItemFinalPrice 90 with 0 units and spares of 50
                // gives FinalPriceWithSpares = 50.
                return base.GetIntProperty("SP_UNITS_1", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_UNITS_1", "PRICING_HISTORY", value);
            }
        }
        public int SpUnits2
        {
            get
            {
                // From slot 2 on, a unit count matters only to its own TotalSubmit line total. No
                // per-item total multiplies by it.
                return base.GetIntProperty("SP_UNITS_2", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_UNITS_2", "PRICING_HISTORY", value);
            }
        }
        public int SpUnits3
        {
            get
            {
                return base.GetIntProperty("SP_UNITS_3", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_UNITS_3", "PRICING_HISTORY", value);
            }
        }
        public int SpUnits4
        {
            get
            {
                return base.GetIntProperty("SP_UNITS_4", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_UNITS_4", "PRICING_HISTORY", value);
            }
        }
        public int SpUnits5
        {
            get
            {
                return base.GetIntProperty("SP_UNITS_5", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_UNITS_5", "PRICING_HISTORY", value);
            }
        }
        public int SpUnits6
        {
            get
            {
                return base.GetIntProperty("SP_UNITS_6", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_UNITS_6", "PRICING_HISTORY", value);
            }
        }
        public int SpUnits7
        {
            get
            {
                return base.GetIntProperty("SP_UNITS_7", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_UNITS_7", "PRICING_HISTORY", value);
            }
        }
        public int SpUnits8
        {
            get
            {
                return base.GetIntProperty("SP_UNITS_8", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_UNITS_8", "PRICING_HISTORY", value);
            }
        }
        public int SpUnits9
        {
            get
            {
                return base.GetIntProperty("SP_UNITS_9", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_UNITS_9", "PRICING_HISTORY", value);
            }
        }
        public int SpUnits10
        {
            get
            {
                return base.GetIntProperty("SP_UNITS_10", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_UNITS_10", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownComply1
        {
            get
            {
                // This is the first operand of PotentialCostSave1. No selected total adds the
                // complying amount on its own, unlike its non-complying partner.
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_1", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_COMPLY_1", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownComply2
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_2", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_COMPLY_2", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownComply3
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_3", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_COMPLY_3", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownComply4
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_4", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_COMPLY_4", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownComply5
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_5", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_COMPLY_5", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownComply6
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_6", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_COMPLY_6", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownComply7
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_7", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_COMPLY_7", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownComply8
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_8", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_COMPLY_8", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownComply9
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_9", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_COMPLY_9", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownComply10
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_10", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_COMPLY_10", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownComply11
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_11", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_COMPLY_11", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownComply12
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_12", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_COMPLY_12", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownComply13
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_13", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_COMPLY_13", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownComply14
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_14", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_COMPLY_14", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownComply15
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_15", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_COMPLY_15", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownNonComply1
        {
            get
            {
                // This value is used twice. PotentialCostSave1 subtracts it, and
                // TotalSelectedNonComply adds it whole when CbnSelect1 is set. Example: comply 800
                // and non-comply 650 give a saving of 150, and if the line is selected, 650 goes
                // into TotalSelectedNonComply.
                return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_1", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_NONCOMPLY_1", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownNonComply2
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_2", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_NONCOMPLY_2", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownNonComply3
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_3", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_NONCOMPLY_3", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownNonComply4
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_4", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_NONCOMPLY_4", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownNonComply5
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_5", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_NONCOMPLY_5", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownNonComply6
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_6", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_NONCOMPLY_6", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownNonComply7
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_7", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_NONCOMPLY_7", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownNonComply8
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_8", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_NONCOMPLY_8", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownNonComply9
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_9", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_NONCOMPLY_9", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownNonComply10
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_10", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_NONCOMPLY_10", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownNonComply11
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_11", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_NONCOMPLY_11", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownNonComply12
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_12", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_NONCOMPLY_12", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownNonComply13
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_13", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_NONCOMPLY_13", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownNonComply14
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_14", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_NONCOMPLY_14", "PRICING_HISTORY", value);
            }
        }
        public Decimal CostBreakdownNonComply15
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_15", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("COST_BREAKDOWN_NONCOMPLY_15", "PRICING_HISTORY", value);
            }
        }
        /// <summary>
        /// Single negotiated discount taken off the per-item price in ItemFinalPrice.
        /// </summary>
        public Decimal NegDiscount
        {
            get
            {
                // Through TotalItemFinalPrice and FinalPriceWithSpares, the discount ends up
                // multiplied by SpUnits1, because each unit carries the discounted per-item price.
                // Example: a discount of 10 with 3 units lowers both totals by 30.
                return base.GetDecimalProperty("NEG_DISCOUNT", "PRICING_HISTORY");
            }
            set
            {
                // A discount larger than TotalPreNegotiated makes ItemFinalPrice negative. No
                // setter or getter here bounds the value.
                base.UpdateField("NEG_DISCOUNT", "PRICING_HISTORY", value);
            }
        }
        /// <summary>
        /// Stored final prices for slots 1 to 5. None of the computed totals in this class reads
        /// them.
        /// </summary>
        public Decimal FinalPrice1
        {
            get
            {
                // These are Decimal columns, while the FN_UNITS counts beside them are read and
                // written as int. RollBack copies both sets across unchanged.
                return base.GetDecimalProperty("FINAL_PRICE_1", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("FINAL_PRICE_1", "PRICING_HISTORY", value);
            }
        }
        public Decimal FinalPrice2
        {
            get
            {
                return base.GetDecimalProperty("FINAL_PRICE_2", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("FINAL_PRICE_2", "PRICING_HISTORY", value);
            }
        }
        public Decimal FinalPrice3
        {
            get
            {
                return base.GetDecimalProperty("FINAL_PRICE_3", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("FINAL_PRICE_3", "PRICING_HISTORY", value);
            }
        }
        public Decimal FinalPrice4
        {
            get
            {
                return base.GetDecimalProperty("FINAL_PRICE_4", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("FINAL_PRICE_4", "PRICING_HISTORY", value);
            }
        }
        public Decimal FinalPrice5
        {
            get
            {
                return base.GetDecimalProperty("FINAL_PRICE_5", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("FINAL_PRICE_5", "PRICING_HISTORY", value);
            }
        }
        /// <summary>
        /// Stored final unit counts for slots 1 to 5. None of the computed totals in this class
        /// reads them.
        /// </summary>
        public int FnUnits1
        {
            get
            {
                // Read through GetIntProperty. Like the final prices, these counts matter only to
                // RollBack's copy and to callers that read them directly.
                return base.GetIntProperty("FN_UNITS_1", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("FN_UNITS_1", "PRICING_HISTORY", value);
            }
        }
        public int FnUnits2
        {
            get
            {
                return base.GetIntProperty("FN_UNITS_2", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("FN_UNITS_2", "PRICING_HISTORY", value);
            }
        }
        public int FnUnits3
        {
            get
            {
                return base.GetIntProperty("FN_UNITS_3", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("FN_UNITS_3", "PRICING_HISTORY", value);
            }
        }
        public int FnUnits4
        {
            get
            {
                return base.GetIntProperty("FN_UNITS_4", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("FN_UNITS_4", "PRICING_HISTORY", value);
            }
        }
        public int FnUnits5
        {
            get
            {
                return base.GetIntProperty("FN_UNITS_5", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("FN_UNITS_5", "PRICING_HISTORY", value);
            }
        }
        /// <summary>
        /// Spares amounts for slots 1 to 5, added without any unit count in TotalSparesPrice.
        /// </summary>
        public Decimal Spares1
        {
            get
            {
                // A negative amount lowers TotalSparesPrice and therefore TotalFinalContractPrice
                // and FinalPriceWithSpares. No property here limits the sign.
                return base.GetDecimalProperty("SPARES_1", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SPARES_1", "PRICING_HISTORY", value);
            }
        }
        public Decimal Spares2
        {
            get
            {
                return base.GetDecimalProperty("SPARES_2", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SPARES_2", "PRICING_HISTORY", value);
            }
        }
        public Decimal Spares3
        {
            get
            {
                return base.GetDecimalProperty("SPARES_3", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SPARES_3", "PRICING_HISTORY", value);
            }
        }
        public Decimal Spares4
        {
            get
            {
                return base.GetDecimalProperty("SPARES_4", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SPARES_4", "PRICING_HISTORY", value);
            }
        }
        public Decimal Spares5
        {
            get
            {
                return base.GetDecimalProperty("SPARES_5", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SPARES_5", "PRICING_HISTORY", value);
            }
        }
        /// <summary>
        /// Text fields for submitted slots 1 to 10, numbered like the SUBMIT_PRICE columns.
        /// </summary>
        public string Submit1
        {
            get
            {
                // These strings pass straight through GetStringProperty. None of the computed
                // totals reads a text column, so changing one never moves a price.
                return base.GetStringProperty("SUBMIT_1", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SUBMIT_1", "PRICING_HISTORY", value);
            }
        }
        public string Submit2
        {
            get
            {
                return base.GetStringProperty("SUBMIT_2", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SUBMIT_2", "PRICING_HISTORY", value);
            }
        }
        public string Submit3
        {
            get
            {
                return base.GetStringProperty("SUBMIT_3", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SUBMIT_3", "PRICING_HISTORY", value);
            }
        }
        public string Submit4
        {
            get
            {
                return base.GetStringProperty("SUBMIT_4", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SUBMIT_4", "PRICING_HISTORY", value);
            }
        }
        public string Submit5
        {
            get
            {
                return base.GetStringProperty("SUBMIT_5", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SUBMIT_5", "PRICING_HISTORY", value);
            }
        }
        public string Submit6
        {
            get
            {
                return base.GetStringProperty("SUBMIT_6", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SUBMIT_6", "PRICING_HISTORY", value);
            }
        }
        public string Submit7
        {
            get
            {
                return base.GetStringProperty("SUBMIT_7", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SUBMIT_7", "PRICING_HISTORY", value);
            }
        }
        public string Submit8
        {
            get
            {
                return base.GetStringProperty("SUBMIT_8", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SUBMIT_8", "PRICING_HISTORY", value);
            }
        }
        public string Submit9
        {
            get
            {
                return base.GetStringProperty("SUBMIT_9", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SUBMIT_9", "PRICING_HISTORY", value);
            }
        }
        public string Submit10
        {
            get
            {
                return base.GetStringProperty("SUBMIT_10", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SUBMIT_10", "PRICING_HISTORY", value);
            }
        }
        /// <summary>
        /// CB_1 to CB_15 are text columns, matching the count of the cost-breakdown lines. No
        /// computed property reads them, and RollBack copies each across.
        /// </summary>
        public string CB1
        {
            get
            {
                return base.GetStringProperty("CB_1", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CB_1", "PRICING_HISTORY", value);
            }
        }
        public string CB2
        {
            get
            {
                return base.GetStringProperty("CB_2", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CB_2", "PRICING_HISTORY", value);
            }
        }
        public string CB3
        {
            get
            {
                return base.GetStringProperty("CB_3", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CB_3", "PRICING_HISTORY", value);
            }
        }
        public string CB4
        {
            get
            {
                return base.GetStringProperty("CB_4", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CB_4", "PRICING_HISTORY", value);
            }
        }
        public string CB5
        {
            get
            {
                return base.GetStringProperty("CB_5", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CB_5", "PRICING_HISTORY", value);
            }
        }
        public string CB6
        {
            get
            {
                return base.GetStringProperty("CB_6", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CB_6", "PRICING_HISTORY", value);
            }
        }
        public string CB7
        {
            get
            {
                return base.GetStringProperty("CB_7", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CB_7", "PRICING_HISTORY", value);
            }
        }
        public string CB8
        {
            get
            {
                return base.GetStringProperty("CB_8", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CB_8", "PRICING_HISTORY", value);
            }
        }
        public string CB9
        {
            get
            {
                return base.GetStringProperty("CB_9", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CB_9", "PRICING_HISTORY", value);
            }
        }
        public string CB10
        {
            get
            {
                return base.GetStringProperty("CB_10", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CB_10", "PRICING_HISTORY", value);
            }
        }
        public string CB11
        {
            get
            {
                return base.GetStringProperty("CB_11", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CB_11", "PRICING_HISTORY", value);
            }
        }
        public string CB12
        {
            get
            {
                return base.GetStringProperty("CB_12", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CB_12", "PRICING_HISTORY", value);
            }
        }
        public string CB13
        {
            get
            {
                return base.GetStringProperty("CB_13", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CB_13", "PRICING_HISTORY", value);
            }
        }
        public string CB14
        {
            get
            {
                return base.GetStringProperty("CB_14", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CB_14", "PRICING_HISTORY", value);
            }
        }
        public string CB15
        {
            get
            {
                return base.GetStringProperty("CB_15", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CB_15", "PRICING_HISTORY", value);
            }
        }
        /// <summary>
        /// Text fields for final slots 1 to 5, numbered like the FINAL_PRICE columns.
        /// </summary>
        public string Final1
        {
            get
            {
                // No total reads FINAL_1 to FINAL_5. They change only through the setters or when
                // RollBack copies a version into the live row.
                return base.GetStringProperty("FINAL_1", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("FINAL_1", "PRICING_HISTORY", value);
            }
        }
        public string Final2
        {
            get
            {
                return base.GetStringProperty("FINAL_2", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("FINAL_2", "PRICING_HISTORY", value);
            }
        }
        public string Final3
        {
            get
            {
                return base.GetStringProperty("FINAL_3", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("FINAL_3", "PRICING_HISTORY", value);
            }
        }
        public string Final4
        {
            get
            {
                return base.GetStringProperty("FINAL_4", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("FINAL_4", "PRICING_HISTORY", value);
            }
        }
        public string Final5
        {
            get
            {
                return base.GetStringProperty("FINAL_5", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("FINAL_5", "PRICING_HISTORY", value);
            }
        }
        /// <summary>
        /// Labels for spares slots 1 to 5, numbered like the SPARES columns.
        /// </summary>
        public string SparesLabel1
        {
            get
            {
                // TotalSparesPrice adds only the SPARES amounts. These labels are carried
                // alongside as text and copied by RollBack.
                return base.GetStringProperty("SPARES_LABEL_1", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SPARES_LABEL_1", "PRICING_HISTORY", value);
            }
        }
        public string SparesLabel2
        {
            get
            {
                return base.GetStringProperty("SPARES_LABEL_2", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SPARES_LABEL_2", "PRICING_HISTORY", value);
            }
        }
        public string SparesLabel3
        {
            get
            {
                return base.GetStringProperty("SPARES_LABEL_3", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SPARES_LABEL_3", "PRICING_HISTORY", value);
            }
        }
        public string SparesLabel4
        {
            get
            {
                return base.GetStringProperty("SPARES_LABEL_4", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SPARES_LABEL_4", "PRICING_HISTORY", value);
            }
        }
        public string SparesLabel5
        {
            get
            {
                return base.GetStringProperty("SPARES_LABEL_5", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SPARES_LABEL_5", "PRICING_HISTORY", value);
            }
        }
        public bool CbnSelect1
        {
            get
            {
                // This flag gates two totals at once. TotalSelectedCBN adds PotentialCostSave1,
                // and TotalSelectedNonComply adds CostBreakdownNonComply1. Toggling it therefore
                // shifts both, and through the second it also shifts TotalPreNegotiated,
                // ItemFinalPrice, TotalItemFinalPrice, SumOfPrenegotiated and
                // FinalPriceWithSpares.
                return base.GetBoolProperty("CBN_SELECT_1", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CBN_SELECT_1", "PRICING_HISTORY", value);
            }
        }
        public bool CbnSelect2
        {
            get
            {
                // Flags 2 to 15 act on their own line in the same two totals. A false flag keeps
                // that line out of both.
                return base.GetBoolProperty("CBN_SELECT_2", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CBN_SELECT_2", "PRICING_HISTORY", value);
            }
        }
        public bool CbnSelect3
        {
            get
            {
                return base.GetBoolProperty("CBN_SELECT_3", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CBN_SELECT_3", "PRICING_HISTORY", value);
            }
        }
        public bool CbnSelect4
        {
            get
            {
                return base.GetBoolProperty("CBN_SELECT_4", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CBN_SELECT_4", "PRICING_HISTORY", value);
            }
        }
        public bool CbnSelect5
        {
            get
            {
                return base.GetBoolProperty("CBN_SELECT_5", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CBN_SELECT_5", "PRICING_HISTORY", value);
            }
        }
        public bool CbnSelect6
        {
            get
            {
                return base.GetBoolProperty("CBN_SELECT_6", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CBN_SELECT_6", "PRICING_HISTORY", value);
            }
        }
        public bool CbnSelect7
        {
            get
            {
                return base.GetBoolProperty("CBN_SELECT_7", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CBN_SELECT_7", "PRICING_HISTORY", value);
            }
        }
        public bool CbnSelect8
        {
            get
            {
                return base.GetBoolProperty("CBN_SELECT_8", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CBN_SELECT_8", "PRICING_HISTORY", value);
            }
        }
        public bool CbnSelect9
        {
            get
            {
                return base.GetBoolProperty("CBN_SELECT_9", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CBN_SELECT_9", "PRICING_HISTORY", value);
            }
        }
        public bool CbnSelect10
        {
            get
            {
                return base.GetBoolProperty("CBN_SELECT_10", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CBN_SELECT_10", "PRICING_HISTORY", value);
            }
        }
        public bool CbnSelect11
        {
            get
            {
                return base.GetBoolProperty("CBN_SELECT_11", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CBN_SELECT_11", "PRICING_HISTORY", value);
            }
        }
        public bool CbnSelect12
        {
            get
            {
                return base.GetBoolProperty("CBN_SELECT_12", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CBN_SELECT_12", "PRICING_HISTORY", value);
            }
        }
        public bool CbnSelect13
        {
            get
            {
                return base.GetBoolProperty("CBN_SELECT_13", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CBN_SELECT_13", "PRICING_HISTORY", value);
            }
        }
        public bool CbnSelect14
        {
            get
            {
                return base.GetBoolProperty("CBN_SELECT_14", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CBN_SELECT_14", "PRICING_HISTORY", value);
            }
        }
        public bool CbnSelect15
        {
            get
            {
                return base.GetBoolProperty("CBN_SELECT_15", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("CBN_SELECT_15", "PRICING_HISTORY", value);
            }
        }
        /// <summary>
        /// Selection values for submitted slots 1 to 10. A value of 0 puts the slot's line total
        /// into FinalContractPrice.
        /// </summary>
        public int SpSelect1
        {
            get
            {
                // The totals test only for 0 and 1. A value of 1 sends the slot to
                // TotalPreNegotiated and SumOfPrenegotiated, 0 sends it to FinalContractPrice, and
                // any other number sends it to neither. TotalSubmitPrice and PreNegPrice count the
                // slot whatever the value is.
                return base.GetIntProperty("SP_SELECT_1", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_SELECT_1", "PRICING_HISTORY", value);
            }
        }
        public int SpSelect2
        {
            get
            {
                // Each later slot's value routes only its own price and line total. Slots can be
                // mixed, some at 0 and some at 1.
                return base.GetIntProperty("SP_SELECT_2", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_SELECT_2", "PRICING_HISTORY", value);
            }
        }
        public int SpSelect3
        {
            get
            {
                return base.GetIntProperty("SP_SELECT_3", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_SELECT_3", "PRICING_HISTORY", value);
            }
        }
        public int SpSelect4
        {
            get
            {
                return base.GetIntProperty("SP_SELECT_4", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_SELECT_4", "PRICING_HISTORY", value);
            }
        }
        public int SpSelect5
        {
            get
            {
                return base.GetIntProperty("SP_SELECT_5", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_SELECT_5", "PRICING_HISTORY", value);
            }
        }
        public int SpSelect6
        {
            get
            {
                return base.GetIntProperty("SP_SELECT_6", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_SELECT_6", "PRICING_HISTORY", value);
            }
        }
        public int SpSelect7
        {
            get
            {
                return base.GetIntProperty("SP_SELECT_7", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_SELECT_7", "PRICING_HISTORY", value);
            }
        }
        public int SpSelect8
        {
            get
            {
                return base.GetIntProperty("SP_SELECT_8", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_SELECT_8", "PRICING_HISTORY", value);
            }
        }
        public int SpSelect9
        {
            get
            {
                return base.GetIntProperty("SP_SELECT_9", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_SELECT_9", "PRICING_HISTORY", value);
            }
        }
        public int SpSelect10
        {
            get
            {
                return base.GetIntProperty("SP_SELECT_10", "PRICING_HISTORY");
            }
            set
            {
                base.UpdateField("SP_SELECT_10", "PRICING_HISTORY", value);
            }
        }
        /// <summary>
        /// Built from UpdateUserID, so it names the user recorded on this history row, not the user
        /// whose id a later RollBack writes to the live row.
        /// </summary>
        public string UserName
        {
            get
            {
                // Makes two lookups on the USER row keyed by UpdateUserID, and joins first and
                // last name with one space. An empty first or last name leaves a leading or
                // trailing space.
                return base.GetStringProperty("FIRSTNAME", "USER", this.UpdateUserID) + " " + base.GetStringProperty("LASTNAME", "USER", this.UpdateUserID);
            }
        }
        public Decimal TotalSubmit1
        {
            get
            {
                // Line total for submitted price slot 1, found as SUBMIT_PRICE_1 × SP_UNITS_1. The
                // units come through the decimal helper, not the int SpUnits1 property. Example:
                // 12.50 × 4 = 50.00. The nine properties below follow the same rule for slots 2 to
                // 10. Decimal multiplication throws OverflowException rather than wrapping if the
                // product is out of range.
                return base.GetDecimalProperty("SUBMIT_PRICE_1", "PRICING_HISTORY") * base.GetDecimalProperty("SP_UNITS_1", "PRICING_HISTORY");
            }
        }
        public Decimal TotalSubmit2
        {
            get
            {
                return base.GetDecimalProperty("SUBMIT_PRICE_2", "PRICING_HISTORY") * base.GetDecimalProperty("SP_UNITS_2", "PRICING_HISTORY");
            }
        }
        public Decimal TotalSubmit3
        {
            get
            {
                return base.GetDecimalProperty("SUBMIT_PRICE_3", "PRICING_HISTORY") * base.GetDecimalProperty("SP_UNITS_3", "PRICING_HISTORY");
            }
        }
        public Decimal TotalSubmit4
        {
            get
            {
                return base.GetDecimalProperty("SUBMIT_PRICE_4", "PRICING_HISTORY") * base.GetDecimalProperty("SP_UNITS_4", "PRICING_HISTORY");
            }
        }
        public Decimal TotalSubmit5
        {
            get
            {
                return base.GetDecimalProperty("SUBMIT_PRICE_5", "PRICING_HISTORY") * base.GetDecimalProperty("SP_UNITS_5", "PRICING_HISTORY");
            }
        }
        public Decimal TotalSubmit6
        {
            get
            {
                return base.GetDecimalProperty("SUBMIT_PRICE_6", "PRICING_HISTORY") * base.GetDecimalProperty("SP_UNITS_6", "PRICING_HISTORY");
            }
        }
        public Decimal TotalSubmit7
        {
            get
            {
                return base.GetDecimalProperty("SUBMIT_PRICE_7", "PRICING_HISTORY") * base.GetDecimalProperty("SP_UNITS_7", "PRICING_HISTORY");
            }
        }
        public Decimal TotalSubmit8
        {
            get
            {
                return base.GetDecimalProperty("SUBMIT_PRICE_8", "PRICING_HISTORY") * base.GetDecimalProperty("SP_UNITS_8", "PRICING_HISTORY");
            }
        }
        public Decimal TotalSubmit9
        {
            get
            {
                return base.GetDecimalProperty("SUBMIT_PRICE_9", "PRICING_HISTORY") * base.GetDecimalProperty("SP_UNITS_9", "PRICING_HISTORY");
            }
        }
        public Decimal TotalSubmit10
        {
            get
            {
                return base.GetDecimalProperty("SUBMIT_PRICE_10", "PRICING_HISTORY") * base.GetDecimalProperty("SP_UNITS_10", "PRICING_HISTORY");
            }
        }
        public Decimal PotentialCostSave1
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_1", "PRICING_HISTORY") - base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_1", "PRICING_HISTORY");
            }
        }
        public Decimal PotentialCostSave2
        {
            get
            {
                // Each of these savings is read again by TotalCBNPrice and, when its flag is set,
                // by TotalSelectedCBN. Neither total keeps a copy.
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_2", "PRICING_HISTORY") - base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_2", "PRICING_HISTORY");
            }
        }
        public Decimal PotentialCostSave3
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_3", "PRICING_HISTORY") - base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_3", "PRICING_HISTORY");
            }
        }
        public Decimal PotentialCostSave4
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_4", "PRICING_HISTORY") - base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_4", "PRICING_HISTORY");
            }
        }
        public Decimal PotentialCostSave5
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_5", "PRICING_HISTORY") - base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_5", "PRICING_HISTORY");
            }
        }
        public Decimal PotentialCostSave6
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_6", "PRICING_HISTORY") - base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_6", "PRICING_HISTORY");
            }
        }
        public Decimal PotentialCostSave7
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_7", "PRICING_HISTORY") - base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_7", "PRICING_HISTORY");
            }
        }
        public Decimal PotentialCostSave8
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_8", "PRICING_HISTORY") - base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_8", "PRICING_HISTORY");
            }
        }
        public Decimal PotentialCostSave9
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_9", "PRICING_HISTORY") - base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_9", "PRICING_HISTORY");
            }
        }
        public Decimal PotentialCostSave10
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_10", "PRICING_HISTORY") - base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_10", "PRICING_HISTORY");
            }
        }
        public Decimal PotentialCostSave11
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_11", "PRICING_HISTORY") - base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_11", "PRICING_HISTORY");
            }
        }
        public Decimal PotentialCostSave12
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_12", "PRICING_HISTORY") - base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_12", "PRICING_HISTORY");
            }
        }
        public Decimal PotentialCostSave13
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_13", "PRICING_HISTORY") - base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_13", "PRICING_HISTORY");
            }
        }
        public Decimal PotentialCostSave14
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_14", "PRICING_HISTORY") - base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_14", "PRICING_HISTORY");
            }
        }
        public Decimal PotentialCostSave15
        {
            get
            {
                return base.GetDecimalProperty("COST_BREAKDOWN_COMPLY_15", "PRICING_HISTORY") - base.GetDecimalProperty("COST_BREAKDOWN_NONCOMPLY_15", "PRICING_HISTORY");
            }
        }
        /// <summary>
        /// Total of every submitted line, selected or not.
        /// </summary>
        public Decimal TotalSubmitPrice
        {
            get
            {
                // Adds all ten submitted line totals whatever each SpSelect value is. Example: 50
                // + 120 with the other eight at 0 gives 170.
                return this.TotalSubmit1 + this.TotalSubmit2 + this.TotalSubmit3 + this.TotalSubmit4 + this.TotalSubmit5 + this.TotalSubmit6 + this.TotalSubmit7 + this.TotalSubmit8 + this.TotalSubmit9 + this.TotalSubmit10;
            }
        }
        /// <summary>
        /// Total of every potential saving, selected or not.
        /// </summary>
        public Decimal TotalCBNPrice
        {
            get
            {
                // Adds all fifteen potential savings whether or not the line is selected. Negative
                // savings reduce the total.
                return this.PotentialCostSave1 + this.PotentialCostSave2 + this.PotentialCostSave3 + this.PotentialCostSave4 + this.PotentialCostSave5 + this.PotentialCostSave6 + this.PotentialCostSave7 + this.PotentialCostSave8 + this.PotentialCostSave9 + this.PotentialCostSave10 + this.PotentialCostSave11 + this.PotentialCostSave12 + this.PotentialCostSave13 + this.PotentialCostSave14 + this.PotentialCostSave15;
            }
        }
        public Decimal TotalSelectedCBN
        {
            get
            {
                // Starts at zero and adds the saving of each line whose CbnSelect flag is true, so
                // with no flags set the result is 0. A full selection costs 45 helper calls: 15
                // flag reads plus two column reads per saving.
                Decimal d = new Decimal(0);
                // Example: flags 1 and 3 set, with savings 150 and −20, give 130. That is the
                // TotalSelectedCBN figure PreNegPrice adds.
                if (this.CbnSelect1)
                    d = d + this.PotentialCostSave1;
                if (this.CbnSelect2)
                    d = d + this.PotentialCostSave2;
                if (this.CbnSelect3)
                    d = d + this.PotentialCostSave3;
                if (this.CbnSelect4)
                    d = d + this.PotentialCostSave4;
                if (this.CbnSelect5)
                    d = d + this.PotentialCostSave5;
                if (this.CbnSelect6)
                    d = d + this.PotentialCostSave6;
                if (this.CbnSelect7)
                    d = d + this.PotentialCostSave7;
                if (this.CbnSelect8)
                    d = d + this.PotentialCostSave8;
                if (this.CbnSelect9)
                    d = d + this.PotentialCostSave9;
                if (this.CbnSelect10)
                    d = d + this.PotentialCostSave10;
                if (this.CbnSelect11)
                    d = d + this.PotentialCostSave11;
                if (this.CbnSelect12)
                    d = d + this.PotentialCostSave12;
                if (this.CbnSelect13)
                    d = d + this.PotentialCostSave13;
                if (this.CbnSelect14)
                    d = d + this.PotentialCostSave14;
                if (this.CbnSelect15)
                    d = d + this.PotentialCostSave15;
                return d;
            }
        }
        public Decimal SumOfPrenegotiated
        {
            get
            {
                // Collects the full line totals (price × units) of the slots whose SpSelect is
                // exactly 1. TotalPreNegotiated uses bare unit prices for the same slots instead.
                // Example: slot 1 selected at 12.50 × 4 gives 50 here.
                Decimal d = new Decimal(0);
                if (this.SpSelect1 == 1)
                    d = d + this.TotalSubmit1;
                if (this.SpSelect2 == 1)
                    d = d + this.TotalSubmit2;
                if (this.SpSelect3 == 1)
                    d = d + this.TotalSubmit3;
                if (this.SpSelect4 == 1)
                    d = d + this.TotalSubmit4;
                if (this.SpSelect5 == 1)
                    d = d + this.TotalSubmit5;
                if (this.SpSelect6 == 1)
                    d = d + this.TotalSubmit6;
                if (this.SpSelect7 == 1)
                    d = d + this.TotalSubmit7;
                if (this.SpSelect8 == 1)
                    d = d + this.TotalSubmit8;
                if (this.SpSelect9 == 1)
                    d = d + this.TotalSubmit9;
                if (this.SpSelect10 == 1)
                    d = d + this.TotalSubmit10;
                // The non-complying sum is added after the slot checks, so with no slot at 1 the
                // result is TotalSelectedNonComply alone. Example: 50 + 650 = 700.
                return this.TotalSelectedNonComply + d;
            }
        }
        /// <summary>
        /// Per-item price built on TotalPreNegotiated. When NegDiscount exceeds that total the
        /// result is negative, and it is passed on as is to TotalItemFinalPrice and
        /// FinalPriceWithSpares.
        /// </summary>
        public Decimal ItemFinalPrice
        {
            get
            {
                // NegDiscount is a single amount taken off the per-item price. It is not scaled by
                // any unit count here. Example: 100 − 10 = 90.
                return this.TotalPreNegotiated - this.NegDiscount;
            }
        }
        public Decimal TotalSelectedNonComply
        {
            get
            {
                // Adds the non-complying amounts of the selected lines, not their savings.
                // TotalSelectedCBN adds the differences for the same flags instead. Example:
                // selected non-complying amounts 650 and 300 give 950.
                Decimal d = new Decimal(0);
                if (this.CbnSelect1)
                    d = d + this.CostBreakdownNonComply1;
                if (this.CbnSelect2)
                    d = d + this.CostBreakdownNonComply2;
                if (this.CbnSelect3)
                    d = d + this.CostBreakdownNonComply3;
                if (this.CbnSelect4)
                    d = d + this.CostBreakdownNonComply4;
                if (this.CbnSelect5)
                    d = d + this.CostBreakdownNonComply5;
                if (this.CbnSelect6)
                    d = d + this.CostBreakdownNonComply6;
                if (this.CbnSelect7)
                    d = d + this.CostBreakdownNonComply7;
                if (this.CbnSelect8)
                    d = d + this.CostBreakdownNonComply8;
                if (this.CbnSelect9)
                    d = d + this.CostBreakdownNonComply9;
                if (this.CbnSelect10)
                    d = d + this.CostBreakdownNonComply10;
                if (this.CbnSelect11)
                    d = d + this.CostBreakdownNonComply11;
                if (this.CbnSelect12)
                    d = d + this.CostBreakdownNonComply12;
                if (this.CbnSelect13)
                    d = d + this.CostBreakdownNonComply13;
                if (this.CbnSelect14)
                    d = d + this.CostBreakdownNonComply14;
                if (this.CbnSelect15)
                    d = d + this.CostBreakdownNonComply15;
                // With no CbnSelect flag set this returns 0, which TotalPreNegotiated and
                // SumOfPrenegotiated then add unchanged.
                return d;
            }
        }
        public Decimal TotalPreNegotiated
        {
            get
            {
                // Adds the unit price, not the line total, of each slot whose SpSelect is 1, and
                // then the selected non-complying amounts. Example: SubmitPrice1 12.50 with
                // SpSelect1 at 1, plus 650 from TotalSelectedNonComply, gives 662.50.
                Decimal d = new Decimal(0);
                if (this.SpSelect1 == 1)
                    d = d + this.SubmitPrice1;
                if (this.SpSelect2 == 1)
                    d = d + this.SubmitPrice2;
                if (this.SpSelect3 == 1)
                    d = d + this.SubmitPrice3;
                if (this.SpSelect4 == 1)
                    d = d + this.SubmitPrice4;
                if (this.SpSelect5 == 1)
                    d = d + this.SubmitPrice5;
                if (this.SpSelect6 == 1)
                    d = d + this.SubmitPrice6;
                if (this.SpSelect7 == 1)
                    d = d + this.SubmitPrice7;
                if (this.SpSelect8 == 1)
                    d = d + this.SubmitPrice8;
                if (this.SpSelect9 == 1)
                    d = d + this.SubmitPrice9;
                if (this.SpSelect10 == 1)
                    d = d + this.SubmitPrice10;
                // TotalSelectedNonComply is added whole. When TotalItemFinalPrice scales this
                // value by SpUnits1, the non-complying amounts are multiplied along with the
                // prices.
                return d + this.TotalSelectedNonComply;
            }
        }
        public Decimal TotalItemFinalPrice
        {
            get
            {
                // Only SpUnits1 scales the per-item price. The other SP_UNITS columns play no part
                // in this property. Example: 90 × 3 = 270.
                return this.ItemFinalPrice * (Decimal)this.SpUnits1;
            }
        }
        /// <summary>
        /// Submitted line totals of the slots marked 0, without spares.
        /// </summary>
        public Decimal FinalContractPrice
        {
            get
            {
                // Counts only the slots whose SpSelect is exactly 0. A slot with any other value
                // adds nothing here. Example: slots 1 and 2 at 0 with totals 50 and 120, the rest
                // at 1, give 170.
                Decimal d = new Decimal(0);
                // Slots are checked in order 1 to 10. The order does not change the sum, but each
                // check costs one SP_SELECT read and, when it matches, two more for the line
                // total.
                if (this.SpSelect1 == 0)
                    d = d + this.TotalSubmit1;
                if (this.SpSelect2 == 0)
                    d = d + this.TotalSubmit2;
                if (this.SpSelect3 == 0)
                    d = d + this.TotalSubmit3;
                if (this.SpSelect4 == 0)
                    d = d + this.TotalSubmit4;
                if (this.SpSelect5 == 0)
                    d = d + this.TotalSubmit5;
                if (this.SpSelect6 == 0)
                    d = d + this.TotalSubmit6;
                if (this.SpSelect7 == 0)
                    d = d + this.TotalSubmit7;
                if (this.SpSelect8 == 0)
                    d = d + this.TotalSubmit8;
                if (this.SpSelect9 == 0)
                    d = d + this.TotalSubmit9;
                if (this.SpSelect10 == 0)
                    d = d + this.TotalSubmit10;
                return d;
            }
        }
        /// <summary>
        /// Spares total, used by TotalFinalContractPrice and FinalPriceWithSpares.
        /// </summary>
        public Decimal TotalSparesPrice
        {
            get
            {
                // The sum on the next line replaces the zero start rather than adding to it. With
                // all five amounts at 0 the result is 0.
                Decimal d = new Decimal(0);
                // The five spares amounts are added as stored, with no unit count. Example: 100 +
                // 200 with the rest at 0 gives 300.
                d = this.Spares1 + this.Spares2 + this.Spares3 + this.Spares4 + this.Spares5;
                return d;
            }
        }
        /// <summary>
        /// Starts from the slots marked 0, while FinalPriceWithSpares starts from the discounted
        /// per-item price times SpUnits1. The two spares-inclusive totals therefore generally
        /// differ. Example: 2300 here against 320 there for the same spares of 50 only if
        /// FinalContractPrice is 2250.
        /// </summary>
        public Decimal TotalFinalContractPrice
        {
            get
            {
                Decimal d = new Decimal(0);
                // FinalContractPrice plus all five spares amounts. Example: 2000 + 300 = 2300.
                d = this.TotalSparesPrice + this.FinalContractPrice;
                return d;
            }
        }
        /// <summary>
        /// Ignores every SpSelect value and adds the selected savings, whereas TotalPreNegotiated
        /// follows SpSelect and adds the non-complying amounts. The two totals measure different
        /// sums.
        /// </summary>
        public Decimal PreNegPrice
        {
            get
            {
                Decimal d = new Decimal(0);
                // All ten submitted line totals plus only the selected savings. Example:
                // TotalSubmitPrice 170 + TotalSelectedCBN 130 = 300.
                d = this.TotalSubmitPrice + this.TotalSelectedCBN;
                return d;
            }
        }
        public Decimal FinalPriceWithSpares
        {
            get
            {
                Decimal d = new Decimal(0);
                // The discount is taken off once per unit, before the multiplication by SpUnits1,
                // and then the spares are added with no unit multiplier. Example: (100 − 10) × 3 +
                // 50 = 320. This equals TotalItemFinalPrice + TotalSparesPrice.
                d = this.ItemFinalPrice * (Decimal)this.SpUnits1 + this.TotalSparesPrice;
                return d;
            }
        }
        /// <summary>
        /// Name of the vendor unit, or the empty string when the lookup fails or finds no row.
        /// </summary>
        public string VendorUnitName
        {
            get
            {
                // The id is read from the column directly rather than through VendorUnitID. Both
                // go through the same base helper.
                int iVendorUnitID = base.GetIntProperty("VENDOR_UNIT_ID", "PRICING_HISTORY");
                // Each read of this property opens its own connection and runs its own query.
                // Reading it inside a loop costs one round trip per read.
                SqlConnection pconn = new SqlConnection(Globals.ConnectionString);
                pconn.Open();
                SqlCommand sCommand = new SqlCommand();
                // Stays empty unless the scalar read succeeds. That is how a missing row or a
                // query failure inside the try becomes the empty-string result.
                string strResult = string.Empty;
                try
                {
                    // The query runs on the connection opened just above rather than through the
                    // BaseObject helpers. It is the only read in this class made with its own
                    // SqlCommand.
                    sCommand.Connection = pconn;
                    // The id is an int, so only digits are formatted into the SQL.
                    sCommand.CommandText = string.Format("SELECT NAME  FROM UNIT WHERE UNIT_ID = {0}", iVendorUnitID);
                    // ExecuteScalar returns null when no UNIT row matches, and calling ToString on
                    // that null throws. The catch below turns it into a trace line, and the
                    // property returns the empty string. A NAME stored as DBNull also comes back
                    // as the empty string.
                    strResult = sCommand.ExecuteScalar().ToString();
                }
                catch (System.Exception e)
                {
                    // The exception is swallowed, so the Close below runs on both the success and
                    // the failure path. A failure in Open happens before the try and still reaches
                    // the caller.
                    Debug.Trace(string.Format(Globals.GetBasePageString("GroupManager.Error"), e.Message, sCommand.CommandText));
                }
                pconn.Close();
                pconn = null;
                sCommand = null;
                return strResult;
            }
        }
        public string ProjectName
        {
            get
            {

                // Looks up the project by ProjectID, so every read costs one lookup for the id and
                // one for the name.
                return base.GetStringProperty("NAME", "PROJECT", this.ProjectID);
            }
        }
        public string Currency
        {
            get
            {
                // Takes two steps: the project's CURRENCY_ID, then that currency's NAME. A read
                // therefore makes three lookups, counting the one for ProjectID.
                int iCurrencyID = base.GetIntProperty("CURRENCY_ID", "PROJECT", this.ProjectID);
                // The currency id is passed on as GetIntProperty returned it. The name lookup then
                // depends on that helper's result for whatever id the project holds.
                return base.GetStringProperty("NAME", "CURRENCY", iCurrencyID);
            }
        }
        #endregion
    }
}
