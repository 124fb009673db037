/*
 * Turns save data into bytes and back, as UTF-8 JSON written by JsonUtility. Encrypt and Decrypt
 * wrap the bytes in AES with the key and IV below; data files in Resources are plain JSON and are
 * read without Decrypt.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class BinarySerializationUtility
{
    private static readonly byte[] key = Encoding.UTF8.GetBytes("SaveFileEncryptionKey-32-bytes!!");
    private static readonly byte[] iv = Encoding.UTF8.GetBytes("SaveFileIV-16byt");

    public static byte[] Serialize(object data)
    {
        return GetBytes(JsonUtility.ToJson(data));
    }

    public static T Deserialize<T>(byte[] bytes)
    {
        return JsonUtility.FromJson<T>(GetString(bytes));
    }

    public static byte[] GetBytes(string text)
    {
        return Encoding.UTF8.GetBytes(text);
    }

    public static string GetString(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes);
    }

    public static byte[] Encrypt(byte[] bytes)
    {
        using (Aes aes = Aes.Create())
        using (ICryptoTransform encryptor = aes.CreateEncryptor(key, iv))
        {
            return encryptor.TransformFinalBlock(bytes, 0, bytes.Length);
        }
    }

    public static byte[] Decrypt(byte[] bytes)
    {
        using (Aes aes = Aes.Create())
        using (ICryptoTransform decryptor = aes.CreateDecryptor(key, iv))
        {
            return decryptor.TransformFinalBlock(bytes, 0, bytes.Length);
        }
    }

    public static void EncryptData(ref byte[] bytes)
    {
        bytes = Encrypt(bytes);
    }

    public static void DecryptData(ref byte[] bytes)
    {
        bytes = Decrypt(bytes);
    }
}
