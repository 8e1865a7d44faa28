/*
 * A mesh effect for a UI Text that colors its vertices with a vertical gradient. ModifyMesh finds
 * the highest and lowest vertex Y and maps each vertex's height to a value from 0 to 1.
 * CenterColor turns that value into a color: below center it blends bottomColor toward the
 * midpoint of the two colors, and above center it blends that midpoint toward topColor.
 */
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/TextGradient")]
    [RequireComponent(typeof(Text))]
    public class UICustomTextGradient : BaseMeshEffect
    {

        public Color32 topColor = Color.white;    
        public Color32 bottomColor = Color.black;

        [Range(0, 1)]
        public float center = 0.5f;

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
            {
                return;
            }

            int count = vh.currentVertCount;
            // Empty text has no vertices to color, and exiting here also keeps vertexs[0] below
            // valid.
            if (count == 0)
            {
                return;
            }
            List<UIVertex> vertexs = new List<UIVertex>();

            for (int i = 0; i < count; i++)
            {
                UIVertex vertex = new UIVertex();
                vh.PopulateUIVertex(ref vertex, i);
                vertexs.Add(vertex);
            }

            //获取文本最高以及最低点的顶点 Y 坐标
            float topY = vertexs[0].position.y;
            float bottomY = vertexs[0].position.y;

            //找到最高顶点的 Y 坐标和最低点顶点的 Y 坐标
            for (int i = 1; i < count; i++)
            {
                float y = vertexs[i].position.y;

                // The else-if is enough because both extremes start at the first vertex, so no
                // later value can beat both.
                if (y > topY)
                {
                    topY = y;
                }
                else if (y < bottomY)
                {
                    bottomY = y;
                }
            }

            //计算出文本的高度
            float textHeight = topY - bottomY;

            for (int i = 0; i < count; i++)
            {
                UIVertex vertex = vertexs[i];

                //计算出改顶点的颜色
                Color32 color = CenterColor(bottomColor, topColor,(vertex.position.y - bottomY) / textHeight);

                //设置该顶点颜色
                vertex.color = color;
                vh.SetUIVertex(vertex, i);
            }
        }

        /// <summary>
        /// 获取渲染颜色
        /// </summary>
        /// <param name="bc">起始颜色</param>
        /// <param name="tc">终止颜色</param>
        /// <param name="time">时间百分比</param>
        /// <returns></returns>
        private Color32 CenterColor(Color32 bc, Color32 tc, float time)
        {
            // A center of exactly 0 or 1 gives the whole text bottomColor or topColor, whatever
            // the vertex height.
            if (center == 0)
            {
                return bc;
            }else if (center == 1)
            {
                return tc;
            }
            // The midpoint color is always the even blend of the two colors, placed at height
            // center. Example with center 0.25: a vertex at 0.125 is halfway from bottomColor to
            // the midpoint, and one at 0.625 gives (0.625-0.25)/0.75 = 0.5, halfway from the
            // midpoint to topColor.
            Color32 colorCenter = Color32.Lerp(bottomColor, topColor, 0.5f);
            Color32 color = tc;
            if (time < center)
            {
                color = Color32.Lerp(bottomColor, colorCenter, time / center);
            }else{
                color = Color32.Lerp(colorCenter, topColor, (time-center)/(1-center));
            }
            return color; 
        }
    }
}
