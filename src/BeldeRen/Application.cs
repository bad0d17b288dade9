using System;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Collections.Specialized;
using System.Collections;
using System.Net.Mail;
using BeldeRen;
using System.Net.NetworkInformation;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;
using System.Text.RegularExpressions;

namespace BeldeRen
{
    /// <summary>
    /// Short in-memory activity log that keeps the newest entry first.
    /// </summary>
    [Serializable]
    public class ApplicationLog : System.Collections.IEnumerable
    {

        /// <summary>
        /// Walks the live list. Because new items go in at index 0, an Add during enumeration
        /// shifts every entry by one position.
        /// </summary>
        public class MyEnumerator : System.Collections.IEnumerator, IDisposable
        {
            private int nIndex;
            private ApplicationLog collection;
            public MyEnumerator(ApplicationLog coll)
            {
                collection = coll;
                // Starts before the first item, so reading Current before MoveNext indexes -1 and
                // throws.
                nIndex = -1;
            }

            public void Reset()
            {
                nIndex = -1;
            }

            /// <summary>
            /// Increments array index and returns true if another element is available
            /// </summary>
            /// <returns>false if end of array reached, otherwise true</returns>
            public bool MoveNext()
            {
                nIndex++;
                return (nIndex < collection.m_Items.Count);
            }

            public string Current
            {
                get
                {
                    return collection.m_Items[nIndex];
                }
            }

            object System.Collections.IEnumerator.Current
            {
                get { return Current; }
            }

            /// <summary>
            /// Sets the collection to null so it gets garbage collected
            /// </summary>
            public void Dispose()
            {
                // After Dispose the enumerator cannot be reused, because MoveNext would
                // dereference null.
                collection = null;
            }
        }

        public ApplicationLog()
        {
        }

        //Required for IEnumerable
        public MyEnumerator GetEnumerator()
        {
            // Returning the concrete type lets foreach bind Current as a string without going
            // through the object-typed interface.
            return new MyEnumerator(this);
        }

        //Required for IEnumerable
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private StringCollection m_Items = new StringCollection();
        /// <summary>
        /// Clears all items from the log
        /// </summary>
        public void Clear()
        {
            m_Items.Clear();
        }

        /// <summary>
        /// Adds a new item to the log
        /// </summary>
        /// <param name="strMessage">The message to be logged</param>
        public void Add(string strMessage)
        {
            // Each entry is prefixed with Globals.TimeZoneOffSet and a space, then inserted at the
            // front.
            m_Items.Insert(0, string.Format("{0} {1}", Globals.TimeZoneOffSet,strMessage));
               
            // The cap check runs after the insert, so the log never holds more than 49 entries:
            // adding the 50th drops the oldest.
            if (m_Items.Count == 50)
            {
                m_Items.RemoveAt(m_Items.Count - 1);
            }
        }

        /// <summary>
        /// Gets number of log items
        /// </summary>
        public int Count
        {
            get
            {
                return m_Items.Count;
            }
        }

        /// <summary>
        /// The log item at the specified index
        /// </summary>
        public string this[int index]
        {
            get
            {
                return m_Items[index];
            }
        }
    }

    [Serializable]
    public class Application
    {
        internal int iSetRoleProject;

        public Application() { }

        /// <summary>
        /// Gets a string from the global resource file
        /// </summary>
        /// <param name="strKey"></param>
        /// <returns>Resource file value for key</returns>
        protected static string GetGlobalString(string strKey)
        {
            // Every lookup goes through the BasePage global resource class.
            return System.Web.HttpContext.GetGlobalResourceObject("BasePage", strKey).ToString();
        }

        /// <summary>
        /// Shared by the vendor subscriptions page and the status page, so the logic is not duplicated
        /// </summary>
        /// <param name="UPL"></param>
        /// <returns>String to be displayed in the client interface for the specified suituation</returns>
        public static string GetSubmissionString(UnitProjectLink UPL)
        {
            // Uses the same text rules as the history overload below, so keep both in step. A
            // status outside the switch leaves the text empty.
            string strRet = "";

            switch (UPL.SubmissionStatus)
            {
                case BidSubmissionStatus.No_Submission: strRet = GetGlobalString("Project.NoSubmission"); break;
                case BidSubmissionStatus.Submitted: strRet = GetGlobalString("Project.BidSubmitted"); break;
                case BidSubmissionStatus.NoBidSubmitted: strRet = GetGlobalString("Project.NoBidSubmitted"); break;
                case BidSubmissionStatus.Shortlisted: strRet = GetGlobalString("Project.ShortListedVendor"); break;
                case BidSubmissionStatus.Unsuccessful: strRet = GetGlobalString("Project.UnsuccessfulBidder"); break;
                case BidSubmissionStatus.AwardedVendor: strRet = GetGlobalString("Project.AwardedVendor"); break;
            }

            // For an inspector with no submission, the inspector text replaces the status text.
            // Otherwise it is appended after a space, e.g. bid-submitted text + " " +
            // and-inspector text.
            if (UPL.isInspect && UPL.SubmissionStatus == BidSubmissionStatus.No_Submission)
                strRet = GetGlobalString("Project.ThirdPartyInspector");
            else if (UPL.isInspect)
                strRet = strRet + " " + GetGlobalString("Project.AndThirdPartyInspector");

            return strRet;
        }

        /// <summary>
        /// Returns the submission string for a history entry
        /// </summary>
        /// <param name="UPLH"></param>
        /// <returns>String to be displayed in the client interface for the specified suituation</returns>
        public static string GetSubmissionString(UnitProjectLinkListHistory UPLH)
        {
            // Mirrors the UnitProjectLink overload and must stay in step with it.
            string strRet = "";

            switch (UPLH.SubmissionStatus)
            {
                case BidSubmissionStatus.No_Submission: strRet = GetGlobalString("Project.NoSubmission"); break;
                case BidSubmissionStatus.Submitted: strRet = GetGlobalString("Project.BidSubmitted"); break;
                case BidSubmissionStatus.NoBidSubmitted: strRet = GetGlobalString("Project.NoBidSubmitted"); break;
                case BidSubmissionStatus.Shortlisted: strRet = GetGlobalString("Project.ShortListedVendor"); break;
                case BidSubmissionStatus.Unsuccessful: strRet = GetGlobalString("Project.UnsuccessfulBidder"); break;
                case BidSubmissionStatus.AwardedVendor: strRet = GetGlobalString("Project.AwardedVendor"); break;
            }

            if (UPLH.isInspect && UPLH.SubmissionStatus == BidSubmissionStatus.No_Submission)
                strRet = GetGlobalString("Project.ThirdPartyInspector");
            else if (UPLH.isInspect)
                strRet = strRet + " " + GetGlobalString("Project.AndThirdPartyInspector");

            return strRet;
        }
        /// <summary>
        /// Runs code-based steps tied to one script version. It is called right after that
        /// version's script succeeds, so each step runs only when the upgrade passes through that
        /// version.
        /// </summary>
        private static void DoAdditionalUpgrades(int iVersionNumber)
        {

            // The databae verion number is sequential, so the verion number can be used to match particular cases of perfornming additional upgrade proceses
            //switch stateement is used insted of single if case to trigger additional processes in future

            switch (iVersionNumber)
            {
                case 273:
                    CopyProjectArchives(); //For TSMaster_Upgrade_V273 perform this method
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Following method design 
        /// loop throug all the projects in current active stage ( with having  either of 8,9,10 as ApprovalStatus)
        /// find all vendors with access to each project
        /// Check whether the vendors has any entries with  BidSubmissionStatus ( in status 0,1,2,3) if so create copies of projects and link to those vendors
        /// The same procedure will be performed to both negotiated and awarded projects
        /// This will eliminate the need of creating dummy projects to archieve projects
        /// </summary>        
        private static void CopyProjectArchives()
        {
           
           
            // For every project that is not closed and has reached negotiation, makes at most one
            // archive copy, shared by every qualifying vendor.
            Projects projs = new Projects(1);
            projs.LoadProjects();
            bool isNeedToCopy = false;
            Debug.Trace("Starting Project archive copy process..");
            Debug.Trace(String.Format("Found {0} Projects to copy", projs.Count));
            foreach (Project proj in projs)
            {
                UnitProjectLinkList upls = new UnitProjectLinkList(1, proj.ID, false);
                upls.LoadVendorUnitsByProject();
                Debug.Trace(String.Format("Found {0} vendors with access on Project {1}", upls.Count, proj.Name));
                // Reset for each project so that one project's result never triggers a copy of the
                // next.
                isNeedToCopy = false;
                //Copy process is performed for Complete, Completed and 3PI complete projects
                if ((int)proj.Status < (int)ItemStatus.SClosed && proj.ApprovalStatus >= ApprovalStatus.Negotiate)
                {
                    Debug.Trace(String.Format("Project {0} is now being copied...", proj.Name));
                    // If the project is awarded out proj. Approval status >= 10
                    if (proj.ApprovalStatus >= ApprovalStatus.Award)
                    {
                        //Process the awarded and third party inpsctor complete projects
                        // loop through vendors and check if any vendor has any of status 0,1,2,3
                        // if any vendors with above status found create a copy of the project and link to the vendors with same status
                        foreach (UnitProjectLink upl in upls)
                        {
                            // AwardedVendor and No_Submission links keep pointing at the original
                            // project. Only these four statuses are moved to the archive.
                            if (upl.SubmissionStatus == BidSubmissionStatus.Submitted || upl.SubmissionStatus == BidSubmissionStatus.Shortlisted ||
                              upl.SubmissionStatus == BidSubmissionStatus.Unsuccessful || upl.SubmissionStatus == BidSubmissionStatus.NoBidSubmitted)
                            {
                                isNeedToCopy = true;
                                break;
                            }
                        }
                        if (isNeedToCopy)
                        {
                            Debug.Trace(String.Format("Found vendors in UnitProjectLink that requires a copy of the awarded project. Attempting to copy project..."));
                            // The copy is made only when at least one vendor qualifies, so
                            // projects without such vendors create nothing.
                            Project projAwd = proj.Copy(CopyType.Archive);
                            Debug.Trace(String.Format("Project copied, new project with ID {0} will now be linked to the unsuccessful vendors", projAwd.ID));
                            foreach (UnitProjectLink upl in upls)
                            {
                                if ((upl.SubmissionStatus == BidSubmissionStatus.Submitted || upl.SubmissionStatus == BidSubmissionStatus.Shortlisted ||
                                 upl.SubmissionStatus == BidSubmissionStatus.Unsuccessful || upl.SubmissionStatus == BidSubmissionStatus.NoBidSubmitted))
                                {
                                    upl.CopyProjectID = projAwd.ID;
                                }
                            }
                            Debug.Trace(String.Format("{0} Vendors linked to the copied archive", upls.Count));
                        }
                        else
                        {
                            Debug.Trace(String.Format("No vendors found that requires this project to be copied, Skipping copy process and continuing to next project..."));
                        }

                    }
                    else
                    {
                        //Process the negotiated projects
                        // loop through vendors and check if any vendor has any of status 1
                        // if any vendors with above status found create a copy of the project and link to the vendors with same status
                        foreach (UnitProjectLink upl in upls)
                        {
                            // In a negotiated project only NoBidSubmitted vendors are moved to the
                            // archive copy.
                            if (upl.SubmissionStatus == BidSubmissionStatus.NoBidSubmitted)
                            {
                                isNeedToCopy = true;
                                break;
                            }
                        }
                        if (isNeedToCopy)
                        {
                            Debug.Trace(String.Format("Found vendors in UnitProjectLink that requires a copy of the negotiation project. Attempting to copy project..."));
                            Project projNeg = proj.Copy(CopyType.Archive);
                            Debug.Trace(String.Format("Project copied, new project with ID {0} will now be linked to the unsuccessful vendors", projNeg.ID));
                            foreach (UnitProjectLink upl in upls)
                            {
                                if (upl.SubmissionStatus == BidSubmissionStatus.NoBidSubmitted)
                                {
                                    upl.CopyProjectID = projNeg.ID;
                                }
                            }
                            Debug.Trace(String.Format("{0} Vendors linked to the copied archive", upls.Count));
                        }
                        else
                        {
                            Debug.Trace(String.Format("No vendors found that requires this project to be copied, Skipping copy process and continuing to next project..."));
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Perform a check of the database verion against the requried version
        /// Copies all database_upgrade files to the output folder and executes the files if the database needs updating
        /// </summary>
        public static void DoUpgradeCheck()
        {
            //Upgrade engine checks the database version against the required version, 
            //it will check the server directory for the required update files and apply them to the target database    

            // 1st check if the database contains a symmetric key if not create it
            // there is currently no base upgrade version for symmetric keys but one could be created and inserted at the start
            // of this check as a method 
            CheckDBStruct checkDB = new CheckDBStruct(1, "VALUE_OF");
            // Order matters here. The symmetric key is ensured before the version is read, and any
            // failure there aborts before a single upgrade script runs.
            StringBuilder sb;
            string[] commandList;
            try
            {
                sb = new StringBuilder();
                // The existence test and the CREATE are sent as one batch, so the key is created
                // only when absent and a rerun creates nothing.
                sb.Append(@"IF NOT EXISTS (SELECT 1 FROM SYS.SYMMETRIC_KEYS WHERE NAME = 'SecureSymmetricKey')");
                sb.Append(@"CREATE SYMMETRIC KEY SecureSymmetricKey" + Environment.NewLine +
                "	                        WITH ALGORITHM = AES_256" + Environment.NewLine +
	                                        "ENCRYPTION BY PASSWORD = N'<SYMMETRIC_KEY_PASSWORD>';" + Environment.NewLine +
                                                                    "GO");
                //define batch splitter for execute
                commandList = Regex.Split(@sb.ToString(), @"\r?\n\s*\bGO\b", RegexOptions.IgnoreCase);
                // The split above treats GO as a separator only at the start of a line, after the
                // Environment.NewLine the batch was built with (CRLF or LF).
                // GO is a client batch marker, not T-SQL, so it must never reach SQL Server.
                checkDB.UpgradeDBVersion(commandList);
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
                // Any failure while ensuring the key is reported with the generic incompatibility
                // text plus the original message.
                throw new Exception(string.Format("The database version is not compatible with the application and no files were found to upgrade the database. Run the upgrade tool to correct this. {0}", ex.Message));
               
            }

            //Get database version           
            int dbVersion = checkDB.GetDatabaseVersion();
            // Scripts dbVersion+1 through appVersion run in ascending order. For example, a
            // database at 369 runs V370 then V371. If dbVersion is already at or above appVersion,
            // nothing runs.
            int appVersion = GetDBVersion();

            // The path is resolved through HttpContext.Current, so this only works inside a
            // request. Files must be named TSMaster_Upgrade_V{n}.sql.
            string strSrvPath = HttpContext.Current.Server.MapPath("Installer");

            //Check all files are available.. db version is in property DatabaseVersion           
            try
            {
                // Every file is checked before the first one runs, so a gap in the sequence fails
                // before the database is changed.
                if (HasAllFile(dbVersion, appVersion, strSrvPath))
                {
                    for (int i = dbVersion + 1; i <= appVersion; i++)
                    {
                        string strFileName = "TSMaster_Upgrade_V" + i.ToString() + ".sql";
                        //try execute sql 
                        using (System.IO.StreamReader sr = new System.IO.StreamReader(strSrvPath + "\\" + strFileName))
                        {
                            // Block comments are stripped before splitting, so a GO inside a
                            // comment never splits a batch. Line comments starting with -- are
                            // kept.
                            string Script;

                            //Remove comments exist in scripts
                           
                            Script = sr.ReadToEnd();                          
                            //remove multi line comments in SQL                          
                            Script = Regex.Replace(Script, @"/\*([^*]|[\r\n]|(\*+([^*/]|[\r\n])))*\*+/", "", RegexOptions.Multiline); 
                            //Replace tab as white space
                            Script = Regex.Replace(Script, @"\t", " ", RegexOptions.Multiline);                            
                            //define batch splitter for execute
                            commandList = Regex.Split(@Script, @"\r\n\s*\bGO\b", RegexOptions.IgnoreCase);
                                                      
                                                      
                            try
                            {
                                // A file's additional step runs only if its batches executed
                                // without throwing.
                                checkDB.UpgradeDBVersion(commandList);
                                
                                //do aditional uprade for copy project for archieve
                                DoAdditionalUpgrades(i);
                                

                            }
                            catch (Exception ex)
                            {
                                //on error throw exception to be caught by upgrade.aspx for display
                                Debug.Trace(ex.Message);                                
                                // The outer catch wraps this once more. The upgrade stops at the
                                // first failing version, after the earlier scripts have already
                                // run.
                                throw ex;
                            }
                            finally
                            {
                                //Close stream read
                                sr.Close();
                            }

                        }
                    }
                }
                else
                {
                    // The message gives both versions and the path. HasAllFile has already traced
                    // the exact missing file name.
                    throw new Exception(string.Format("Not all files were available to upgrade the database to the required version. CurrentVersion={0}, newVersion={1}, strSrvPath={2} ", dbVersion, appVersion, strSrvPath));
                }
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
                throw new Exception(string.Format("The database version is not compatible with the application and no files were found to upgrade the database. Run the upgrade tool to correct this. {0}", ex.Message));
               
            }
        }


        /// <summary>
        /// Flags every heading that has paragraphs as needing a response. Headings without
        /// paragraphs, and those already flagged, are left alone.
        /// </summary>
        public void UpgradeHeadingVendorSubmission()
        {
            //V3.1.1 headings didn't have response required flags set.
            //V3.5 adds the requirement for vendors to submit a response against a heading even if there are no alternatives.
            //This function will update headings in the database in an attempt to reflect the state of the newly upgraded data.
            Headings headings = new Headings();
            headings.LoadAllHeadings();
            foreach (Heading heading in headings)
            {
                if (heading.Paragraphs.Count > 0 && !heading.ResponseRequired)
                {
                    heading.ResponseRequired = true;
                }
            }
        }

        /// <summary>
        /// Returns the appropriate string based on the validation result being passed in
        /// </summary>
        /// <param name="ValidationResult"></param>
        public static string GetValidationMessage(ValidateError ValidationResult)
        {
            // NoError, and any value that does not match a single case (such as two flags
            // combined), return an empty string.
            string strRet = "";

            //Corr_Status_Bitmask: 16777216= scoringCompleted, 8388608 = corrComms_Status_InspBidderComplete, 4194304 =HAS_CONTENT, 2097152 =units entered,   
            // 1048576 = has correspondence, 524288 = has attachments,262144 = selectedParasHaveAttachments, 131072 = selectedParasAreEditable,  32768 = corrComms_Status_TenderComplete, 
            // 65536 = selectedParasAreEditable_NoHistory,  16384 = no submission,  8192 = spares input,  4096 = inspection published,  2048 = delivery failed, 1024 = delivery imminent, 
            // 512 = must submit, 256 = inspection correspondence done,  128 = price entered,  64 = comms date,  32 = delivery date, 16 = revision Accepted,  8 = option accepted, 4 = paragraph edited,
            // 2 = paragraph selected,  1= paragraph available
            switch (ValidationResult)
            {
                case ValidateError.NoError:                    
                    strRet = "";
                    break;
                case ValidateError.attachmentsMissing:
                    strRet = GetGlobalString("ValidateError_ATTACHMENTS_MISSING");                    
                    break;
                case ValidateError.DateValidation:
                    strRet = GetGlobalString("ValidateError_COMMSDATE");
                    break;
                case ValidateError.revisionAccepted:
                    strRet =  GetGlobalString("ValidateError_REVISION_ACCEPTED");
                    break;
                case ValidateError.CorrespondenceDone:
                    strRet = GetGlobalString("ValidateError_CORRESPONDENCE_DONE");
                    break;
                case ValidateError.DeliveryFailed:
                    strRet = GetGlobalString("ValidateError_DELIVERY_FAILURE");
                    break;
                case ValidateError.DeliveryImminent:
                    strRet = GetGlobalString("ValidateError_DELIVERY_IMMINENT");
                    break;
                case ValidateError.InvalidDate:
                    strRet = GetGlobalString("ValidateError_DELIVERYDATE");
                    break;
                case ValidateError.duplicateOption:
                    strRet = GetGlobalString("ValidateError_MUSTSUBMIT");
                    break;
                case ValidateError.HasAttachedFiles:
                    strRet = GetGlobalString("ValidateError_HASATTACHMENTS");
                    break;
                case ValidateError.HasCorrespondence:
                    strRet = GetGlobalString("ValidateError_HASCORRESPONDENCE");
                    break;
                case ValidateError.InspectionAvailable:
                    strRet =  GetGlobalString("ValidateError_INSPECTION_PUBLISHED");
                    break;
                case ValidateError.InspectionNoSubs:
                    strRet = GetGlobalString("ValidateError_NO_SUBMISSION");
                    break;
                case ValidateError.needscopies:
                    strRet = GetGlobalString("ValidateError_OPTION_ACCEPTED");
                    break;
                case ValidateError.OptionExcluded:  
                    strRet = GetGlobalString("ValidateError_EXCLUSION_ACCEPTED");
                    break;
                case ValidateError.scoringCompleted :
                    strRet = GetGlobalString("ValidateError_SCORING_COMPLETED");
                    break;
                case ValidateError.ParaAvailable:
                    strRet = GetGlobalString("ValidateError_PARAGRAPH_AVAILABLE");
                    break;
                case ValidateError.ParasSelected:
                    strRet = GetGlobalString("ValidateError_PARAGRAPH_SELECTED");                    
                    break;
                case ValidateError.selectedParasHaveAttachments:
                    strRet = GetGlobalString("ValidateError_PARAGRAPH_EDITABLE");
                    break;
                case ValidateError.selectedParasAreEditable_NoHistory:
                    strRet = GetGlobalString("ValidateError_PARAGRAPH_EDITABLE_NOHISTORY");
                    break;
                case ValidateError.ParaEdited:
                    strRet = GetGlobalString("ValidateError_PARAGRAPH_EDITED");
                    break;
                case ValidateError.inspectionCorrespondenceDone:
                    strRet = GetGlobalString("ValidateError_INSPECTION_CORRESPONDENCE_DONE");
                    break;
                case ValidateError.PriceFormatError:
                    strRet = GetGlobalString("ValidateError_PRICE_ENTERED");                    
                    break;
                case ValidateError.SparesInputError:
                    strRet = GetGlobalString("ValidateError_SPARES_INPUT");
                    break;
                case ValidateError.noUnitsEntered:
                    strRet = GetGlobalString("ValidateError_UNITS_ENTERED");
                    break;
                case ValidateError.bidPricedItemsCompleted:
                    strRet = GetGlobalString("ValidateError_BID_PRICED_ITEMS_COMPLETED");
                    break;
                case ValidateError.HasContent:
                    strRet = GetGlobalString("ValidateError_HAS_CONTENT");
                    break;
            }
            return strRet;
        }

        /// <summary>
        /// Runs a script file split on GO markers, then attempts login and role grants for the
        /// local ASPNET and Network Service accounts.
        /// </summary>
        private void Upgrade(string strSQLFile)
        {
            SqlCommand sqlComm = new SqlCommand();
            sqlComm.Connection = new SqlConnection(Globals.ConnectionString);


            try
            {
                sqlComm.Connection.Open();

                StreamReader sr = new StreamReader(strSQLFile);

                string strFile = sr.ReadToEnd();

                // Both upper- and lower-case markers become '^', and line breaks become spaces, so
                // each batch is sent as a single line.
                strFile = Regex.Replace(strFile, @"^[ \t]*GO[ \t]*\r?$", "^", RegexOptions.Multiline);
                strFile = Regex.Replace(strFile, @"^[ \t]*go[ \t]*\r?$", "^", RegexOptions.Multiline);
                strFile = strFile.Replace("\r\n", " ");
                strFile = strFile.Replace("\t", " ");

                string[] strSQLCommands = strFile.Split('^');

                sr.Close();

                for (int i = 0; i < strSQLCommands.Length; i++)
                {
                    // Fragments of two characters or fewer, such as the blanks between separators,
                    // are not executed.
                    if (strSQLCommands[i].Length > 2)
                    {
                        sqlComm.CommandText = strSQLCommands[i];
                        sqlComm.ExecuteNonQuery();
                    }
                }

                StringBuilder sb = new StringBuilder();

                //If we made it so far, we've probably created the database, so we should delegate permissions as well
                try
                {
                    // Account names are built from the machine name; machine WEB01 gives
                    // WEB01\ASPNET. Each grant has its own try, so one failure (an existing login,
                    // for instance) does not stop the rest. Each failure becomes a warning line in
                    // sb.
                    sqlComm.CommandText = string.Format("EXEC sp_grantlogin '{0}\\ASPNET'", Environment.MachineName);
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    sb.AppendFormat("WARNING: {0}\n", ex.Message);
                }

                try
                {
                    sqlComm.CommandText = string.Format("EXEC sp_addsrvrolemember '{0}\\ASPNET', 'sysadmin'", Environment.MachineName);
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    sb.AppendFormat("WARNING: {0}\n", ex.Message);
                }

                try
                {
                    // Database access must come before the sp_addrolemember call below, which
                    // needs the database user created here.
                    sqlComm.CommandText = string.Format("EXEC sp_grantdbaccess '{0}\\ASPNET', 'ASPNET'", Environment.MachineName);
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    sb.AppendFormat("WARNING: {0}\n", ex.Message);
                }

                try
                {
                    sqlComm.CommandText = "EXEC sp_addrolemember 'db_owner', 'ASPNET'";
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    sb.AppendFormat("WARNING: {0}\n", ex.Message);
                }

                //For a system starting from 'scratch' the default folders for databses etc do not have permissions for ASPNET
                try
                {
                    sqlComm.CommandText = "EXEC sp_grantlogin 'NT Authority\\Network Service'";
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    sb.AppendFormat("WARNING: {0}\n", ex.Message);
                }

                try
                {
                    sqlComm.CommandText = "EXEC sp_addsrvrolemember 'NT Authority\\Network Service', 'sysadmin'";
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    sb.AppendFormat("WARNING: {0}\n", ex.Message);
                }

                try
                {
                    // Database access must come before the sp_addrolemember call below, which
                    // needs the database user created here.
                    sqlComm.CommandText = "EXEC sp_grantdbaccess 'NT Authority\\Network Service', 'Network Service'";
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    sb.AppendFormat("WARNING: {0}\n", ex.Message);
                }

                try
                {
                    sqlComm.CommandText = "EXEC sp_addrolemember 'db_owner', 'Network Service'";
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    sb.AppendFormat("WARNING: {0}\n", ex.Message);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                sqlComm.Connection.Close();
            }

        }

        /// <summary>
        /// Returns true for an empty range. Otherwise it returns false at the first missing file,
        /// checking in ascending order.
        /// </summary>
        private static bool HasAllFile(int intDbVer, int intAppVer, string srvPath)
        {
            for (int i = intDbVer + 1; i <= intAppVer; i++)
            {
                string strFileName = string.Format("{0}\\TSMaster_Upgrade_V{1}.sql", srvPath, i);
                if (!System.IO.File.Exists(strFileName))
                {
                    Debug.Trace(String.Format("DATABASE UPGRADE ERROR: Could not find {0}", strFileName));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Creates the folder when it is missing. Returns true only if the folder exists
        /// afterwards, and false on any exception, such as a malformed path or missing permission.
        /// </summary>
        public static bool isValidPath(String path)
        {
            try
            {
                if (System.IO.Directory.Exists(path))
                    return true;
                else
                {
                    System.IO.Directory.CreateDirectory(path);
                    if (System.IO.Directory.Exists(path))
                        return true;

                }
            }
            catch (Exception ex) //wrong syntax
            {
                Debug.Trace(String.Format("ERROR: Could not create directory {0} , {1}", path, ex.Message));
                return false;
            }

            return false;
        }

        public void initialAfterLogin()
        {
            ///logic should not b here because it is a different logic for after login
            ///user and vendors all will only in after login time to get these message
        }


        /// <summary>Parses a string and adds '\' before any escape characters</summary>
        public string insertEscape(string str)
        {
            // Puts a backslash before each ', " and \; for example, a'b becomes a\'b.
            int idx = 0;
            char[] strs = str.ToCharArray(0, str.Length);
            //go through each char
            for (; idx < str.Length; idx++)
            {
                //if the current char is ' or " or \ add slash
                if (strs[idx].CompareTo('\'') == 0 || strs[idx].CompareTo('"') == 0 || strs[idx].CompareTo('\\') == 0)
                {		//Insert slash and get new char array
                    str = str.Insert(idx, "\\");
                    strs = str.ToCharArray(0, str.Length);
                    // Skips the character that was just shifted right, so it is not escaped again
                    // in an endless loop.
                    idx++;
                }
            }
            return str;
        }

        /// <summary>
        /// gets the next correspondance id
        /// </summary>
        /// <returns></returns>
        public static int GetNextCorrespondID()
        {
            // Returns MAX(CORRESPOND_ID) + 1. Any failure returns 0, including an empty table: MAX
            // yields NULL there, and converting DBNull to Int32 throws.
            int result = 0;
            SqlCommand sqlComm = new SqlCommand();
            try
            {
                sqlComm.Connection = new SqlConnection(Globals.ConnectionString);
                sqlComm.Connection.Open();
                sqlComm.CommandText = "SELECT MAX(CORRESPOND_ID) FROM CORRESPOND";
                result = Convert.ToInt32(sqlComm.ExecuteScalar()) + 1;
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }

            finally
            {
                sqlComm.Connection.Close();
                sqlComm = null;
            }

            return result;
        }

        /// <summary>
        /// Returns the database version required by the application
        /// </summary>
        public static int GetDBVersion()
        {
            // Raising this needs a TSMaster_Upgrade_V{n}.sql file in Installer for every version
            // in between, or DoUpgradeCheck refuses to upgrade.
            return 371;
        }

        /// <summary>
        ///  When a single connection is used to vend data, the role of a user has to be set for the current project before processing.
        ///  The current project ID has to be set before creating any framework object, otherwise the role may be wrong.
        /// </summary>
        /// <param name="iProjectID"></param>
        public void SetProjectRole(int iProjectID)
        {
            iSetRoleProject = iProjectID;
        }

        /// <summary>Returns as string consisting of all "allowed" chars in the input, if input contains only allowed chars, a empty string is returned</summary>
        public string validateString(string str)
        {
            // Keeps, in input order, only the characters that appear in allowIllegalCh. Returns ""
            // when none of them appear.
            char[] strs = str.ToCharArray(0, str.Length);
            char[] allowIllegalCh = { '/', '\'', '?', ' ', '"', '\\', '&', '%', '$', '#', '@', '!', '~', '`', '(', ')', '+', ',', '.', '*', '^', '<', '>' };
            int idx = 0;
            char[] buf = new char[strs.Length];

            bool isOnlyLegalChs = false;
            string returnStr = "";

            int bufIdx = 0;
            for (; idx < strs.Length; idx++)							//for each char in string
            {
                for (int idx2 = 0; idx2 < allowIllegalCh.Length; idx2++)	//for each illegal char
                {
                    if (strs[idx].CompareTo(allowIllegalCh[idx2]) == 0)
                    {		//testchar is not allowed
                        buf[bufIdx] = strs[idx];
                        bufIdx++;
                        isOnlyLegalChs = true;
                    }
                }
            }

            if (isOnlyLegalChs)
            {
                return new string(buf, 0, bufIdx);
            }
            else
            {
                return returnStr;
            }

        }

        public static string ResetPassword(int iUserID)
        {
            // An ID of zero or below returns "" without touching the database. SetPassword itself
            // still accepts 0.
            if (iUserID <= 0)
                return "";

            return SetPassword(iUserID, StrongPassword.Generate());
        }

        /// <summary>
        /// Resets the password for the specified user
        /// </summary>
        /// <param name="iUserID">The unique User ID</param>
        /// <returns>The random string that has been created</returns>
        public static string SetPassword(int iUserID, string strNewPassword)
        {
            // Only negative IDs are rejected here; zero goes on to the lookup.
            if (iUserID < 0)
                return "";     //Invalid User ID

            string strLogin;
            string query = string.Format("SELECT LOGIN FROM [USER] WHERE USER_ID = {0}", iUserID);
            SqlCommand sqlComm = new SqlCommand(query, new SqlConnection(Globals.ConnectionString));
            sqlComm.Connection.Open();
            try
            {
                // For a missing user, ExecuteScalar returns null, so ToString throws and both
                // strings are blanked. A "" result means no password was set.
                strLogin = sqlComm.ExecuteScalar().ToString();  //Make sure a user with this ID actually exists
            }
            catch (Exception)
            {
                strLogin = "";
                strNewPassword = "";
            }

            if (strLogin != "")
            {
                //We could now keep the password to be returned to the caller, or use the next random number as a password..
                sqlComm.CommandText = string.Format("UPDATE [USER] SET PASSWORD = '{0}' WHERE USER_ID = {1}", Globals.CreateHash(strLogin + strNewPassword), iUserID);
                // The stored hash covers login plus password, e.g. login "abc" and password "x9"
                // hash "abcx9". Changing a login therefore makes the old password stop matching.
                try
                {
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception)
                {
                    strNewPassword = "";
                }
            }
            sqlComm.Connection.Close();
            sqlComm.Dispose();
            return strNewPassword;
        }

        /// <summary>Returns as string consisting of all allowed chars in the input, if input contains only allowed chars, a empty string is returned</summary>
        public string validateString(string str, char[] chs)
        {
            // Same rule as the overload above, with the caller supplying the characters to keep.
            char[] strs = str.ToCharArray(0, str.Length);
            char[] allowIllegalCh = chs;

            int idx = 0;
            char[] buf = new char[strs.Length];

            bool isOnlyLegalChs = false;
            string returnStr = "";

            int bufIdx = 0;
            for (; idx < strs.Length; idx++)							//for each char in string
            {
                for (int idx2 = 0; idx2 < allowIllegalCh.Length; idx2++)	//for each illegal char
                {
                    if (strs[idx].CompareTo(allowIllegalCh[idx2]) == 0)
                    {		//testchar is not allowed
                        buf[bufIdx] = strs[idx];
                        bufIdx++;
                        isOnlyLegalChs = true;
                    }
                }
            }

            if (isOnlyLegalChs)
            {
                return new string(buf, 0, bufIdx);

            }
            else
            {
                return returnStr;
            }

        }

    }

    public class Binary32
    {
        private int int_value;
        private int idx;
        private int[] bits = new int[16];

        /// <summary>
        /// Holds 16 binary digits, most significant first; for example, 6 gives "0000000000000110".
        /// </summary>
        public Binary32(int v)
        {
            int_value = v;
            idx = 0;
            Convert(v);
        }

        private void Convert(int v)
        {
            while (v > 0 && idx < bits.Length)
            {
                bits[idx] = v % 2;
                v = v / 2;
                idx++;

                if (v == 1 && idx < bits.Length)
                {
                    bits[idx] = v;
                }
            }

            //We now need to reorder them so they go from most significant to Least...
            int[] tempBits = new int[16];
            // Digits were collected least significant first from index 0. This reversal moves them
            // to the end of the 16-place array.
            for (int i = bits.Length - 1; i >= 0; i--)
            {
                tempBits[tempBits.Length - 1 - i] = bits[i];
            }

            bits = tempBits;
        }

        private bool getBitAt(int index)
        {
            return true;
        }

        public string toString()
        {
            string s = "";

            for (int i = 0; i < bits.Length; i++)
            {
                s += bits[i];
            }

            return s;
        }
    }


    public class EnumReader
    {
        /// <summary>
        /// Sorts boxed ints from largest to smallest.
        /// </summary>
        internal class ReverseOrder : IComparer
        {
            public int Compare(Object x, Object y)
            {
                return ((int)y).CompareTo((int)x);
            }
        }

        /// <summary>
        /// Splits a flag value into enum members, greedily from the largest down. With members 1,
        /// 2, 4, 8 and value 13, the result is 8, 4, 1. Bits that match no member are dropped. The
        /// casts require the enum's underlying type to be int.
        /// </summary>
        public static ArrayList GetValuesFromEnum(Type EnumType, int EnumValue)
        {
            // Get an array of the values in the enum
            Array b = Enum.GetValues(EnumType);

            //Create arraylist to hold enum members
            ArrayList v = new ArrayList(b.Length);

            //Create the array to return
            ArrayList returnArray = new ArrayList();

            //Add the enum value
            IEnumerator numEnum = b.GetEnumerator();
            while (numEnum.MoveNext())
            {
                v.Add((int)numEnum.Current);
            }

            //Reverse the order of array so it goes largerst number to smallest
            v.Sort(new ReverseOrder());

            //The first is either bigger or equal to this number
            //Deduct 'til we get 0;
            numEnum = v.GetEnumerator();
            while (numEnum.MoveNext())
            {
                // For a non-negative value, a member equal to 0 always matches and is included
                // last.
                if (EnumValue >= (int)numEnum.Current)
                {
                    EnumValue = EnumValue - (int)numEnum.Current; //deduce
                    returnArray.Add((int)numEnum.Current); //add number to return result
                }
            }
            return returnArray;
        }
    }
}
