/*
 * Hooks the "button" sound effect onto the Button and the Toggle on the same object, once in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 按钮/开关被点击时播放按钮音效 (AddBtnPressComponent 给所有按钮加上)
/// </summary>
public class OnButtonAudio : MonoBehaviour
{
    void Start()
    {
        Button button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(() => AudioManager.PlayEffectAudio("button"));
        }
        Toggle toggle = GetComponent<Toggle>();
        if (toggle != null)
        {
            // onValueChanged fires on every change, so the sound plays when turning on and when
            // turning off.
            toggle.onValueChanged.AddListener(_ => AudioManager.PlayEffectAudio("button"));
        }
    }
}
