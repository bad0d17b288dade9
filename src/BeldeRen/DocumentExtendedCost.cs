/*
 * Wraps one row of the DOCUMENT_EXTENDED_COST table, keyed by the ID given to the constructor.
 * Each property reads or writes one column through the base object's GetIntProperty,
 * GetDecimalProperty, GetStringProperty, GetDateProperty and UpdateField helpers. The currency
 * properties differ: they first read CURRENCY_ID from this row and then use it as the key into the
 * CURRENCY table. The class keeps no state of its own beyond what the base object holds.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Security;

namespace BeldeRen
{
    public class DocumentExtendedCost : BeldeRen.BaseClasses.BaseObject
    {
        /// <summary>
        /// The ID and name go straight to the base object, and no column is read here.
        /// </summary>
        public DocumentExtendedCost(int iID, string name) : base(iID, name) { }
        public int VendorID
        {
            get { return GetIntProperty("VENDOR_ID", "DOCUMENT_EXTENDED_COST"); }
            set { UpdateField("VENDOR_ID", "DOCUMENT_EXTENDED_COST", value); }
        }
        public int DocumentID
        {
            get { return GetIntProperty("DOCUMENT_ID", "DOCUMENT_EXTENDED_COST"); }
            set { UpdateField("DOCUMENT_ID", "DOCUMENT_EXTENDED_COST", value); }
        }
        public int CurrencyID
        {
            get { return GetIntProperty("CURRENCY_ID", "DOCUMENT_EXTENDED_COST"); }
            set { UpdateField("CURRENCY_ID", "DOCUMENT_EXTENDED_COST", value); }
        }
        public string CurrencySymbol
        {
            // Each read costs two lookups: CurrencyID is read from this row first, then SYMBOL is
            // read from the CURRENCY row with that ID.
            get { return GetStringProperty("SYMBOL", "CURRENCY", CurrencyID); }
        }
        public string CurrencyName
        {
            get { return GetStringProperty("NAME", "CURRENCY", CurrencyID); }
        }
        public string CurrencyFormat
        {
            // Builds a .NET three-section number format (positive;negative;zero) around the
            // symbol. With symbol "X", 1234.5 shows as "X 1,234.50", -2 as "X-2.00" (the negative
            // section prints the absolute value after its own "-"), and 0 as "X 0.00".
            get { return string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(CurrencyID)); }
        }
        /// <summary>
        /// Decimal stored in FOREIGN_COMPONENT_MULTIPLIER. Its free-text note is held in a separate
        /// column, read through ForeignComponentMultiplierComments.
        /// </summary>
        public decimal ForeignCompomentMultiplier
        {
            get { return GetDecimalProperty("FOREIGN_COMPONENT_MULTIPLIER", "DOCUMENT_EXTENDED_COST"); }
            set { UpdateField("FOREIGN_COMPONENT_MULTIPLIER", "DOCUMENT_EXTENDED_COST", value); }
        }
        public string ForeignComponentMultiplierComments
        {
            get { return GetStringProperty("FOREIGN_COM_MULTIPLIER_COMMENTS", "DOCUMENT_EXTENDED_COST"); }
            set { UpdateField("FOREIGN_COM_MULTIPLIER_COMMENTS", "DOCUMENT_EXTENDED_COST", value); }
        }
        public decimal ExternalForeignCost
        {
            get { return GetDecimalProperty("EXTERNAL_FOREIGN_COST", "DOCUMENT_EXTENDED_COST"); }
            set { UpdateField("EXTERNAL_FOREIGN_COST", "DOCUMENT_EXTENDED_COST", value); }
        }
        public string ExternalCostComments
        {
            get { return GetStringProperty("EXTERNAL_COST_COMMENTS", "DOCUMENT_EXTENDED_COST"); }
            set { UpdateField("EXTERNAL_COST_COMMENTS", "DOCUMENT_EXTENDED_COST", value); }
        }
        public int UpdatedUserID
        {
            get { return GetIntProperty("UPDATE_USER_ID", "DOCUMENT_EXTENDED_COST"); }
            set { UpdateField("UPDATE_USER_ID", "DOCUMENT_EXTENDED_COST", value); }
        }
        /// <summary>
        /// Reads and writes UPDATE_TIME as a DateTime, in the same column-by-column way as the
        /// other properties.
        /// </summary>
        public DateTime UpdateTime
        {
            get { return GetDateProperty("UPDATE_TIME", "DOCUMENT_EXTENDED_COST"); }
            set { UpdateField("UPDATE_TIME", "DOCUMENT_EXTENDED_COST", value); }
        }
    }
}
