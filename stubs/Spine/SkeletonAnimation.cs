// 替身: Spine 运行时 (spine-unity 的 SkeletonRenderer / SkeletonAnimation, spine-csharp 的 Skeleton)。不播放动画, 只保存透明度。
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public float a = 1;
    }
}

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        Skeleton m_Skeleton;
        public Skeleton skeleton { get { return m_Skeleton ?? (m_Skeleton = new Skeleton()); } }
    }

    public class SkeletonAnimation : SkeletonRenderer { }
}
