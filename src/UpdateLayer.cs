using UnityEngine;
using UnityEngine.UI;

public class UpdateLayer : MonoBehaviour
{
    public Camera m_mainCamera;
    // Start is called before the first frame update
    void Start()
    {
        // The camera renders the "Top" layer only.
        m_mainCamera.cullingMask = 1<<LayerMask.NameToLayer("Top");
        m_mainCamera.gameObject.SetActive(false);
        m_mainCamera.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // Re-applied every frame, so children added later also end up on "Top".
        foreach (var trans in GetComponentsInChildren<Transform>()){
            trans.gameObject.layer = LayerMask.NameToLayer("Top");

        }
    }
}
