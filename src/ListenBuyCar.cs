/*
 * Progress bar toward buying a car five levels below the current unlock level, hidden once gold
 * covers the price. A second after Start it refreshes on every gold change, and a tap opens the
 * ad-coins panel or runs its click directly.
 */
using LVAttribute;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using UnityEngine.Events;

public class ListenBuyCar : MonoBehaviour
{
    public Image mFill;
    public Text mTextShow;

    void Start()
    {


        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            Sender.Gold.Subscribe((double value) =>{
                   Init();
            }).AddTo(this);
        
        });
        transform.GetButton().onClick.AddListener(() =>
        {
            Click();

        });

    }

    public void Init()
    {
        // Theme 0 uses the normal unlock level and other themes the beach one. Unlock 8 gives
        // level 3, and unlock 4 gives -1, which is raised to 1.
        int carlv = (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0 ? ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() : ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv()) - 5;
        carlv = carlv <= 0 ? 1 : carlv;
        double price = CarPrice.Instacen.GetCarPrice(carlv);
        double curretProgressValue = Sender.Gold.Value;
        if (curretProgressValue >= price)
        {
            transform.HideCanvasGroup();
        }
        else
        {
            transform.ShowCanvasGroup();
        }


        // Gold 250 against a price of 1000 fills 0.25 and shows 25%.
        float value = (float)curretProgressValue / (float)price;
        mFill.fillAmount = value;
        mTextShow.text = string.Format("距离下次购买:{0}%  Lv{1}", value * 100f, carlv);

    }
    void Click()
    {
        Debug.Log(ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayAdCoinsIsShowPanel);

        if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayAdCoinsIsShowPanel)
        {
            UIPanelManager.Instance.PushPanel(PanelType.AddCoinsAdPanel);
        }
        else
        {
            AddCoinsAdPanel.Click(null);

        }

    }
}
