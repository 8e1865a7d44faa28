using UnityEngine;

namespace PigeonCoopTrails
{
    /// <summary>
    /// Stores all the parameters for a Trail Renderer
    /// </summary>
    [System.Serializable]
    public class PCTrailRendererData
    {
        /// <summary>
        /// The material to use on the renderer
        /// </summary>
        public Material TrailMaterial;

        /// <summary>
        /// How long a placed trail point will linger (in seconds)
        /// </summary>
        public float Lifetime = 1f;

        /// <summary>
        /// The width of the trail over its lifetime, 0 being the head of the trail, 1 being the fade point
        /// </summary>
        public AnimationCurve SizeOverLife = new AnimationCurve();

        /// <summary>
        /// The color of the trail over its lifetime, 0 being the head of the trail, 1 being the fade point
        /// </summary>
        public Gradient ColorOverLife;

        /// <summary>
        /// How long to stretch the texture per one Unity Unit
        /// </summary>
        public float MaterialTileLength;

        /// <summary>
        /// Changes the texture filling mode between stretching and wrapping
        /// </summary>
        public bool StretchToFit;

        /// <summary>
        /// Sets the trail to ignore the facing of the generator and will use a custom-set direction
        /// </summary>
        public bool UseForwardOverride;

        /// <summary>
        /// The custom-set direction of the trail, which is used if UseForwardOverride is true
        /// </summary>
        public Vector3 ForwardOverride;

        /// <summary>
        /// Makes the custom direction to be relative to the generator if true
        /// </summary>
        public bool ForwardOverideRelative;
    }
}
