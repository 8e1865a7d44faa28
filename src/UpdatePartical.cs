using UnityEngine;
using UnityEngine.UI;

public class UpdatePartical : MonoBehaviour
{
    public bool m_isRelush;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so particle objects added later are also pinned at z -200 and scaled
        // 5x.
        foreach (var trans in GetComponentsInChildren<Transform>())
        {
            if(trans.GetComponent<ParticleSystem>()!=null)
            {
                trans.localPosition = new Vector3(0, 0, -200);
                trans.localScale = new Vector3(5, 5, 5);
            }
        }
    }
}
