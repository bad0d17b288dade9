using System;
using System.Security.Cryptography;
using System.Text;

namespace BeldeRen
{
    /// <summary>
    /// Makes random passwords for password resets.
    /// </summary>
    public class StrongPassword
    {
        private const string Lower = "abcdefghijkmnopqrstuvwxyz";
        private const string Upper = "ABCDEFGHJKLMNPQRSTUVWXYZ";
        private const string Digits = "23456789";
        private const string Symbols = "!@#$%*-+?";

        /// <summary>
        /// Returns a 10-character password from a cryptographic random source with at least one
        /// lower-case letter, one upper-case letter, one digit and one symbol, so it passes the
        /// upper/lower-case and non-alphabetic rules that the settings can require.
        /// </summary>
        public static string Generate()
        {
            return Generate(10);
        }

        public static string Generate(int iLength)
        {
            if (iLength < 4)
                iLength = 4;

            string[] sets = { Lower, Upper, Digits, Symbols };
            string all = Lower + Upper + Digits + Symbols;
            char[] password = new char[iLength];

            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                for (int i = 0; i < iLength; i++)
                {
                    string set = i < sets.Length ? sets[i] : all;
                    password[i] = set[RandomIndex(rng, set.Length)];
                }
                // Shuffle so the required characters are not always at the start.
                for (int i = iLength - 1; i > 0; i--)
                {
                    int j = RandomIndex(rng, i + 1);
                    char c = password[i];
                    password[i] = password[j];
                    password[j] = c;
                }
            }
            return new string(password);
        }

        private static int RandomIndex(RNGCryptoServiceProvider rng, int iMax)
        {
            byte[] b = new byte[4];
            rng.GetBytes(b);
            return (int)(BitConverter.ToUInt32(b, 0) % (uint)iMax);
        }
    }
}
