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
		SetOpenPanel (instance, UImgr.instance.uipanels.powerUpPanel);

		instance.powerText.text = totalPower.ToString ();
	}

	public void SetBackFunc()
	{
		UImgr.instance.SetExecuteEscAction ();
	}
}
