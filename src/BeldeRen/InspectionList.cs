/*
 * Loads, creates and deletes inspection records in SQL Server, and keeps the loaded Inspection
 * objects in the base collection's m_Items list. Constructors store filter IDs in fields. Some
 * load at once; others wait for a later call to LoadBySelection, LoadByInspectionType,
 * LoadByHeading or LoadByComponent. Each loader clears the list, builds a SELECT from stored or
 * passed IDs, and wraps every row's ID and name in an Inspection. m_IsHistory switches most
 * queries to INSPECTION_HISTORY. SetDocumentList fills a heading ID string that LoadBySelection
 * reads, so it must run before that call for the filter to apply.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// Summary description for InsepectionList.
	/// </summary>
	public class InspectionList : BeldeRen.BaseClasses.BaseCollection
	{
		/// <summary>
		/// Equipment filter for Load and LoadBySelection. In LoadBySelection, -1 turns the filter
		/// off, and 0 matches rows whose EQUIPMENT_ID is NULL, because of ISNULL(EQUIPMENT_ID,0).
		/// </summary>
		private int m_EquipmentID;
		/// <summary>
		/// A nonzero value sends LoadBySelection down its project branch. It is also the project
		/// used to build Project and DocumentEx when heading IDs are gathered.
		/// </summary>
		private int m_ProjectID;
		private int m_ComponentID;
		/// <summary>
		/// The punch list, status and protocol IDs are optional filters in LoadBySelection; 0
		/// leaves a column unfiltered.
		/// </summary>
		private int m_PunchListID;
		private int m_StatusID;
		private int m_ProtocalID;
        /// <summary>
        /// Read only by the history queries, where it is matched against
        /// INSPECTION_HISTORY.TRACKID.
        /// </summary>
        private int m_InspectionID;
		/// <summary>
		/// When true, Load, LoadByInspectionType, LoadByHeading and LoadByComponent read
		/// INSPECTION_HISTORY instead of INSPECTION, and the flag is passed to each Inspection they
		/// create.
		/// </summary>
		private bool m_IsHistory;
        private bool m_IsVendor;
        /// <summary>
        /// In LoadBySelection a nonzero heading takes precedence over m_DocumentID and over any
        /// HeadingList built by SetDocumentList.
        /// </summary>
        private int m_HeadingID;
        /// <summary>
        /// Used by LoadBySelection only when m_HeadingID is 0; its document's subheading tree
        /// becomes a HEADING_ID IN list.
        /// </summary>
        private int m_DocumentID;
       
        

		/// <summary>
		/// Casts the stored element back to Inspection. Indexing past the end fails in the
		/// underlying list.
		/// </summary>
		public Inspection this[int index]
		{
			get
			{
				return (Inspection) m_Items[index];
			}
        }
        /// <summary>
        /// Both ItemByID overloads defer the search to the base collection and cast the found item
        /// to Inspection.
        /// </summary>
        public Inspection ItemByID(string Name)
        {
            return (Inspection)base.ItemByID(Name);
        }
        public Inspection ItemByID(int ID)
        {
            return (Inspection)base.ItemByID(ID);
        }
        string strDocumentList = string.Empty;
        /// <summary>
        /// Built by LoadHeadingID as ",id " pieces, so it always starts with a comma when it is not
        /// empty. For headings 5 and 7 it is ",5 ,7 ", and the Remove(0, 1) calls in
        /// LoadBySelection turn that into "5 ,7 ".
        /// </summary>
        string HeadingList = string.Empty;

        #region Constructors
        
        // --------------------------------------------------------------------
		public InspectionList(int equipmentID, int UserContextID) : base (UserContextID)
		{
			m_EquipmentID = equipmentID;
			Load();
		}
        // --------------------------------------------------------------------
        public InspectionList(int Component, int equipmentID, int UserContextID)
            : base(UserContextID)
        {
            m_EquipmentID = equipmentID;
            Load(Component, equipmentID);
        }

        // --------------------------------------------------------------------
        public InspectionList()
        {
        }

        // --------------------------------------------------------------------
        public InspectionList(bool isHistory, int UserContextID)
            : base(UserContextID)
        {
            m_IsHistory = isHistory;
        }

        // --------------------------------------------------------------------
        public InspectionList(int inspectionID, bool isHistory, int UserContextID)
            : base(UserContextID)
        {
            m_InspectionID = inspectionID;
            m_IsHistory = isHistory;
            Load();
        }

        // --------------------------------------------------------------------
        public InspectionList(int iProjectID, int iEquipmentID, int iDocumentID, int iHeadingID, int iPunchListID, int iProtocalID, int iStatusID, bool isVendor, int UserContextID)
            : base(UserContextID)
        {
            m_ProjectID = iProjectID;
            m_EquipmentID = iEquipmentID;
            m_DocumentID = iDocumentID;
            m_HeadingID = iHeadingID;
            m_PunchListID = iPunchListID;
            m_ProtocalID = iProtocalID;
            m_StatusID = iStatusID;
            m_IsVendor = isVendor;
        }
		#endregion


		#region Methods
		// --------------------------------------------------------------------
		private int Load()
		{
			Clear();

			SqlCommand oCmd = new SqlCommand();

			try
			{
				oCmd.Connection = new SqlConnection();
                oCmd.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
				oCmd.Connection.Open();
				
                
                // The history query ignores m_EquipmentID and returns every history row tracked to
                // m_InspectionID.
                if (!m_IsHistory)
                {
                    oCmd.CommandText =
                        string.Format("SELECT TOP 100 PERCENT INSPECTION_ID,NAME FROM INSPECTION WHERE EQUIPMENT_ID={0}", m_EquipmentID);
                }
                else
                {
                    oCmd.CommandText = string.Format
                        ("SELECT TOP 100 PERCENT INSPECTION_HISTORY_ID,NAME FROM INSPECTION_HISTORY WHERE TRACKID={0} ORDER BY UPDATE_TIME DESC", m_InspectionID);
                }

				SqlDataReader dr = oCmd.ExecuteReader();
				
				while (dr.Read())
				{
					// GetSqlInt32 and GetSqlString return SqlTypes values. A NULL in either column
					// makes the explicit cast throw, and the catch above ends the loop there.
					m_Items.Add( new Inspection((int)dr.GetSqlInt32(0), (string)dr.GetSqlString(1),m_IsHistory, m_UserContextID) ); 
				}
			
				dr.Close();
            }


			catch (Exception ex)
			{
				Debug.Trace(ex.Message);
			}

			finally
			{
				// Runs even when Open failed, because Connection was assigned before Open was
				// called.
				oCmd.Connection.Close();
				oCmd = null;
			}

			return m_Items.Count;
        }
        // --------------------------------------------------------------------
        private int Load(int ComponentID, int equipmentID)
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
                cmd.Connection.Open();

                if (!m_IsHistory)
                {
                    cmd.CommandText = string.Format("SELECT TOP 100 PERCENT INSPECTION_ID,NAME FROM INSPECTION WHERE COMPONENT_ID={0} AND EQUIPMENT_ID={1}", ComponentID, equipmentID);
                }
                else
                {
                    cmd.CommandText = string.Format
                        ("SELECT TOP 100 PERCENT INSPECTION_HISTORY_ID,NAME FROM INSPECTION_HISTORY WHERE TRACKID={0} ORDER BY UPDATE_TIME DESC", m_InspectionID);
                }


                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    m_Items.Add(new Inspection((int)dr.GetSqlInt32(0), (string)dr.GetSqlString(1), m_IsHistory, m_UserContextID));
                }

                dr.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return m_Items.Count;
        }

        /// <summary>
        /// Rebuilds HeadingList from scratch for a comma-separated list of document IDs. For "3,8",
        /// documents 3 and 8 are each opened with the current project's vendor unit, and all of
        /// their subheadings, at any depth, are collected. Each part goes through Convert.ToInt32,
        /// so an empty or non-numeric part throws a FormatException here.
        /// </summary>
        public void SetDocumentList(string str)
        {
            strDocumentList = str;
            string[] strSplit = str.Split(',');

            HeadingList = "";
            foreach (string s in strSplit)
            {
                // Built once per listed document. Only its VendorUnitID is needed, to construct
                // the DocumentEx.
                Project oProj = new Project(m_ProjectID, m_UserContextID);

                DocumentEx doc = new DocumentEx(Convert.ToInt32(s), m_UserContextID, m_ProjectID,oProj.VendorUnitID);
                foreach (Heading heading in doc.Subheadings)
                {
                    LoadHeadingID(heading);
                }
            }

        }

        /// <summary>
        /// Recursive depth-first walk. It appends the heading's own ID before its children's IDs,
        /// so a parent with children 2 and 3 yields ",1 ,2 ,3 ".
        /// </summary>
        private void LoadHeadingID(Heading oHeading)
        {
            HeadingList += string.Format(",{0} ", oHeading.ID);
            foreach (Heading h in oHeading.SubHeadings)
            {
                LoadHeadingID(h);
           
            }

        }

        /// <summary>
        /// Decides whether a user may see an inspection. Each rule that grants access returns true
        /// at once; false comes only after every rule has failed. The creator and anyone in the
        /// creator's unit are checked first. The later rules depend on whether either unit is a TPI
        /// unit on the project, whether the viewer is a vendor, and the inspection's
        /// publish-to-vendor and publish-to-customer flags.
        /// </summary>
        public static bool CanShowInspection(int iInspecionID, int iLogedInUser)
        {

            // Loads the inspection to get its creator, project and publish flags.
            BeldeRen.Inspection oInspection = new Inspection(iInspecionID, "", iLogedInUser);
            User usrLogedInUser;
            User usrAssociateCreator;

            // A creator always sees their own inspection, before any other user or project is
            // loaded.
            if (oInspection.CreatorID == iLogedInUser)
                return true;

            usrLogedInUser = new User(iLogedInUser, "");
            usrAssociateCreator = new User(oInspection.CreatorID, "");

            // Users in the same unit as the creator always see it.
            if (usrLogedInUser.UnitID == usrAssociateCreator.UnitID)
                return true;

            // Supplies VendorUnitID. A vendor viewer is granted access through a publish flag only
            // when their unit is this project's vendor unit.
            Project proCheck = new Project(oInspection.ProjectID, "");

            // Example: a TPI viewer and a TPI creator gives true in the first block. A TPI viewer
            // with a non-TPI creator falls through to the creator-based block below.
            UnitProjectLinkList uNitProList = new UnitProjectLinkList(iLogedInUser, oInspection.ProjectID, false);

            //Is Logged in user is TPI
            if (uNitProList.IsTpiUnit(usrLogedInUser.UnitID, oInspection.ProjectID))
            {
                //Creator is TPI
                if (uNitProList.IsTpiUnit(usrAssociateCreator.UnitID, oInspection.ProjectID))
                    return true;
            }
            else
            {
                //Loggged in user is vendor and its shared default for vendor
                if (usrLogedInUser.isVendor && oInspection.IsPublishVendor && proCheck.VendorUnitID == usrLogedInUser.UnitID)
                    return true;

                //Loggged in user is customer and its shared default for customer
                if (!usrLogedInUser.isVendor && oInspection.IsPublishCustomer)
                    return true;
            }

            //Is creator is TPI
            if (uNitProList.IsTpiUnit(usrAssociateCreator.UnitID, oInspection.ProjectID))
            {
                //loggedin userunit is vendor and publishwithvendor
                if (usrLogedInUser.isVendor && oInspection.IsPublishVendor && proCheck.VendorUnitID == usrLogedInUser.UnitID)
                    return true;

                //loggedin userunit is customer and PUblishWithCustomer
                if (!usrLogedInUser.isVendor && oInspection.IsPublishCustomer)
                    return true;
            }
            else if (usrAssociateCreator.isVendor)
            {
                //Vendor and customer diff unit
                if (proCheck.VendorUnitID == usrLogedInUser.UnitID)
                {
                    // The creator is a vendor and the viewer's unit is the project's vendor unit.
                    // A vendor viewer is allowed outright; a non-vendor viewer needs the customer
                    // publish flag.
                    if (usrLogedInUser.isVendor)
                        return true;
                    else if (oInspection.IsPublishCustomer)
                        return true;
                }
            }
            else
            {
                //Vendor and customer diff unit
                if (!usrLogedInUser.isVendor)
                    return true;
                else if (oInspection.IsPublishVendor && proCheck.VendorUnitID == usrLogedInUser.UnitID)
                    return true;
            }

            // Reached when no rule matched. For example, a vendor viewer from another unit, on an
            // inspection made by a non-TPI customer and not published to vendors.
            return false;
        }
        
        // --------------------------------------------------------------------
        public int LoadBySelection()
        {
            Clear();

            SqlCommand oCmd = new SqlCommand();

            try
            {
                oCmd.Connection = new SqlConnection();
                oCmd.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
                oCmd.Connection.Open();

                StringBuilder sCmdText = new StringBuilder();

                sCmdText.Append("SELECT INSPECTION_ID, NAME FROM DBO.INSPECTION ");

                // With a project, every other filter is ANDed onto the PROJECT_ID condition.
                if (m_ProjectID != 0)
                {
                    sCmdText.AppendFormat(" WHERE (PROJECT_ID = {0} )",m_ProjectID);

                    // -1 skips the equipment filter. Any other value, including 0, is compared
                    // with ISNULL(EQUIPMENT_ID,0).
                    if (m_EquipmentID != -1)
                    {

                        sCmdText.AppendFormat(" AND (ISNULL(EQUIPMENT_ID,0) = {0} ) ", m_EquipmentID);
                    }

                    if (m_HeadingID != 0)
                    {
                        sCmdText.AppendFormat(" AND  ( HEADING_ID = {0} ) ", m_HeadingID);
                    }
                    else if (m_DocumentID != 0)
                    {
                        // Only reached when there is no single heading. It collects the document's
                        // whole subheading tree into HeadingList, adding to whatever that field
                        // already holds.
                        Project oProj = new Project(m_ProjectID, m_UserContextID);
                       DocumentEx doc = new DocumentEx(m_DocumentID, m_UserContextID, m_ProjectID, oProj.VendorUnitID);
                        
                        foreach (Heading heading in doc.Subheadings)
                            LoadHeadingID(heading);

                        string str = HeadingList;

                        // Remove(0, 1) drops the leading comma that LoadHeadingID puts before the
                        // first ID.
                        sCmdText.AppendFormat(" AND HEADING_ID IN ({0}) ", str.Remove(0, 1));
                    }
                    else if (HeadingList != "")
                    {
                        // Only reached when neither a heading nor a document was set, but
                        // SetDocumentList filled HeadingList.
                        sCmdText.AppendFormat(" AND HEADING_ID IN ({0}) ", HeadingList.Remove(0, 1));
                    }

                    if (m_PunchListID != 0)
                    {
                        sCmdText.AppendFormat(" AND (PUNCHLIST_ID = {0} ) ",m_PunchListID);
                    }

                    if (m_ProtocalID != 0)
                    {
                        sCmdText.AppendFormat(" AND (INSPECTION_PROTOCOL_ID = {0} ) ",m_ProtocalID);
                    }

                    if (m_StatusID != 0)
                    {
                        sCmdText.AppendFormat(" AND (INSPECTION_STATUS_ID = {0} ) ",m_StatusID);
                    }
                }
                else
                {
                    // Without a project, the status filter opens the WHERE clause. The remaining
                    // conditions are appended with AND, and results are limited to the projects
                    // returned by getAwardedProjectID.
                    if (m_StatusID != 0)
                    {
                        sCmdText.AppendFormat("  WHERE (INSPECTION_STATUS_ID = {0} ) ", m_StatusID);
                    }
                    if (m_PunchListID != 0)
                    {
                        sCmdText.AppendFormat(" AND (PUNCHLIST_ID = {0}) ",m_PunchListID);
                    }

                    if (m_ProtocalID != 0)
                    {
                        sCmdText.AppendFormat(" AND (INSPECTION_PROTOCOL_ID = {0}) ",m_ProtocalID);
                    }
                    string strAwardedProjects = getAwardedProjectID();
                    sCmdText.AppendFormat(" AND PROJECT_ID IN ({0}) ",strAwardedProjects);
                }

                oCmd.CommandText = sCmdText.ToString();

                SqlDataReader dr = oCmd.ExecuteReader();

                while (dr.Read())
                {
                    // Uses the Inspection constructor without the history flag, since this query
                    // always reads the INSPECTION table.
                    m_Items.Add(new Inspection((int)dr.GetSqlInt32(0), (string)dr.GetSqlString(1), m_UserContextID));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                oCmd.Connection.Close();
                oCmd = null;
            }

            return m_Items.Count;
        }

        

        // --------------------------------------------------------------------
        private string getAwardedProjectID()
        {
            Projects oProjects = new Projects(m_UserContextID, ProjectOption.INITIALIZE_AWARDED_PROJECTS, true);
            string strPart = string.Empty;
            foreach (Project proPart in oProjects)
            {
                if (proPart.ApproveStatusID > 9)
                {
                    strPart = strPart + proPart.ID.ToString() + ",";
                }
            }
            return strPart.Remove(strPart.Length - 1, 1);
        }
		// --------------------------------------------------------------------
		public int LoadByInspectionType(int iInspectionTypeID)
		{
            SqlCommand sqlCMD = new SqlCommand();

			try
			{
                sqlCMD.Connection = new SqlConnection();
                sqlCMD.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
                sqlCMD.Connection.Open();
           
                LoadByInspectionType(iInspectionTypeID, sqlCMD);
			}
			catch (Exception ex)
			{
				Debug.Trace(ex.Message);
			}

			finally
			{
				sqlCMD.Connection.Close();
				sqlCMD = null;
			}

			return m_Items.Count;
        }

        // --------------------------------------------------------------------
        public int LoadByInspectionType(int iInspectionTypeID, SqlCommand sqlCMD)
        {
            Clear();

            if (!m_IsHistory)
            {
                sqlCMD.CommandText =string.Format
                    ("SELECT TOP 100 PERCENT INSPECTION_ID,NAME FROM INSPECTION WHERE INSPECTION_TYPE_ID={0}",iInspectionTypeID);
            }
            else
            {
                sqlCMD.CommandText = string.Format
                   ("SELECT TOP 100 PERCENT INSPECTION_HISTORY_ID,NAME FROM INSPECTION_HISTORY WHERE INSPECTION_TYPE_ID={0}", iInspectionTypeID);
            }

            SqlDataReader dr = sqlCMD.ExecuteReader();

            while (dr.Read())
            {
                m_Items.Add(new Inspection((int)dr.GetSqlInt32(0), (string)dr.GetSqlString(1), m_IsHistory, m_UserContextID));
            }

            dr.Close();

            return m_Items.Count;
        }

        // --------------------------------------------------------------------
        public int LoadByHeading(int iHeadingID)
        {
            SqlCommand sqlCMD = new SqlCommand();

            try
            {
                sqlCMD.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
                sqlCMD.Connection.Open();

                LoadByHeading(iHeadingID, sqlCMD);
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }

            finally
            {
                sqlCMD.Connection.Close();
                sqlCMD = null;
            }

            return m_Items.Count;
        }

        // --------------------------------------------------------------------
        public int LoadByHeading(int iHeadingID, int iEquipmentID)
        {
            SqlCommand sqlCMD = new SqlCommand();

            try
            {
                sqlCMD.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
                sqlCMD.Connection.Open();

                LoadByHeading(iHeadingID,iEquipmentID, sqlCMD);
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }

            finally
            {
                sqlCMD.Connection.Close();
                sqlCMD = null;
            }

            return m_Items.Count;
        }

        // --------------------------------------------------------------------
        public int LoadByHeading(int iHeadingID, SqlCommand sqlCMD)
        {
            Clear();

            try
            {

                if (!m_IsHistory)
                {
                    sqlCMD.CommandText = string.Format
                        ("SELECT TOP 100 PERCENT INSPECTION_ID,NAME FROM INSPECTION WHERE HEADING_ID={0}", iHeadingID);
                }
                else
                {
                    sqlCMD.CommandText = string.Format
                        ("SELECT TOP 100 PERCENT INSPECTION_HISTORY_ID,NAME FROM INSPECTION_HISTORY WHERE HEADING_ID={0}", iHeadingID);
                }

                SqlDataReader dr = sqlCMD.ExecuteReader();

                while (dr.Read())
                {
                    m_Items.Add(new Inspection((int)dr.GetSqlInt32(0), (string)dr.GetSqlString(1), m_IsHistory, m_UserContextID));
                }

                dr.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }

            return m_Items.Count;
        }

        // --------------------------------------------------------------------
        public int LoadByHeading(int iHeadingID, int iEquipmentID, SqlCommand sqlCMD)
        {
            Clear();

            try
            {

                if (!m_IsHistory)
                {
                    sqlCMD.CommandText = string.Format
                        ("SELECT TOP 100 PERCENT INSPECTION_ID,NAME FROM INSPECTION WHERE HEADING_ID={0} AND ISNULL(EQUIPMENT_ID,0) = {1}", iHeadingID, iEquipmentID);
                }
                else
                {
                    sqlCMD.CommandText = string.Format
                        ("SELECT TOP 100 PERCENT INSPECTION_HISTORY_ID,NAME FROM INSPECTION_HISTORY WHERE HEADING_ID={0} AND ISNULL(EQUIPMENT_ID,0) = {1}", iHeadingID,iEquipmentID);
                }

                SqlDataReader dr = sqlCMD.ExecuteReader();

                while (dr.Read())
                {
                    m_Items.Add(new Inspection((int)dr.GetSqlInt32(0), (string)dr.GetSqlString(1), m_IsHistory, m_UserContextID));
                }

                dr.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }

            return m_Items.Count;
        }
		// --------------------------------------------------------------------
		public int LoadByComponent(int iComponentID)
		{
            Clear();

            SqlCommand sqlCMD = new SqlCommand();

			try
			{
                sqlCMD.Connection = new SqlConnection();
                sqlCMD.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
                sqlCMD.Connection.Open();

                if (!m_IsHistory)
                {
                    sqlCMD.CommandText = string.Format("SELECT TOP 100 PERCENT INSPECTION_ID,NAME FROM INSPECTION WHERE COMPONENT_ID={0}", iComponentID);
                }
                else
                {
                    sqlCMD.CommandText = string.Format
                        ("SELECT TOP 100 PERCENT INSPECTION_HISTORY_ID,NAME FROM INSPECTION_HISTORY WHERE COMPONENT_ID={0}", iComponentID);
                }

			    SqlDataReader dr = sqlCMD.ExecuteReader();
				
				while (dr.Read())
				{
					m_Items.Add( new Inspection((int)dr.GetSqlInt32(0), (string)dr.GetSqlString(1),m_IsHistory, m_UserContextID) ); 
				}

				dr.Close();
			}
			
            catch (Exception ex)
			{
				Debug.Trace(ex.Message);
			}

			finally
			{
				sqlCMD.Connection.Close();
				sqlCMD = null;
			}
			
            return m_Items.Count;
        }
		
		// --------------------------------------------------------------------
		public void Remove(int inspectionID)
		{	
            ItemPropertyDataLinks istPropDataLinks = new ItemPropertyDataLinks();
            DataList dtList = new DataList();
            
            Inspection oInspection = new Inspection(inspectionID, "", m_UserContextID);
            InspectionList istList = new InspectionList(true,m_UserContextID);
            istList.LoadByInspectionType(oInspection.InspectionTypeID);
            istPropDataLinks.LoadForInspectionData(inspectionID);
			
			SqlConnection oSqlConn = new SqlConnection();
			oSqlConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

			SqlCommand oSqlCmnd = new SqlCommand();
			oSqlCmnd.Connection = oSqlConn;

			oSqlConn.Open();
			// BeginTransaction needs the connection open, which the Open call above ensures. The
			// transaction must be set on the command, or SqlCommand refuses to execute on a
			// connection that has a pending transaction.
			SqlTransaction oSqlTran = oSqlCmnd.Connection.BeginTransaction(IsolationLevel.Serializable);
			oSqlCmnd.Transaction = oSqlTran;            

			try
			{
                // Deletes run from the link table outward to the INSPECTION row. The first three
                // statements use subqueries on INSPECTION_ITEM, INSPECTION_ITEM_HISTORY and
                // INSPECTION_HISTORY, so those rows must still exist when the statements run.
                string strCmdText = "DELETE ITEM_PROPERTY_DATA_LINK";
                strCmdText += " WHERE INSPECTION_ITEM_ID IN ";
                strCmdText += "(SELECT INSPECTION_ITEM_ID FROM INSPECTION_ITEM";
                strCmdText += " WHERE INSPECTION_ID={0})";
                oSqlCmnd.CommandText = string.Format(strCmdText, inspectionID);              
				oSqlCmnd.ExecuteNonQuery();

                strCmdText = "DELETE ITEM_PROPERTY_DATA_LINK";
                strCmdText += " WHERE INSPECTION_ITEM_HISTORY_ID IN ";
                strCmdText += "(SELECT INSPECTION_ITEM_HISTORY_ID FROM INSPECTION_ITEM_HISTORY";
                strCmdText += " WHERE INSPECTION_ID={0})";
                oSqlCmnd.CommandText = string.Format(strCmdText, inspectionID);
                oSqlCmnd.ExecuteNonQuery();

                strCmdText = "DELETE ITEM_PROPERTY_DATA_LINK";
                strCmdText += " WHERE INSPECTION_HISTORY_ID IN ";
                strCmdText += "(SELECT INSPECTION_HISTORY_ID FROM INSPECTION_HISTORY";
                strCmdText += " WHERE TRACKID={0})";
                oSqlCmnd.CommandText = string.Format(strCmdText, inspectionID);
                oSqlCmnd.ExecuteNonQuery();  

                strCmdText = "DELETE ITEM_PROPERTY_DATA_LINK";
                strCmdText += " WHERE INSPECTION_ID ={0}";
                oSqlCmnd.CommandText = string.Format(strCmdText, inspectionID);
                oSqlCmnd.ExecuteNonQuery();                

                oSqlCmnd.CommandText = string.Format("DELETE INSPECTION_ITEM_HISTORY WHERE INSPECTION_ID={0}", inspectionID);               
                oSqlCmnd.ExecuteNonQuery();

                oSqlCmnd.CommandText = string.Format("DELETE INSPECTION_ITEM WHERE INSPECTION_ID={0}", inspectionID);
                oSqlCmnd.ExecuteNonQuery();

                oSqlCmnd.CommandText = string.Format("DELETE INSPECTION_HISTORY WHERE TRACKID={0}", inspectionID);
                oSqlCmnd.ExecuteNonQuery();

                oSqlCmnd.CommandText = string.Format("DELETE INSPECTION WHERE INSPECTION_ID={0}", inspectionID);
				oSqlCmnd.ExecuteNonQuery();

				// The in-memory list is updated inside the try, before the commit.
				RemoveNode(inspectionID);

				oSqlCmnd.Transaction.Commit();
			}
			catch(Exception)
			{
				oSqlCmnd.Transaction.Rollback();
			}
			finally
			{
				oSqlCmnd.Connection.Close();
				oSqlCmnd.Dispose();
			}
		}
		
		// --------------------------------------------------------------------
		public void Remove(int inspectionID, SqlCommand cmd)
		{	
            ItemPropertyDataLinks istPropDataLinks = new ItemPropertyDataLinks();
            DataList dtList = new DataList();
            
            Inspection oInspection = new Inspection(inspectionID, "", m_UserContextID);
            InspectionList istList = new InspectionList(true,m_UserContextID);
            // These preparatory loads share the caller's command and overwrite its CommandText
            // before the deletes set their own.
            istList.LoadByInspectionType(oInspection.InspectionTypeID,cmd);
            istPropDataLinks.LoadForInspectionData(inspectionID,cmd);			

			try
			{
                string strCmdText = "DELETE ITEM_PROPERTY_DATA_LINK";
                strCmdText += " WHERE INSPECTION_ITEM_ID IN ";
                strCmdText += "(SELECT INSPECTION_ITEM_ID FROM INSPECTION_ITEM";
                strCmdText += " WHERE INSPECTION_ID={0})";
                cmd.CommandText = string.Format(strCmdText, inspectionID);              
				cmd.ExecuteNonQuery();

                strCmdText = "DELETE ITEM_PROPERTY_DATA_LINK";
                strCmdText += " WHERE INSPECTION_ITEM_HISTORY_ID IN ";
                strCmdText += "(SELECT INSPECTION_ITEM_HISTORY_ID FROM INSPECTION_ITEM_HISTORY";
                strCmdText += " WHERE INSPECTION_ID={0})";
                cmd.CommandText = string.Format(strCmdText, inspectionID);
                cmd.ExecuteNonQuery();

                strCmdText = "DELETE ITEM_PROPERTY_DATA_LINK";
                strCmdText += " WHERE INSPECTION_HISTORY_ID IN ";
                strCmdText += "(SELECT INSPECTION_HISTORY_ID FROM INSPECTION_HISTORY";
                strCmdText += " WHERE TRACKID={0})";
                cmd.CommandText = string.Format(strCmdText, inspectionID);
                cmd.ExecuteNonQuery();

                strCmdText = "DELETE ITEM_PROPERTY_DATA_LINK";
                strCmdText += " WHERE INSPECTION_ID ={0}";
                cmd.CommandText = string.Format(strCmdText, inspectionID);
                cmd.ExecuteNonQuery();

                cmd.CommandText = string.Format("DELETE INSPECTION_ITEM_HISTORY WHERE INSPECTION_ID={0}", inspectionID);
                cmd.ExecuteNonQuery();

                cmd.CommandText = string.Format("DELETE INSPECTION_ITEM WHERE INSPECTION_ID={0}", inspectionID);
                cmd.ExecuteNonQuery();

                cmd.CommandText = string.Format("DELETE INSPECTION_HISTORY WHERE TRACKID={0}", inspectionID);
                cmd.ExecuteNonQuery();

                cmd.CommandText = string.Format("DELETE INSPECTION WHERE INSPECTION_ID={0}", inspectionID);
				cmd.ExecuteNonQuery();                         
            }
			catch(Exception)
			{               	
				throw;
			}
		}

		// --------------------------------------------------------------------
		private void RemoveNode(int inspectionID)
		{
			for (int i = 0; i < m_Items.Count; i ++)
			{
				Inspection oInst = (Inspection)m_Items[i];

				if (oInst.ID == inspectionID)
					m_Items.RemoveAt(i);
			}
		}

		// --------------------------------------------------------------------
		public Inspection Add(int inspecTypeID, int iHeadingID, int iCreator)
		{
			SqlConnection oSqlConn = new SqlConnection();
			oSqlConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

			SqlCommand oSqlCmnd = new SqlCommand();
			oSqlCmnd.Connection = oSqlConn;
			oSqlConn.Open();

            Inspection iInspection = null;
            
            try
			{
                InspectionType oInspectionType = new InspectionType(inspecTypeID, "");
                Heading oHeading = new Heading(iHeadingID, "");

                //Inspection status first
                oSqlCmnd.CommandText = string.Format
                    ("INSERT INTO INSPECTION(INSPECTION_TYPE_ID, NAME, PROJECT_ID, HEADING_ID, INSPECTION_STATUS_ID, CREATOR_ID, UPDATE_TIME) VALUES({0}, '{1}', {2}, {3}, {4}, {5}, " + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ")", inspecTypeID, oInspectionType.Name.Replace("'", "''"), oHeading.ProjectID, iHeadingID, 1, iCreator);

                oSqlCmnd.ExecuteNonQuery();

                // The insert returns no key, so the new ID is read back as @@IDENTITY on the same
                // connection.
                oSqlCmnd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                
                // ExecuteScalar returns the identity as a decimal object. It is converted through
                // its string form to int.
                int iMax = Convert.ToInt32(oSqlCmnd.ExecuteScalar().ToString());

                iInspection = new Inspection(iMax, oInspectionType.Name, m_UserContextID);
                
                ClassProperties clsPrps = new ClassProperties();
                // The class properties loaded for the type decide how many DATA and link rows the
                // loop below inserts.
                clsPrps.LoadForInspection(inspecTypeID, 1);
                
                // Each class property of the type gets one empty DATA row and one link to it. The
                // DATA_ID is again read back as the insert's identity.
                foreach (ClassProperty clsTemp in clsPrps)
                {

                    oSqlCmnd.CommandText = "INSERT INTO DATA (TEXT) VALUES('')";
                    oSqlCmnd.ExecuteNonQuery();

                    oSqlCmnd.CommandText = "SELECT @@IDENTITY";
                    int iMaxDataID = Convert.ToInt32(oSqlCmnd.ExecuteScalar());

                    oSqlCmnd.CommandText = string.Format("INSERT INTO ITEM_PROPERTY_DATA_LINK (INSPECTION_ID, CLASS_PROPERTY_LINK_ID, DATA_ID) VALUES({0},{1},{2})", iMax, clsTemp.ID, iMaxDataID);

                    oSqlCmnd.ExecuteNonQuery();
                }                

                // The new inspection is added to m_Items only after all of its property rows have
                // been inserted.
                m_Items.Add(iInspection);
            }
            catch (Exception ex)
            {
                throw new Exception(oSqlCmnd.CommandText, ex);
            }
            finally
            {
                oSqlConn.Close();
            }
            return iInspection;
        }

        /// <summary>
        /// Same as the three-argument Add, but the INSPECTION row also stores EQUIPMENT_ID, which
        /// is appended as the last column and value.
        /// </summary>
        public Inspection Add(int inspecTypeID, int iHeadingID,int iEquipmentID, int iCreator)
        {
            SqlConnection oSqlConn = new SqlConnection();
            oSqlConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            SqlCommand oSqlCmnd = new SqlCommand();
            oSqlCmnd.Connection = oSqlConn;
            oSqlConn.Open();

            Inspection iInspection = null;
            
            try
            {
                InspectionType oInspectionType = new InspectionType(inspecTypeID, "");
                Heading oHeading = new Heading(iHeadingID, "");

                //Inspection status first
                oSqlCmnd.CommandText = string.Format
                    ("INSERT INTO INSPECTION(INSPECTION_TYPE_ID, NAME, PROJECT_ID, HEADING_ID, INSPECTION_STATUS_ID, CREATOR_ID, UPDATE_TIME, EQUIPMENT_ID) VALUES({0}, '{1}', {2}, {3}, {4}, {5}, " + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ",{6})", inspecTypeID, oInspectionType.Name.Replace("'", "''"), oHeading.ProjectID, iHeadingID, 1, iCreator, iEquipmentID);

                oSqlCmnd.ExecuteNonQuery();

                oSqlCmnd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                
                // Reads back the new INSPECTION_ID on the same connection, as in the other Add
                // overload.
                int iMax = Convert.ToInt32(oSqlCmnd.ExecuteScalar().ToString());

                iInspection = new Inspection(iMax, oInspectionType.Name, m_UserContextID);
                
                ClassProperties clsPrps = new ClassProperties();
                clsPrps.LoadForInspection(inspecTypeID, 1);
                
                foreach (ClassProperty clsTemp in clsPrps)
                {

                    oSqlCmnd.CommandText = "INSERT INTO DATA (TEXT) VALUES('')";
                    oSqlCmnd.ExecuteNonQuery();

                    oSqlCmnd.CommandText = "SELECT @@IDENTITY";
                    // Each DATA identity is linked to the new inspection and to the current class
                    // property in the next statement.
                    int iMaxDataID = Convert.ToInt32(oSqlCmnd.ExecuteScalar());

                    oSqlCmnd.CommandText = string.Format("INSERT INTO ITEM_PROPERTY_DATA_LINK (INSPECTION_ID, CLASS_PROPERTY_LINK_ID, DATA_ID) VALUES({0},{1},{2})", iMax, clsTemp.ID, iMaxDataID);

                    oSqlCmnd.ExecuteNonQuery();
                }                

                m_Items.Add(iInspection);
            }
            catch (Exception ex)
            {
                throw new Exception(oSqlCmnd.CommandText, ex);
            }
            finally
            {
                oSqlConn.Close();
            }
            return iInspection;
        }
        // --------------------------------------------------------------------
        public void Add(Inspection inspection)
        {
            m_Items.Add(inspection);
        }
    
		#endregion
	}
}
