/*
 * Encrypts strings to lowercase hex and decrypts them back with DES, using the provider's default
 * CBC mode and PKCS7 padding. The caller's key is used as UTF-8 bytes and the static Keys array as
 * the IV. Both methods write through a CryptoStream into a MemoryStream and rethrow any exception.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// DES 字符串加密类
/// </summary>
public static class DES
{
    /// <summary>
    /// Serves as the initialization vector for both methods; it must be 8 bytes, the DES block
    /// size, and the same for encryption and decryption.
    /// </summary>
    static byte[] Keys = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
    /// <summary>
    /// 加密字符串
    /// </summary>
    public static string EncryptDES(string encryptString, string encryptKey)
    {
        try
        {
            // 密匙初始化
            byte[] key = Encoding.UTF8.GetBytes(encryptKey);
            byte[] keys = Keys;
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);

            //使用DES进行加密
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            //创建内存流
            MemoryStream mStream = new MemoryStream();
            //加密
            CryptoStream cStream = new CryptoStream(mStream, provider.CreateEncryptor(key, keys), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock writes the padded last block; without it the final bytes would be
            // missing from mStream.
            cStream.FlushFinalBlock();
            //转换成字符串
            byte[] contents = mStream.ToArray();
            StringBuilder result = new StringBuilder();
            foreach (byte b in contents)
            {
                // Each byte becomes two lowercase hex digits. Padding rounds up to whole 8-byte
                // blocks, so 5 input bytes give 16 characters and 8 input bytes give 32.
                result.AppendFormat("{0:x2}", b);
            }
            return result.ToString();
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// 解密字符串
    /// </summary>
    /// <param name="decryptKey">解密密钥,必须为8位</param>
    public static string DecryptDES(string decryptString, string decryptKey)
    {
        try
        {
            // 密匙初始化
            byte[] key = Encoding.UTF8.GetBytes(decryptKey);
            byte[] keys = Keys;

            // Only spaces and CRLF pairs are removed before parsing.
            decryptString = decryptString.Replace(" ", "");
            decryptString = decryptString.Replace("\r\n", "");
            //转换成字节流
            string strRef = decryptString;
            // Each pair of hex digits, in either case, becomes one byte, so "0aFF" gives 0x0A and
            // 0xFF; the halved length drops an odd trailing digit.
            byte[] input = new byte[strRef.Length / 2];
            for (int x = 0; x < input.Length; x++)
            {
                input[x] = (byte)Convert.ToInt32(strRef.Substring(x * 2, 2), 16);
            }
            //使用DES进行解密
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            //创建内存流
            MemoryStream mStream = new MemoryStream();
            //解密
            CryptoStream cStream = new CryptoStream(mStream, provider.CreateDecryptor(key, keys), CryptoStreamMode.Write);
            cStream.Write(input, 0, input.Length);
            // A wrong key or altered data usually surfaces here as a CryptographicException from
            // the padding check.
            cStream.FlushFinalBlock();
            //转换成字符串
            return Encoding.UTF8.GetString(mStream.ToArray());
        }
        catch (Exception)
        {
            throw;
        }
    }
}
