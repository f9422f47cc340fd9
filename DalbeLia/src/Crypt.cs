/*
 * Serializes an object to text with Utils.ser, DES-encrypts its ASCII bytes into a file, and
 * reverses the process to load it back. EncryptAndSaveClass builds the encryptor and hands it to
 * doEncrypt, which opens the file and crypto streams. DecryptAndLoadClass follows the same path
 * with a decryptor and deserializes the text as T. The same key string supplies both Key and IV,
 * so the load must be given the key the save used.
 */
using System.Text;

using System.IO;
using System.Security.Cryptography;

namespace DalbeLia {
    public class Crypt {
        public static void EncryptAndSaveClass(object oo, string OutputFilename, string Key) {
            DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
            // DES needs an 8-byte key and IV, so Key must be 8 ASCII characters; other lengths
            // make these setters throw.
            desProvider.Key = Encoding.ASCII.GetBytes(Key);
            desProvider.IV = Encoding.ASCII.GetBytes(Key);

            ICryptoTransform desencrypt = desProvider.CreateEncryptor(); 
            try {
                doEncrypt(OutputFilename, desencrypt, oo);
            } catch {
                System.Threading.Thread.Sleep(500);
                doEncrypt(OutputFilename, desencrypt, oo);
            } 
        }
        public static object DecryptAndLoadClass<T>(string InputFilename, string Key) {
            object rtn = null;
            DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
            desProvider.Key = Encoding.ASCII.GetBytes(Key);
            desProvider.IV = Encoding.ASCII.GetBytes(Key);
            using (FileStream fsRead = new FileStream(InputFilename, FileMode.Open, FileAccess.Read)) {
                {
                    ICryptoTransform desdecrypt = desProvider.CreateDecryptor();
                    using (CryptoStream cryptostreamDecr = new CryptoStream(fsRead, desdecrypt, CryptoStreamMode.Read)) {
                        string json = new StreamReader(cryptostreamDecr).ReadToEnd();

                        rtn = Utils.ser.Deserialize<T>(json);
                    }
                }
            }
            return rtn;
        }

        private static void doEncrypt(string OutputFilename, ICryptoTransform desencrypt, object oo) {
            using (FileStream fsEncrypted = new FileStream(OutputFilename, FileMode.Create, FileAccess.Write)) {
                using (CryptoStream cryptoStream = new CryptoStream(fsEncrypted, desencrypt, CryptoStreamMode.Write)) {
                    string json = Utils.ser.Serialize(oo);
                    byte[] buffer = Encoding.ASCII.GetBytes(json);
                    cryptoStream.Write(buffer, 0, buffer.Length);
                    // Closing the crypto stream writes the final padded block before the file
                    // stream is disposed.
                    cryptoStream.Close();
                }
            }

        }
    }
}
