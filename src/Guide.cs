/*
 * Loops a tap hint forever: the hand grows to 1.3 and back over 1.35 scaled seconds, then a circle
 * ripple expands from zero while fading out.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


//  Guide

public class Guide : MonoBehaviour {

    public Image m_Hand;
    public Image m_Circle;

    void Start ()
    {
        DOTween.Sequence().Append(m_Hand.transform.DOScale(new Vector3(1.3f, 1.3f), 0.75f * Time.timeScale))
            .Append(m_Hand.transform.DOScale(new Vector3(1f, 1f), 0.6f  * Time.timeScale)).AppendCallback(delegate()
            {
                // These circle tweens run outside the sequence, so they play during the next hand
                // pulse, and their 1.35 fade spans one loop.
                m_Circle.transform.localScale = Vector3.zero;
                m_Circle.DOFade(1, 0* Time.timeScale);
                m_Circle.transform.DOScale(new Vector3(1.25f, 1.25f), 0.75f* Time.timeScale);
                m_Circle.DOFade(0, 1.35f* Time.timeScale);
            }).SetLoops(-1);
    }
        
    // Update is called once per frame
    void Update ()
    {

    }
}
