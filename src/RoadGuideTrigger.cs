/*
 * When a collider on the "Player" layer enters, shows the fight UI background and deactivates this
 * trigger. It then asks GuideMgr for a forced road guide with its talks on the given panel and
 * button. That panel must already be registered with GuideMgr.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadGuideTrigger : MonoBehaviour
{
	// talk maybe one or more
    public List<TalkContext> _talks;
	public string _panelName;
	public string _btnName;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
		{
            // 缩放的时候显示黑色背景
            if (FightUIPanelMgr.instance != null)
            {
                FightUIPanelMgr.instance.SetActiveFightUIBackImg(true);
            }

			// Deactivating the object stops later trigger entries, while the call below still runs
			// now. _talks is passed directly, so GuideUI empties this trigger's own list.
			GameHelper.SetActiveSafely(gameObject,false); //set inactive

            // show guide
            GuideMgr.Instance.ShowGuideWithTalks(_talks, _panelName, _btnName);
		}
	}
}
