/*
 * Writes text files under the project's data folder. The SaveAsLocalFile overloads replace a
 * file's whole content. GetFilePath makes sure an empty file exists and returns its path for
 * EditorFile, which appends to it and can clear it first. Each path is Application.dataPath plus a
 * folder, a backslash, the name and ".txt".
 */
using System.IO;

using UnityEngine;

public class ExcelTool
{
    private static string CREAT_PATH = "/Resources/FileData";

    /// <summary>
    /// 自动生成文件表
    /// </summary>
    /// <param name="key"></param>
    /// <param name="text"></param>
    public static void SaveAsLocalFile(string key, string text)
    {
        // For example, key "Item" gives dataPath + "/Resources/FileData\Item.txt". The folder must
        // already exist or the create call throws.
        string path = string.Format("{0}\\{1}.txt", Application.dataPath + CREAT_PATH, key);

        if (!File.Exists(path))
        {
            StreamWriter writer = File.CreateText(path);
            writer.Write(text);
            writer.Close();
        }
        else
        {
            // Clearing and then appending leaves only text, which is the same result as the create
            // branch.
            File.WriteAllText(path, string.Empty);
            File.AppendAllText(path, text);
        }
    }

    /// <summary>
    /// fileName表示表文件名  key表示文件名，也是将数据保存到文件的名字
    /// </summary>
    /// <param name="key"></param>
    /// <param name="text"></param>
    /// <param name="fileName"></param>
    public static void SaveAsLocalFile(string key, string text, string fileName)
    {
        string path = string.Format("{0}\\{1}.txt", Application.dataPath + "/Resources/FileData/" + fileName, key);

        if (!File.Exists(path))
        {
            StreamWriter writer = File.CreateText(path);
            writer.Write(text);
            writer.Close();
        }
        else
        {
            File.WriteAllText(path, string.Empty);
            File.AppendAllText(path, text);
        }
    }

    public static string GetFilePath(string path,string fileName)
    {
        string pathStr = string.Format("{0}\\{1}.txt", Application.dataPath + path, fileName);

        if (!File.Exists(pathStr))
        {
            StreamWriter writer = File.CreateText(pathStr);
            writer.Close();
            File.WriteAllText(pathStr, string.Empty);
        }

        return pathStr;
    }

    /// <summary>
    /// path is meant to be a full file path, such as the one GetFilePath returns. Without
    /// isCleanFile, the text is added after the existing content.
    /// </summary>
    public static void EditorFile(string path,string text,bool isCleanFile =false)
    {
        if (isCleanFile)
        {
            File.WriteAllText(path, string.Empty);
        }

        File.AppendAllText(path, text);
    }

}
