/*
 * Writes one encrypted line to a file on a background thread. WriteFileByLine starts the thread
 * and returns at once, and WriteEncrypted creates or overwrites path plus "//" plus name with the
 * output of myEncrypt.
 */
using System.IO;
using System.Threading;
using UnityEngine;

public class FileOperate : MonoBehaviour
{
    private static string path;
    private static string name;
    private static string str;
    public static void WriteFileByLine(string file_path, string file_name, string str_info)
    {
        path = file_path;
        name = file_name;
        str = str_info;
        Thread thread = new Thread(() => WriteEncrypted(file_path, file_name, str_info));
        thread.Start();
    }	
    static private void WriteEncrypted(string path, string name, string str)
    {
        StreamWriter sw = File.CreateText(path + "//" + name);
        sw.WriteLine(EncryptionAlgorithm.myEncrypt(str));
        sw.Close();//关闭文件
        sw.Dispose();
    }
    void Start()
    {
        
    }
}
