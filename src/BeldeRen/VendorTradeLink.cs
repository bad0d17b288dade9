/*
 * Represents one VENDOR_Trade_LINK row. Its trade and vendor IDs are read through the base class's
 * per-column lookup, and the vendor's display text comes from a User built from that vendor ID.
 */
using System;
using BeldeRen.BaseClasses;
using BeldeRen;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// Trade -Vendor Link class
    /// </summary>
    public class VendorTradeLink : BaseObject
    {
        public VendorTradeLink(int ID, int UserContextID)
            : base(ID, "", UserContextID)
        { }

        public String VendorFullName
        {
            get
            {
                User temp = new User(VendorID, "");
                return temp.fullName;
            }
        }
        public int TradeID
        {
            get
            {
                return GetIntProperty("Trade_ID", "VENDOR_Trade_LINK");
            }
        }

        public int VendorID
        {
            get
            {
                return GetIntProperty("VENDOR_USER_ID", "VENDOR_Trade_LINK");
            }
        }

        public string VendorUnitName
        {
            get
            {
                User temp = new User(VendorID, "");
                return temp.BusinessUnitName;
            }
        }

        /// <summary>
        /// Each of the two properties used here creates its own User object, so one call builds two
        /// of them; the result looks like 'Full Name (Unit Name)'.
        /// </summary>
        public string VendorWithUnit
        {
            get
            {
                return string.Format("{0} ({1})", VendorFullName, VendorUnitName);
            }
        }
    }
}
