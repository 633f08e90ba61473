/*
 * Reads the road prefab names for the current level from the LevelRoads JSON, places those roads
 * end to end along +z under this object, and each frame moves currentRoad forward once the
 * player's z reaches the next road's StartPoint. LoadLevelInfo must run before CreateAllRoad,
 * which resets the list and index that Update only ever advances.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Builds the level's roads end to end from Data/LevelRoads and tracks the road the player is on.
/// </summary>
public class GroundManager : MonoBehaviour
{
    public static GroundManager instance;

    /// <summary>
    /// Returns the instance Awake stored, or finds one in the scene when read before that Awake has
    /// run.
    /// </summary>
    public static GroundManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GroundManager>();
            }
            return instance;
        }
    }

    [HideInInspector]
    public Road currentRoad;
    [HideInInspector]
    public Road m_preRoad;

    private List<string> m_roadNames = new List<string>();
    private List<Road> m_roads = new List<Road>();
    private int m_curIndex;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Endless mode takes "endless", a level takes levels[id], an unknown level takes "default".
    /// </summary>
    public void LoadLevelInfo()
    {
        m_roadNames.Clear();
        TextAsset text = Resources.Load("Data/LevelRoads") as TextAsset;
        JsonData data = JsonMapper.ToObject(text.text);

        // Starts from the default list, so without UImgr, or for a normal level absent from
        // "levels", the default roads are used; endless is tested first and ignores the level id.
        JsonData roads = data["default"];
        if (UImgr.instance != null)
        {
            string levelKey = UImgr.instance.curLevelId.ToString();
            if (UImgr.instance.currentLevelType == LevelType.Endless)
            {
                roads = data["endless"];
            }
            else if (data["levels"].ContainsKey(levelKey))
            {
                roads = data["levels"][levelKey];
            }
        }
        for (int i = 0; i < roads.Count; i++)
        {
            m_roadNames.Add((string)roads[i]);
        }
    }

    public void CreateAllRoad()
    {
        m_roads.Clear();
        // Each road goes at pos and then pushes pos.z by its length: roads of length 50 and 30
        // from z 0 sit at 0 and 50, and a third at 80. A name with no prefab is skipped without
        // moving pos.
        Vector3 pos = transform.position;
        for (int i = 0; i < m_roadNames.Count; i++)
        {
            GameObject prefab = Resources.Load("Road/" + m_roadNames[i]) as GameObject;
            if (prefab == null)
            {
                Debug.LogError("Road not found: " + m_roadNames[i]);
                continue;
            }
            GameObject roadObj = Instantiate(prefab);
            roadObj.transform.SetParent(transform);
            roadObj.transform.position = pos;
            Road road = roadObj.GetComponent<Road>();
            m_roads.Add(road);
            pos.z += road.length;
        }
        m_curIndex = 0;
        currentRoad = m_roads[0];
        m_preRoad = currentRoad;
    }

    void Update()
    {
        if (GameManager.instance == null || GameManager.instance.Player == null)
            return;

        float playerZ = GameManager.instance.Player.transform.position.z;
        // A loop, so one long frame can pass several roads: with starts at 0, 50 and 100 and the
        // player at z 120, the index goes 0, 1, 2 and m_preRoad ends on the road at 50.
        while (m_curIndex + 1 < m_roads.Count && playerZ >= m_roads[m_curIndex + 1].StartPoint.position.z)
        {
            m_curIndex++;
            m_preRoad = currentRoad;
            currentRoad = m_roads[m_curIndex];
        }
    }
}
