using UnityEngine;

/// <summary>
/// Treasure-opening panel of a fight.
/// </summary>
public class TreasureOpenPanel : UIPanelBase
{
	public static TreasureOpenPanel instance;

	void Awake()
	{
		instance = this;
	}

	public static void SetOpenSelf()
	{
		SetOpenPanel (instance, UImgr.instance.uipanels.treasureOpenPanel);
	}
}
