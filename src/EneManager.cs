/*
 * A scene singleton for area damage: ApplyDamage gathers colliders in a sphere and hits each
 * NormalEnemyController at or ahead of the hit point. Instance falls back to a scene search when
 * Awake has not yet run.
 */
using UnityEngine;

public class EneManager : MonoBehaviour
{
    private static EneManager m_instance;

    public static EneManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = FindObjectOfType<EneManager>();
            }
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    public void ApplyDamage(Vector3 pos, float radius, float damage)
    {
        // The sphere is centred 1 unit above pos. The mask 1 | 1 << 9 equals 513, which selects
        // layers 0 and 9. Trigger colliders are included, so enemies that have only trigger
        // colliders are still found.
        Collider[] cols = Physics.OverlapSphere(pos + new Vector3(0f, 1f, 0f), radius, 1 | 1 << 9, QueryTriggerInteraction.Collide);
        for (int i = 0; i < cols.Length; i++)
        {
            // 加层限制
            if (!cols[i].CompareTag("ChiLun") && cols[i].GetComponent<NormalEnemyController>() != null)
            {
                // 在前方才受技能攻击
                if (cols[i].transform.position.z >= (pos.z - 1f))
                {
                    // For example, with pos.z = 10 the enemies at z 9 or beyond are hit.
                    // canSlowDown is set before OnHit so the hit handling can see it; each
                    // matching collider gets its own hit.
                    NormalEnemyController enemy = cols[i].GetComponent<NormalEnemyController>();
                    enemy.canSlowDown = true;  //减速减速装备使用
                    enemy.OnHit(damage, true);
                }
            }
        }
    }
}
