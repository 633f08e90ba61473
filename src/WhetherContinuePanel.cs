/*
 * Yes/no confirmation dialog: SetOpenSelf creates or reshows the single instance, sets the tip
 * text, stores the two callbacks in static fields, then registers the panel with UImgr. Each
 * button closes the dialog first and then runs its own callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class WhetherContinuePanel : UIPanelBase 
{
	public static WhetherContinuePanel instance = null;

	//显示提示文字
	public Text tipText;

	static Callback_Void_Void yesCallBack;
	static Callback_Void_Void noCallBack;

	void Awake()
	{
		instance = this;
	}

	public static void SetOpenSelf(Callback_Void_Void succ,Callback_Void_Void lose,string str)
	{
		if (instance == null) {
			UImgr.SetOpenSelf (UImgr.instance.uipanels.whetherContinuePanel);
		} else {
			UImgr.SetShowPanel (instance.gameObject);
		}

		instance.transform.localPosition = new Vector3 (0, 0, -500);

		instance.SetTip (str);

		yesCallBack = succ;
		noCallBack = lose;

		UImgr.instance.SetAddCurPanel (instance.gameObject);
		UImgr.instance.SetAddEscAction (instance.SetExitSelf);
	}

	public void SetBtnYes()
	{
		SetBackFunc ();
		if (yesCallBack != null) {
			// Cleared before running, so one registration fires at most once and a callback that
			// reopens this dialog keeps its new one.
			Callback_Void_Void callBack = yesCallBack;
			yesCallBack = null;
			callBack ();
		}
	}

	public void SetBtnNo()
	{
		SetBackFunc ();
		if (noCallBack != null) {
			// Same clear-then-call order as the yes button; the yes callback stays stored until
			// the next SetOpenSelf overwrites it.
			Callback_Void_Void callBack = noCallBack;
			noCallBack = null;
			callBack ();
		}
	}

	//设置提示
	public void SetTip(string str)
	{
		tipText.text = str;
	}

	void SetExitSelf()
	{
        GameHelper.SetActiveSafely(this.gameObject, false);
	}

	public void SetBackFunc()
	{
		// During a fight the dialog only hides itself instead of going through UImgr's Esc action.
		if (UImgr.isInFighting) {
			SetExitSelf ();
		} else {
			UImgr.instance.SetExecuteEscAction ();
		}
	}
}
