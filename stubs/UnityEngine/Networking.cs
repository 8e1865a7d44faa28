// 替身: UnityEngine.Networking。脚本只有 using 这一行, 不用其中任何成员 (网络请求走 UniRx 的 ObservableWWW)。
namespace UnityEngine.Networking
{
    internal static class NamespaceMarker { }
}
