/*
 * Exposes a PANEL row's name through the inherited helpers: reading queries the NAME column by ID,
 * and assigning passes the value to UpdateField.
 */
using System;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using System.Data.SqlClient;

namespace BeldeRen
{
    public class Panels : BaseObject
    {
        public Panels(int iID, String name)
            : base(iID, name)
        { }

        public String Name
        {
            get
            {
                return GetStringProperty("NAME", "PANEL");
            }
            set
            {
                UpdateField("Name", "PANEL", value);
            }
        }
    }
}
