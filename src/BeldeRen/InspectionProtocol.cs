/*
 * One inspection protocol row, whose Name is read from and written to the NAME column of
 * INSPECTION_PROTOCOL through the base class helpers, for the ID given to base.
 */
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	public class InspectionProtocol: BaseObject
	{
		#region Constructor
		public InspectionProtocol(int iID, string Name) : base(iID, Name)
		{

		}
		public InspectionProtocol(int iID) : base(iID, "")
		{

		}
		#endregion

			
		#region Properties
		public string Name
		{
			get 
			{
				return GetStringProperty("NAME", "INSPECTION_PROTOCOL");
			}
			set
			{
				UpdateField("NAME", "INSPECTION_PROTOCOL", value);
			}
		}
		#endregion
	
	}
}
