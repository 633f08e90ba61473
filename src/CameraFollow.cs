using UnityEngine;

/// <summary>
/// Main camera: keeps m_offset from its target (a larger z offset for the wolf and cow bosses);
/// height changes are smoothed.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public static CameraFollow instace;

    public Vector3 m_offset = new Vector3(0, 5, -8);
    public float m_bossOffsetZ = -14;
    public float m_heightSmooth = 5;

    private Transform m_target;
    private bool m_isBossOffset;

    private float CurOffsetZ
    {
        get { return m_isBossOffset ? m_bossOffsetZ : m_offset.z; }
    }

    void Awake()
    {
        instace = this;
    }

    public void SetFollowTarget(Transform target, float z)
    {
        m_target = target;
        transform.position = new Vector3(target.position.x + m_offset.x, target.position.y + m_offset.y, z + CurOffsetZ);
    }

    public void SetOffsetZ(bool isBoss)
    {
        m_isBossOffset = isBoss;
    }

    // Follows again (after the portal turned following off) and snaps onto the target.
    public void Refollow()
    {
        enabled = true;
        if (m_target != null)
        {
            SetFollowTarget(m_target, m_target.position.z);
        }
    }

    void LateUpdate()
    {
        if (m_target == null)
            return;
        Vector3 target = m_target.position;
        float y = Mathf.Lerp(transform.position.y, target.y + m_offset.y, Mathf.Clamp01(m_heightSmooth * Time.deltaTime));
        transform.position = new Vector3(target.x + m_offset.x, y, target.z + CurOffsetZ);
    }
}
