/*
 * Shows the player's coin balance and a list of conversion records built from ConverCoin. Its
 * buttons close the panel and open the withdraw panel. All content is built once in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 钱包面板
/// </summary>
public class WalletPanel : BasePanel
{
	public Transform CloseBtn;
	public Transform TiXianBtn;
	public Transform Count;
	public Transform Coins;
	public Transform GetExplain;

	public override void OnExit()
	{
		base.OnExit();
		UIPanelManager.Instance.DestroyPanel(PanelType.WalletPanel);
	}


	void Start()
	{
		Coins.GetText().text = ConverCoin.Instace.GetCoin.ToString();
		CloseBtn.GetButton().onClick.AddListener(delegate
		{
			UIPanelManager.Instance.PopPanel();
		});
		TiXianBtn.GetButton().onClick.AddListener(delegate
		{
			Util.Singleton<AdControl>.Instance.UMStatistics("QB_TiXian");
            // The second event is sent only on a tap while the flag is still false.
            if (!ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_QB_TiXian2)
            {
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_QB_TiXian2 = true;
                Util.Singleton<AdControl>.Instance.UMStatistics("QB_TiXian2");
            }
            UIPanelManager.Instance.PushPanel(PanelType.WithdrawPanel);
		});

		GetExplain.GetButton().onClick.AddListener(delegate 
		{
		});
		GameObject itemPrefab = Resources.Load<GameObject>("Prefab/GarnoDor/TiXianItem");
		var dic = ConverCoin.Instace.mDic;
		List<ConverCoin.ConverCoinInfo> list = new List<ConverCoin.ConverCoinInfo>(dic.Count);
		foreach (var info in dic)
		{
			list.Add(info.Value);
		}
		// Rows are added in the reverse of the dictionary's enumeration order.
		for (int i = list.Count - 1; i >= 0; i--)
		{
			var converInfo = list[i];
			var row = GameObject.Instantiate(itemPrefab, Count, false).transform;
			row.Find("Text").GetText().text = converInfo.Describe;
			row.Find("data").GetText().text = converInfo.Data;

			// Positive amounts get a leading plus, so 5 becomes "+5" before the suffix; zero gets
			// no sign, and negative amounts keep their own minus.
			string number = string.Format("{0}{1}{2}", converInfo.number > 0 ? "+" : "", converInfo.number, "红包币");
			row.Find("Text2").GetText().text = number;
		}
		// Resets the container's y and z to 0 and keeps its x.
		Count.localPosition = new Vector3(Count.localPosition.x, 0);
	}
}
