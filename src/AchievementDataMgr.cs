/*
 * Holds one total per achievement type, reached through the static instance set in Awake;
 * SetRefresh replaces a stored total and GetTotal reads it back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the running total of each achievement counter.
/// </summary>
public class AchievementDataMgr : MonoBehaviour
{
    public static AchievementDataMgr instance;

    private Dictionary<AchievementType, int> m_totals = new Dictionary<AchievementType, int>();

    void Awake()
    {
        instance = this;
    }

    public void SetRefresh(AchievementType type, int total)
    {
        // Replaces any earlier value, so callers pass the whole total.
        m_totals[type] = total;
    }

    public int GetTotal(AchievementType type)
    {
        int total;
        // A type never set leaves total at its default, so it reads as 0.
        m_totals.TryGetValue(type, out total);
        return total;
    }
}
