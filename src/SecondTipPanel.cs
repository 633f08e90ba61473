using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Second-level tip dialog, shown above the tip panel.
/// </summary>
public class SecondTipPanel : UIPanelBase
{
	public static SecondTipPanel instance;

	public Text tipText;

	void Awake()
	{
		instance = this;
	}

	public static void SetOpenSelf(string str)
	{
		if (instance == null) {
			UImgr.SetOpenSelf (UImgr.instance.uipanels.secondTipPanel);
		} else {
			UImgr.SetShowPanel (instance.gameObject);
		}

		instance.tipText.text = str;

		UImgr.instance.SetAddCurPanel (instance.gameObject);
		UImgr.instance.SetAddEscAction (instance.SetExitSelf);
	}

	public void SetExitSelf()
	{
		GameHelper.SetActiveSafely(this.gameObject, false);
	}

	// Closed through the back stack, as the back key does.
	public void SetBackFunc()
	{
		UImgr.instance.SetExecuteEscAction ();
	}
}
