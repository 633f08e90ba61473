using System.Collections;
using UnityEngine;

/// <summary>
/// Loading screen. It hides itself after loadingTime (unscaled) and then runs loadingCallBack
/// once. It is not pushed on the back stacks.
/// </summary>
public class LoadingPanelMgr : UIPanelBase
{
	public static LoadingPanelMgr instance;

	/// <summary>
	/// False for the first loading screen at start-up (set by UImgr.Start).
	/// </summary>
	public static bool isTrueLoading;

	/// <summary>
	/// Runs once when the loading screen closes.
	/// </summary>
	public static Callback_Void_Void loadingCallBack;

	public float loadingTime = 1f;

	void Awake()
	{
		instance = this;
	}

	public static void SetOpenSelf(string sceneName)
	{
		if (instance == null) {
			UImgr.SetOpenSelf (UImgr.instance.uipanels.loadingPanel);
		} else {
			UImgr.SetShowPanel (instance.gameObject);
		}

		// Drawn above the other panels.
		instance.transform.SetAsLastSibling ();
		Debug.Log ("Loading scene " + sceneName);

		instance.StopCoroutine ("SetDelayFinishLoading");
		instance.StartCoroutine ("SetDelayFinishLoading");
	}

	IEnumerator SetDelayFinishLoading()
	{
		// Unscaled time, so loading also finishes while the game is paused.
		var endtime = Time.unscaledTime + loadingTime;
		while (Time.unscaledTime < endtime)
		{
			yield return null;
		}

		GameHelper.SetActiveSafely (gameObject, false);

		// Cleared before running, so a callback that opens loading again is not run twice.
		Callback_Void_Void callback = loadingCallBack;
		loadingCallBack = null;
		if (callback != null) {
			callback ();
		}
	}
}
