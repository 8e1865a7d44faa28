/*
 * Static helpers for hashing and reversible string encryption. UserMd5 returns the MD5 of the
 * UTF-8 bytes as 32 uppercase hex characters, two per byte. myEncrypt and myDecrypt are inverses:
 * both use Rijndael with the same fixed key text, ECB mode and PKCS7 padding, and carry the
 * ciphertext as Base64, so myDecrypt only accepts output of myEncrypt.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class EncryptionAlgorithm : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    public static string UserMd5(string str)
    {
        StringBuilder sb = new StringBuilder();
        byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }

    public static string myEncrypt(string data)
    {
        byte[] buffer = Encoding.UTF8.GetBytes(data);
        RijndaelManaged rijndaelManaged = new RijndaelManaged();
        // The key is the UTF-8 bytes of this text, so their count must be a length Rijndael
        // accepts, or setting Key throws.
        rijndaelManaged.Key = Encoding.UTF8.GetBytes("REPLACE_WITH_32_BYTE_SECRET_KEY!");
        rijndaelManaged.Mode = CipherMode.ECB;
        rijndaelManaged.Padding = PaddingMode.PKCS7;
        return System.Convert.ToBase64String(rijndaelManaged.CreateEncryptor().TransformFinalBlock(buffer, 0, buffer.Length));
    }

    public static string myDecrypt(string data)
    {
        byte[] buffer = System.Convert.FromBase64String(data);
        RijndaelManaged rijndaelManaged = new RijndaelManaged();
        rijndaelManaged.Key = Encoding.UTF8.GetBytes("REPLACE_WITH_32_BYTE_SECRET_KEY!");
        rijndaelManaged.Mode = CipherMode.ECB;
        rijndaelManaged.Padding = PaddingMode.PKCS7;
        return Encoding.UTF8.GetString(rijndaelManaged.CreateDecryptor().TransformFinalBlock(buffer, 0, buffer.Length));
    }
}
