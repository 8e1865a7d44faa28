/*
 * Offers gold for watching a rewarded video, plus a toggle that decides whether the panel is shown
 * next time. OnEnter checks the user's TodayAdCoinsIsShowPanel flag. If it is set, the panel
 * animates in. If not, the panel goes straight to the ad through the static Click and pops itself
 * only when rewarded. The toggle image mirrors the flag, and OnExit writes the image state back
 * into the flag.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Util;

public class AddCoinsAdPanel : BasePanel {
	public Button Btn1;

	public Button CloseBt;

	public override void OnEnter() {
		// When the flag is off, base.OnEnter and the animation are skipped. After a failed ad the
		// panel is not popped here.
		if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayAdCoinsIsShowPanel) {
			base.OnEnter();
			var particles = this.transform.GetComponentsInChildren<ParticleSystem>();
			foreach (var par in particles) {
				par.Play();
			}
			var panel = transform.Find("BG");
			panel.localScale = Vector3.zero;
			DOTween.Sequence()
			       .Append(panel.DOScale(ShowScale, EnterTime))
			       .Append(panel.DOScale(Vector3.one, EnterResTime))
			       .AppendCallback(() => {
				       SpeedUpView.ShowMessAD();
			       });
		} else {
			Click((bool rewarded) => {
				if (rewarded) {
					UIPanelManager.Instance.PopPanel();
				}
			});
		}
	}

	public override void OnPause() {
		base.OnPause();
		SpeedUpView.HideMessAD();
	}

	public override void OnSume() {
		base.OnSume();
		var panel = transform.Find("BG");
		panel.localScale = Vector3.zero;
		DOTween.Sequence()
		       .Append(panel.DOScale(ShowScale, EnterTime))
		       .Append(panel.DOScale(Vector3.one, EnterResTime))
		       .AppendCallback(() => {
			       SpeedUpView.ShowMessAD();
		       });
	}

	/// <summary>
	/// An active image means "don't show", so the flag becomes false. The panel is destroyed after
	/// exit, so the next push runs Start again and rebuilds the listeners.
	/// </summary>
	public override void OnExit() {
		base.OnExit();
		var changeImage = transform.Find("BG/IsShowPanenBtn/Image");
		ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayAdCoinsIsShowPanel = !changeImage.gameObject.activeSelf;
		UIPanelManager.Instance.DestroyPanel(PanelType.AddCoinsAdPanel);
		SpeedUpView.HideMessAD();
	}

	void Start() {
		Debug.Log(Btn1);
		// Btn1 pops the panel whether the ad succeeded or failed.
		Btn1.onClick.AddListener(() => {
			Click((bool rewarded) => {
				UIPanelManager.Instance.PopPanel();
			});
		});
		CloseBt.onClick.AddListener(() => { UIPanelManager.Instance.PopPanel(); });

		TodayIsShowPanel();
		ViewBase<GameView>.Instance.DelayTimeShowObj(CloseBt.transform);
	}

	void TodayIsShowPanel() {
		// The image is active exactly when the flag is false. Each click flips the flag and then
		// re-derives the image from it, so the two stay inverse.
		var mChageImage = transform.Find("BG/IsShowPanenBtn/Image");
		mChageImage.gameObject.SetActive(!ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayAdCoinsIsShowPanel);

		transform.Find("BG/IsShowPanenBtn").GetButton().onClick.AddListener(() => {
			ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayAdCoinsIsShowPanel = !ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayAdCoinsIsShowPanel;
			mChageImage.gameObject.SetActive(!ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayAdCoinsIsShowPanel);
		});
	}

	/// <summary>
	/// On success this increments TodayWatchAd and CountAds, adds BuyCar.BuyCarGolds, plays the
	/// coin animation, refreshes GameView, then calls callback(true). On failure it shows a tip and
	/// calls callback(false). A null callback is skipped.
	/// </summary>
	public static void Click(Action<bool> callback = null) {
		var key = AdKeyInfo.GetVideoADKey("GetGold_video", "视频获得金币");

		AdControl.Instance.ShowRwAd(key, () => {
			Debug.Log("增加金币翻倍");
			ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
			ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
			ControlsBase<UserBaseInfoControl>.Instance.addGold(BuyCar.BuyCarGolds);
			Coins_Flower.Instance.PlayCoinAni();
			ViewBase<GameView>.Instance.RefreshView();
			Debug.Log("视频奖励金币");
			if (callback != null) {
				callback(true);
			}
		}, () => {
			ControlsBase<PopDialogControl>.Instance.popTipsView("广告未展示或跳过");
			if (callback != null) {
				callback(false);
			}
		});
	}
}
