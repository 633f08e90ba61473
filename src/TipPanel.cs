using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tip dialog. In a fight it pauses the game while it shows (UImgr's back key relies on that).
/// </summary>
public class TipPanel : UIPanelBase
{
	public static TipPanel instance;

	public Text tipText;

	void Awake()
	{
		instance = this;
	}

	public static void SetOpenSelf(string str)
	{
		SetOpenPanel (instance, UImgr.instance.uipanels.tipPanel);

		instance.tipText.text = str;
		if (UImgr.isInFighting) {
			Tools.PauseGame ();
		}
	}

	public void SetBtnNo()
	{
		// As WhetherContinuePanel: in a fight the panel only hides itself.
		if (UImgr.isInFighting) {
			SetExitSelf ();
			// Hidden in place, so its entries come off the back stacks here.
			UImgr.instance.curOpenedPanels.Remove (gameObject);
			UImgr.instance.backActions.Remove (SetExitSelf);
			Tools.ResumeGame ();
		} else {
			UImgr.instance.SetExecuteEscAction ();
		}
	}
}
