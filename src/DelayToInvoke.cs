using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 延迟调用
/// </summary>
public class DelayToInvoke : MonoBehaviour
{
    /// <summary>
    /// 延时调用
    /// </summary>
    /// <param name="action"></param>
    /// <param name="delaySeconds"></param>
    /// <returns></returns>
    public static IEnumerator DelayToInvokeDo(Action action, float delaySeconds)
    {
        // Run it through StartCoroutine; WaitForSeconds uses scaled time, so timeScale changes the
        // delay.
        yield return new WaitForSeconds(delaySeconds);
        action();
    }
}
