/*
 * Shows a flower-reward popup in two modes, chosen by the static OutReward flag. SetInfo stores
 * the amount, multiplier, ad keys and callback, sets OutReward and pushes the panel, which gives
 * the external-reward mode. Entering without SetInfo gives the default mode, a fixed 30 flowers
 * for a rewarded video. OnEnter copies OutReward into mIsOutReward and clears it, so each SetInfo
 * applies to one entry only. Both reward paths add flowers to AddSecretaryProp and tick
 * HelperPanel.Flowers up once per 0.01 s as an animation.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Util;

public class AddFlowerPanel : BasePanel {
	public Text mText;

	public Sprite[] ButtonIcons;

	static Action<bool> mAction;

	/// <summary>
	/// Set by MSettingInfo and cleared by OnEnter after being copied into mIsOutReward.
	/// </summary>
	public static bool OutReward;

	/// <summary>
	/// This instance's copy of the mode, read by the Start listeners.
	/// </summary>
	private bool mIsOutReward;

	static int mNumber = 0;

	static int mTimes;

	public Transform Btn;

	public Transform Btn1;

	public Transform Btn2;

	static string mVideoKey;

	static string mInitKey;

	static bool mIsBanCloseBtn;

	public static void SetInfo(int number, int times, string videoKey, string initKey, Action<bool> callback, bool isBanCloseBtn = false) {
		MSettingInfo(number, times, videoKey, initKey, callback, isBanCloseBtn);
	}

	static void MSettingInfo(int number, int times, string video, string init, Action<bool> callback, bool isBanCloseBtn = false) {
		mNumber = number;
		OutReward = true;
		mTimes = times;
		mVideoKey = video;
		mInitKey = init;
		mAction = callback;
		mIsBanCloseBtn = isBanCloseBtn;

		UIPanelManager.Instance.PushPanel(PanelType.AddFlowerPanel);
	}

	/// <summary>
	/// Default mode clears the ban and multiplier so values left from an earlier SetInfo don't
	/// apply, and fixes mNumber at 30.
	/// </summary>
	public override void OnEnter() {
		mIsOutReward = OutReward;
		if (!OutReward) {
			mIsBanCloseBtn = false;
			mTimes = 0;
		}

		OutReward = false;

		base.OnEnter();
		var panel = transform.Find("BG");
		panel.localScale = Vector3.zero;
		DOTween.Sequence()
		       .Append(panel.DOScale(ShowScale, EnterTime))
		       .Append(panel.DOScale(Vector3.one, EnterResTime))
		       .AppendCallback(() => {
			       SpeedUpView.ShowMessAD();
		       });
		if (!mIsBanCloseBtn) {
			var closeBtn = transform.Find("BG/Close");
			ViewBase<GameView>.Instance.DelayTimeShowObj(closeBtn);
		} else {
			transform.Find("BG/Close").HideCanvasGroup();
		}
		if (!mIsOutReward) {
			mNumber = 30;
			mText.text = "";
		}
		// Written once the mode is settled. Default mode shows "+30".
		UIExtension.GetText(transform.Find("BG/Number")).text = "+" + mNumber;
	}

	public override void OnPause() {
		base.OnPause();
		SpeedUpView.HideMessAD();
	}

	/// <summary>
	/// Uses fixed 0.3 s and 0.1 s durations instead of EnterTime and EnterResTime.
	/// </summary>
	public override void OnSume() {
		base.OnSume();
		var panel = transform.Find("BG");
		panel.localScale = Vector3.zero;
		DOTween.Sequence()
		       .Append(panel.DOScale(ShowScale, 0.3f))
		       .Append(panel.DOScale(Vector3.one, 0.1f))
		       .AppendCallback(() => {
			       SpeedUpView.ShowMessAD();
		       });
	}

	/// <summary>
	/// The panel is destroyed on exit, so each push creates a new instance whose Start sees the
	/// current mIsOutReward.
	/// </summary>
	public override void OnExit() {
		base.OnExit();
		UIPanelManager.Instance.DestroyPanel(PanelType.AddFlowerPanel);
		SpeedUpView.HideMessAD();
	}

	// Use this for initialization
	void Start() {
		// The mText label and the Button image are shown only in default mode.
		if (!mIsOutReward) {
			mText.transform.ShowCanvasGroup();
			transform.Find("BG/Button").Find("Image").gameObject.SetActive(true);
		} else {
			mText.transform.HideCanvasGroup();
			transform.Find("BG/Button").Find("Image").gameObject.SetActive(false);
		}

		// In default mode the main button runs Click, a video for 30 flowers. In external mode it
		// runs Click2(1) with no video.
		transform.Find("BG/Button").GetButton().onClick.AddListener(() => {
			if (!mIsOutReward) {
				Click();
			} else {
				Click2(1);
			}
		});

		transform.Find("BG/Close").GetButton().onClick.AddListener(() => {
			if (mAction != null) {
				mAction(false);
			}

			UIPanelManager.Instance.PopPanel();
		});

		Btn1.GetButton().onClick.AddListener(() => { Click2(1); });
		// Btn2 needs a video key. A successful ad doubles the amount in external mode and pays it
		// once in default mode.
		Btn2.GetButton().onClick.AddListener(() => {
			if (mVideoKey == null) {
				Debug.LogError("视频广告key为空");
				return;
			}

			AdControl.Instance.ShowRwAd(mVideoKey, (() => {
				if (mIsOutReward) {
					Click2(2);
				} else {
					Click2(1);
				}
			}), () => { ControlsBase<PopDialogControl>.Instance.popTipsView("广告未展示或跳过"); });
		});
	}

	void OnEnable() {
		// The multiplied layout needs mTimes above 1 and the static OutReward still set.
		if (mTimes > 1 && OutReward) {
			Btn2.ShowCanvasGroup();
			ViewBase<GameView>.Instance.DelayTimeShowObj(Btn1);
			Btn.HideCanvasGroup();
		} else {
			Btn.ShowCanvasGroup();
			Btn2.HideCanvasGroup();
			Btn1.HideCanvasGroup();
		}
	}

	/// <summary>
	/// After a successful ad this adds 30, counts TodayAdHelperProp into the "/3" label, pops the
	/// panel and plays the flower animation. It shows an interstitial only when mInitKey is
	/// non-null.
	/// </summary>
	void Click() {
		AdControl.Instance.ShowRwAd(AdKeyInfo.GetVideoADKey("HelperPanel_video", "助理界面补充鲜花"), (() => {
			ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.AddSecretaryProp += 30;
			for (int i = 0; i < 30; i++) {
				Observable.Timer(TimeSpan.FromSeconds(0.01f * i)).Subscribe(_ => HelperPanel.Flowers.Value += 1).AddTo(this);
			}

			HelperPanel.Flowers.Value = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.AddSecretaryProp;
			ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayAdHelperProp++;
			mText.text = string.Format("今日可使用{0}/3次", ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayAdHelperProp);
			UIPanelManager.Instance.PopPanel();
			Coins_Flower.Instance.PlayerFlowerAni(Vector3.zero, 30);
			if (mInitKey != null) {
				AdControl.Instance.ShowIntAd(mInitKey);
			}
		}), ()=> { ControlsBase<PopDialogControl>.Instance.popTipsView("广告未展示或跳过"); });
	}

	/// <summary>
	/// mNumber is multiplied in place. For example, 20 with times 2 adds 40 and schedules 40 ticks
	/// from 0 to 0.39 s, then at 0.4 s Flowers is set to the stored total. The callback gets true
	/// before the panel pops.
	/// </summary>
	void Click2(int times) {
		mNumber *= times;

		ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.AddSecretaryProp += mNumber;
		Debug.LogError("增加玫瑰花");
		mAction(true);
		for (int i = 0; i < mNumber; i++) {
			Observable.Timer(TimeSpan.FromSeconds(0.01f * i)).Subscribe(_ => HelperPanel.Flowers.Value += 1).AddTo(this);
		}

		Observable.Timer(TimeSpan.FromSeconds(mNumber * 0.01d)).Subscribe(_ => HelperPanel.Flowers.Value = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.AddSecretaryProp);
		UIPanelManager.Instance.PopPanel();
		Coins_Flower.Instance.PlayerFlowerAni(Vector3.zero, mNumber);
	}
}
