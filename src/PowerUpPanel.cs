using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup showing the total power after an upgrade.
/// </summary>
public class PowerUpPanel : UIPanelBase
{
	public static PowerUpPanel instance;

	public Text powerText;

	void Awake()
	{
		instance = this;
	}

	public static void SetOpenSelf(int totalPower)
	{
		if (instance == null) {
			UImgr.SetOpenSelf (UImgr.instance.uipanels.powerUpPanel);
		} else {
			UImgr.SetShowPanel (instance.gameObject);
		}

		instance.powerText.text = totalPower.ToString ();

		UImgr.instance.SetAddCurPanel (instance.gameObject);
		UImgr.instance.SetAddEscAction (instance.SetExitSelf);
	}

	public void SetExitSelf()
	{
		GameHelper.SetActiveSafely(this.gameObject, false);
	}

	public void SetBackFunc()
	{
		UImgr.instance.SetExecuteEscAction ();
	}
}
