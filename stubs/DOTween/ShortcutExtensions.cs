// 替身: DOTween 的快捷方法 (ShortcutExtensions、DOTweenModuleUI) —— Transform 的缩放/移动/旋转/
// 抖动/路径, Graphic 与 CanvasGroup 的淡入淡出, Material 的 float/vector。只含脚本调用到的重载。
// 起始值在补间开始时读取; snapping 参数脚本都传 false, 不做取整。
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly System.Random shakeRandom = new System.Random();

        static Vector3 Lerp(Vector3 a, Vector3 b, float p) { return a + (b - a) * p; }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, duration, () => { var from = t.localScale; return p => t.localScale = Lerp(from, endValue, p); });
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(t, duration, () => { var from = t.position; return p => t.position = Lerp(from, endValue, p); });
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(t, duration, () => { var from = t.localPosition; return p => t.localPosition = Lerp(from, endValue, p); });
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(t, duration, () =>
            {
                float from = t.localPosition.x;
                return p => { var v = t.localPosition; v.x = from + (endValue - from) * p; t.localPosition = v; };
            });
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(t, duration, () =>
            {
                float from = t.localPosition.y;
                return p => { var v = t.localPosition; v.y = from + (endValue - from) * p; t.localPosition = v; };
            });
        }

        // RotateMode.Fast: 走最短的弧
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(t, duration, () =>
            {
                Quaternion from = t.rotation, to = Quaternion.Euler(endValue);
                return p => t.rotation = Slerp(from, to, p);
            });
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(t, duration, () =>
            {
                Quaternion from = t.localRotation, to = Quaternion.Euler(endValue);
                return p => t.localRotation = Slerp(from, to, p);
            });
        }

        // Blendable: 每帧只加上本帧的增量, 可与同一物体上的其他补间叠加
        public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 byValue, float duration, bool snapping = false)
        {
            return new Tweener(t, duration, () =>
            {
                float last = 0;
                return p => { t.localPosition = t.localPosition + byValue * (p - last); last = p; };
            });
        }

        // 按欧拉角增量转, 不取最短弧 (可转多圈)
        public static Tweener DOBlendableLocalRotateBy(this Transform t, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(t, duration, () =>
            {
                float last = 0;
                return p => { t.localRotation = t.localRotation * Quaternion.Euler(byValue * (p - last)); last = p; };
            });
        }

        // 围绕起始的 localPosition 随机抖动, fadeOut 时幅度逐渐减小, 结束时回到起始位置
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // The vibrato and randomness arguments are ignored here: a fresh random offset is
            // drawn on every rendered frame, so the number of shakes follows the frame rate. In
            // DOTween, vibrato sets how much the shake vibrates and randomness limits how far its
            // direction changes.
            return new Tweener(t, duration, () =>
            {
                var from = t.localPosition;
                return p =>
                {
                    float k = p >= 1 ? 0 : fadeOut ? 1 - p : 1;
                    var r = new Vector3(strength.x * Rand(), strength.y * Rand(), strength.z * Rand());
                    t.localPosition = from + r * k;
                };
            });
        }

        static float Rand() { return (float)(shakeRandom.NextDouble() * 2 - 1); }

        // PathType.Linear: 从当前位置起依次直线经过各点, 速度均匀
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return new Tweener(t, duration, () =>
            {
                var pts = new List<Vector3> { t.position };
                pts.AddRange(path);
                var len = new float[pts.Count];
                for (int i = 1; i < pts.Count; i++) len[i] = len[i - 1] + Vector3.Distance(pts[i - 1], pts[i]);
                return p =>
                {
                    float d = p * len[pts.Count - 1];
                    int i = 1;
                    while (i < pts.Count - 1 && len[i] < d) i++;
                    if (i >= pts.Count) { t.position = pts[0]; return; }
                    float seg = len[i] - len[i - 1];
                    t.position = Lerp(pts[i - 1], pts[i], seg > 0 ? (d - len[i - 1]) / seg : 1);
                };
            });
        }

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        {
            return new Tweener(g, duration, () => { float from = g.alpha; return p => g.alpha = from + (endValue - from) * p; });
        }

        // Image 与 Text 都是 Graphic
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return new Tweener(g, duration, () =>
            {
                float from = g.color.a;
                return p => { var c = g.color; c.a = from + (endValue - from) * p; g.color = c; };
            });
        }

        public static Tweener DOFloat(this Material m, float endValue, string property, float duration)
        {
            return new Tweener(m, duration, () => { float from = m.GetFloat(property); return p => m.SetFloat(property, from + (endValue - from) * p); });
        }

        public static Tweener DOVector(this Material m, Vector4 endValue, string property, float duration)
        {
            return new Tweener(m, duration, () =>
            {
                Vector4 a = m.GetVector(property), b = endValue;
                return p => m.SetVector(property, new Vector4(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p, a.w + (b.w - a.w) * p));
            });
        }

        static Quaternion Slerp(Quaternion a, Quaternion b, float p)
        {
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, s = 1;
            if (dot < 0) { dot = -dot; s = -1; }
            float wa = 1 - p, wb = p * s;
            if (dot < 0.9995f)
            {
                double th = Math.Acos(dot), sin = Math.Sin(th);
                wa = (float)(Math.Sin((1 - p) * th) / sin);
                wb = (float)(Math.Sin(p * th) / sin) * s;
            }
            return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
        }
    }
}
