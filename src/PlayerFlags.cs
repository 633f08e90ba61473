/// <summary>
/// The player's run flags: hp, win, distance, mount and award-level switches.
/// </summary>
public class PlayerFlags
{
    private PlayerControl m_player;

    public float m_hp;
    public bool isWin;
    public float Distance;

    public int m_mountID = -1;
    public bool m_isEquipMount;
    public bool m_isMountDestroy;
    // Whether damage reaches the mount (off in the award level)
    public bool m_isMountHit = true;
    // Invincible in the award level
    public bool m_isUltraMode;
    public bool isHitTransport;
    public bool canCDInSkillState = true;

    // Remaining time of the dragon acceleration
    public float dragonAcceLastTime;

    public PlayerFlags(PlayerControl player)
    {
        m_player = player;
    }

    public void SetAddMountEnergy(float num)
    {
        m_player.m_currentMountEnergyPoint = UnityEngine.Mathf.Min(m_player.m_currentMountEnergyPoint + num, m_player.m_maxMountEnergyPoint);
        if (m_player.m_mounteneryChangeCallback != null)
        {
            m_player.m_mounteneryChangeCallback(m_player.m_currentMountEnergyPoint, m_player.m_maxMountEnergyPoint);
        }
    }

    /// <summary>
    /// Runs at multiple times the original speed for time seconds.
    /// </summary>
    public void SetHitDragAcce(float time, float multiple)
    {
        dragonAcceLastTime = time;
        m_player.m_physics.m_moveSpeed = m_player.m_physics.m_originalMoveSpeed * multiple;
    }
}
