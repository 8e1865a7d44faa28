// 替身: PigeonCoopTrails 资源包的 PCTrailPoint (拖尾上的一个点)。资源包的其余部分 (PCTrailRendererData) 在 src/PigeonCoopTrails。
using UnityEngine;

namespace PigeonCoopTrails
{
    public class PCTrailPoint
    {
        public Vector3 Position;
        float m_TimeActive;

        /// <summary>点存在的时间随每次更新增加。</summary>
        public virtual void Update(float deltaTime)
        {
            m_TimeActive += deltaTime;
        }
    }
}
