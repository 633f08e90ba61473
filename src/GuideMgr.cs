/*
 * Persistent tutorial manager. Panels register through ShowGuide or ShowFightGuide under their
 * name with "(Clone)" removed. At the end of that frame, DelayShowGuid shows the configured step
 * at _currentGuideIndex over the panel. Each guide is a GuideUI instance stretched over its panel.
 * A panel guide's button click advances the index through CurGuideComplet. CurStageGuideComplet
 * clears the shown set and saved fingers and writes the index to PlayerPrefs. Road guides arrive
 * through ShowGuideWithTalks or ShowGuideWithIndex. Fingers are remembered per panel so
 * CheckFingers can rebuild one after its panel is destroyed. _disControl is shared with the
 * triggers and GuideUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuideMgr : MonoBehaviour
{
    [System.Serializable]
    public class GuideContext
    {
        public string _panelName;
        public string _buttonName;
        public bool _isForceGuide;
        public List<TalkContext> _talks;
        public Vector3 _fingerPosition = Vector3.zero;
    }

    /// <summary>
    /// Not read; the gating uses the UImgr flags instead.
    /// </summary>
    public bool _isNeedGuide = true;

    /// <summary>
    /// This PlayerPrefs key holds the step index between sessions. It is read in LoadGuideData and
    /// written only through CurStageGuideComplet, so steps finished after the last stage reset are
    /// shown again after a restart.
    /// </summary>
    private const string _guideIndexStr = "guideIndex";

    /// <summary>
    /// Keyed by the step's configured _panelName, not the registered name; it stops the same step
    /// from showing twice until CurStageGuideComplet clears it.
    /// </summary>
    private Dictionary<string, GuideUI> _panelHasShow = new Dictionary<string, GuideUI>();

    /// <summary>
    /// Holds the latest transform registered for each cleaned panel name; ShowGuideWithTalks needs
    /// its panel to be present here.
    /// </summary>
    private Dictionary<string, Transform> _allUIPanel = new Dictionary<string, Transform>();

    /// <summary>
    /// The finger object and button name per panel. When Unity destroys a finger, the entry
    /// compares equal to null, and CheckFingers uses that to rebuild it.
    /// </summary>
    private Dictionary<string, GameObject> _allFingers = new Dictionary<string, GameObject>();
    private Dictionary<string, string> _allFingersBtnName = new Dictionary<string, string>();

    //save all guide context
    public GuideContext[] _guideContexts;

    /// <summary>
    /// Set by Awake or by the Instance lookup; Awake destroys any second manager so that only this
    /// one survives scene loads.
    /// </summary>
    private static GuideMgr _instance;

    //cur guide progress index
    private int _currentGuideIndex;

    public GameObject _guideUI;

    // for show guide in all ui
    public GuideContext[] _guideContxetsInGame;

    [HideInInspector]
    public bool _disControl = false;   // 指导的时候禁用操作（包括结束后冲刺不能用）

    public int GetCurrentGuideIndex()
    {
        return _currentGuideIndex;
    }
    void Awake()
    {
        // A second GuideMgr (its scene loaded again) is destroyed, so only _instance survives
        // scene loads.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(this);
        if (_instance == null)
        {
            _instance = this;
        }

        LoadGuideData();
    }

    public static GuideMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(GuideMgr)) as GuideMgr;

                if (_instance == null)
                {
                    // When the prefab root is active, its Awake runs inside Instantiate and
                    // assigns _instance, so the return below sees the new manager.
                    Instantiate(Resources.Load("Prefabs/GuideMgr"));
                }
            }
            return _instance;
        }
    }

    //use by panel
    public void ShowGuide(GameObject obj)
    {
        // This gate applies only here; ShowFightGuide skips it.
        if (!UImgr.instance.isNeedUIGuide)
        {
            return;
        }

        // "(Clone)" is stripped so instantiated panels match configured names. Removing first lets
        // a reopened panel replace its stale transform, which Add alone would reject as a
        // duplicate key.
        string panelName = (obj.name).Replace("(Clone)", string.Empty);
        if (_allUIPanel.ContainsKey(panelName))
        {
            _allUIPanel.Remove(panelName);
        }
        _allUIPanel.Add(panelName, obj.transform);
        if (UImgr.instance._isNeedGuide)
        {
            StartCoroutine(DelayShowGuid(obj));
        }
    }

    // 在战斗界面显示的指导（缩放没装备的时候）
    public void ShowFightGuide(GameObject obj)
    {
        string panelName = (obj.name).Replace("(Clone)", string.Empty);
        if (_allUIPanel.ContainsKey(panelName))
        {
            _allUIPanel.Remove(panelName);
        }
        _allUIPanel.Add(panelName, obj.transform);
        if (UImgr.instance._isNeedGuide)
        {
            StartCoroutine(DelayShowGuid(obj));
        }
    }

    //for test, show guide with talks and button in (panelName)
    public void ShowGuideWithTalks(List<TalkContext> talks, string panelName, string btnName, bool ifForceGuide = true, bool inRoad = true)
    {
        // The panel must already be registered through ShowGuide or ShowFightGuide.
        if (!_allUIPanel.ContainsKey(panelName))
        {
            Debug.LogError("please call Sam Lee to check the PanelName" + panelName);
            return;
        }

        Transform panelTrans = _allUIPanel[panelName];

        if (!panelTrans)
        {
            Debug.Log("找不到UI界面 '" + panelName + "'");
        }

        GameObject guideObj = GameObject.Instantiate(_guideUI);
        guideObj.transform.parent = panelTrans.transform;
        RectTransform rectt = guideObj.GetComponent<RectTransform>();
        rectt.anchorMax = Vector2.one;
        rectt.anchorMin = Vector2.zero;
        rectt.sizeDelta = Vector2.zero;
        guideObj.transform.localPosition = Vector3.zero;
        guideObj.transform.localScale = Vector3.one;

        GuideUI guideui = guideObj.GetComponent<GuideUI>();

        // An empty button name means a talk-only guide, with no finger and no click listener.
        if (btnName.CompareTo(string.Empty) == 0)
        {
            guideui._isNoButtonGuide = true;   //初始的时候是没有按钮的
        }
        else
        {
            Transform contanier = panelTrans.transform.Find(btnName);
            if (contanier)
            {
                guideui._contanier = contanier.gameObject;
            }
            else
            {
                Debug.LogError("找不到按钮 '" + btnName + "'");
            }
        }

        guideui._isForceGuide = ifForceGuide;
        guideui._inRoad = inRoad;
        // When inRoad is false, onlyAddFinger is true, so the finger is placed without a click
        // listener; CheckFingers uses this path to restore a lost finger.
        guideui.ShowGuid(talks, !inRoad);  //inRoad为false说明UI里面就算新手指导结束

        // Saves the finger under this panel so CheckFingers can rebuild it later.
        if (!guideui._inRoad)  //是UI里的新手指导，就保存当前取消掉
        {
            SaveFingers(guideui._fingerObj, panelName, btnName);
        }
    }

    //use in game
    public void ShowGuideWithIndex(int guideIndex)
    {
        // The talks are copied because GuideUI removes them one by one; without the copy the
        // configured step would be emptied after its first showing.
        if (guideIndex >= _guideContxetsInGame.Length)
        {
            Debug.LogError("guide: guideIndex > _guideContexsInGame.Length");
            return;
        }
        GuideContext guidContext = _guideContxetsInGame[guideIndex];
        List<TalkContext> talkContexts = new List<TalkContext>(guidContext._talks.ToArray());
        ShowGuideWithTalks(talkContexts, guidContext._panelName, guidContext._buttonName, true);
    }

    IEnumerator DelayShowGuid(GameObject obj)
    {
        // Objects destroyed earlier in this frame are gone by the end of frame, so CheckFingers
        // sees fingers from a closed panel as null.
        yield return new WaitForEndOfFrame();
        string panelName = (obj.name).Replace("(Clone)", string.Empty);

        //check last finger in the same ui, remove it, and re-show
        CheckFingers(panelName);

        // The step must exist, this panel must contain the step's name, and the step must not
        // have been shown since the last stage reset.
        if (_guideContexts != null && _currentGuideIndex < _guideContexts.Length && panelName.Contains(_guideContexts[_currentGuideIndex]._panelName) && !_panelHasShow.ContainsKey(_guideContexts[_currentGuideIndex]._panelName))
        {
            // The match uses Contains, not equality: for example, a registered "ShopPanelNew"
            // matches a step panel "ShopPanel".
            GameObject guideObj = Instantiate(_guideUI);
            guideObj.transform.parent = obj.transform;
            RectTransform rectt = guideObj.GetComponent<RectTransform>();
            rectt.anchorMax = Vector2.one;
            rectt.anchorMin = Vector2.zero;
            rectt.sizeDelta = Vector2.zero;
            guideObj.transform.localPosition = Vector3.zero;
            guideObj.transform.localScale = Vector3.one;

            GuideUI guideui = guideObj.GetComponent<GuideUI>();
            guideui._fingerPositionOffect = _guideContexts[_currentGuideIndex]._fingerPosition;
            guideui._isForceGuide = _guideContexts[_currentGuideIndex]._isForceGuide;

            // Whatever here we check name as parent first
            Transform contanier = obj.transform.Find(_guideContexts[_currentGuideIndex]._buttonName);
            if (contanier)
            {
                guideui._contanier = contanier.gameObject;
            }
            else
            {
                Debug.LogError("找不到 '" + _guideContexts[_currentGuideIndex]._buttonName + "'");
            }

            guideui.ShowGuid(new List<TalkContext>(_guideContexts[_currentGuideIndex]._talks));

            //save the finger to for tell player is still guide
            SaveFingers(guideui._fingerObj, panelName, _guideContexts[_currentGuideIndex]._buttonName);
            // The step is recorded under its configured name, so until CurStageGuideComplet it
            // will not show again even if the index has not advanced.
            _panelHasShow.Add(_guideContexts[_currentGuideIndex]._panelName, guideui);
        }
    }

    // 停几秒切回玩家的技能动作(跑的动作）
    public void DelayBackToAction(int actionId, Animator animator)
    {
        StartCoroutine(BackToAction(actionId, animator));
    }

    private IEnumerator BackToAction(int actionId, Animator animator)
    {
        // Unscaled time keeps the 4-second wait moving while a guide holds Time.timeScale at 0.
        float tempTime = Time.unscaledTime + 4.0f;
        while (Time.unscaledTime < tempTime)
        {
            yield return null;
        }
        // Unity's null check skips an animator that was destroyed during the wait.
        if (animator)
        {
            animator.SetInteger("Action", actionId);
        }
    }

    /// <summary>
    /// call this out when complete，this is for panel guide(will wait panel guide when all complete)
    /// </summary>
    public void CurGuideComplet()
    {
        // Only the in-memory index moves here; it reaches PlayerPrefs only through
        // CurStageGuideComplet.
        _currentGuideIndex++;
    }

    public void CurStageGuideComplet()
    {
        // Clearing the shown set lets steps appear again, and the saved index records progress at
        // this point.
        _panelHasShow.Clear();
        ClearAllFingers();
        SaveGuideData();
    }

    public void SaveFingers(GameObject finger, string ParentName, string BtnName)
    {
        // Only the first finger and button name for a panel are kept. Later calls for the same
        // panel are ignored until CheckFingers or ClearAllFingers removes the finger entry;
        // CheckFingers leaves the button name in place.
        if (!_allFingers.ContainsKey(ParentName))     // 保存指导时出现的panel，当Panel改变时，销毁之前的指导
        {
            _allFingers.Add(ParentName, finger);
        }

        if (!_allFingersBtnName.ContainsKey(ParentName))
        {
            _allFingersBtnName.Add(ParentName, BtnName);
        }
    }

    GameObject tempFingerObj;

    void CheckFingers(string name)
    {
        tempFingerObj = null;
        // A finger is rebuilt only when it has been destroyed. The entry is removed and the guide
        // is shown again with no talks and inRoad false, which saves the new finger under the same
        // panel.
        if (_allFingers.TryGetValue(name, out tempFingerObj))
        {
            if (tempFingerObj == null)    // 指导时出现的panel改变
            {
                //get back the finger when the ui exit
                _allFingers.Remove(name);
                List<TalkContext> noTalks = new List<TalkContext>();
                ShowGuideWithTalks(noTalks, name, _allFingersBtnName[name], false, false);
            }
        }
    }

    void ClearAllFingers()     // 游戏结束清空
    {
        // The values are copied into a list, then each finger is destroyed before both
        // dictionaries are cleared.
        List<GameObject> allFingers = new List<GameObject>(_allFingers.Values);
        for (int i = 0; i < allFingers.Count; i++)
        {
            Destroy(allFingers[i]);
        }
        _allFingers.Clear();
        _allFingersBtnName.Clear();
    }

    #region Save or Load Guid Data

    /// <summary>
    /// Load Guide Data from local
    /// </summary>
    private void LoadGuideData()
    {
        // On first run the key is created with 0, so later loads take the else branch.
        if (!(PlayerPrefs.HasKey(_guideIndexStr)))
        {
            PlayerPrefs.SetInt(_guideIndexStr, 0);
            _currentGuideIndex = 0;
        }
        else
        {
            _currentGuideIndex = PlayerPrefs.GetInt(_guideIndexStr);
        }
    }

    /// <summary>
    /// Save Guide Data do local
    /// </summary>
    private void SaveGuideData()
    {
        PlayerPrefs.SetInt(_guideIndexStr, _currentGuideIndex);
    }

    #endregion

    void Update()
    {
        // P deletes the saved key and shows in-game guide 0; the in-memory index is left
        // unchanged. L runs the stage completion, including the save.
        if (Input.GetKeyDown(KeyCode.P))
        {
            PlayerPrefs.DeleteKey(_guideIndexStr);
            ShowGuideWithIndex(0);
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            CurStageGuideComplet();
        }
    }
}
