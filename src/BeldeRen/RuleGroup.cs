/*
 * Exposes one FAILURESET_GROUP row by ID. Name and ParentID read and write its NAME and PARENT_ID
 * columns through the inherited helpers. Category and Description label them in a property grid.
 */
using BeldeRen.BaseClasses;
using System.Data.SqlClient;
using System.ComponentModel;
namespace BeldeRen {
	public class RuleGroup : BaseObject {
		public RuleGroup(int iID, int iUserContextID) : 
			base(iID, iUserContextID) {
		}
		#region prop

		[Category("General"), Description("Group Name")]
		public string Name {
			get {return GetStringProperty("NAME", "FAILURESET_GROUP");}
			set {UpdateField("NAME", "FAILURESET_GROUP", value);}
		}
		[Category("General"), Description("Group Parent ID")]
		public int ParentID {
			get {return GetIntProperty("PARENT_ID", "FAILURESET_GROUP");}
			set {UpdateField("PARENT_ID", "FAILURESET_GROUP", value);}
		}
		#endregion
	}
}
