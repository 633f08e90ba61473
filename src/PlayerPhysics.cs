/// <summary>
/// Forward speed and the vertical motion of jumps.
/// </summary>
public class PlayerPhysics
{
    private PlayerControl m_player;

    public float m_moveSpeed;
    public float m_originalMoveSpeed;

    public float m_groundY;
    public float m_verticalSpeed;
    public bool m_isInAir;
    public int m_jumpCount;

    public PlayerPhysics(PlayerControl player)
    {
        m_player = player;
    }

    public void ResetSpeedLoseMount()
    {
        m_moveSpeed = m_originalMoveSpeed;
    }

    // Speed of the current ride: the original speed, times the mount's multiple when mounted.
    public void SetRestoreSpeed()
    {
        m_moveSpeed = m_player.m_mount != null ? m_originalMoveSpeed * m_player.m_mount.m_speedMultiple : m_originalMoveSpeed;
    }
}
