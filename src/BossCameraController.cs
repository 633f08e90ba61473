using System.Collections;
using UnityEngine;

/// <summary>
/// Boss intro camera: flies to the boss, holds, then gives the view back to the main camera.
/// </summary>
public class BossCameraController : MonoBehaviour
{
    public static BossCameraController instance;

    // Camera position relative to the boss
    public Vector3 m_offset = new Vector3(0, 4, -10);
    public float m_moveTime = 1f;
    public float m_showTime = 2f;

    void Awake()
    {
        instance = this;
    }

    public void SetTarget(GameObject boss)
    {
        StopAllCoroutines();
        StartCoroutine(SetShowBoss(boss));
    }

    private IEnumerator SetShowBoss(GameObject boss)
    {
        Vector3 start = transform.position;
        float t = 0;
        while (t < m_moveTime && boss != null)
        {
            t += Time.deltaTime;
            transform.position = Vector3.Lerp(start, boss.transform.position + m_offset, Mathf.Clamp01(t / m_moveTime));
            transform.LookAt(boss.transform);
            yield return null;
        }
        yield return new WaitForSeconds(m_showTime);

        GameHelper.SetActiveSafely(GameManager.instance.m_mainCameraFollow.gameObject, true);
        GameHelper.SetActiveSafely(gameObject, false);
    }
}
