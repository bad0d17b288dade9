/*
 * Reads and writes the item's NAME and CDB_EQUIPMENT_ID columns through the BaseObject helpers;
 * each setter goes through UpdateField. The two constructors hand the base either a name or a user
 * context ID, and no other state is added.
 */
using System;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
    /// <summary>
    /// One CDB_ITEM row: a cost item under a piece of cost equipment.
    /// </summary>
    public class CostItem : BaseObject
    {
        public CostItem(int iID, string name)
            : base(iID, name)
        {
        }
        public CostItem(int iID, int iUserContextID)
            : base(iID, iUserContextID)
        {
        }

        public string Name
        {
            get { return GetStringProperty("NAME", "CDB_ITEM"); }
            set { UpdateField("NAME", "CDB_ITEM", value); }
        }

        public int CostEquipmentID
        {
            get { return GetIntProperty("CDB_EQUIPMENT_ID", "CDB_ITEM"); }
            set { UpdateField("CDB_EQUIPMENT_ID", "CDB_ITEM", value); }
        }
    }
}
