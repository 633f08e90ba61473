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
		if (instance == null) {
			UImgr.SetOpenSelf (UImgr.instance.uipanels.packagePanel);
		} else {
			UImgr.SetShowPanel (instance.gameObject);
		}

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
