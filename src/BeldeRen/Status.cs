using System;
using System.Data.SqlClient;
using System.Web;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
    public class Status : BaseObject
    {
        // STATUS_ID values of the STATUS rows that users and units carry (1 active, 2 inactive).
        public const int Active = 1, Inactive = 2;
        // PARAGRAPH_STATUS_ID values of paragraphs and their details (PARAGRAPH_STATUS rows):
        // 1 under construction, waiting for approval; 2 available, approved.
        public const int Requested = 1, Complete = 2, Approved = 2;

        private BusinessUnits m_BusinessUnits;

        public Status(int ID, string name, int iUserContextID)
            : base(ID, name, iUserContextID)
        {
            m_BusinessUnits = new BusinessUnits(iUserContextID);
        }

        // Lazy load business units collection
        public BusinessUnits BusinessUnits
        {
            get
            {
                // An empty collection counts as not loaded. A status with no business units
                // therefore queries again on every access.
                if (m_BusinessUnits.Count == 0) m_BusinessUnits.Load(this.ID);
                return m_BusinessUnits;
            }
        }

    }
}
