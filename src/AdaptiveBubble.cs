/*
 * Each frame, once the content text's height exceeds 180, this bubble is resized to width 440 and
 * that height plus 50.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdaptiveBubble : MonoBehaviour
{
    public Text m_Content;

    void Start()
    {

    }

    void Update()
    {
        if (m_Content.GetComponent<RectTransform>().sizeDelta.y > 180)
        {
            GetComponent<RectTransform>().sizeDelta = new Vector2(440, m_Content.GetComponent<RectTransform>().sizeDelta.y+50);
        }
    }
}
