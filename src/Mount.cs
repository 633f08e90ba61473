using UnityEngine;

/// <summary>
/// A ridden mount: takes the player's damage and reports its hp through m_hpCallBack.
/// </summary>
public class Mount : MonoBehaviour
{
    public float m_maxHp = 3;
    public float m_speedMultiple = 1.2f;
    // Where the player model sits (the mount itself when empty)
    public Transform m_seat;

    [HideInInspector]
    public float m_hp;
    public Callback_Void_FF m_hpCallBack;

    void Awake()
    {
        m_hp = m_maxHp;
    }

    /// <summary>
    /// Returns true when the mount is broken.
    /// </summary>
    public bool SetHurt(float damage)
    {
        m_hp = Mathf.Max(0, m_hp - damage);
        if (m_hpCallBack != null)
        {
            m_hpCallBack(m_hp, m_maxHp);
        }
        return m_hp <= 0;
    }
}
