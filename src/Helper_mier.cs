/*
 * A Helper subclass with its own fixed prefs key for the secretary value. The key is set in the
 * constructor before InitSecretary and SecretaryRewardInfoInit read it. UpdateSecretary adds the
 * change, stores the new total, and then publishes it through Sender.mSecretaryValue.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

public class Helper_mier : Helper
{
    /// <summary>
    /// Holds the same id that the base constructor stores in ID.
    /// </summary>
    private int mID;
    public Helper_mier(string name, int id, int lv, string work, int moneyNumber, int maxNumber) : base(name, id, lv, work, moneyNumber, maxNumber)
    {
        mID = id;
        mPlayerfabKey = "HELPER_MIER_SECRETARY";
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
        Sender.mSecretaryValue.Value = MSecretary;
    }

}
