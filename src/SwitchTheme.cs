/*
 * Shows a theme-switch splash. Start chooses the title text and background sprite from the theme
 * id, then hides the title. Update fills the bar until the timer runs out, then opens the Collect
 * panel once and destroys itself.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SwitchTheme : ViewBase<SwitchTheme>
{
    public Image m_Fill;
    public Text m_ThemeName;

    private bool m_IsOver;
    private float m_deltaTime;
    // Start is called before the first frame update
    void Start()
    {
        // Only theme id 0 gets the common sprite; every other id falls to the beach sprite.
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            m_ThemeName.text = "极速赛场";
            transform.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/public/change_theme_common");
        }
        else
        {
            m_ThemeName.text = "阳光沙滩";
            transform.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/public/change_theme_beach");
        }
          m_ThemeName.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        m_deltaTime += Time.deltaTime;

        // With scaled deltaTime this is five real seconds at any nonzero timeScale.
        if (m_deltaTime >= 5 * Time.timeScale)
        {
            if (!m_IsOver)
            {
                // Set before Destroy so no later frame can create a second panel.
                m_IsOver = true;
                Instantiate(Resources.Load<GameObject>("Prefab/Collect/Collect"), GameObject.Find("Canvas/UIPanelCavas").transform, false);
                Destroy(gameObject);
            }
        }
        else
        {
            // The fill grows a fixed 0.004 per frame, not per second.
            m_Fill.fillAmount += 0.004f;
        }
    }
}
