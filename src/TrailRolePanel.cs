using UnityEngine;

/// <summary>
/// Trial-hero panel of a fight.
/// </summary>
public class TrailRolePanel : UIPanelBase
{
	public static TrailRolePanel instance;

	void Awake()
	{
		instance = this;
	}
}
