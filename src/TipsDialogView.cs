using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only holds m_Content and m_SureImg for other code to fill. It has no behaviour of its own.
/// </summary>
public class TipsDialogView : MonoBehaviour
{
    public Text m_Content;
    public Image m_SureImg;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
