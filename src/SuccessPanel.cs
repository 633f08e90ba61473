using UnityEngine;

/// <summary>
/// Win panel; while it exists the level counts as won.
/// </summary>
public class SuccessPanel : UIPanelBase
{
	public static SuccessPanel instance;

	void Awake()
	{
		instance = this;
	}
}
