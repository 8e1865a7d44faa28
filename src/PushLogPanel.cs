/*
 * Withdrawal-history panel. Start wires the exit and help buttons. It then asks WeChatContral for
 * the withdrawal history and adds each entry flagged 1 to the local log if it is not already
 * there. Finally it builds one row per local log entry, starting from the last index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Withdraw;

public class PushLogPanel : BasePanel
{
    public Transform ExitBtn;
    public Transform HelpBtn;
    public Transform Count;
    

    public override void OnEnter()
    {
        base.OnEnter();
        
    }
    private void Start()
    {
        ExitBtn.GetButton().onClick.AddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });
        HelpBtn.GetButton().onClick.AddListener(() =>
        {
        });

        WeChat_AndroidHelps.Callback merchantTransfer = (string historyMessage) =>
        {
            // Strips the braces and splits on commas into key:flag pieces. For example,
            // "{0.3:1,5:0}" logs 0.3 and skips 5. Pieces without a colon are ignored.
            string[] historyList = historyMessage.Replace("{", "").Replace("}", "").Split(',');
            foreach (var item in historyList)
            {
                if (item.Split(':').Length < 2)
                {
                    continue;
                }
                string key = item.Split(':')[0];
                if (item.Split(':')[1].TryParseInt() == 1)
                {
                    if (!WithdrawManager.IsHaveWithdrawLog(key.TryParseFloat()))
                    {
                        // Both time arguments get the current game time.
                        WithdrawManager.AddDataToLocalLog(key.TryParseFloat(), GameClock.GetGameTime, GameClock.GetGameTime);
                    }
                }
                
            }
        };
        WeChatContral.Instance.WithdrawHistory(merchantTransfer);

        var itemPrefab = Resources.Load<GameObject>("Prefab/GarnoDor/PushLogItem");
        var mLogList = WithdrawManager.GetWithdrawLog();
      // Iterating backwards creates the most recently added log entry first.
      for(int i=mLogList.Count-1;i>=0;i--)
        {
            var mWithDrawData = mLogList[i];
            Transform mItem = Instantiate(itemPrefab, Count, false).transform;
            mItem.Find("data").GetText().text = mWithDrawData.pushTime.ToString();
            mItem.Find("data2").GetText().text = mWithDrawData.ToAccountTime.ToString();
            mItem.Find("Text2").GetText().text = mWithDrawData.value + "元";
        }
      // Resets the container's local y to 0 and keeps its x.
      Count.localPosition = new Vector3(Count.localPosition.x, 0);

        
    }
    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.PushLogPanel);
    }
}
