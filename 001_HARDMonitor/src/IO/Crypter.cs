/*
 * Encrypts and decrypts byte arrays with Rijndael given an explicit key and IV, and strings with a
 * password: the text is taken as UTF-16 bytes, a 32-byte key and 16-byte IV are derived from the
 * password and a constant salt, and the cipher bytes travel as Base64.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace HARDMonitor.IO
{
    /// <summary>
    /// Does encryption and decryption of strings and obiects
    /// </summary>
    public static class Crypter
    {

        
        public static byte[] Encrypt(byte[] inputData, byte[] Key, byte[] IV)
        {
            MemoryStream memoryStream = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            CryptoStream cs = new CryptoStream(memoryStream, alg.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputData, 0, inputData.Length);
            // Closing the CryptoStream writes the final padded block; reading memoryStream before
            // this would miss it.
            cs.Close();
            return memoryStream.ToArray();
        }


        public static string Encrypt(string inputText, string Password)
        {
            
            byte[] byteInput = Encoding.Unicode.GetBytes(inputText);
            PasswordDeriveBytes alg = new PasswordDeriveBytes(Password, new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c });
            // The key is drawn before the IV from the same deriver; Decrypt draws them in the same
            // order with the same salt, so both sides get identical bytes.
            byte[] encryptedBytes = Encrypt(byteInput, alg.GetBytes(32), alg.GetBytes(16));

            return Convert.ToBase64String(encryptedBytes);
        }

        public static byte[] Decrypt(byte[] cipherData,byte[] Key, byte[] IV)
        {
            MemoryStream memoryStream = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            CryptoStream cs = new CryptoStream(memoryStream, alg.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(cipherData, 0, cipherData.Length);
            cs.Close();
            return memoryStream.ToArray();
        }
        


        public static string Decrypt(string cipherText, string Password)
        {
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            PasswordDeriveBytes alg = new PasswordDeriveBytes(Password, new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c });
            byte[] decryptedBytes = Decrypt(cipherBytes, alg.GetBytes(32), alg.GetBytes(16));
            // Decoding as Unicode mirrors the encoding used in Encrypt.
            return Encoding.Unicode.GetString(decryptedBytes);
        }
        
    }
}
