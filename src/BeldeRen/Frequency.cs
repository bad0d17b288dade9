using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	/// <summary>
    /// Frequency class represents all frequency objects of current shema
    /// Note: This class is stable. It has no dependencies on other collections.
	/// </summary>
    public class Frequency : BaseObject
    {
        /// <summary>
        /// Each property below reads or writes one column of the FREQUENCY table by name, so the
        /// column names here must match the schema exactly.
        /// </summary>
        public Frequency(int ID, string name)
            : base(ID, name)
        {
        }
        /// <summary>
        /// The ID field for this frequency.
        /// </summary>
        public int FrequencyID
        {
            get { return GetIntProperty("FREQUENCY_ID", "FREQUENCY"); }
        }
        /// <summary>
        /// The name field for this frequency.
        /// </summary>
        public string Name
        {
            get { return GetStringProperty("NAME", "FREQUENCY"); }
            set { UpdateField("NAME", "FREQUENCY", value); }
        }
        /// <summary>
        /// The period field for this frequency.
        /// </summary>
        public int Period
        {
            // PERIOD is stored as a plain integer, and no range is checked in this class.
            get { return GetIntProperty("PERIOD", "FREQUENCY"); }
            set { UpdateField("PERIOD", "FREQUENCY", value); }
        }
    }
}
