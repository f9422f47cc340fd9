using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace DalbeLia
{
    /// <summary>
    /// Encrypts and decrypts strings with a key derived from the fixed settings below. Encrypt and
    /// Decrypt must use the same settings, or a round trip fails.
    /// </summary>
    public static class CryptText
    {

        private static string password = "PASSWORD_PLACEHOLDER";
        /// <summary>
        /// Changing the iteration count, hash name, salt or password changes the derived key, so
        /// text encrypted earlier will no longer decrypt.
        /// </summary>
        private static int _iterations = 2;
        /// <summary>
        /// Key size in bits. Divided by 8 it gives 32 key bytes, which selects AES-256.
        /// </summary>
        private static int _keySize = 256;
        private static string _hash = "SHA1";
        private static string _salt = "SALT_PLACEHOLDER";
        /// <summary>
        /// Used as the CBC IV. AES blocks are 16 bytes and ASCII gives one byte per character, so a
        /// different length makes CreateEncryptor throw.
        /// </summary>
        private static string _vector = "VECTOR_16_BYTES_"; // Must be 16 bytes
 
        /// <summary>
        /// Encrypts specified plaintext using Rijndael symmetric key algorithm
        /// and returns a base64-encoded result.
        /// </summary>
        /// <param name="value">
        /// Plaintext value to be encrypted.
        /// </param>
        /// <returns>
        /// Encrypted value formatted as a base64-encoded string.
        /// </returns>
        public static string Encrypt(string value)
        {
            return Encrypt<AesManaged>(value, password);
        }

        /// <summary>
        /// Encrypts specified plaintext using Rijndael symmetric key algorithm
        /// and returns a base64-encoded result.
        /// </summary>
        /// <typeparam name="T">
        /// Cryptographic algorithm provider.
        /// </typeparam>
        /// <param name="value">
        /// Plaintext value to be encrypted.
        /// </param>
        /// <param name="password">
        /// Passphrase from which a pseudo-random password will be derived.
        /// The derived password will be used to generate the encryption key.
        /// Passphrase can be any string. In this example we assume that this
        /// passphrase is an ASCII string.
        /// </param>
        /// <returns>
        /// Encrypted value formatted as a base64-encoded string.
        /// </returns>
        private static string Encrypt<T>(string value, string password)
            where T : SymmetricAlgorithm, new()
        {
            byte[] vectorBytes = Encoding.ASCII.GetBytes(_vector);
            byte[] saltBytes = Encoding.ASCII.GetBytes(_salt);
            byte[] valueBytes = Encoding.UTF8.GetBytes(value);
            byte[] encrypted;
            //C# auto-closes streams and auto-calls dispose() (but not close()) on Symmetric objects

            using (T cipher = new T())
            {
                PasswordDeriveBytes _passwordBytes =
                    new PasswordDeriveBytes(password, saltBytes, _hash, _iterations);
                // 256 / 8 = 32 bytes taken from the derived stream.
                byte[] keyBytes = _passwordBytes.GetBytes(_keySize / 8);
                cipher.Mode = CipherMode.CBC;

                using (ICryptoTransform encryptor = cipher.CreateEncryptor(keyBytes, vectorBytes))
                {
                    using (MemoryStream to = new MemoryStream())
                    {
                        using (CryptoStream writer = new CryptoStream(to, encryptor, CryptoStreamMode.Write))
                        {
                            writer.Write(valueBytes, 0, valueBytes.Length);
                            // Writes the padded last block. With the default PKCS7 padding, 5
                            // plaintext bytes give 16 ciphertext bytes and 16 give 32.
                            writer.FlushFinalBlock();
                            encrypted = to.ToArray();
                        }
                    }
                }
                cipher.Clear();
            }
            // Ciphertext is a multiple of 16 bytes, and base64 turns 16 bytes into 24 characters.
            return Convert.ToBase64String(encrypted);
        }

        /// <summary>
        /// Decrypts specified ciphertext using Rijndael symmetric key algorithm.
        /// </summary>
        /// <param name="value">
        /// Base64-formatted ciphertext value.
        /// </param>
        /// <returns>
        /// Decrypted string value.
        /// </returns>
        public static string Decrypt(string value)
        {
            return Decrypt<AesManaged>(value, password);
        }

        /// <summary>
        /// Decrypts specified ciphertext using Rijndael symmetric key algorithm.
        /// </summary>
        /// <typeparam name="T">
        /// Cryptographic algorithm provider.
        /// </typeparam>
        /// <param name="value">
        /// Base64-formatted ciphertext value.
        /// </param>
        /// <param name="password">
        /// Passphrase from which a pseudo-random password will be derived.
        /// The derived password will be used to generate the encryption key.
        /// Passphrase can be any string. It must be the same as the string
        /// we specified while calling Encrypt function.
        /// </param>
        /// <returns>
        /// Decrypted string value.
        /// </returns>
        /// <remarks>
        /// Most of the logic in this function is similar to the Encrypt
        /// logic.
        /// </remarks>
        private static string Decrypt<T>(string value, string password) where T : SymmetricAlgorithm, new()
        {
            byte[] vectorBytes = Encoding.ASCII.GetBytes(_vector);
            byte[] saltBytes = Encoding.ASCII.GetBytes(_salt);
            // Malformed base64 throws here, outside the try, so it reaches the caller instead of
            // yielding an empty string.
            byte[] valueBytes = Convert.FromBase64String(value);
            byte[] decrypted;
            int decryptedByteCount = 0;

            using (T cipher = new T())
            {
                PasswordDeriveBytes _passwordBytes = new PasswordDeriveBytes(password, saltBytes, _hash, _iterations);
                byte[] keyBytes = _passwordBytes.GetBytes(_keySize / 8);
                cipher.Mode = CipherMode.CBC;

                // A failure while decrypting, such as a wrong key or bad padding, returns an empty
                // string, the same result an encrypted empty string gives.
                try
                {
                    using (ICryptoTransform decryptor = cipher.CreateDecryptor(keyBytes, vectorBytes))
                    {
                        using (MemoryStream from = new MemoryStream(valueBytes))
                        {
                            using (CryptoStream reader = new CryptoStream(from, decryptor, CryptoStreamMode.Read))
                            {
                                // Padding only adds bytes, so the ciphertext length is enough room
                                // for the plaintext.
                                decrypted = new byte[valueBytes.Length];
                                decryptedByteCount = reader.Read(decrypted, 0, decrypted.Length);
                            }
                        }
                    }
                }
                catch { return String.Empty; }
                cipher.Clear();
                
            }
            // Only the bytes Read reported are decoded, with the same UTF8 encoding Encrypt used.
            return Encoding.UTF8.GetString(decrypted, 0, decryptedByteCount);
        }

    }
}
