// 替身: BayatGames SaveGamePro 的 SaveGame: 把值按键存成 JSON 文件 (Application.persistentDataPath/SaveGame/<键>.json)。
// 存 public 字段与 [SerializeField] 字段, 含字典 (Dictionary<int, ...>) 与 DateTime。
using System.IO;
using UnityEngine;

namespace BayatGames.SaveGamePro
{
    public static class SaveGame
    {
        static string PathOf(string identifier) { return Path.Combine(Path.Combine(Application.persistentDataPath, "SaveGame"), identifier + ".json"); }

        public static void Save<T>(string identifier, T value)
        {
            var p = PathOf(identifier);
            Directory.CreateDirectory(Path.GetDirectoryName(p));
            File.WriteAllText(p, value == null ? "null" : JsonCodec.Write(value, false));
        }

        /// <summary>没有存过时返回 default(T)。</summary>
        public static T Load<T>(string identifier)
        {
            var p = PathOf(identifier);
            var text = File.Exists(p) ? File.ReadAllText(p) : "null";
            return text.Trim() == "null" ? default(T) : (T)JsonCodec.Read(text, typeof(T), false);
        }

        public static bool Exists(string identifier) { return File.Exists(PathOf(identifier)); }

        public static void Delete(string identifier)
        {
            var p = PathOf(identifier);
            if (File.Exists(p)) File.Delete(p);
        }
    }
}
