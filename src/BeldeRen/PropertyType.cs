using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen {
	/// <summary>
	/// Adds nothing to BaseObject beyond passing the ID and name.
	/// </summary>
	public class PropertyType : BaseObject {
        public PropertyType(int ID, string Name) : 
            base(ID, Name) {
        }
    }
}
