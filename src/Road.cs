using UnityEngine;

/// <summary>
/// One road segment; its origin is its start and it is length long along +z.
/// </summary>
public class Road : MonoBehaviour
{
    public float length = 50;
    public Transform StartPoint;
    // Cache of the child "BirthPos", filled by GameManager
    [HideInInspector]
    public Transform birthTran;

    void Awake()
    {
        if (StartPoint == null)
        {
            StartPoint = transform.Find("StartPoint");
        }
    }
}
