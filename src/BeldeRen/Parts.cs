/*
 * Keeps an in-memory list of Part objects read from the PART table and filtered by project, part
 * type, vendor and the SPECIFIED flag. Each load method stores its filter values in the fields,
 * clears the list, runs one query on a fresh connection and wraps every returned PART_ID in a new
 * Part for the current user context. Load() and Add() reuse the stored project, type and vendor,
 * so whatever filter the constructor or last load method set decides what they read or insert. The
 * static CopyRecommendedSpares duplicates the vendor-neutral specified rows for one vendor, and
 * Remove checks isRemovable before deleting.
 */
using System;

namespace BeldeRen {

    public class Parts : BaseClasses.BaseCollection {

        #region

        /// <summary>
        /// Project filter for Load() and Add(). It stays 0 after the user-context-only constructor
        /// until a load method or another constructor sets it.
        /// </summary>
        private int m_ProjectID;

        /// <summary>
        /// Casts the base list's item to Part. Every add path in this class puts Part objects into
        /// m_Items, which is what the cast relies on.
        /// </summary>
        public new Part this[int index] {
            get { return (Part)m_Items[index]; }
        }

        /// <summary>
        /// Runs the base lookup by name and casts the result to Part.
        /// </summary>
        public new Part ItemByID(string Name) {

            return (Part)base.ItemByID(Name);
        }

        /// <summary>
        /// Runs the base lookup by numeric id and casts the result to Part.
        /// </summary>
        public new Part ItemByID(int ID) {

            return (Part)base.ItemByID(ID);
        }

        #endregion

        /// <summary>
        /// -1 means no type has been chosen yet. Load adds a type condition only when this is above
        /// 0, and Add() returns null unless it is above 0.
        /// </summary>
        private int m_PartTypeID = -1;
        /// <summary>
        /// Vendor used by Load() for non-vendor users on approved projects and by Add() in the same
        /// case. A value of 0 selects the vendor-neutral specified rows.
        /// </summary>
        private int m_VendorID = -1;

        /// <summary>
        /// Leaves the type and vendor at -1 and the project at 0. A load method or Load(int) must
        /// run before Add() can insert anything.
        /// </summary>
        public Parts(int iUserContextID)
            : base(iUserContextID) {
        }

        /// <summary>
        /// The user context is assigned before Preload calls Load(), because Load builds its User
        /// and Project from it. The vendor is fixed at 0 here.
        /// </summary>
        public Parts(int iPartTypeID,
                        int iProjectID,
                        int iUserContextID,
                        bool Preload)
            : base() {

            m_UserContextID = iUserContextID;
            m_PartTypeID = iPartTypeID;
            m_ProjectID = iProjectID;
            m_VendorID = 0;

            if (Preload)
                Load();
        }

        /// <summary>
        /// DISTINCT removes repeated ids within this query's result. The three filters are stored
        /// first so that a later Load() or Add() works on the same vendor, project and type.
        /// </summary>
        public void LoadVendorParts(int iVendorID,
                                        int iProjectID,
                                        int iPartType) {

            m_PartTypeID = iPartType;
            m_ProjectID = iProjectID;
            m_VendorID = iVendorID;

            // Clearing first means the list holds only this query's rows, even when the query
            // fails partway.
            base.Clear();
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();

            try {
                cmd.Connection = new System.Data.SqlClient.SqlConnection();
                cmd.Connection.ConnectionString = Utils.Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText
                    = string.Format(@"SELECT DISTINCT PART_ID FROM [PART] WHERE VENDOR_ID = {0} AND PROJECT_ID = {1} AND PART_TYPE_ID = {2}",
                                        iVendorID,
                                        iProjectID,
                                        iPartType);

                System.Data.SqlClient.SqlDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read()) {
                    // Each row becomes a separate Part built from its id and the current user
                    // context.
                    m_Items.Add(new Part((int)rdr.GetSqlInt32(0), m_UserContextID));
                }

                rdr.Close();
            } catch (Exception e) {
                // The command text becomes the new exception's message and the database error
                // becomes its inner exception.
                throw new Exception(cmd.CommandText, e);
            } finally {
                // The finally block closes the connection whether the read succeeded or threw.
                cmd.Connection.Close();
                cmd = null;
            }
        }

        /// <summary>
        /// Same as the typed overload but with no type condition and without DISTINCT. It sets the
        /// type to 0, so a later Load() adds no type filter and Add() returns null.
        /// </summary>
        public void LoadVendorParts(int iVendorID,
                                        int iProjectID) {

            m_PartTypeID = 0;
            m_ProjectID = iProjectID;
            m_VendorID = iVendorID;

            base.Clear();
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();

            try {
                cmd.Connection = new System.Data.SqlClient.SqlConnection();
                cmd.Connection.ConnectionString = Utils.Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText
                    = string.Format(@"SELECT PART_ID FROM [PART] WHERE VENDOR_ID = {0} AND PROJECT_ID = {1}",
                                        iVendorID,
                                        iProjectID);

                System.Data.SqlClient.SqlDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read()) {
                    m_Items.Add(new Part((int)rdr.GetSqlInt32(0), m_UserContextID));
                }

                rdr.Close();
            } catch (Exception e) {
                throw new Exception(cmd.CommandText, e);
            } finally {
                cmd.Connection.Close();
                cmd = null;
            }
        }

        /// <summary>
        /// Reads the vendor-neutral rows (VENDOR_ID 0) marked SPECIFIED = 1 for one project of any
        /// type. The stored type and vendor both become 0.
        /// </summary>
        public void LoadSpecifiedParts(int iProjectID) {

            m_PartTypeID = 0;
            m_ProjectID = iProjectID;
            m_VendorID = 0;

            base.Clear();
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();

            try {
                cmd.Connection = new System.Data.SqlClient.SqlConnection();
                cmd.Connection.ConnectionString = Utils.Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format(@"SELECT PART_ID FROM [PART] WHERE VENDOR_ID = 0 AND PROJECT_ID = {0} AND SPECIFIED = 1", iProjectID);

                System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read()) {
                    m_Items.Add(new Part((int)dr.GetSqlInt32(0), m_UserContextID));
                }

                dr.Close();
            } catch (Exception e) {
                throw new Exception(cmd.CommandText, e);
            } finally {
                cmd.Connection.Close();
                cmd = null;
            }
        }

        /// <summary>
        /// Like the single-argument overload but limited to one part type. The type is kept, so
        /// Add() can insert afterwards if the project id is above 0.
        /// </summary>
        public void LoadSpecifiedParts(int iProjectID,
                                        int iPartType) {

            m_PartTypeID = iPartType;
            m_ProjectID = iProjectID;
            m_VendorID = 0;

            base.Clear();
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();

            try {
                cmd.Connection = new System.Data.SqlClient.SqlConnection();
                cmd.Connection.ConnectionString = Utils.Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText
                    = string.Format(@"SELECT PART_ID FROM [PART] WHERE VENDOR_ID = 0 AND PROJECT_ID = {0} AND PART_TYPE_ID = {1} AND SPECIFIED = 1",
                                        iProjectID,
                                        iPartType);

                System.Data.SqlClient.SqlDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read()) {
                    m_Items.Add(new Part((int)rdr.GetSqlInt32(0), m_UserContextID));
                }

                rdr.Close();
            } catch (Exception e) {
                throw new Exception(cmd.CommandText, e);
            } finally {
                cmd.Connection.Close();
                cmd = null;
            }
        }

        /// <summary>
        /// Same as the four-argument constructor, but it also sets the vendor that Load() and Add()
        /// use when the project is neither master nor below approval status 4.
        /// </summary>
        public Parts(int iPartTypeID,
                        int iProjectID,
                        int iVendorID,
                        int iUserContextID,
                        bool Preload)
            : base() {

            m_UserContextID = iUserContextID;
            m_PartTypeID = iPartTypeID;
            m_ProjectID = iProjectID;
            m_VendorID = iVendorID;

            if (Preload)
                Load();
        }

        /// <summary>
        /// Returns true when any PART row exists for the project and vendor. A query error is
        /// written to m_StatusMessage, and iCount stays 0, so the result is false. The Open call
        /// sits outside the try, so a connection failure propagates.
        /// </summary>
        public bool isCopied(int iProjectID,
                        int VendorID) {

            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection();
            conn.ConnectionString = Utils.Globals.ConnectionString;

            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.Connection = conn;

            conn.Open();

            int iCount = 0;

            try {
                cmd.CommandText = string.Format(@"SELECT COUNT(PART_ID) FROM PART WHERE PROJECT_ID = {0} AND VENDOR_ID = {1}",
                                                            iProjectID,
                                                            VendorID);

                iCount = Convert.ToInt32(cmd.ExecuteScalar());
            } catch (Exception e) {
                m_StatusMessage = e.Message + ": " + cmd.CommandText;
            }

            conn.Close();
            cmd = null;
            conn = null;

            return (iCount > 0);
        }

        /// <summary>
        /// Gives a vendor its own copy of a project's specified rows for one part type. For
        /// example, with project 7, type 3 and vendor 12, and no existing rows for vendor 12 and
        /// type 3, every specified row of project 7 and type 3 whose VENDOR_ID is null or 0 is
        /// inserted again with VENDOR_ID 12. All other listed columns are copied unchanged.
        /// </summary>
        public static void CopyRecommendedSpares(int iVendorID, int iProjectID, int iPartType) {

            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection();
            conn.ConnectionString = Utils.Globals.ConnectionString;

            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.Connection = conn;

            conn.Open();

            int iCount = 0;

            try {
                cmd.CommandText = string.Format(@"SELECT COUNT(PART_ID) FROM [PART] WHERE PROJECT_ID = {0} AND VENDOR_ID = {1} AND PART_TYPE_ID = {2}",
                                                            iProjectID,
                                                            iVendorID,
                                                            iPartType);

                iCount = Convert.ToInt32(cmd.ExecuteScalar());

                // The count check means a second call for the same vendor, project and type
                // inserts nothing.
                if (iCount == 0) {
                    cmd.CommandText = string.Format(@"INSERT INTO [dbo].[PART]
                    ([NUMBER] ,[COST],[NAME],[PART_TYPE_ID],[UPDATE_TIME],[UPDATE_USER_ID],[MAN_PARTNO],[MARK_DWG],[SPEC_SIZE],[LOCATIONS],[ORIG_MANUF]
                    ,[ORIG_MAN_NO],[ORIG_MAN_CONTACT],[DELIVERY_PERIOD],[QTY_UNIT],[QTY_CRANE],[QTY_TOTAL],[REC_SPARE_QTY],[REPLACE_INT_MONTH],[REPLACE_INT_COUNT]
                    ,[REPLACE_COST],[DETAIL_1],[DETAIL_2],[DETAIL_3],[DETAIL_4],[DETAIL_5],[DETAIL_6],[DETAIL_7],[DETAIL_8],[DETAIL_9],[DETAIL_10],[NUMBER_1],[NUMBER_2]
                    ,[NUMBER_3],[NUMBER_4],[NUMBER_5],[NUMBER_6],[NUMBER_7],[NUMBER_8],[NUMBER_9],[NUMBER_10],[MONEY_1],[MONEY_2],[MONEY_3],[MONEY_4],[MONEY_5],[MONEY_6]
                    ,[MONEY_7],[MONEY_8],[MONEY_9],[MONEY_10],[PROJECT_ID],[WARRANTY],[VENDOR_ID],[SPECIFIED],[CLASS_ID])
SELECT [NUMBER] ,[COST],[NAME],[PART_TYPE_ID],[UPDATE_TIME],[UPDATE_USER_ID],[MAN_PARTNO],[MARK_DWG],[SPEC_SIZE],[LOCATIONS],[ORIG_MANUF]
                    ,[ORIG_MAN_NO],[ORIG_MAN_CONTACT],[DELIVERY_PERIOD],[QTY_UNIT],[QTY_CRANE],[QTY_TOTAL],[REC_SPARE_QTY],[REPLACE_INT_MONTH],[REPLACE_INT_COUNT]
                    ,[REPLACE_COST],[DETAIL_1],[DETAIL_2],[DETAIL_3],[DETAIL_4],[DETAIL_5],[DETAIL_6],[DETAIL_7],[DETAIL_8],[DETAIL_9],[DETAIL_10],[NUMBER_1],[NUMBER_2]
                    ,[NUMBER_3],[NUMBER_4],[NUMBER_5],[NUMBER_6],[NUMBER_7],[NUMBER_8],[NUMBER_9],[NUMBER_10],[MONEY_1],[MONEY_2],[MONEY_3],[MONEY_4],[MONEY_5],[MONEY_6]
                    ,[MONEY_7],[MONEY_8],[MONEY_9],[MONEY_10],[PROJECT_ID],[WARRANTY],{2} AS [VENDOR_ID],[SPECIFIED],[CLASS_ID] FROM PART WHERE PROJECT_ID = {0} AND PART_TYPE_ID = {1} AND SPECIFIED = 1 AND ISNULL(VENDOR_ID, 0) = 0 ",
                                                                    iProjectID,
                                                                    iPartType,
                                                                    iVendorID);

                    cmd.ExecuteNonQuery();
                }
            } catch (Exception e) {
                // Errors are only traced and are not rethrown, so callers get no signal that the
                // copy failed.
                Debug.Trace(e.Message);
            } finally {
                conn.Close();
                conn.Dispose();
                cmd.Dispose();
            }
        }

        public void DeleteVendorSpares(int iProjectID, int iVendorID) {

            Load();
        }

        /// <summary>
        /// Appends to the in-memory list only; nothing is written to the database. Always returns
        /// true.
        /// </summary>
        public bool Add(Part CopyPart) {

            m_Items.Add(CopyPart);

            return true;
        }

        /// <summary>
        /// Inserts a placeholder row and returns it as a new Part, or returns null unless both the
        /// stored type and the stored project are above 0.
        /// </summary>
        public Part Add() {

            if (m_PartTypeID > 0 && m_ProjectID > 0) {

                System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection();
                conn.ConnectionString = Utils.Globals.ConnectionString;

                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
                cmd.Connection = conn;

                conn.Open();

                int vendorID = 0;
                int Specified = 0;

                User usr = new User(m_UserContextID, "");
                Project prj = new Project(m_ProjectID, m_UserContextID);

                // A vendor user gets an unspecified row under their business unit id. Other users
                // get a specified row: with vendor 0 when the project is master or its approval
                // status is below 4, and with the stored vendor otherwise. For example, status 5
                // and m_VendorID 12 give VENDOR_ID 12 and SPECIFIED 1.
                if (usr.isVendor) {
                    vendorID = usr.BusinessUnit.ID;
                    Specified = 0;
                } else {
                    if (prj.isMaster || prj.ApproveStatusID < 4) {
                        Specified = 1;
                        vendorID = 0;
                    } else {
                        Specified = 1;
                        vendorID = m_VendorID;
                    }
                }

                try {
                    // The placeholder values are 'N/A', cost 1 and 'Undefined'. The update-time
                    // value is the SQL text from Utils.Globals.SqlTimeZoneOffset, concatenated
                    // into the statement as is.
                    cmd.CommandText
                        = string.Format(("INSERT INTO PART (NUMBER, COST, NAME, PART_TYPE_ID, UPDATE_TIME, UPDATE_USER_ID, PROJECT_ID, VENDOR_ID, SPECIFIED) VALUES('N/A', 1, 'Undefined', {0}," + Utils.Globals.SqlTimeZoneOffset + ",{1},{2},{3},{4})"), m_PartTypeID, m_UserContextID, m_ProjectID, vendorID, Specified);

                    cmd.ExecuteNonQuery();

                    // The new row's id is the identity of this insert.
                    cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";

                    // @@IDENTITY is read on the same open connection right after the insert, so it
                    // yields the identity value generated by that insert.
                    int iMax = Convert.ToInt32(cmd.ExecuteScalar().ToString());

                    Part p = new Part(iMax, m_UserContextID);
                    PartType pt = new PartType(m_PartTypeID);

                    // The part type's class id is set on the in-memory Part only; this method
                    // writes no further row.
                    p.ClassID = pt.ClassID;

                    m_Items.Add(p);
                } catch (Exception e) {
                    throw new Exception(cmd.CommandText, e);
                }

                conn.Close();
                cmd = null;
                conn = null;

                // The insert and the append run under one try, so on success the last item is the
                // Part just added.
                if (m_Items.Count > 0)
                    return (Part)m_Items[m_Items.Count - 1];
                else
                    return null;
            } else
                return null;
        }

        /// <summary>
        /// Deletes one part row when the id is above 0 and isRemovable allows it. After a
        /// single-row delete, the whole in-memory list is cleared, not just the removed part, so
        /// callers must reload. Every refusal sets m_StatusMessage and returns false.
        /// </summary>
        public bool Remove(int iPartID) {

            bool bProceed = false;

            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection();
            conn.ConnectionString = Utils.Globals.ConnectionString;

            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.Connection = conn;

            conn.Open();

            try {
                if (iPartID > 0 && isRemovable(iPartID)) {
                    cmd.CommandText = "DELETE FROM PART WHERE(PART_ID = " + iPartID.ToString() + ")";

                    int iRecordsAffected = cmd.ExecuteNonQuery();

                    if (iRecordsAffected == 1) {
                        base.Clear();
                        bProceed = true;
                    } else {
                        m_StatusMessage = "Could not remove Part.";
                        bProceed = false;
                    }
                } else {
                    m_StatusMessage = "Could not remove Part.";
                    bProceed = false;
                }
            } catch (Exception e) {
                throw new Exception(cmd.CommandText, e);
            }

            conn.Close();
            cmd = null;
            conn = null;

            return bProceed;
        }

        /// <summary>
        /// Id 1 is never removable. A part linked from HEADING_PART_LINK is not removable. A vendor
        /// user may remove only rows whose SPECIFIED value converts to false, and other users may
        /// remove any unlinked part. A query error is recorded in m_StatusMessage and the result
        /// stays false.
        /// </summary>
        public bool isRemovable(int iID) {

            if (iID == 1)
                return false;

            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection();
            conn.ConnectionString = Utils.Globals.ConnectionString;

            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.Connection = conn;

            conn.Open();

            bool bRemovable = false;

            try {
                User user = new User(m_UserContextID, "");

                cmd.CommandText = string.Format(@"SELECT COUNT(PART_ID) FROM HEADING_PART_LINK WHERE PART_ID = {0}", iID);

                int iCount = Convert.ToInt32(cmd.ExecuteScalar());

                if (iCount != 0)
                    bRemovable = false;
                else
                    if (user.isVendor) {
                        cmd.CommandText = string.Format(@"SELECT SPECIFIED FROM PART WHERE PART_ID = {0}", iID);
                        bRemovable = !Convert.ToBoolean(cmd.ExecuteScalar());
                    } else {
                        bRemovable = true;
                    }
            } catch (Exception e) {
                m_StatusMessage = e.Message + " " + cmd.CommandText;
            }

            conn.Close();
            cmd = null;
            conn = null;

            return bRemovable;
        }

        /// <summary>
        /// Reloads with the stored part type, keeping the stored project and vendor filters.
        /// </summary>
        public int Load() {
            return Load(m_PartTypeID);
        }

        /// <summary>
        /// Stores the given type so that later Load() calls reuse it. A type of 0 or below loads
        /// every type in the project.
        /// </summary>
        public int Load(int iPartType) {

            m_PartTypeID = iPartType;

            base.Clear();
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();

            try {
                cmd.Connection = new System.Data.SqlClient.SqlConnection();
                cmd.Connection.ConnectionString = Utils.Globals.ConnectionString;
                cmd.Connection.Open();

                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                Project prj = new Project(m_ProjectID, m_UserContextID);

                User usr = new User(m_UserContextID, "");

                sb.AppendFormat(@"SELECT PART_ID, NAME FROM [PART] WHERE PROJECT_ID = {0} ", m_ProjectID);

                if (m_PartTypeID > 0)
                    sb.AppendFormat(@" AND PART_TYPE_ID = {0} ", m_PartTypeID);

                // For a master project, or one with approval status below 4, everyone sees the
                // vendor-neutral specified rows. Otherwise a vendor user sees rows under their own
                // business unit, and any other user sees rows for the stored vendor. For example,
                // status 5, a non-master project, an internal user and m_VendorID 12 add VENDOR_ID
                // = 12.
                if (prj.isMaster || prj.ApproveStatusID < 4)
                    sb.Append(@" AND VENDOR_ID = 0 AND SPECIFIED = 1 ");
                else
                    if (usr.isVendor)
                        sb.AppendFormat(@" AND VENDOR_ID = {0} ", usr.BusinessUnit.ID);
                    else {
                        if (prj.ApproveStatusID < 4)
                            sb.AppendFormat(@" AND VENDOR_ID = 0 AND SPECIFIED = 1 ");
                        else
                            sb.AppendFormat(@" AND VENDOR_ID = {0} ", m_VendorID);
                    }

                cmd.CommandText = sb.ToString();

                System.Data.SqlClient.SqlDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read()) {
                    m_Items.Add(new Part((int)rdr.GetSqlInt32(0), m_UserContextID));
                }

                rdr.Close();
            } catch (Exception e) {
                throw new Exception(cmd.CommandText, e);
            } finally {
                cmd.Connection.Close();
                cmd = null;
            }

            // Returns the number of parts now held, which is 0 when the query matched nothing.
            return m_Items.Count;
        }

        /// <summary>
        /// Loads the parts linked to one heading through HEADING_PART_LINK. It leaves the stored
        /// project, type and vendor unchanged, so a later Load() still uses the earlier filters.
        /// </summary>
        public int LoadByHeading(int iHeadingID) {

            base.Clear();
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();

            try {
                cmd.Connection = new System.Data.SqlClient.SqlConnection();
                cmd.Connection.ConnectionString = Utils.Globals.ConnectionString;
                cmd.Connection.Open();

                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                sb.AppendFormat(@"SELECT PART_ID FROM HEADING_PART_LINK WHERE HEADING_ID = {0} ", iHeadingID);

                cmd.CommandText = sb.ToString();

                System.Data.SqlClient.SqlDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read()) {
                    m_Items.Add(new Part((int)rdr.GetSqlInt32(0), m_UserContextID));
                }

                rdr.Close();
            } catch (Exception e) {
                throw new Exception(cmd.CommandText, e);
            } finally {
                cmd.Connection.Close();
                cmd = null;
            }


            return m_Items.Count;
        }
    }
}
