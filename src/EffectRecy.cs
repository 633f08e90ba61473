/*
 * A pooled effect that returns itself to PoolManager once m_timerHide reaches a positive
 * m_timeExist given by SetTime. A zero or negative value, such as the default -1, keeps it alive
 * until something else recycles it. ResetData reparents it under the pool and hides it.
 */
using UnityEngine;

public class EffectRecy : RecycleAble
{
    public float m_timerHide;
    public float m_timeExist = -1f;

    public override void Active()
    {
        GameHelper.SetActiveSafely(this.gameObject, true);
    }

    public override void RecycleSelf()
    {
        PoolManager.Instance.PutItemInPool(this);
    }

    public override void ResetData()
    {
        this.transform.SetParent(PoolManager.Instance.transform);

        m_timerHide = 0f;
        GameHelper.SetActiveSafely(this.gameObject, false);
    }

    void Update()
    {
        if (m_timeExist > 0f)
        {
            m_timerHide += Time.deltaTime;
            // For example, SetTime(1f) at 60 fps recycles the effect after about 60 frames.
            if (m_timerHide >= this.m_timeExist)
            {
                m_timerHide = 0f;

                this.RecycleSelf();
            }
        }
    }

    /// <summary>
    /// Resetting the timer as well gives a reused effect the full new duration instead of
    /// continuing an old count.
    /// </summary>
    public void SetTime(float time)
    {
        m_timerHide = 0f;
        m_timeExist = time;
    }
}
