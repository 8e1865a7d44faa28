/*
 * Plays an endless pulse with DOTween. Start turns Hz into a tween time of 60 / Hz seconds and
 * starts a coroutine that scales to MaxScale and back twice, then waits Distance seconds. Each
 * wait matches the tween time, so tweens don't overlap. With the defaults, Hz 60 and Distance 1,
 * each tween takes 1 second and one cycle takes 5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class HuxidengAni : MonoBehaviour
{
    //呼吸频率
    public float Hz=60;
    //距离
    public float Distance=1f;

    public Vector3 DefaultScale;
    public Vector3 MaxScale;

    void Start()
    {
        float interval = 60 / Hz;
        StartCoroutine(IE_PlayAni(interval, Distance));
    }

    System.Collections.IEnumerator IE_PlayAni(float speed, float pause)
    {
        WaitForSeconds delay = new WaitForSeconds(speed);
        WaitForSeconds pauseDelay = new WaitForSeconds(pause);

        while (true)
        {
            transform.DOScale(MaxScale, speed);
            yield return delay;
            transform.DOScale(DefaultScale, speed);
            yield return delay;
            transform.DOScale(MaxScale, speed);
            yield return delay;
            transform.DOScale(DefaultScale, speed);
            yield return delay;
            yield return pauseDelay;
        }

    }
}
