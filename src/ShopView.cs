using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商店 (Prefab/Shop/Shop, opened by GameView.ClickShop): one row per unlocked car level, cloned
/// from "BG/Content/Item". A row shows the price GameView.BuyCar charges and buys through it.
/// RefreshView() restyles every row when gold changes; RefreshView(index) the row of level
/// index + 1 after that car was bought.
/// </summary>
public class ShopView : ViewBase<ShopView>
{
    private List<Transform> mRows = new List<Transform>();

    void Start()
    {
        transform.Find("BG/Close").GetButton().onClick.AddListener(() => Destroy(gameObject));
        // The clones are made before any listener is added, so each row buys only its own level.
        Transform template = transform.Find("BG/Content/Item");
        mRows.Add(template);
        for (int i = 1; i < GetUnlockLv(); i++)
        {
            mRows.Add(Instantiate(template, template.parent, false));
        }
        for (int i = 0; i < mRows.Count; i++)
        {
            int lv = i + 1;
            mRows[i].Find("Icon").GetImage().sprite = ParkSpace.GetParkIcon(lv);
            mRows[i].Find("Lv").GetText().text = lv.ToString();
            mRows[i].Find("Button").GetButton().onClick.AddListener(() => ViewBase<GameView>.Instance.BuyCar(lv));
        }
        RefreshView();
    }

    public void RefreshView()
    {
        for (int i = 0; i < mRows.Count; i++)
        {
            RefreshView(i);
        }
    }

    public void RefreshView(int index)
    {
        if (index < 0 || index >= mRows.Count)
        {
            return;
        }
        int lv = index + 1;
        int unlockLv = GetUnlockLv();
        Transform btn = mRows[index].Find("Button");
        // The same rule as GameView.BuyCar: from unlock level 6 on, the top cars cost lv diamonds.
        bool isDiamond = ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0 && lv + 1 >= unlockLv - 2 && unlockLv >= 6;
        btn.Find("diamond").gameObject.SetActive(isDiamond);
        btn.Find("gold").gameObject.SetActive(!isDiamond);
        if (isDiamond)
        {
            btn.Find("Text").GetText().text = lv.ToString();
            btn.GetButton().interactable = true;
        }
        else
        {
            double price = CarPrice.Instacen.GetCarPrice(lv);
            btn.Find("Text").GetText().text = ViewBase<GameView>.Instance.GoldConversion(price);
            btn.GetButton().interactable = Sender.Gold.Value >= price;     // 当前主题的金币 (海滩主题是海滩金币)
        }
    }

    private int GetUnlockLv()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            return ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv();
        }
        return ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv();
    }
}
