/*
 * Symmetric AES helpers that turn a UTF-8 string into Base64 ciphertext and back, using a key and
 * IV supplied as UTF-8 text. Encrypt and Decrypt must receive the same password and iv strings;
 * ConnectResponse.Credentials feeds Decrypt from the two halves of its colon-separated Key.
 * Neither method catches exceptions, so bad Base64, a wrong key length or a padding mismatch
 * reaches the caller.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Clients.EvbeNor.Helpers
{
    public static class Cryptography
    {
        public static string Encrypt(string value, string password, string iv)
        {
            byte[] encrypted;
            using (Aes aes = Aes.Create())
            {
                byte[] text = Encoding.UTF8.GetBytes(value);

                // The key is the raw UTF-8 encoding of the password, so it must come to exactly
                // 16, 24 or 32 bytes or this setter throws; for example a 32-character ASCII
                // password gives AES-256, while a 16-character one containing 'é' encodes to 17
                // bytes and is rejected.
                aes.Key = Encoding.UTF8.GetBytes(password);
                // The IV must encode to exactly 16 bytes, one AES block.
                aes.IV = Encoding.UTF8.GetBytes(iv);

                // Create an encryptor to perform the stream transform.
                using (ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV))
                {
                    // Create the streams used for encryption.
                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            // Write all data to the stream.                            
                            csEncrypt.Write(text, 0, text.Length);
                            // Writes the padded last block (Aes.Create defaults to CBC with
                            // PKCS7); without it ToArray would miss that block, e.g. 5 input bytes
                            // would give 0 rather than 16 ciphertext bytes, which Base64 renders
                            // as 24 characters.
                            csEncrypt.FlushFinalBlock();

                            encrypted = msEncrypt.ToArray();
                        }
                    }
                }
                // Clears the key and IV held by the Aes instance before it is disposed.
                aes.Clear();
            }


            return Convert.ToBase64String(encrypted);
        }

        public static string Decrypt(string encrypted, string password, string iv)
        {
            string plainText;

            // Throws FormatException before any AES work if the input is not valid Base64.
            byte[] cipherText = Convert.FromBase64String(encrypted);

            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(password);
                aes.IV = Encoding.UTF8.GetBytes(iv);

                // Create a decryptor to perform the stream transform.
                using (ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV))
                {
                    // Create the streams used for decryption.
                    using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                    {
                        using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            // The reader decodes the plaintext as UTF-8, matching the encoding
                            // Encrypt applies.
                            using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                            {
                                // Read the decrypted bytes from the decrypting stream
                                // and place them in a string.
                                plainText = srDecrypt.ReadToEnd();
                            }
                        }
                    }
                }
                aes.Clear();
            }

            return plainText;
        }
    }
}
