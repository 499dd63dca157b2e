/*
 * Encrypts and decrypts strings with AES-128 in CBC mode with PKCS7 padding, using Base64 text for
 * the ciphertext. Both methods derive the same 16-byte buffer from the key string, so a value
 * decrypts only with the same key string used to encrypt it.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class ProtectProblem
{
    public static string Encrypt(string textToEncrypt, string key)
    {
        RijndaelManaged rm = new RijndaelManaged
        {
            Mode = CipherMode.CBC,
            Padding = PaddingMode.PKCS7,
            KeySize = 128,
            BlockSize = 128
        };

        // Convert Key
        byte[] keyBufferUTF8 = Encoding.UTF8.GetBytes(key);
        // The key's UTF-8 bytes are cut or zero-padded to exactly 16 bytes. For example, a 5-byte
        // key fills bytes 0 to 4 and leaves bytes 5 to 15 at zero.
        byte[] keyBuffer = new byte[16];
        int keyLength = keyBufferUTF8.Length;
        if (keyLength > keyBuffer.Length)
        {
            keyLength = keyBuffer.Length;
        }
        System.Array.Copy(keyBufferUTF8, keyBuffer, keyLength);

        rm.Key = keyBuffer;
        // The same 16 bytes also serve as the IV, so equal plaintexts under one key give equal
        // ciphertexts.
        rm.IV = keyBuffer;
        ICryptoTransform transform = rm.CreateEncryptor();
        byte[] input = Encoding.UTF8.GetBytes(textToEncrypt);

        // The output is Base64, which is what Decrypt expects as input.
        return System.Convert.ToBase64String(transform.TransformFinalBlock(input, 0, input.Length));
    }

    /// <summary>
    /// Reverses Encrypt. Input that is not Base64 throws FormatException, and a wrong key usually
    /// fails the padding check with a CryptographicException.
    /// </summary>
    public static string Decrypt(string textToDecrypt, string key)
    {
        RijndaelManaged rm = new RijndaelManaged
        {
            Mode = CipherMode.CBC,
            Padding = PaddingMode.PKCS7,
            KeySize = 128,
            BlockSize = 128
        };

        // Convert Key
        byte[] keyBufferUTF8 = Encoding.UTF8.GetBytes(key);
        // Must derive the key bytes exactly as Encrypt does, or decryption fails.
        byte[] keyBuffer = new byte[16];
        int keyLength = keyBufferUTF8.Length;
        if (keyLength > keyBuffer.Length)
        {
            keyLength = keyBuffer.Length;
        }
        System.Array.Copy(keyBufferUTF8, keyBuffer, keyLength);
        
        rm.Key = keyBuffer;
        rm.IV = keyBuffer;

        ICryptoTransform transform = rm.CreateDecryptor();
        byte[] input = System.Convert.FromBase64String(textToDecrypt);
        byte[] output = transform.TransformFinalBlock(input, 0, input.Length);
        return Encoding.UTF8.GetString(output);
    }
}
