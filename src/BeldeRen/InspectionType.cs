/*
 * Represents one inspection type as a base-object record whose Name property reads and writes the
 * NAME column of table INSPECTION_TYPE.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Resources;

namespace BeldeRen
{
    public class InspectionType : BeldeRen.BaseClasses.BaseObject
    {
        public InspectionType(int ID, String Name) : base (ID,  Name)
        {
        }

        /// <summary>
        /// Both accessors pass column NAME and table INSPECTION_TYPE to the base-class helpers.
        /// </summary>
        public String Name
        {
            get
            {
                return GetStringProperty("NAME", "INSPECTION_TYPE");
            }
            set
            {
                UpdateField("NAME", "INSPECTION_TYPE", value);
            }
        }

    }


}
