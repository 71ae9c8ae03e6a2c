/*
 * Encrypts and decrypts bytes with Rijndael in its default mode. The key is the UTF-8 bytes of a
 * string, and the IV comes from one shared static field. Before encrypting, the plaintext is
 * extended with its own scheme: zero bytes, then one trailing count byte, so the padded length is
 * a multiple of 16. The cipher then adds PKCS7 padding on top. AESDecrypt undoes both layers: the
 * cipher strips PKCS7, then the count byte tells how many zero bytes to drop. Either encrypt
 * overload pairs with AESDecrypt given the same key string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

//AES加解密

public class AESEncryption
{

    /// <summary>
    /// AES 加密(256位)
    /// </summary>
    /// <param name="plainText">被加密的明文</param>
    /// <param name="strKey">密钥</param>
    /// <returns></returns>
    public static byte[] AESEncrypt(string plainText, string strKey)
    {
        SymmetricAlgorithm sa = Rijndael.Create();
        sa.Padding = PaddingMode.PKCS7;
        byte[] inputByteArray = Encoding.UTF8.GetBytes(plainText);
        // Worked example: a 20-byte input gives (20 + 1) % 16 = 5, so b = 11 and the buffer is 20
        // + 1 + 11 = 32 bytes. A 15-byte input gives a = 0 and b = 0, so the buffer is 16 bytes.
        int a = (inputByteArray.Length + 1) % 16;
        int b = 0;
        if (a != 0)
        {
            b = 16 - a;
        }

        byte[] inputByteArray2 = new byte[inputByteArray.Length + 1 + b];
        Buffer.BlockCopy(inputByteArray, 0, inputByteArray2, 0, inputByteArray.Length);
        // The new array starts zeroed, so the b fill bytes are zeros. The last byte stores b,
        // which is at most 15.
        inputByteArray2[inputByteArray2.Length - 1] = Convert.ToByte(b);

        // The UTF-8 byte count, not the character count, must be 16, 24 or 32; any other length
        // makes the Key setter throw.
        sa.Key = Encoding.UTF8.GetBytes(strKey);
        sa.IV = _key1;
        MemoryStream ms = new MemoryStream();
        CryptoStream cs = new CryptoStream(ms, sa.CreateEncryptor(), CryptoStreamMode.Write);

        cs.Write(inputByteArray2, 0, inputByteArray2.Length);
        // The buffer is already block-aligned, so PKCS7 appends one full extra block. The
        // ciphertext is therefore the padded length plus 16.
        cs.FlushFinalBlock();
        // The result is copied out before Close, because closing the CryptoStream also closes the
        // MemoryStream beneath it.
        byte[] cipherBytes = ms.ToArray();
        cs.Close();
        ms.Close();
        return cipherBytes;
    }

    /// <summary>
    /// AES 加密(256位)
    /// </summary>
    /// <param name="inputByteArray">被加密的明文</param>
    /// <param name="strKey">密钥</param>
    /// <returns></returns>
    public static byte[] AESEncrypt(byte[] inputByteArray, string strKey)
    {
        // Same steps as the string overload, but taking raw bytes, so an empty array becomes one
        // 16-byte block ending in 15.
        SymmetricAlgorithm sa = Rijndael.Create();
        sa.Padding = PaddingMode.PKCS7;
        int a = (inputByteArray.Length + 1) % 16;
        int b = 0;
        if (a != 0)
        {
            b = 16 - a;
        }

        byte[] inputByteArray2 = new byte[inputByteArray.Length + 1 + b];
        Buffer.BlockCopy(inputByteArray, 0, inputByteArray2, 0, inputByteArray.Length);
        inputByteArray2[inputByteArray2.Length - 1] = Convert.ToByte(b);

        sa.Key = Encoding.UTF8.GetBytes(strKey);
        sa.IV = _key1;
        MemoryStream ms = new MemoryStream();
        CryptoStream cs = new CryptoStream(ms, sa.CreateEncryptor(), CryptoStreamMode.Write);

        cs.Write(inputByteArray2, 0, inputByteArray2.Length);
        cs.FlushFinalBlock();
        byte[] cipherBytes = ms.ToArray();
        cs.Close();
        ms.Close();
        return cipherBytes;
    }



    /// <summary>  
    /// AES 解密 ( 256位)  
    /// </summary>  
    /// <param name="cipherText">被解密的密文</param>  
    /// <param name="strKey">密钥</param>  
    /// <returns>明文</returns>  
    public static byte[] AESDecrypt(byte[] cipherText, string strKey)
    {
        SymmetricAlgorithm sa = Rijndael.Create();

        // This checks the character count. When it fails, no key is set and the algorithm keeps
        // the key it generated itself, so the output will not match what was encrypted.
        if (strKey.Length == 16 || strKey.Length == 24 || strKey.Length == 32)
        {
            sa.Key = Encoding.UTF8.GetBytes(strKey);
        }

        sa.IV = _key1;
        sa.Padding = PaddingMode.PKCS7;

        if (cipherText != null && cipherText.Length > 0)
        {
            // Decrypted data is never longer than the ciphertext, so a buffer of cipher length is
            // enough.
            byte[] C = new byte[cipherText.Length];
            MemoryStream _mStream = new MemoryStream(cipherText);
            CryptoStream _cStream = new CryptoStream(_mStream, sa.CreateDecryptor(), CryptoStreamMode.Read);

            try
            {
                int readCount = 0;
                int n;
                // Read may return fewer bytes than asked for, so the loop repeats until the stream
                // ends or the buffer is full.
                while (readCount < C.Length && (n = _cStream.Read(C, readCount, C.Length - readCount)) > 0)
                {
                    readCount += n;
                }
                // Example: 32 decrypted bytes ending in 11 leave 32 - 1 - 11 = 20 bytes. An empty
                // read or a count byte that is too large throws, and the catch returns null.
                int AddCount = Convert.ToInt32(C[readCount - 1]);//获取补位量  
                byte[] tempDec = new byte[readCount - 1 - AddCount];
                Buffer.BlockCopy(C, 0, tempDec, 0, tempDec.Length);
                _cStream.Close();
                _mStream.Close();

                return tempDec;
            }
            catch(Exception e)
            {
                return null;
            }

        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Shared IV for all three methods; encryption and decryption must see the same value.
    /// </summary>
    private static byte[] _key1 = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
}
