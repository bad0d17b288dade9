/*
 * Wraps one ITEM_TYPE row, reading and writing its NAME column through the BaseObject field
 * helpers.
 */
using BeldeRen.BaseClasses;
using System.Web.UI;
using System.Web;


namespace BeldeRen
{
	public class ItemType : BaseObject
	{
		public ItemType(int iID, string Name) : base(iID, Name)
		{
		}

		public string Name
		{
			get { return GetStringProperty("NAME","ITEM_TYPE"); }
			set { UpdateField("NAME", "ITEM_TYPE", value);}
		}
	}
}
