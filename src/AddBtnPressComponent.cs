/*
 * Each frame, finds every Button and Toggle under this object and adds OnButtonAudio to any that
 * lack it, so controls created later are covered too; the null check keeps it to one per control.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 给所有UI按钮添加了音效；
/// </summary>
public class AddBtnPressComponent : MonoBehaviour
{
    void Update()
    {
        var buttons = GetComponentsInChildren<Button>();

        foreach (var item in buttons)
        {
            if (item.gameObject.GetComponent<OnButtonAudio>()==null)
            {
                item.gameObject.AddComponent<OnButtonAudio>();
            }
        }

        var toggles = GetComponentsInChildren<Toggle>();

        foreach (var item in toggles)
        {
            if (item.gameObject.GetComponent<OnButtonAudio>() == null)
            {
                item.gameObject.AddComponent<OnButtonAudio>();
            }
        }
    }
}
