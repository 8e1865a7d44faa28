// 替身: UniRx 的 ObservableWWW.GetWWW —— 订阅时发出真实的 HTTP 请求 (UnityEngine.WWW, 后台下载),
// 每帧开始时查看是否完成, 在帧循环 (主线程) 上交出 WWW 或错误。
// 脚本里写的服务器主机不会被访问: 请求的 scheme+host 换成环境变量 GAME_SERVER (如 http://127.0.0.1:5080),
// 路径与查询不变; 没设 GAME_SERVER 时不发请求, 只向订阅者报错。
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static class ObservableWWW
    {
        public static IObservable<WWW> GetWWW(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null)
        {
            return new Relay<WWW>(o =>
            {
                var server = Environment.GetEnvironmentVariable("GAME_SERVER");
                if (string.IsNullOrEmpty(server))
                {
                    EngineLoop.Post(() => o.OnError(new Exception("GAME_SERVER is not set: no request to " + url)));
                    return null;
                }
                var www = new WWW(server.TrimEnd('/') + new Uri(url).PathAndQuery);
                Action poll = null;
                poll = () =>
                {
                    if (!www.isDone) EngineLoop.Post(poll);
                    else if (www.error != null) o.OnError(new Exception(www.error));
                    else { o.OnNext(www); o.OnCompleted(); }
                };
                EngineLoop.Post(poll);
                return null;
            });
        }
    }
}
