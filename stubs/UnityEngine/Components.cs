// 替身: Unity 的资源与内置组件 (Sprite, AudioClip, Material, Camera, Canvas, CanvasGroup, Animator, ParticleSystem,
// Rigidbody2D, Collider2D, AnimationCurve, Gradient, UIVertex), RectTransformUtility, 特性 (attributes),
// WWW, AndroidJavaClass/AndroidJavaObject, 剪贴板 GUIUtility.systemCopyBuffer。不渲染、无物理: 只保存脚本设置的值。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>
        /// Only the texture's name is kept and the rect and pivot are dropped, whereas a Unity
        /// sprite keeps its rect and pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture != null ? texture.name : "" }; }
    }
    public class AudioClip : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture
    {
        /// <summary>
        /// The width and height are dropped, and unlike Unity's Texture2D this one stores no size
        /// or pixels.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    /// <summary>剪贴板: 进程内保存。</summary>
    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public float GetFloat(string name) { object v; return m_Props.TryGetValue(name, out v) && v is float f ? f : 0f; }
        public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
        public Vector4 GetVector(string name) { object v; return m_Props.TryGetValue(name, out v) && v is Vector4 f ? f : default(Vector4); }
    }

    public class Camera : Behaviour
    {
        public int cullingMask { get; set; } = -1;
        /// <summary>第一个标记为 "MainCamera" 的激活相机, 没有则为 null。</summary>
        public static Camera main { get { return EngineLoop.FindLive<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }
    }

    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { m_Bools[name] = value; }
        public bool GetBool(string name) { bool v; return m_Bools.TryGetValue(name, out v) && v; }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, whereas a non-looping Unity particle system
        /// also stops by itself when its duration ends; Play and Stop in Unity also reach child
        /// systems by default.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7
    }

    public sealed class Rigidbody2D : Component
    {
        public RigidbodyConstraints2D constraints { get; set; }
    }

    public class Collider2D : Behaviour { }

    [Serializable]
    public class AnimationCurve { }

    [Serializable]
    public class Gradient { }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    /// <summary>JsonUtility 在序列化前 / 反序列化后调用。</summary>
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    /// <summary>屏幕坐标即世界坐标 (Screen Space Overlay); 矩形为 position ± sizeDelta/2 (不计缩放与锚点)。</summary>
    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            var p = rect.position; var s = rect.sizeDelta;
            return Math.Abs(screenPoint.x - p.x) <= s.x / 2 && Math.Abs(screenPoint.y - p.y) <= s.y / 2;
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = (Vector2)((Vector3)screenPoint - rect.position);
            return true;
        }
    }

    /// <summary>从网址下载 (后台线程); isDone 后可读 text / bytes / error。</summary>
    public class WWW : IDisposable
    {
        volatile bool m_Done;
        byte[] m_Bytes;
        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return m_Done; } }
        public byte[] bytes { get { return m_Bytes ?? new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public WWW(string url)
        {
            this.url = url;
            var client = new WebClient();
            client.DownloadDataCompleted += (s, e) =>
            {
                if (e.Error != null) error = e.Error.Message; else m_Bytes = e.Result;
                m_Done = true;
                client.Dispose();
            };
            client.DownloadDataAsync(new Uri(url));
        }
        public void Dispose() { }
    }

    /// <summary>没有 Android 设备: 调用只写日志 (如振动 currentActivity.StartShock), 取值为默认值, 取对象时给一个替身对象。</summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_ClassName;
        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }
        public void Call(string methodName, params object[] args) { Debug.Log("[安卓替身] " + m_ClassName + "." + methodName); }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        /// <summary>
        /// This does nothing and does not even write the log line that Call writes; on a device it
        /// would invoke the static Java method.
        /// </summary>
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T GetStatic<T>(string fieldName) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(m_ClassName + "." + fieldName) : default(T); }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
    /// <summary>example (宿主) 在开始时调用带此特性的静态方法。</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}
