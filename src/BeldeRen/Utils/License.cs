using System;
using System.Globalization;

namespace BeldeRen.Utils
{
    /// <summary>
    /// The site licence held in SETTINGS (LICENSEKEY, through Globals.LicenseKey). The key decodes
    /// with Crypto.Decrypt(key, false) to at least six '|'-separated fields:
    /// product features (ProductFeatures bits) | registered users | concurrent (1/0) |
    /// expiry date (yyyy-MM-dd, empty for never) | primary domain | custom domain.
    /// A key that does not decode, has too few fields or has run out grants no product features
    /// and no users. The key is read again on every call.
    /// </summary>
    public static class License
    {
        private const int FieldCount = 6;

        /// <summary>
        /// The decoded fields, or null when the stored key does not decode to a licence.
        /// </summary>
        private static string[] ReadFields()
        {
            try
            {
                string key = Globals.LicenseKey;
                if (string.IsNullOrEmpty(key))
                    return null;
                string[] fields = BeldeRen.Crypto.Decrypt(key, false).Split('|');
                return fields.Length >= FieldCount ? fields : null;
            }
            catch
            {
                return null;
            }
        }

        private static int ToInt(string s)
        {
            int i;
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : 0;
        }

        /// <summary>
        /// True when a valid key says the site never expires.
        /// </summary>
        public static bool SiteNeverExpires
        {
            get
            {
                string[] f = ReadFields();
                return f != null && f[3].Trim().Length == 0;
            }
        }

        /// <summary>
        /// The expiry date of the key; DateTime.MinValue without a valid key or when the site
        /// never expires.
        /// </summary>
        public static DateTime ExpirationDate
        {
            get
            {
                string[] f = ReadFields();
                DateTime d;
                if (f != null && DateTime.TryParseExact(f[3].Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                    return d;
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// True while a valid key is in force: it decodes, and it never expires or its expiry date
        /// has not passed (by Globals.TimeZoneOffSet).
        /// </summary>
        public static bool IsValid
        {
            get
            {
                string[] f = ReadFields();
                if (f == null)
                    return false;
                if (f[3].Trim().Length == 0)
                    return true;
                DateTime d;
                if (!DateTime.TryParseExact(f[3].Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                    return false;
                return Globals.TimeZoneOffSet.Date <= d.Date;
            }
        }

        /// <summary>
        /// The licensed product features; Undefined (none) without a valid key in force.
        /// </summary>
        public static ProductFeatures ProductFeatures
        {
            get
            {
                if (!IsValid)
                    return ProductFeatures.Undefined;
                return (ProductFeatures)ToInt(ReadFields()[0]);
            }
        }

        /// <summary>
        /// The number of registered users the key allows; 0 without a valid key in force.
        /// </summary>
        public static int NumberOfUsers
        {
            get
            {
                if (!IsValid)
                    return 0;
                return ToInt(ReadFields()[1]);
            }
        }

        /// <summary>
        /// True when the user number counts concurrent users rather than registered ones.
        /// </summary>
        public static bool isConcurrent
        {
            get
            {
                string[] f = ReadFields();
                return f != null && f[2].Trim() == "1";
            }
        }

        public static string PrimaryDomain
        {
            get
            {
                string[] f = ReadFields();
                return f != null ? f[4] : string.Empty;
            }
        }

        public static string CustomDomain
        {
            get
            {
                string[] f = ReadFields();
                return f != null ? f[5] : string.Empty;
            }
        }
    }
}
