/*
 * When a collider on the "Player" layer enters, sets GuideMgr's shared _disControl; the guide
 * callbacks in GuideUI clear it when the guide ends.
 */
using UnityEngine;

public class RoadGuideControlTrigger : MonoBehaviour {

  void OnTriggerEnter(Collider other)
  {
      if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
      {
          GuideMgr.Instance._disControl = true;
      }
  }
}
