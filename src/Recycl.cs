/*
 * Handles a car dragged onto the recycle target: it clears the drag UI, refuses cars at or above
 * the unlock level, and otherwise frees the car's parking space, pays out part of its price,
 * destroys it and plays a short effect. All state lives in shared singletons: GameView holds the
 * picked car id and drag flags, CarControl owns the car dictionaries and CarParkControl the
 * parking spaces. Theme 0 uses the normal car dictionary and effect, and any other theme uses the
 * beach ones. The game is saved at the end.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Recycl : MonoBehaviour, IDropHandler
{
    public void OnDrop(PointerEventData eventData)
    {
        // Parking-space hints are hidden and the recycle target closed before any check, so they
        // are cleared even when the drop is rejected or no car was picked.
        foreach (var item in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)
        {
            item.Value.transform.Find("tips").gameObject.SetActive(false);
        }
        ViewBase<GameView>.Instance.HideRecycle();
        ViewBase<GameView>.Instance.m_IsDrag = false;
        if (ViewBase<GameView>.Instance.m_PickCarId == 0)
            return;
        // A car at or above getUnlockCarLv() is refused with a tip, and the picked id stays set in
        // that case.
        if (ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_CarLv >= ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv()) {
            ControlsBase<PopDialogControl>.Instance.popTipsView("不能回收最高等级");
            return;
        }
            ViewBase<GameView>.Instance.m_IsChange = false;
        AudioManager.PlayEffectAudio("lvup", false, false);
        ViewBase<GameView>.Instance.Vibration();
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_ParkSpaceId].m_CarId = 0;
            int lv = ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_CarLv;
            double giveGold = CarPrice.Instacen.GetCarPrice(lv);
            // The payout is one hundredth of the car's price; for a price of 5000 the player gets
            // 50 gold.
            ControlsBase<UserBaseInfoControl>.Instance.addGold(giveGold / 100);
            GameObject.Destroy(ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].gameObject);
            ControlsBase<CarControl>.Instance.m_dictCarObj.Remove(ViewBase<GameView>.Instance.m_PickCarId);
            ViewBase<GameView>.Instance.m_IsTouchCar = false;
        }
        else
        {
            ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictBeachCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_ParkSpaceId].m_CarId = 0;
            int lv = ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_CarLv;
            double giveGold = CarPrice.Instacen.GetCarPrice(lv);
            ControlsBase<UserBaseInfoControl>.Instance.addGold(giveGold / 100);
            GameObject.Destroy(ControlsBase<CarControl>.Instance.m_dictBeachCarObj[ViewBase<GameView>.Instance.m_PickCarId].gameObject);
            ControlsBase<CarControl>.Instance.m_dictBeachCarObj.Remove(ViewBase<GameView>.Instance.m_PickCarId);
        }
        ViewBase<GameView>.Instance.m_PickCarId = 0;
        ViewBase<GameView>.Instance.RefreshView();
        GameObject effect = null;
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            effect = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/Sale_Car_Effect_01"));
        }
        else
        {
            effect = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/Beach_Effect/Beach_Sale_Car_Effect"));
        }
        // Passing false for worldPositionStays keeps the prefab's local placement under this
        // object; the effect is destroyed after 1 second multiplied by Time.timeScale.
        effect.transform.SetParent(transform,false);
        DOTween.Sequence().AppendInterval(1f * Time.timeScale).AppendCallback(() =>
        {
            GameObject.Destroy(effect);
        });
        Util.Singleton<SaveDataManager>.Instance.SaveDate();
    }
}
