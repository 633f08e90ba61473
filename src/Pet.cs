using UnityEngine;

/// <summary>
/// A pet that follows its owner at an offset.
/// </summary>
public class Pet : MonoBehaviour
{
    public Vector3 m_offset = new Vector3(-1.2f, 1.5f, -1f);
    public float m_followSpeed = 10;

    [HideInInspector]
    public Transform m_owner;

    void LateUpdate()
    {
        if (m_owner == null)
            return;
        transform.position = Vector3.Lerp(transform.position, m_owner.position + m_offset, Mathf.Clamp01(m_followSpeed * Time.deltaTime));
    }
}
