// 替身: 安卓设备服务 (设备号), 项目经 AndroidApiExtension 调用它.
// 剪贴板与振动不在这里: 剪贴板是引擎替身的 GUIUtility.systemCopyBuffer, 振动经引擎替身的 AndroidJavaObject (写日志).
namespace Android
{
    public static class Device
    {
        /// <summary>替身设备号 (15 位, 像模拟器的 IMEI).</summary>
        public const string Imei = "000000000000000";
    }
}
