/*
 * Shows a short-lived tip: it tweens its scale to 1 on start, and after about one second of scaled
 * frame time it fades its background image and the child "content" text, then destroys itself.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipsView : MonoBehaviour
{
    /// <summary>
    /// 消失时间
    /// </summary>
    private float m_DeltaTime;

    private bool m_isDestroy;
    // Start is called before the first frame update
    void Start()
    {
        transform.DOScale(new Vector3(1, 1, 1), 0.1f * Time.timeScale);
    }

    // Update is called once per frame
    void Update()
    {
        m_DeltaTime += Time.deltaTime;
        if (m_DeltaTime >= 1f && !m_isDestroy)
        {
            // The flag makes the fade-and-destroy sequence start only once, since Update keeps
            // running during the 0.3-second fade.
            m_isDestroy = true;
            DOTween.Sequence().AppendCallback(() =>
            {
                GetComponent<Image>().DOFade(0, 0.3f * Time.timeScale);
                transform.Find("content").GetComponent<Text>().DOFade(0, 0.3f * Time.timeScale);
            }).AppendInterval(0.3f * Time.timeScale).AppendCallback(() =>
            {
                Destroy(gameObject);
            });
        }
    }
}
