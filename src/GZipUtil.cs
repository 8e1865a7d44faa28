/*
 * Converts between raw bytes and GZip data with System.IO.Compression, and wraps this for strings
 * as UTF-8 text carried in Base64. CompressString feeds Compress and DecompressString feeds
 * Decompress, so DecompressString only accepts Base64 of GZip data, such as CompressString output.
 * Both byte methods rethrow any failure as a plain Exception that keeps only the message.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// GZip 压缩工具
/// </summary>
public class GZipUtil : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// 压缩字节数组
    /// </summary>
    /// <param name="data">字节数组</param>
    /// <returns>压缩后的字符数组</returns>
    public static byte[] Compress(byte[] data)
    {
        try
        {
            MemoryStream ms = new MemoryStream();
            // The last argument, true, leaves ms open after the GZip stream closes, so the
            // compressed bytes can still be read from it.
            System.IO.Compression.GZipStream compressedzipStream = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress, true);
            compressedzipStream.Write(data, 0, data.Length);
            // Closing flushes the final block and the GZip footer; reading ms before this would
            // give incomplete data.
            compressedzipStream.Close();
            var compressed = new byte[ms.Length];
            // Rewind, because writing left the position at the end, then copy the whole stream
            // into an array of exactly its length.
            ms.Position = 0;
            ms.Read(compressed, 0, compressed.Length);
            ms.Close();
            return compressed;
        }
        catch (Exception ex)
        {
            // Only the message is carried over; the original exception type and stack are not
            // kept.
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 解压缩字节数组
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static byte[] Decompress(byte[] data)
    {
        try
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(data);
            // Decompression reads from a stream over the input array.
            System.IO.Compression.GZipStream compressedzipStream = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress, true);
            MemoryStream outBuffer = new MemoryStream();
            // Reads 4096-byte chunks until Read returns 0, so the output size need not be known in
            // advance.
            byte[] block = new byte[4096];
            while (true)
            {
                int bytesRead = compressedzipStream.Read(block, 0, block.Length);
                if (bytesRead <= 0)
                    break;
                else
                    outBuffer.Write(block, 0, bytesRead);
            }
            compressedzipStream.Close();
            ms.Close();
            outBuffer.Position = 0;

            block = null;
            // ToArray copies the whole buffer whatever its Position.
            var buffer = outBuffer.ToArray();
            outBuffer.Close();
            return buffer;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 压缩字符串
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string CompressString(string str)
    {
        // The compressed bytes are binary, so Base64 turns them into a string that can be stored
        // or sent as text.
        return System.Convert.ToBase64String(Compress(Encoding.GetEncoding("UTF-8").GetBytes(str)));
    }

    /// <summary>
    /// 解压缩
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string DecompressString(string str)
    {
        var data = Decompress(System.Convert.FromBase64String(str));
        return Encoding.GetEncoding("UTF-8").GetString(data);
    }
}
