/*
 * Shows a coin-reward popup whose settings are kept in static fields. SettingPanel writes those
 * fields before the panel is pushed, so the instance lifecycle reads whatever the last call
 * stored. OnEnter animates the Top node and calls RefreshPanel, which uses mTims to pick a layout:
 * a video-multiplied choice (mBtn2 plus a delayed mBtn1) or a single claim button (mBtn3). The
 * plain claim credits mAddCoins. mBtn2 first plays a rewarded video and then credits mAddCoins
 * times mTims. Each claim sets isClick and closes the panel, and OnExit passes isClick to the
 * stored callback.
 */
using System;
using System.Linq;
using LitJson;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Util;

public class AddCoinPanel : BasePanel {
	/// <summary>
	/// Caller's callback, run from OnEnter's counterpart OnExit with isClick. It is static so it
	/// carries over from SettingPanel to the panel instance.
	/// </summary>
	static Action<bool> mAction;

	/// <summary>
	/// Amount to credit. A claim copies it and then zeroes it, so a repeated press in the same
	/// session credits 0.
	/// </summary>
	static double mAddCoins = 0;

	/// <summary>
	/// Multiplier for the video claim. Any value above 1 switches RefreshPanel to the multiplied
	/// layout.
	/// </summary>
	static int mTims = 1;

	/// <summary>
	/// When true, RefreshPanel hides the close button instead of revealing it after a delay.
	/// </summary>
	static bool mIsbanClose = false;

	static string mVideoIDKey;

	static string mInitIDKey;

	public Transform mBtn1;

	public Transform mBtn2;

	public Transform mBtn3;

	Transform mClose;

	/// <summary>
	/// Set true only by a claim and reset to false by the close button. OnExit reports it to the
	/// caller.
	/// </summary>
	bool isClick = false;

	static PanelType mRewardPanel;

	/// <summary>
	/// Stores the values and always pushes the panel. mIsbanClose and mRewardPanel keep whatever an
	/// earlier call left in them.
	/// </summary>
	public static void SettingPanel(double addCoins, int times, string videokey, string initkey, Action<bool> callback) {
		mAddCoins = addCoins;
		mTims = times;
		mAction = callback;
		mVideoIDKey = videokey;
		mInitIDKey = initkey;
		UIPanelManager.Instance.PushPanel(PanelType.AddCoinPanel);
	}

	public static void SettingPanel(double addCoins, int times, PanelType ReweadPanel, string videokey, string initkey, Action<bool> callback, bool isbanClose = false) {
		MSettingPanel(addCoins, times, ReweadPanel, videokey, initkey, callback, isbanClose);
	}

	/// <summary>
	/// Under version v1 this pushes this panel. Otherwise the reward goes to ConverCoin as a
	/// RedPack display built from addCoins and the current game time, and the callback goes
	/// straight to ConverCoin, although the statics are still written.
	/// </summary>
	static void MSettingPanel(double addCoins, int times, PanelType ReweadPanel, string videokey, string initkey, Action<bool> callback, bool isBanClose) {
		mAddCoins = addCoins;
		mTims = times;
		mRewardPanel = ReweadPanel;
		mVideoIDKey = videokey;
		mInitIDKey = initkey;
		mAction = callback;
		mIsbanClose = isBanClose;
		if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.v1) {
			UIPanelManager.Instance.PushPanel(PanelType.AddCoinPanel);
		} else {
			ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.RedPack, ReweadPanel, new ConverCoin.ConverCoinInfo() {
				Describe = "奖励金币",
				Data = GameClock.GetGameTime.ToString(),
				number = addCoins
			}, mVideoIDKey, mInitIDKey, callback, false);
		}
	}

	/// <summary>
	/// Top starts at zero scale, grows to ShowScale over EnterTime, then settles at 1 over
	/// EnterResTime, and the ad appears only after both steps. RefreshPanel runs at once without
	/// waiting for the animation.
	/// </summary>
	public override void OnEnter() {
		base.OnEnter();
		var panel = transform.Find("Top");
		panel.localScale = Vector3.zero;
		DOTween.Sequence()
		       .Append(panel.DOScale(ShowScale, EnterTime))
		       .Append(panel.DOScale(Vector3.one, EnterResTime))
		       .AppendCallback(() => {
			       SpeedUpView.ShowMessAD();
		       });
		RefreshPanel();
	}

	public override void OnPause() {
		base.OnPause();
		SpeedUpView.HideMessAD();
	}

	/// <summary>
	/// Replays the entry animation but not RefreshPanel, so the layout stays as OnEnter set it.
	/// </summary>
	public override void OnSume() {
		base.OnSume();
		var panel = transform.Find("Top");
		panel.localScale = Vector3.zero;
		DOTween.Sequence()
		       .Append(panel.DOScale(ShowScale, EnterTime))
		       .Append(panel.DOScale(Vector3.one, EnterResTime))
		       .AppendCallback(() => {
			       SpeedUpView.ShowMessAD();
		       });
	}

	/// <summary>
	/// The callback runs before base.OnExit and receives false when the panel was closed without a
	/// claim.
	/// </summary>
	public override void OnExit() {
		if (mAction != null) {
			mAction(isClick);
		}
		SpeedUpView.HideMessAD();
		base.OnExit();
	}

	// Use this for initialization
	void Start() {
		mClose = transform.Find("Top/Close");
		// Top/Button and mBtn3 both go to the single-amount Click. mBtn2 goes to the video-backed
		// Click2.
		transform.Find("Top/Button").GetButton().onClick.AddListener(() => {
			Click();
		});
		mClose.GetButton().onClick.AddListener(() => {
			isClick = false;
			Close();
		});
		mBtn2.GetButton().onClick.AddListener(() => {
			Click2();
		});
		mBtn3.GetButton().onClick.AddListener(() => {
			Click();
		});

		ViewBase<GameView>.Instance.DelayTimeShowObj(mClose);
	}

	private void RefreshPanel() {
		if (mIsbanClose) {
			gameObject.transform.Find("Top/Close").HideCanvasGroup();
		} else {
			ViewBase<GameView>.Instance.DelayTimeShowObj(gameObject.transform.Find("Top/Close"));
		}

		// With mTims 2, mBtn2 shows, mBtn1 appears after a delay and mBtn3 hides. With mTims 1 or
		// less, only mBtn3 appears, after a delay.
		if (mTims > 1) {
			mBtn2.ShowCanvasGroup();
			ViewBase<GameView>.Instance.DelayTimeShowObj(mBtn1);
			mBtn3.HideCanvasGroup();
		} else {
			mBtn2.HideCanvasGroup();
			mBtn1.HideCanvasGroup();
			ViewBase<GameView>.Instance.DelayTimeShowObj(mBtn3);
		}

		transform.Find("Top/Number").GetText().text = "+" + ViewBase<GameView>.Instance.GoldConversion(mAddCoins);
	}

	/// <summary>
	/// The gold is credited by a 1 s timer tied to this component through AddTo. The coin animation
	/// and Close happen immediately.
	/// </summary>
	private void Click() {
		isClick = true;
		var coins = mAddCoins;
		mAddCoins = 0;

		Coins_Flower.Instance.PlayCoinAni();
		Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ => {
			ControlsBase<UserBaseInfoControl>.Instance.addGold(coins);
		}).AddTo(this);
		Close();
	}

	/// <summary>
	/// Nothing is credited until the ad's success callback runs. With mAddCoins 100 and mTims 3,
	/// that callback credits 300 after 1 s. On failure a tip is shown, the panel stays open and
	/// isClick is unchanged. The mRewardPanel reset runs right after the ad is requested, not after
	/// it completes.
	/// </summary>
	private void Click2() {
		AdControl.Instance.ShowRwAd(mVideoIDKey, () => {
			isClick = true;
			var coins = mAddCoins;
			mAddCoins = 0;

			var times = mTims;
			Coins_Flower.Instance.PlayCoinAni();
			Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ => {
				ControlsBase<UserBaseInfoControl>.Instance.addGold(coins * times);
			}).AddTo(this);
			Close();
		}, () => { ControlsBase<PopDialogControl>.Instance.popTipsView("广告未展示或跳过"); });

		mRewardPanel = PanelType.None;
	}

	/// <summary>
	/// HelperPanel, InvestPanel, LuckyWheelView and TaskView have their own keys. Every other type,
	/// including the empty cases listed, gets the default "xc_video".
	/// </summary>
	public static string GetRewardID(PanelType type) {
		var str = "xc_video";
		switch (type) {
			case PanelType.HelperPanel:
				str = "qmd_video";
				break;
			case PanelType.InvestPanel:
				str = "tz_video";
				break;
			case PanelType.LuckyWheelView:
				str = "cjfb_video";
				break;
			case PanelType.TaskView:
				str = "rw_video";
				break;
			case PanelType.MergeTargetPanel:
				break;
			case PanelType.WalletPanel:
				break;
			case PanelType.SpeedUpView:
				break;
			case PanelType.FreeUpgrade:
				break;
			case PanelType.ContinueInverstPanel:
				break;
			case PanelType.RedpackRain:
				break;
			case PanelType.OffLinePanel:
				break;
		}

		return str;
	}

	void Close() {
		UIPanelManager.Instance.PopPanel();
	}
}
