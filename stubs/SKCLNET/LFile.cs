// Stand-in for the licence-file library's LFile: keeps the licence the program writes in a file (not the registry), bound to this computer; it accepts no trigger code, so only a demo that runs out on its own dates can exist.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SKCLNET
{
    /// <summary>
    /// One licence, named by LFName and opened with LFPassword. CPCheck(0) opens the stored licence,
    /// CPCheck with any other value writes the values set on this object as a new demo licence.
    /// The store is a text file in StoreFolder named after LFName. Nothing here resets or extends
    /// a stored licence: a new one is written only where none is stored, and TCode refuses every
    /// code.
    /// </summary>
    public class LFile
    {
        /// <summary>CPCheck result: the licence is open and belongs to this computer.</summary>
        const int CHECK_OK = 1;
        /// <summary>CPCheck result: no licence is stored under LFName.</summary>
        const int CHECK_NOT_FOUND = 2;
        /// <summary>CPCheck result: the stored licence cannot be read, not with LFPassword, or is no demo.</summary>
        const int CHECK_UNREADABLE = 3;
        /// <summary>CPCheck result: the stored licence was made on another computer.</summary>
        const int CHECK_OTHER_COMPUTER = 4;
        /// <summary>CPCheck result: the values set are no demo with readable expiry dates, so nothing is written.</summary>
        const int CHECK_NOT_A_DEMO = 5;
        /// <summary>CPCheck result: the licence could not be written.</summary>
        const int CHECK_WRITE_FAILED = 6;
        /// <summary>CPCheck result: a licence is already stored under LFName; it is never replaced.</summary>
        const int CHECK_STORE_EXISTS = 7;

        const string STORED_DATE = "yyyy-MM-dd";

        static string s_StoreFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "elreNo");

        bool m_Open;
        DateTime m_ExpireHard;
        DateTime m_ExpireSoft;
        DateTime m_LastSeenUtc;
        string m_ExpireDateHard = "";
        string m_ExpireDateSoft = "";
        readonly Dictionary<int, int> m_UserNumbers = new Dictionary<int, int>();

        /// <summary>
        /// Folder that holds the licence files. Defaults to elreNo under the user's application
        /// data folder; set it before the first CPCheck to keep licences elsewhere.
        /// </summary>
        public static string StoreFolder
        {
            get { return s_StoreFolder; }
            set { s_StoreFolder = value; }
        }

        public LFile()
        {
            DateFormat = "MM/dd/yyyy";
            ExpireMode = "";
        }

        /// <summary>Selects how the computer number is formed from this machine.</summary>
        public int CPAlgorithm { get; set; }

        /// <summary>Trigger code settings; kept, though no trigger code is accepted.</summary>
        public bool UseEZTrigger { get; set; }
        public int TCRegKey2Seed { get; set; }
        public int TCSeed { get; set; }

        public SKLFTYPES LFType { get; set; }
        public SKLFOPENFLAGS LFOpenFlags { get; set; }

        /// <summary>Password the licence is written and opened with.</summary>
        public string LFPassword { get; set; }

        /// <summary>Name of the licence; the store file is named after it.</summary>
        public string LFName { get; set; }

        /// <summary>"D" makes the licence a demo that expires on its dates.</summary>
        public string ExpireMode { get; set; }

        public int UsersAllowed { get; set; }

        /// <summary>Number of concurrent users; 0 is no limit. Only a trigger code could set it, so it is 0.</summary>
        public int FloatingUsersAllowed
        {
            get { return 0; }
        }

        /// <summary>Format of ExpireDateHard and ExpireDateSoft, read in the current culture.</summary>
        public string DateFormat { get; set; }

        public string ExpireDateHard
        {
            get { return m_ExpireDateHard; }
            set { m_ExpireDateHard = value; }
        }

        public string ExpireDateSoft
        {
            get { return m_ExpireDateSoft; }
            set { m_ExpireDateSoft = value; }
        }

        /// <summary>
        /// Number of this computer, formed from CPAlgorithm and the machine name, so a licence
        /// file taken to another machine does not open there.
        /// </summary>
        public int CPCompNo
        {
            get
            {
                // FNV-1a over the text, so the number is the same in every process.
                uint hash = 2166136261;
                foreach (byte b in Encoding.UTF8.GetBytes(string.Format("{0}|{1}", CPAlgorithm, Environment.MachineName.ToUpperInvariant())))
                {
                    hash ^= b;
                    hash *= 16777619;
                }
                return (int)(hash & 0x7FFFFFFF);
            }
        }

        /// <summary>True while the licence expires on its dates (every licence this library can hold).</summary>
        public bool IsDemo
        {
            get { return ExpireMode == "D"; }
        }

        /// <summary>
        /// Whole days from today to the earlier expiry date; 0 once that date is reached, and 0
        /// while no licence is open.
        /// </summary>
        public int DaysLeft
        {
            get
            {
                if (!m_Open)
                    return 0;
                DateTime expires = m_ExpireHard < m_ExpireSoft ? m_ExpireHard : m_ExpireSoft;
                int days = (expires.Date - DateTime.Now.Date).Days;
                return days > 0 ? days : 0;
            }
        }

        /// <summary>True when the clock now reads earlier than the last time the licence was seen.</summary>
        public bool IsClockTurnedBack
        {
            get { return m_Open && DateTime.UtcNow < m_LastSeenUtc; }
        }

        public void SetUserNumber(int number, int value)
        {
            m_UserNumbers[number] = value;
        }

        /// <summary>Returns a user number; one never set is 0.</summary>
        public int GetUserNumber(int number)
        {
            int value;
            return m_UserNumbers.TryGetValue(number, out value) ? value : 0;
        }

        /// <summary>
        /// 0 opens the stored licence and checks it belongs to this computer. Any other value writes
        /// the values set on this object as a new demo bound to this computer, when no licence is
        /// stored under LFName yet, then opens it.
        /// Returns 1 when the licence is open, else an error code.
        /// </summary>
        public int CPCheck(int flags)
        {
            if (flags != 0)
            {
                int written = Write();
                if (written != CHECK_OK)
                    return written;
            }
            return Open();
        }

        /// <summary>
        /// Takes the time seen now as the last time seen, when the clock has not been turned back.
        /// </summary>
        public void ForceStatusChanged()
        {
            if (m_Open)
                SaveLastSeen();
        }

        /// <summary>
        /// Trigger codes are not accepted: every code is refused with 0 and data1 is set to 0.
        /// </summary>
        public int TCode(int code, int eventData, int sessionCode, int compNo, ref int data1)
        {
            data1 = 0;
            return 0;
        }

        string StorePath
        {
            get
            {
                StringBuilder name = new StringBuilder();
                foreach (char c in LFName ?? "")
                    name.Append(c == ':' || c == '\\' || c == '/' || Array.IndexOf(Path.GetInvalidFileNameChars(), c) >= 0 ? '_' : c);
                return Path.Combine(StoreFolder, name.ToString().Trim('_') + ".lic");
            }
        }

        string PasswordHash
        {
            get
            {
                using (SHA256 sha = SHA256.Create())
                    return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(LFPassword ?? "")));
            }
        }

        int Write()
        {
            m_Open = false;
            DateTime hard, soft;
            if (ExpireMode != "D"
                || !DateTime.TryParseExact(m_ExpireDateHard, DateFormat, CultureInfo.CurrentCulture, DateTimeStyles.None, out hard)
                || !DateTime.TryParseExact(m_ExpireDateSoft, DateFormat, CultureInfo.CurrentCulture, DateTimeStyles.None, out soft))
                return CHECK_NOT_A_DEMO;

            Dictionary<string, string> values = new Dictionary<string, string>();
            values["Name"] = LFName ?? "";
            values["PasswordHash"] = PasswordHash;
            values["CompNo"] = CPCompNo.ToString(CultureInfo.InvariantCulture);
            values["ExpireMode"] = ExpireMode;
            values["ExpireDateHard"] = hard.ToString(STORED_DATE, CultureInfo.InvariantCulture);
            values["ExpireDateSoft"] = soft.ToString(STORED_DATE, CultureInfo.InvariantCulture);
            values["UsersAllowed"] = UsersAllowed.ToString(CultureInfo.InvariantCulture);
            foreach (KeyValuePair<int, int> user in m_UserNumbers)
                values["UserNumber" + user.Key.ToString(CultureInfo.InvariantCulture)] = user.Value.ToString(CultureInfo.InvariantCulture);
            values["LastSeen"] = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture);

            if (File.Exists(StorePath))
                return CHECK_STORE_EXISTS;
            try
            {
                Save(values);
            }
            catch (IOException)
            {
                return CHECK_WRITE_FAILED;
            }
            catch (UnauthorizedAccessException)
            {
                return CHECK_WRITE_FAILED;
            }
            return CHECK_OK;
        }

        int Open()
        {
            m_Open = false;
            Dictionary<string, string> values = new Dictionary<string, string>();
            try
            {
                if (!File.Exists(StorePath))
                    return CHECK_NOT_FOUND;
                foreach (string line in File.ReadAllLines(StorePath, new UTF8Encoding(false)))
                {
                    int eq = line.IndexOf('=');
                    if (!line.StartsWith("#") && eq > 0)
                        values[line.Substring(0, eq)] = line.Substring(eq + 1);
                }
            }
            catch (IOException)
            {
                return CHECK_UNREADABLE;
            }
            catch (UnauthorizedAccessException)
            {
                return CHECK_UNREADABLE;
            }

            string text, mode;
            int compNo, usersAllowed;
            DateTime hard, soft, lastSeen;
            if (!values.TryGetValue("PasswordHash", out text) || text != PasswordHash
                || !values.TryGetValue("Name", out text) || text != (LFName ?? "")
                || !values.TryGetValue("ExpireMode", out mode) || mode != "D"
                || !ReadInt(values, "CompNo", out compNo)
                || !ReadInt(values, "UsersAllowed", out usersAllowed)
                || !ReadDate(values, "ExpireDateHard", out hard)
                || !ReadDate(values, "ExpireDateSoft", out soft)
                || !values.ContainsKey("LastSeen")
                || !DateTime.TryParse(values["LastSeen"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out lastSeen))
                return CHECK_UNREADABLE;

            if (compNo != CPCompNo)
                return CHECK_OTHER_COMPUTER;

            ExpireMode = mode;
            UsersAllowed = usersAllowed;
            m_ExpireHard = hard;
            m_ExpireSoft = soft;
            m_ExpireDateHard = hard.ToString(DateFormat, CultureInfo.CurrentCulture);
            m_ExpireDateSoft = soft.ToString(DateFormat, CultureInfo.CurrentCulture);
            m_LastSeenUtc = lastSeen.ToUniversalTime();
            m_UserNumbers.Clear();
            foreach (KeyValuePair<string, string> value in values)
            {
                int number, userValue;
                if (value.Key.StartsWith("UserNumber")
                    && int.TryParse(value.Key.Substring("UserNumber".Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out number)
                    && int.TryParse(value.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out userValue))
                    m_UserNumbers[number] = userValue;
            }
            m_Open = true;
            SaveLastSeen();
            return CHECK_OK;
        }

        /// <summary>
        /// Moves the stored last time seen forward to now. A clock turned back leaves it where it is,
        /// so IsClockTurnedBack stays true until the clock passes it again.
        /// </summary>
        void SaveLastSeen()
        {
            DateTime now = DateTime.UtcNow;
            if (now <= m_LastSeenUtc)
                return;
            try
            {
                string[] lines = File.ReadAllLines(StorePath, new UTF8Encoding(false));
                for (int i = 0; i < lines.Length; i++)
                    if (lines[i].StartsWith("LastSeen="))
                        lines[i] = "LastSeen=" + now.ToString("o", CultureInfo.InvariantCulture);
                // Written beside the store and swapped in, so a licence opened meanwhile is read whole.
                string next = StorePath + "." + Guid.NewGuid().ToString("N") + ".tmp";
                File.WriteAllLines(next, lines, new UTF8Encoding(false));
                File.Replace(next, StorePath, null);
                m_LastSeenUtc = now;
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        void Save(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(StoreFolder);
            // CreateNew, so a licence stored meanwhile by another process is not replaced either.
            using (StreamWriter writer = new StreamWriter(new FileStream(StorePath, FileMode.CreateNew, FileAccess.Write), new UTF8Encoding(false)))
            {
                writer.WriteLine("# licence written by the stand-in licence-file library");
                foreach (KeyValuePair<string, string> value in values)
                    writer.WriteLine(value.Key + "=" + value.Value);
            }
        }

        static bool ReadInt(Dictionary<string, string> values, string key, out int result)
        {
            result = 0;
            string text;
            return values.TryGetValue(key, out text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
        }

        static bool ReadDate(Dictionary<string, string> values, string key, out DateTime result)
        {
            result = DateTime.MinValue;
            string text;
            return values.TryGetValue(key, out text) && DateTime.TryParseExact(text, STORED_DATE, CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
        }
    }
}
