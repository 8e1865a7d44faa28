/*
 * Trail point that, after the base update, drifts along RandomVec scaled by elapsed time.
 */
using UnityEngine;

namespace PigeonCoopTrails
{
    public class SmokeTrailPoint : PCTrailPoint
    {
        public Vector3 RandomVec;

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            Position += RandomVec * deltaTime;
        }
    }
}
