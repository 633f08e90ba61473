using UnityEngine;

/// <summary>
/// Base of the enemies: loses hp on hits and hides at 0; hurts the player on contact.
/// </summary>
public class NormalEnemyController : MonoBehaviour
{
    public float m_hp = 1;
    public float m_damage = 1;
    // Whether touching this enemy hurts the player
    public bool selfIsDamageToPlayer = true;
    // Marked by the slow-down equipment skill
    public bool canSlowDown;

    private float m_startHp;

    public virtual void Start()
    {
        m_startHp = m_hp;
    }

    // A pooled enemy comes back with its starting hp.
    void OnEnable()
    {
        if (m_startHp > 0)
        {
            m_hp = m_startHp;
            canSlowDown = false;
        }
    }

    public virtual void OnHit(float damage, bool isSkillHit)
    {
        m_hp -= damage;
        if (m_hp <= 0)
        {
            GameHelper.SetActiveSafely(gameObject, false);
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (!selfIsDamageToPlayer || m_hp <= 0 || !other.GetIsPlayer())
            return;

        PlayerControl player = other.GetComponent<PlayerControl>();
        if (player != null)
        {
            player.SetHurt(m_damage);
        }
    }
}
