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
		SetOpenPanel (instance, UImgr.instance.uipanels.secondTipPanel);

		instance.tipText.text = str;
	}

	// Closed through the back stack, as the back key does.
	public void SetBackFunc()
	{
		UImgr.instance.SetExecuteEscAction ();
	}
}
