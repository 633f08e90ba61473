/*
 * Opens the backpack through the shared panel opener and closes it the way the back key does.
 */
using UnityEngine;

/// <summary>
/// Backpack panel.
/// </summary>
public class PackagePanel : UIPanelBase
{
	public static PackagePanel instance;

	void Awake()
	{
		instance = this;
	}

	public static void SetOpenSelf()
	{
		SetOpenPanel (instance, UImgr.instance.uipanels.packagePanel);
	}

	public void SetBackFunc()
	{
		UImgr.instance.SetExecuteEscAction ();
	}
}
