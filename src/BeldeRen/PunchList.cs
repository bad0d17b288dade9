/*
 * Wraps one PUNCHLIST row. Name reads and writes its NAME column through the inherited field
 * helpers.
 */
using BeldeRen.BaseClasses;
namespace BeldeRen {
	public class PunchList : BaseObject {
		public PunchList(int ID, string Name) : 
			base(ID, Name) {
		}
		public string Name {
			get { return GetStringProperty("NAME", "PUNCHLIST"); }
			set { UpdateField("NAME", "PUNCHLIST", value); }
		}
	}
}
