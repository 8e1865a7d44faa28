/*
 * Lets the player convert gold into car gold at a per-unit price held in m_CarGoldRate, with the
 * chosen amount held in m_CarGold. Start sets the price once for the active theme (theme 0 or the
 * beach theme), loads that theme's icons and fills the labels. The Click methods then change the
 * amount or perform the exchange, and each of them rewrites the CarGold and Gold labels from these
 * two fields, so the cost shown is always amount times price.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class CurrencyExchangeView : ViewBase<CurrencyExchangeView>
{
    public Text Rate;
    public Text CarGold;
    public Text Gold;

    /// <summary>
    /// Amount of car gold selected. ClickMin resets it to 1, and so does ClickSub when it takes it
    /// to zero or below. ClickMax can make it fractional, e.g. 2.5.
    /// </summary>
    private double m_CarGold=1;
    /// <summary>
    /// Gold cost of one unit of car gold. Start lowers it from 10000 once for each matching gain
    /// entry.
    /// </summary>
    private double m_CarGoldRate=10000;

    public Image goldImg_1;
    public Image goldImg_2;

    private void Start()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            // Index 2 of the gain levels drives the discount, and level 0 leaves the price at
            // 10000. Each gain entry of type 3 at the current level multiplies the price by (1 -
            // rate). With rate 0.2 the price becomes 10000 - 2000 = 8000, and a second match would
            // compound it to 6400.
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[2] > 0)
            {
                foreach (var item in ControlsBase<CarControl>.Instance.m_dictGainData)
                {
                    if (item.Value.type == 3 && item.Value.lv == ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[2])
                    {
                        m_CarGoldRate -= m_CarGoldRate * item.Value.rate;
                    }
                }
            }
            goldImg_1.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/crm_gold_1");
            goldImg_2.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/crm_gold_1");
        }
        else
        {
            // Same discount as above, but the level is read from the beach gain levels.
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[2] > 0)
            {
                foreach (var item in ControlsBase<CarControl>.Instance.m_dictGainData)
                {
                    if (item.Value.type == 3 && item.Value.lv == ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[2])
                    {
                        m_CarGoldRate -= m_CarGoldRate * item.Value.rate;
                    }
                }
            }
            goldImg_1.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_bill_01");
            goldImg_2.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_bill_01");
        }
        
        Rate.text = "("+GameView.Instance.GoldConversion(m_CarGoldRate);
        CarGold.text = m_CarGold.ToString();
        Gold.text = GameView.Instance.GoldConversion(m_CarGold * m_CarGoldRate);
    }

    private void Update()
    {
       
    }

    public void ClickExchange()
    {
        // addGold gets the negated cost, e.g. 3 × 8000 gives -24000. The car gold is credited and
        // the reward popup shown only when addGold returns true.
        if (UserBaseInfoControl.Instance.addGold(m_CarGold * -m_CarGoldRate))
        {
            // Credit goes to CarGold for theme 0 and to BeachCarGold otherwise.
            if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
            {
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CarGold += m_CarGold;
            }
            else {
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachCarGold += m_CarGold;
            }
           
            var rewardPanel = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
            rewardPanel.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_gold_02");
            rewardPanel.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
            rewardPanel.transform.Find("background").Find("num").GetComponent<Text>().text = GameView.Instance.GoldConversion(m_CarGold);
            GameView.Instance.RefreshView();
            AudioManager.PlayEffectAudio("lvup");
            GameView.Instance.Vibration();
        }
    }

    public void ClickMax()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            // Sets the amount to the most the balance can pay for, without rounding: 25000 gold at
            // a price of 10000 gives 2.5. If the balance is worth less than one unit, the amount
            // is left unchanged.
            if (ControlsBase<UserBaseInfoControl>.Instance.getGold() / m_CarGoldRate >= 1)
            {
                m_CarGold = ControlsBase<UserBaseInfoControl>.Instance.getGold() / m_CarGoldRate;
            }
        }
        else {
            if (ControlsBase<UserBaseInfoControl>.Instance.getBeachGold() / m_CarGoldRate >= 1)
            {
                m_CarGold = ControlsBase<UserBaseInfoControl>.Instance.getBeachGold() / m_CarGoldRate;
            }
        }
        CarGold.text = GameView.Instance.GoldConversion(m_CarGold);
        Gold.text = GameView.Instance.GoldConversion(m_CarGold * m_CarGoldRate);
    }

    public void ClickMin()
    {
        m_CarGold = 1;
        CarGold.text = GameView.Instance.GoldConversion(m_CarGold);
        Gold.text = GameView.Instance.GoldConversion(m_CarGold * m_CarGoldRate);
    }

    public void ClickAdd()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            // Increments only when the balance covers one more unit: with amount 2 and price 10000
            // the player needs at least 30000 gold.
            if (ControlsBase<UserBaseInfoControl>.Instance.getGold() < (m_CarGold + 1) * m_CarGoldRate)
            {
                return;
            }
        }
        else {
            if (ControlsBase<UserBaseInfoControl>.Instance.getBeachGold() < (m_CarGold + 1) * m_CarGoldRate)
            {
                return;
            }
        }
        m_CarGold ++;
        CarGold.text = GameView.Instance.GoldConversion(m_CarGold);
        Gold.text = GameView.Instance.GoldConversion(m_CarGold * m_CarGoldRate);
    }

    public void ClickSub()
    {
        m_CarGold --;
        // Stepping down from 1 gives 0, which is reset to 1.
        if (m_CarGold <= 0)
        {
            m_CarGold = 1;
        }
        CarGold.text = GameView.Instance.GoldConversion(m_CarGold);
        Gold.text = GameView.Instance.GoldConversion(m_CarGold * m_CarGoldRate);
    }
}
