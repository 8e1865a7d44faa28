/*
 * Shows a line of text and runs a caller-supplied action when its button is tapped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VideoPanel : BasePanel
{
	Text mText;
	private Action mAction;

	void Start()
	{
		mText = transform.Find("Text").GetText();
		transform.Find("Button").GetButton().onClick.AddListener(delegate 
		{
			if (mAction != null)
			{
				mAction();
			}
		});
	}

	public void SettingAction(Action action, bool isClean = false) 
	{
		if (isClean) 
		{
			mAction = null;
		}
		mAction = action;
	}

	/// <summary>
	/// mText is only set in Start, so call this after Start has run.
	/// </summary>
	public void RefreshPanel(string value) 
	{
		mText.text = value;
	}
}
