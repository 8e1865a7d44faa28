/*
 * A Helper subclass whose secretary value is saved under a fixed key of its own. The constructor
 * assigns the key before InitSecretary and SecretaryRewardInfoInit, which build keys from it.
 * UpdateSecretary adds the change, saves the total and publishes it through
 * Sender.mSecretaryValue.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

public class Helper_siyan : Helper
{
    public Helper_siyan(string name, int id, int lv, string work, int moneyNumber, int maxnumber) : base(name, id, lv, work, moneyNumber, maxnumber)
    {
        mPlayerfabKey = "HELPER_SIYAN_SECRETARY";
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
