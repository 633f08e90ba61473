using System.Collections;
using UnityEngine;

/// <summary>
/// A prop thrown at the boss. The coroutines run on GameManager; the prop hides on arrival.
/// </summary>
public class AttackBossThingController : MonoBehaviour
{
    public bool isleft;
    public float m_speed = 20;
    // Multi move: how far aside the halfway point lies
    public float m_sideOffset = 4;
    // Distance flown forward when there is no boss
    public float m_noBossDistance = 20;
    public float m_arriveDistance = 0.5f;

    public IEnumerator SetMultiMove()
    {
        return SetMoveToBoss(true, false);
    }

    public IEnumerator SetSingleMove()
    {
        return SetMoveToBoss(false, false);
    }

    public IEnumerator SetSingleForwardMove()
    {
        return SetMoveToBoss(false, true);
    }

    private IEnumerator SetMoveToBoss(bool viaSide, bool forwardOnly)
    {
        GameObject boss = GameManager.instance.currentBoss;
        if (boss == null || !boss.activeInHierarchy)
        {
            Vector3 end = transform.position + Vector3.forward * m_noBossDistance;
            while (!SetStepTo(end))
                yield return null;
        }
        else
        {
            if (viaSide)
            {
                Vector3 side = (transform.position + boss.transform.position) * 0.5f + (isleft ? Vector3.left : Vector3.right) * m_sideOffset;
                while (!SetStepTo(side))
                    yield return null;
            }
            while (boss != null && boss.activeInHierarchy)
            {
                Vector3 target = boss.transform.position;
                if (forwardOnly)
                {
                    target = new Vector3(transform.position.x, transform.position.y, target.z);
                }
                if (SetStepTo(target))
                    break;
                yield return null;
            }
        }
        GameHelper.SetActiveSafely(gameObject, false);
    }

    // One frame's move toward target; true once there.
    private bool SetStepTo(Vector3 target)
    {
        transform.position = Vector3.MoveTowards(transform.position, target, m_speed * Time.deltaTime);
        return Vector3.Distance(transform.position, target) <= m_arriveDistance;
    }
}
