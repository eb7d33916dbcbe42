using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace SMSQLClientCommon
{
    public class CCypher
    {
        private static readonly string szPasswordHash = "PLACEHOLDER_PASSWORD";
        private static readonly string szSalt = "PLACEHOLDER_SALT";
        private static readonly string szVIKey = "PLACEHOLDER_IV16";

        /// <summary>
        /// Encrypts with AES-256 in CBC mode and returns Base64. Decrypt must derive the same key
        /// and IV from the same password, salt and IV strings, or stored values can no longer be
        /// read. Example: a 5-byte UTF-8 input is zero-padded to one 16-byte block, which becomes
        /// 24 Base64 characters.
        /// </summary>
        public static string Encrypt(string szInput)
        {

            // Convert the input string into a UTF8 byte array.
            byte[] initVectorBytes = System.Text.Encoding.UTF8.GetBytes(szInput);
            // Generate the key from the shared secret and the salt
            Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(szPasswordHash, Encoding.ASCII.GetBytes(szSalt));
            //Create Rijndael based AES encoder/decoder. 

            RijndaelManaged aes = new RijndaelManaged();
            aes.Mode = CipherMode.CBC;
            // Zero padding never adds a full extra block, so the output length is the input
            // rounded up to a multiple of 16.
            aes.Padding = PaddingMode.Zeros;
            //Encryptor object is created from the key bytes and the VI
            ICryptoTransform encryptor = aes.CreateEncryptor(key.GetBytes(32), Encoding.ASCII.GetBytes(szVIKey));
            using (MemoryStream ms = new MemoryStream())
            {
                // Define cryptographic stream (always use Write mode for encryption).
                using (CryptoStream cs = new CryptoStream(ms,
                                             encryptor,
                                             CryptoStreamMode.Write))
                {
                    // Start encrypting.
                    cs.Write(initVectorBytes, 0, initVectorBytes.Length);
                    // Finish encrypting.
                    cs.FlushFinalBlock();
                    byte[] cipherTextBytes = ms.ToArray();
                    cs.Close();
                    // Convert to a normal string.
                    return System.Convert.ToBase64String(cipherTextBytes);
                }
            }
        }

        public static string Decrypt(string szInput)
        {
            byte[] cipherTextBytes = System.Convert.FromBase64String(szInput);
            // Generate the key from the shared secret and the salt
            Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(szPasswordHash, Encoding.ASCII.GetBytes(szSalt));

            RijndaelManaged aes = new RijndaelManaged();
            aes.Mode = CipherMode.CBC;
            // No padding is removed here; the zero bytes added by Encrypt are stripped by the
            // TrimEnd below.
            aes.Padding = PaddingMode.None;

            ICryptoTransform decryptor = aes.CreateDecryptor(key.GetBytes(32), Encoding.ASCII.GetBytes(szVIKey));

            MemoryStream ms = new MemoryStream(cipherTextBytes);
            CryptoStream cs = new CryptoStream(ms,
                                               decryptor,
                                               CryptoStreamMode.Read);

            // Since at this point we don't know what the size of decrypted data
            // will be, allocate the buffer long enough to hold ciphertext;
            // plaintext is never longer than ciphertext.
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];

            // Start decrypting.
            int decryptedByteCount = cs.Read(plainTextBytes,
                                             0,
                                             plainTextBytes.Length);
            ms.Close();
            cs.Close();
            // Trailing NUL characters are removed, so a plaintext that ended in NUL characters
            // comes back without them.
            return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray());
        }
    }
}
