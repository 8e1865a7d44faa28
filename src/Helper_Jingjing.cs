/*
 * A Helper subclass that persists its secretary value under its own fixed key. The constructor
 * sets that key before calling InitSecretary and SecretaryRewardInfoInit, because both build save
 * keys from it. UpdateSecretary adds the change, saves the total and pushes it to
 * Sender.mSecretaryValue.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

public class Helper_jingjing : Helper
{
    public Helper_jingjing(string name, int id, int lv, string work, int moneyNumber, int maxnumber) : base(name, id, lv, work, moneyNumber, maxnumber)
    {
        mPlayerfabKey = "HELPER_JINGJING_SECRETARY";
        InitSecretary();
        SecretaryRewardInfoInit();
    }

    public override void InitSecretary()
    {
        // Defaults to 0 when nothing has been saved under the key.
        MSecretary = PlayerPrefsExtension.GetPlayerPrefsInt(mPlayerfabKey, 0);
        Debug.Log(mPlayerfabKey + ":" + MSecretary);
    }
    public override void UpdateSecretary(int value)
    {
        MSecretary = MSecretary + value;
        PlayerPrefsExtension.SetPlayerPrefsInt(mPlayerfabKey, MSecretary);
        // Published after saving, so observers see the stored total.
        Sender.mSecretaryValue.Value = MSecretary;
    }

}
