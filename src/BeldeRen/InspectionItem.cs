/*
 * Represents one inspection item row, read and written column by column through the BaseObject
 * helpers, and builds the HTML links and URLs for its attachment. The table it uses is fixed at
 * construction: INSPECTION_ITEM for live items, or INSPECTION_ITEM_HISTORY for history copies.
 * Copy snapshots the live row into the history table within one serializable transaction and
 * returns the copy as a history item. Rollback works the other way: it saves the live row's
 * current state with Copy, then writes this history item's values back onto the live row that
 * TrackID names.
 */
using System;
using BeldeRen.BaseClasses;
using System.Data.SqlClient;
using BeldeRen.Utils;
using System.Text;
using System.Web;

namespace BeldeRen
{
    public class InspectionItem : BaseObject
    {

        /// <summary>
        /// The table that every column property reads and writes; the two-argument constructor
        /// always picks INSPECTION_ITEM.
        /// </summary>
        private string m_TableName;
        /// <summary>
        /// Chooses which GetFile.aspx query key ImageUrl uses.
        /// </summary>
        private bool m_isHistory;
        /// <summary>
        /// Defaults to true, so LinkPath renders an attachment link unless HasFile is set to false.
        /// </summary>
        private bool _hasFile = true;

        public InspectionItem(int iID, string Name)
            : base(iID, Name)
        {
            m_TableName = "INSPECTION_ITEM";
        }

        public InspectionItem(int iID, string Name, bool isHistory)
            : base(iID, Name)
        {
            if (isHistory)
            {
                m_TableName = "INSPECTION_ITEM_HISTORY";
            }
            else
            {
                m_TableName = "INSPECTION_ITEM";
            }
            m_isHistory = isHistory;
        }

        /// <summary>
        /// On a history item, TrackID holds the id of the live row it was copied from, so oItem
        /// addresses that INSPECTION_ITEM row.
        /// </summary>
        public InspectionItem Rollback()
        {
            InspectionItem oItem = new InspectionItem(TrackID, "");
            // Snapshots the live row into history before its fields are overwritten. Moving this
            // after the assignments would store the restored values instead of the ones being
            // replaced. The returned copy is not used.
            oItem.Copy();
            // Each assignment reads a column from this item's table and writes it to the live row
            // through one UpdateField call per property.
            oItem.ActionTaken = this.ActionTaken;
            oItem.Complete = this.Complete;
            oItem.Description = this.Description;
            oItem.InspectionID = this.InspectionID;
            oItem.Name = this.Name;
            oItem.Path = this.Path;
            oItem.ContentType = this.ContentType;
            oItem.AttachFile = this.AttachFile;
            oItem.StatusMessage = this.StatusMessage;
            oItem.UpdateUserID = this.UpdateUserID;
            // The live row's update date is set from Globals.TimeZoneOffSet rather than copied
            // from history.
            oItem.UpdateDate = Globals.TimeZoneOffSet;
            oItem.PunchlistID = this.PunchlistID;
            oItem.Location = this.Location;
            return oItem;

        }

        /// <summary>
        /// Owns the connection and a serializable transaction around the insert and the identity
        /// read. It commits on success, and on any failure rolls back and rethrows.
        /// </summary>
        public InspectionItem Copy()
        {
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cnn;
            cnn.Open();
            SqlTransaction tx = cmd.Connection.BeginTransaction(System.Data.IsolationLevel.Serializable);
            cmd.Transaction = tx;
            InspectionItem oNewItem = null;
            try
            {
                oNewItem = Copy(cmd);
                cmd.Transaction.Commit();
            }
            catch
            {
                cmd.Transaction.Rollback();
                throw;
            }
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }
            return oNewItem;
        }

        /// <summary>
        /// Always copies from INSPECTION_ITEM row ID, whichever table this item uses, and stores
        /// that ID as TRACKID so the snapshot can find its source; for item 42 the history row gets
        /// TRACKID 42. Errors are rethrown with the SQL text as the message.
        /// </summary>
        private InspectionItem Copy(SqlCommand cmd)
        {
            InspectionItem oNewItem = null;
            try
            {

                #region Copy Inspection Item
                StringBuilder sbSqlIns = new StringBuilder();
                sbSqlIns.AppendFormat(@"
                INSERT INTO INSPECTION_ITEM_HISTORY ([INSPECTION_ID],[TRACKID],[DESCRIPTION],[PATH],[ACTION_TAKEN],[COMPLETED],[UPDDATE_USER_ID],[UPDATE_DATE],[THUMBNAIL_PATH],[ATTACH_FILE],[CONTENT_TYPE],[PUNCHLIST_ID],[CREATED_DATE],[CREATOR_ID],[COMPLETED_DATE],[COMPLETED_BY_ID],[DUE_DATE],[EQUIPMENT_ID],[PROJECT_ID],[LOCATION])
                SELECT [INSPECTION_ID],{0} AS TRACKID,[DESCRIPTION],[PATH],[ACTION_TAKEN],[COMPLETED],[UPDDATE_USER_ID],[UPDATE_DATE],[THUMBNAIL_PATH],[ATTACH_FILE],[CONTENT_TYPE],[PUNCHLIST_ID],[CREATED_DATE],[CREATOR_ID],[COMPLETED_DATE],[COMPLETED_BY_ID],[DUE_DATE],[EQUIPMENT_ID],[PROJECT_ID],[LOCATION] FROM INSPECTION_ITEM
                WHERE INSPECTION_ITEM_ID = {0}", this.ID);
                cmd.CommandText = sbSqlIns.ToString();
                cmd.ExecuteNonQuery();


                // The new id is the identity of the insert, read on the same connection.
                cmd.CommandText = @"	SELECT @@IDENTITY AS MAXVAL";
                int iNewID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                // Built as a history item so that its properties read INSPECTION_ITEM_HISTORY.
                oNewItem = new InspectionItem(iNewID, "", true);
                #endregion
            }
            catch (Exception ex)
            {
                throw new Exception(cmd.CommandText, ex);

            }
            return oNewItem;
        }


        public int InspectionID
        {
            get { return GetIntProperty("INSPECTION_ID", m_TableName); }
            set { UpdateField("INSPECTION_ID", m_TableName, value); }
        }

        public int TrackID
        {
            get { return GetIntProperty("TRACKID", m_TableName); }
            set { UpdateField("TRACKID", m_TableName, value); }
        }
        public string Equipment
        {
            get
            {

                // An EquipmentID of 0 shows the localized All_General text; otherwise NAME is read
                // from the EQUIPMENT table for that id.
                if (EquipmentID == 0)
                {
                    return Globals.GetBasePageString("All_General");
                }
                return GetStringProperty("NAME", "EQUIPMENT", GetIntProperty("EQUIPMENT_ID", m_TableName));

            }
        }
        public int EquipmentID
        {
            get { return GetIntProperty("EQUIPMENT_ID", m_TableName); }
            set { UpdateField("EQUIPMENT_ID", m_TableName, value); }
        }
        public int PunchlistID
        {
            get { return GetIntProperty("PUNCHLIST_ID", m_TableName); }
            set { UpdateField("PUNCHLIST_ID", m_TableName, value); }
        }
        public int ProjectID
        {
            get { return GetIntProperty("PROJECT_ID", m_TableName); }
            set { UpdateField("PROJECT_ID", m_TableName, value); }
        }
        public string Description
        {
            get { return GetStringProperty("DESCRIPTION", m_TableName); }
            set { UpdateField("DESCRIPTION", m_TableName, value); }
        }
        public string LinkPath
        {
            get
            {
                Inspection ins = new Inspection(InspectionID, "", this.m_UserContextID);
                // Image files get an inline 75 by 75 thumbnail that opens the attachment in a new
                // window. Other files get a placeholder picture linking to the attachment. Both
                // links pass m_TableName as Type and the item ID; with _hasFile false the result
                // is "".
                if (_hasFile == true)
                {
                    if (CanDisplayPic(Path))
                        return "<a href=#" + @" onclick=window.open('ShowAttachment.aspx?Type=" + m_TableName + "&ID=" + base.ID + @"');><img border=0 src='ShowAttachment.aspx?Type=" + m_TableName + "&ID=" + base.ID + "&Width=75&Height=75'></a>";
                    else
                    {
                            return "<a href='ShowAttachment.aspx?Type=" + m_TableName + "&ID=" + base.ID + @"' target='_blank'><img border=0 src='" + Globals.ApplicationPath + @"App_Themes/elreNo/img/notpic.jpg' width=75 height=75></a>";
                    }

                }
                return "";
            }
        }

        public bool HasFile
        {
            set { _hasFile = value; }
        }

        /// <summary>
        /// Decides by the lowercased ending alone, so "Site.PNG" matches png and returns true,
        /// while "scan.tiff" returns false.
        /// </summary>
        private bool CanDisplayPic(string strPath)
        {
            strPath = strPath.ToLower();
            if (strPath.EndsWith("jpg"))
                return true;
            else if (strPath.EndsWith("jpeg"))
                return true;
            else if (strPath.EndsWith("gif"))
                return true;
            else if (strPath.EndsWith("png"))
                return true;
            else if (strPath.EndsWith("bmp"))
                return true;
            else
                return false;
        }

        public string Path
        {
            get { return GetStringProperty("PATH", m_TableName); }
            set { UpdateField("PATH", m_TableName, value); }
        }
        public string Name
        {
            get { return GetStringProperty("NAME", m_TableName); }
            set { UpdateField("NAME", m_TableName, value); }
        }

        public string ImageUrl
        {
            get
            {
                // An empty ContentType gives the camera icon. Otherwise the history flag chooses
                // which GetFile.aspx query key carries the ID.
                if (ContentType == "")
                    return "App_Themes/elreNo/img/Camera.gif";

                if (m_isHistory)
                    return string.Format("GetFile.aspx?INSPECHISTORYATTACHMENTID={0}", ID);
                else
                    return string.Format("GetFile.aspx?INSPECATTACHMENTID={0}", ID);

            }
        }
        /// <summary>
        /// Looks up strKey in the BasePage global resources of the current web context.
        /// </summary>
        protected static string GetGlobalString(string strKey)
        {
            return HttpContext.GetGlobalResourceObject("BasePage", strKey).ToString();
        }

        public string ThumbnailPath
        {
            get { return GetStringProperty("THUMBNAIL_PATH", m_TableName); }
            set { UpdateField("THUMBNAIL_PATH", m_TableName, value); }
        }
        public string Location
        {
            get { return GetStringProperty("LOCATION", m_TableName); }
            set { UpdateField("LOCATION", m_TableName, value); }
        }
        public string ContentType
        {
            get { return GetStringProperty("CONTENT_TYPE", m_TableName); }
            set { UpdateField("CONTENT_TYPE", m_TableName, value); }
        }
        public byte[] AttachFile
        {
            get { return GetByteProperty("ATTACH_FILE", m_TableName); }
            set { UpdateField("ATTACH_FILE", m_TableName, value); }
        }
        public string ActionTaken
        {
            get { return GetStringProperty("ACTION_TAKEN", m_TableName); }
            set { UpdateField("ACTION_TAKEN", m_TableName, value); }
        }

        public bool Complete
        {
            get { return GetBoolProperty("COMPLETED", m_TableName); }
            set { UpdateField("COMPLETED", m_TableName, value); }
        }

        public string Status
        {
            get
            {
                // Complete false maps to the Project.Open text, and true to Project.Completed.
                if (Complete == false)
                    return GetGlobalString("Project.Open");
                else
                    return GetGlobalString("Project.Completed");
            }
        }

        public string Owner
        {
            get
            {
                int iUserID = GetIntProperty("CREATOR_ID", m_TableName);
                // A CREATOR_ID of 0 returns "" without looking up a user.
                if (iUserID == 0)
                {
                    return "";
                }
                else
                {
                    return User.GetFullName(iUserID);
                }
            }
        }


        public string DueDateString
        {
            get
            {
                DateTime dt = GetDateProperty("DUE_DATE", m_TableName);
                // DateTime.MinValue is shown as ""; any other date appears as the day, the
                // abbreviated month name and a four-digit year.
                if (dt == DateTime.MinValue)
                {
                    return "";
                }
                else
                {
                    return dt.ToString("dd MMM yyyy");
                }
            }
        }

        public string Punchlist
        {
            // Reads NAME from PUNCHLIST for this item's PUNCHLIST_ID.
            get { return GetStringProperty("NAME", "PUNCHLIST", GetIntProperty("PUNCHLIST_ID", m_TableName)); }
        }
        public string UpdateUser
        {
            get { return User.GetFullName(UpdateUserID); }
        }
        public string UserDefined1
        {
            get { return "xxxxx"; }
        }
        public int UpdateUserID
        {
            // The UPDDATE_USER_ID spelling matches the column list of the history insert in Copy.
            get { return GetIntProperty("UPDDATE_USER_ID", m_TableName); }
            set { UpdateField("UPDDATE_USER_ID", m_TableName, value); }
        }
        public DateTime UpdateDate
        {
            get { return GetDateProperty("UPDATE_DATE", m_TableName); }
            set { UpdateField("UPDATE_DATE", m_TableName, value); }
        }
        public string UpdateTimeString
        {
            get
            {
                // Formats the same column as UpdateDate, as a 24-hour time with seconds.
                return GetDateProperty("UPDATE_DATE", m_TableName).ToString("dd MMM yyyy HH:mm:ss");
            }
        }
        public string ItemDataLink
        {
            get
            {
                // Clicking the link calls the page script ShowEditForm with this item's ID and
                // 'true'. The onclick returns that call's result, which decides whether the
                // browser also follows "#".
                return "<a href=\"#\" onclick=\"return ShowEditForm('" + this.ID.ToString() + "','true')\">" + Globals.GetBasePageString("ItemData") + "</a>";
            }
        }
    }
}
