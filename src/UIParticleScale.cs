/*
 * Shrinks particle systems under this object on screens narrower than a 750x1334 portrait design.
 * Awake records each system's starting local scale. Start then either scales each system down by
 * the aspect ratio or restores its recorded scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIParticleScale : MonoBehaviour

{

    List<ScaleData> scaleDatas;



    void Awake()

    {

        scaleDatas = new List<ScaleData>();

        // Passing true includes inactive children, so effects that are currently hidden are scaled
        // as well.
        var particles = transform.GetComponentsInChildren<ParticleSystem>(true);

        foreach (var particle in particles)

        {

            ScaleData data = new ScaleData();

            data.transform = particle.transform;

            data.beginScale = particle.transform.localScale;

            scaleDatas.Add(data);

        }

    }

    // Start is called before the first frame update

    void Start()

    {

        float designWidth = 750;

        float designHeight = 1334;

        float designAspecr = designWidth / designHeight;

        var currentAspecr = (float)Screen.width / Screen.height;

        foreach (var sd in scaleDatas)

        {

            // Unity's null check skips particle objects destroyed since Awake.
            if (sd.transform != null)

            {

                if (currentAspecr < designAspecr)

                {

                    // For example, a 1080x2340 screen has aspect 0.4615 against the design's
                    // 0.5622, so particles get about 0.82 of their recorded scale. Screens as wide
                    // as the design or wider keep the original scale.
                    var scale = currentAspecr / designAspecr;

                    sd.transform.localScale = sd.beginScale * scale;

                }

                else

                {

                    sd.transform.localScale = sd.beginScale;

                }

            }

        }

    }



    class ScaleData

    {

        public Transform transform;

        public Vector3 beginScale = Vector3.one;

    }

}
