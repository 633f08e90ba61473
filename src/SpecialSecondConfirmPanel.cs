using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Purchase confirmation for special users: "spend <money> to buy <thing>?". Yes runs succ, no runs
/// lose; one opening runs at most one of them, once.
/// </summary>
public class SpecialSecondConfirmPanel : UIPanelBase
{
	public static SpecialSecondConfirmPanel instance;

	//what is bought
	public Text contentText;
	//the question
	public Text tipText;

	static Callback_Void_Void succCallBack;
	static Callback_Void_Void loseCallBack;

	void Awake()
	{
		instance = this;
	}

	public static void SetOpenSelf(Callback_Void_Void succ, string content, string money, string thing, Callback_Void_Void lose)
	{
		SetOpenPanel (instance, UImgr.instance.uipanels.specialSecondConfirmPanel);

		instance.contentText.text = content;
		instance.tipText.text = ConstString.whetherSpend + money + ConstString.buy + thing;

		succCallBack = succ;
		loseCallBack = lose;
	}

	public void SetBtnYes()
	{
		Callback_Void_Void callback = succCallBack;
		SetBackFunc ();
		if (callback != null) {
			callback ();
		}
	}

	public void SetBtnNo()
	{
		Callback_Void_Void callback = loseCallBack;
		SetBackFunc ();
		if (callback != null) {
			callback ();
		}
	}

	// Closes the panel and drops both callbacks before either runs. As WhetherContinuePanel: in a
	// fight the panel only hides itself.
	void SetBackFunc()
	{
		succCallBack = null;
		loseCallBack = null;
		if (UImgr.isInFighting) {
			SetExitSelf ();
		} else {
			UImgr.instance.SetExecuteEscAction ();
		}
	}
}
