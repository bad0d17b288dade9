/*
 * Holds one test linked to a rule, keeping the test ID beside the base ID and user context and
 * reading the test's name from the database each time Name is read.
 */
using System.Data.SqlClient;
using System.Web;

using BeldeRen.BaseClasses ;
using BeldeRen.Utils ;

namespace BeldeRen
{
	/// <summary>
	/// A test linked to a rule.
	/// </summary>
	public class RuleTest:BaseObject
	{
        private int m_TestID; 

        public RuleTest(int ID, string Name, int iTestID, int iUserContextID) :base(ID,Name, iUserContextID)
        {
            m_TestID = iTestID;
        }

		public string Name {get{return GetStringProperty("TEST_NAME","TEST",m_TestID);}}
        
		public int TestID {get{return m_TestID;}}

	}
}
