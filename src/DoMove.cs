/*
 * When a collider on the "Player" layer enters this trigger, m_target is moved by m_offset over
 * m_time seconds with a DOTween. If isSecondMove is set, a second move by secondOffset over
 * secondMoveTime is chained once the first finishes.
 */
using UnityEngine;
using DG.Tweening;

public class DoMove : MonoBehaviour
{
    // Option
    public GameObject m_target;
    public Vector3 m_offset;

    public float m_time = 1f;

//　是否第2次移动
    public bool isSecondMove = false;
    public Vector3 secondOffset;
    public float secondMoveTime = 0.3f;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            m_target.transform.DOMove(m_target.transform.position + m_offset, m_time).OnComplete
            (
                () =>
                {
                    // The second target is taken from wherever the first move ended, so the two
                    // offsets add up; each new entry starts fresh tweens from the current
                    // position.
                    if (isSecondMove)
                    {
                        m_target.transform.DOMove(m_target.transform.position + secondOffset, secondMoveTime);
                    }
                }
            );
        }
    }
}
