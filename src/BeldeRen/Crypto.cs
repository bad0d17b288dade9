using System;
using System.Security.Cryptography;
using System.Text;

namespace BeldeRen
{
    /// <summary>
    /// Decodes the licence key kept in SETTINGS (LICENSEKEY): base64 text, TripleDES in ECB mode
    /// with PKCS7 padding, giving a '|'-separated list of licence fields. The key material below
    /// is a placeholder, so no stored key decodes and every licensed feature stays off.
    /// </summary>
    public class Crypto
    {
        private const string cryptoKey = "CRYPTO_KEY_PLACEHOLDER";

        /// <summary>
        /// With useHashing the TripleDES key is the MD5 hash of the key text; without it the key
        /// text's bytes are the key and must be 16 or 24 bytes long. Throws on text that is not
        /// base64, on a key of the wrong size and on a padding error.
        /// </summary>
        public static string Decrypt(string cipherString, bool useHashing)
        {
            byte[] toDecrypt = Convert.FromBase64String(cipherString);
            byte[] key;
            if (useHashing)
            {
                using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
                {
                    key = md5.ComputeHash(Encoding.UTF8.GetBytes(cryptoKey));
                }
            }
            else
            {
                key = Encoding.UTF8.GetBytes(cryptoKey);
            }

            using (TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider())
            {
                tdes.Key = key;
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;
                byte[] result = tdes.CreateDecryptor().TransformFinalBlock(toDecrypt, 0, toDecrypt.Length);
                return Encoding.UTF8.GetString(result);
            }
        }
    }
}
