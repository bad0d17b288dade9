using System;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.IO;
using System.Diagnostics;
using BeldeRen;
using BeldeRen.Utils;

namespace BrivaRex
{
    public enum SystemStatus
    {
        Licensed = 1,
        Unlicensed,
        Database_Size_Exceeded,
        User_Count_Exceeded,
        Clock_has_been_turned_back,
        Invalid_Computer_Number,
    }

    public enum SystemType
    {
        Demo = 1,
        Retail,
    }

    /// <summary>
    /// Values compared against TCode results. Zero is an invalid code.
    /// </summary>
    public enum ResultCode
    {
        Invalid_code_entered = 0,
        License_Updated_to_Retail_version = 31,
        Concurrent_users_set = 33,
        Database_Size_set = 4,
        Demo_Period_set = 20,
        elreNo_License_set = 8,
    }

    /// <summary>
    /// The values are distinct bits.
    /// </summary>
    public enum ProductType
    {
        All = 0,
        elreNo = 1,
        iTech = 2,
        iNSpect = 4,
    }

    public class License
    {
        FileStream m_LockFile = null;
        SKCLNET.LFile m_License;
        int m_SessionCode;
        string m_SystemMessage;
        string m_ProductName = "temp";

        /// <summary>
        /// Constructor
        /// </summary>
        public License()
        {
            m_License = new SKCLNET.LFile();
            // InitLicense must come first, because SetLock reads FloatingUsersAllowed from the
            // opened licence.
            InitLicense();
            SetLock();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="productName">Prefix string to use in identifying the lock file, set to your application's full name</param>
        public License(string productName)
        {
            m_License = new SKCLNET.LFile();
            // Set before SetLock, because it forms part of the lock file names.
            m_ProductName = productName;
            InitLicense();
            SetLock();
        }

        /// <summary>
        /// Initilizes license
        /// </summary>
        private void InitLicense()
        {
            // Must be set before any TCode call. It is also exposed as SystemNumber.
            m_SessionCode = 287513404;

            try
            {
                InitLicense(ref m_License);
            }
            catch (Exception ex)
            {
                // A failure is kept as the system message instead of being thrown, so construction
                // still finishes and SetLock still runs.
                m_SystemMessage = ex.Message;
            }
        }

        /// <summary>
        /// Initilizes license
        /// </summary>
        private static void InitLicense(ref SKCLNET.LFile license)
        {
            // These settings must be in place before CPCheck(0), because they determine where and
            // how the registry entry is read.
            license.CPAlgorithm = 130;
            license.UseEZTrigger = true;
            license.LFType = SKLFTYPES.SoftKeyLFTYPES_Registry;
            license.TCRegKey2Seed = 206;
            license.TCSeed = 6026;

            StringBuilder sb = new StringBuilder();
            sb.Append("LICENSE_FILE_PASSWORD_PLACEHOLDER");

            license.LFPassword = sb.ToString();
            license.LFOpenFlags = SKLFOPENFLAGS.LFOPEN_NO_SQLDRIVE_CHECK;
            license.LFName = @":LM:Software\Almevia ValnoDor\elreNo:LicenseInfo";
            int v = license.CPCheck(0);
            // Any result other than 1 replaces the licence with a new demo. It allows 1 user and 1
            // registered user, and user number 2 (ProductType) is set to 1.
            if (v != 1)
            {
                EventLog.WriteEntry("elreNo", string.Format("elreNo Licensing check returned code {0}. Creating new license file", v), EventLogEntryType.Information);
                license.ExpireMode = "D";
                license.UsersAllowed = 1;

                license.DateFormat = "MM/dd/yyyy";
                // Hard and soft expiry are both 10 days after Globals.TimeZoneOffSet, written in
                // the DateFormat set above.
                license.ExpireDateHard = Globals.TimeZoneOffSet.AddDays(10).ToString(license.DateFormat);
                license.ExpireDateSoft = Globals.TimeZoneOffSet.AddDays(10).ToString(license.DateFormat);

                license.SetUserNumber(1, 1);
                license.SetUserNumber(2, 1);

                // The check is repeated with the demo values in place. A result other than 1 is
                // logged and thrown.
                v = license.CPCheck(1);
                if (v != 1)
                {
                    EventLog.WriteEntry("elreNo", string.Format("elreNo License failure returned code {0}. Could not license the current computer", v), EventLogEntryType.Error);
                    throw new Exception(string.Format("License file creation failed with code: {0}", v));
                }
            }
            license.ForceStatusChanged();
        }

        /// <summary>
        /// returns the number of allowed users that can concurrently use the system
        /// </summary>
        public int ConcurrentUsers { get { return m_License.FloatingUsersAllowed; } }

        /// <summary>
        /// returns the type of licensed product
        /// </summary>
        public int ProductType { get { return m_License.GetUserNumber(2); } }

        /// <summary>
        /// returns the number of registered users allowed on the system
        /// </summary>
        public int RegisteredUsers { get { return m_License.GetUserNumber(1); } }

        /// <summary>
        /// returns the number of days left on the demo period before it expires
        /// </summary>
        public int DemoPeriod { get { return m_License.DaysLeft; } }

        /// <summary>
        /// return the hardware address of the current pc where the system license has been set
        /// </summary>
        public long PCNumber { get { return m_License.CPCompNo; } }

        /// <summary>
        /// set's the current license to an retail license
        /// </summary>
        /// <param name="Code">code which turns a demo license into a retail license</param>
        public ResultCode RemoveExpiration(int Code)
        {
            int data1 = 0;
            // TCode's result is cast straight to ResultCode, so a value not listed in the enum
            // passes through unnamed. data1 receives the value carried by the code.
            ResultCode r = (ResultCode)m_License.TCode(Code, 0, m_SessionCode, m_License.CPCompNo, ref data1);
            if (r == ResultCode.License_Updated_to_Retail_version)
                m_SystemMessage = "License Type updated to Retail version";
            else
                m_SystemMessage = "Invalid License Code entered.";

            return r;
        }

        /// <summary>
        /// Sets the license to allow X number of concurrent users
        /// </summary>
        /// <param name="EventCode">Registration code</param>
        public ResultCode SetConcurrentUsers(int EventCode, int EventData)
        {
            int data1 = 0;
            ResultCode r = (ResultCode)m_License.TCode(EventCode, EventData, m_SessionCode, m_License.CPCompNo, ref data1);
            if (r == ResultCode.Concurrent_users_set)
                m_SystemMessage = string.Format("Concurrent User limit set to {0}", data1);
            else
                m_SystemMessage = "Invalid License Code entered.";

            return r;
        }

        /// <summary>
        /// Sets the license to allow X number of registered users
        /// </summary>
        /// <param name="EventCode">Registration code</param>
        public ResultCode SetDatabaseSize(int EventCode, int EventData)
        {
            int data1 = 0;
            ResultCode r = (ResultCode)m_License.TCode(EventCode, EventData, m_SessionCode, m_License.CPCompNo, ref data1);
            if (r == ResultCode.Database_Size_set)
                m_SystemMessage = string.Format("Registered users set to {0} users", data1);
            else
                m_SystemMessage = "Invalid License Code entered.";

            return r;
        }

        /// <summary>
        /// Extends the demo period of the license
        /// </summary>
        /// <param name="EventCode">Registration code</param>
        public ResultCode SetDemoPeriod(int EventCode, int EventData)
        {
            int data1 = 0;
            ResultCode r = (ResultCode)m_License.TCode(EventCode, EventData, m_SessionCode, m_License.CPCompNo, ref data1);
            // The success message also requires a positive day count. The returned code does not
            // depend on it.
            if (r == ResultCode.Demo_Period_set && data1 > 0)
                m_SystemMessage = string.Format("Demo Period extended by {0} Days", data1);
            else
                m_SystemMessage = "Invalid License Code entered.";

            return r;
        }

        /// <summary>
        /// returns the status of the license
        /// </summary>
        public SystemStatus Status
        {
            // Checks run in this order and the first failure wins, replacing SystemMessage. Day
            // count and clock checks apply only to demo licences. The computer check applies only
            // to retail licences.
            get
            {
                if (m_License.IsDemo && m_License.DaysLeft == 0)
                {
                    m_SystemMessage = "System is not licensed";
                    return SystemStatus.Unlicensed;
                }

                if (isRegistererdUserCountExceeded())
                {
                    m_SystemMessage = "The amount of active registered users has been exceeded";
                    return SystemStatus.Database_Size_Exceeded;
                }

                if (isUserCountExceeded())
                {
                    m_SystemMessage = "The Maximum number of concurrent users reached";
                    return SystemStatus.User_Count_Exceeded;
                }

                if (m_License.IsDemo && m_License.IsClockTurnedBack)
                {
                    m_SystemMessage = "System is not licensed: Clock has been turned back";
                    return SystemStatus.Clock_has_been_turned_back;
                }

                if (!m_License.IsDemo && m_License.CPCheck(0) != 1)
                {
                    m_SystemMessage = "The license file is not valid for this computer.";
                    return SystemStatus.Invalid_Computer_Number;
                }

                string evalPeriod = "";
                if (m_License.IsDemo)
                    evalPeriod = string.Format("for an evaluation period of {0} days", m_License.DaysLeft);

                m_SystemMessage = string.Format("The System is licensed {0}", evalPeriod);

                return SystemStatus.Licensed;
            }
        }

        /// <summary>
        /// returns information about the licensed instance of the system
        /// </summary>
        public string SystemMessage { get { return m_SystemMessage; } }

        /// <summary>
        /// returns the session code used for license codes
        /// </summary>
        public long SystemNumber { get { return m_SessionCode; } }

        /// <summary>
        /// returns the type of licensed instance
        /// </summary>
        public SystemType Type
        {
            get
            {
                if (m_License.IsDemo)
                    return SystemType.Demo;
                else
                    return SystemType.Retail;
            }
        }

        /// <summary>
        /// Opens its own copy of the licence, so it needs no instance and takes no lock slot. It
        /// reports reached when the licence cannot be opened, or when active users are at least the
        /// limit + 1.
        /// </summary>
        public static bool GetisRegistererdUserCountReached()
        {
            SKCLNET.LFile license = new SKCLNET.LFile();

            try
            {
                InitLicense(ref license);
            }
            catch
            {
                return true;
            }

            if (license.GetUserNumber(1) == 0)
                return false;

            int ActiveUserCount = BeldeRen.Users.GetActiveUserCount(BeldeRen.UserAccess.Registered);
            if (ActiveUserCount >= license.GetUserNumber(1) + 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Test's if the set number of registered uses has been exceeded
        /// </summary>
        private bool isRegistererdUserCountExceeded()
        {
            // Zero means no registered-user limit. One active user beyond the limit is tolerated.
            // For example, with a limit of 5, 6 active users pass and 7 report 1 user over.
            if (RegisteredUsers == 0)
                return false;

            int ActiveUserCount = BeldeRen.Users.GetActiveUserCount(BeldeRen.UserAccess.Registered);
            if (ActiveUserCount > RegisteredUsers + 1)
            {
                m_SystemMessage = string.Format("The registered user limit has been exceeded with {0} user(s)", ActiveUserCount - (RegisteredUsers + 1));
                return true;
            }

            return false;
        }

        /// <summary>
        /// check to see if the max user count has been exceeded
        /// </summary>
        private bool isUserCountExceeded()
        {
            // Zero means no concurrent limit.
            if (m_License.FloatingUsersAllowed == 0)
                return false;

            try
            {
                // Probes the temp folder with a file named from the current ticks. Any failure to
                // create or delete it is treated as the limit being exceeded.
                string generalLockFile = string.Format(@"{0}~{1}.tmp", System.IO.Path.GetTempPath(), Globals.TimeZoneOffSet.Ticks);
                FileStream fs = File.Open(generalLockFile, FileMode.CreateNew, FileAccess.Write, FileShare.None);

                fs.Close();
                File.Delete(generalLockFile);
            }
            catch
            {
                return true;
            }

            int c = 1;
            int lockCount = 0;

            //intentionally keep the test for proposed concurrent users while allowing them
            //to run as we go... this allows us to get a user count of inbound attemts even
            //when the count has been exceeded
            for (c = 1; c <= m_License.FloatingUsersAllowed + 1; c++)
            {
                string lockFile = string.Format(@"{0}~{1}{2}.tmp", System.IO.Path.GetTempPath(), m_ProductName, c);

                try
                {
                    if (File.Exists(lockFile))
                    {
                        try
                        {
                            File.Delete(lockFile);
                        }
                        catch
                        {
                            lockCount++;
                        }
                    }
                }
                catch
                {
                }
            }

            if (lockCount > m_License.FloatingUsersAllowed)
            {
                m_SystemMessage = string.Format("User limit has been reached with {0} users", c);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the file lock for this app instance
        /// </summary>
        private bool SetLock()
        {
            for (int c = 1; c <= m_License.FloatingUsersAllowed + 1; c++)
            {
                string lockFile = string.Format(@"{0}~{1}{2}.tmp", System.IO.Path.GetTempPath(), m_ProductName, c);

                try
                {
                    // A leftover file can be deleted only if no running instance holds it open. If
                    // the delete fails, the CreateNew below throws and the catch moves on to the
                    // next slot.
                    if (File.Exists(lockFile))
                    {
                        try
                        {
                            File.Delete(lockFile);
                        }
                        catch
                        {
                        }

                        m_LockFile = File.Open(lockFile, FileMode.CreateNew, FileAccess.Write, FileShare.None);
                        return true;
                    }

                    // The stream stays open with FileShare.None until ReleaseLock, and that open
                    // handle is what marks this instance as a user.
                    m_LockFile = File.Open(lockFile, FileMode.CreateNew, FileAccess.Write, FileShare.None);
                    return true;
                }
                catch
                {
                    continue;
                }
            }
            return false;
        }

        /// <summary>
        /// Releases the lock file
        /// </summary>
        public void ReleaseLock()
        {
            try
            {
                // The stream is closed first because it was opened with FileShare.None. Any error
                // is ignored, including when no lock was ever taken.
                m_LockFile.Close();
                File.Delete(m_LockFile.Name);
            }
            catch { }
        }

        /// <summary>
        /// Frees the slot when the object is collected without ReleaseLock being called.
        /// </summary>
        ~License()
        {
            ReleaseLock();
        }
    }
}
