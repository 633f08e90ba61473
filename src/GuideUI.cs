/*
 * One guide overlay, created by GuideMgr stretched over a panel. ShowGuid decides whether to show
 * a blocking background and lift the target button above it with an override Canvas. It attaches
 * the finger to the button, hooks the button's click, and plays the talks one at a time through
 * the continue button while managing Time.timeScale. Panel guides advance GuideMgr's step on
 * button click. Road guides restore time, hand any trial role switch to GameManager, return the
 * button to normal sorting and destroy themselves. The talk list passed in is consumed, not
 * copied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuideUI : MonoBehaviour {

    #region UI指导

    // if contanier is btn show all, others show only finger
    public GameObject _contanier;

    public GameObject _fingerObj;

    public GameObject _blackBackground;

    public bool _isForceGuide;

    // show goal
    public Text _dialgueText;

    // for show talk's player
    public GameObject[] _dialguePlayers;

    /// <summary>
    /// Fetched from _contanier in AddFinger; it is null when the container has no Button, and then
    /// no click listener is hooked.
    /// </summary>
    private Button _curButton;

    // continue button
    public Button _btnClickToNext;

    private Animator _curAnimator;

    public Transform[] _dirctionTrans;

    // show talks
    private List<TalkContext> _talkContexts;

    /// <summary>
    /// True for guides shown during a run. It turns the background transparent, pauses the game
    /// when there are no talks, and routes the button click to RoadGuideButtonCallBack.
    /// </summary>
    public bool _inRoad;

    public bool _isNoButtonGuide;

    public Vector3 _fingerPositionOffect = Vector3.zero;

    public void ShowGuid(List<TalkContext> talkContexts, bool onlyAddFinger = false)
    {
        _fingerObj.SetActive(false);

        // The background blocks input for a forced guide with a button, or for any road guide; for
        // example, a non-forced panel guide hides it.
        if ((_isForceGuide && !_isNoButtonGuide) || _inRoad)        // 只有缩放没装备武器  启用黑色背景禁用其他点击
        {
            _blackBackground.SetActive(true);           //为缩放时的UI指导，出现透明的背景图
            if (_inRoad)  //is in road, set alpha 0
            {
                Image image = _blackBackground.GetComponent<Image>();
                image.color = new Color(1f, 1f, 1f, 0f);

            }

            // An override-sorting Canvas at order 100 draws the button above the blocker. The
            // GraphicRaycaster keeps it clickable. In road, with talks, this waits for the last talk.
            if (_contanier && (!_inRoad || talkContexts.Count == 0))
            {
                Canvas canvas = _contanier.GetComponent<Canvas>();

                if (canvas == null)
                {
                    canvas = _contanier.AddComponent<Canvas>();
                    _contanier.AddComponent<GraphicRaycaster>();
                }

                canvas.overrideSorting = true;
                canvas.sortingOrder = 100;
            }
        }
        else
        {
            _blackBackground.SetActive(false);
        }

        // A guide without a button gets no finger and no listener, since AddFinger reads
        // _contanier.
        if (!_isNoButtonGuide)
        {
            AddFinger();

            if (!onlyAddFinger)  //解决特殊情况 如果是UI里的新手指导，没有新手任务，但是我又需要指导（下回新手指导），后面会自动增加一个指手
            {
                if (_curButton)
                {
                    if (!_inRoad)
                    {
                        _curButton.onClick.AddListener(ButtonOnClickCallBack);
                    }
                    else
                    {
                        _curButton.onClick.AddListener(RoadGuideButtonCallBack);
                    }
                }
            }
        }

        // While talks play, the finger stays hidden; for button guides, ClickToNext shows it again
        // after the last talk.
        if (talkContexts.Count > 0)
        {
            _talkContexts = talkContexts;
            _fingerObj.SetActive(false);
            _btnClickToNext.onClick.AddListener(ClickToNext);
            ShowTalk();
        }
        else   // 缩放指导的时候直接跳到这里  点击地图按钮出发指导
        {
            // A road guide with no talks and a button pauses the game until
            // RoadGuideButtonCallBack sets the time scale back to 1; without a button, time keeps
            // running.
            if (_inRoad)
            {
                if (!_isNoButtonGuide)  // 开局缩放指导不能停
                {
                    Time.timeScale = 0f;
                }
                else
                {
                    Time.timeScale = 1f;
                }
            }

            // The dialogue box is hidden because there is nothing to say.
            _btnClickToNext.transform.parent.gameObject.SetActive(false);
        }
    }

    private void AddFinger()
    {
        // The finger is reparented to the button's container, so it moves with that container and
        // is destroyed along with it.
        _curButton = _contanier.GetComponent<Button>();
        _fingerObj.SetActive(true);
        _fingerObj.transform.parent = _contanier.transform;
        // The offset from GuideContext._fingerPosition is applied in the container's local space;
        // zero places the finger at the container's pivot.
        _fingerObj.transform.localPosition = _fingerPositionOffect;
        _fingerObj.transform.localScale = Vector3.one;
    }

    private bool ShowTalk()
    {
        //handle talk
        if (_talkContexts.Count <= 0)
        {
            // ClickToNext treats a false result as the end of the talks.
            return false;
        }

        // Each role's _headId must be a valid index into _dialguePlayers.
        TalkContext talkContext = _talkContexts[0];
        _dialgueText.text = talkContext._dialogue;

        //show roles
        for (int i = 0; i < _dialguePlayers.Length; i++)
        {
            // Every head is hidden first, so only this talk's roles remain visible.
            _dialguePlayers[i].SetActive(false);
        }

        foreach (var role in talkContext._dialogueRoles)
        {
            _dialguePlayers[role._headId].SetActive(true);
            _curAnimator = _dialguePlayers[role._headId].GetComponent<Animator>();
            _curAnimator.SetInteger("Action", role._actionId);
            // LEFT goes under _dirctionTrans[0] and any other direction under _dirctionTrans[1].
            // Zeroing the local position and rotation snaps the head onto that anchor.
            if (role._headDirction == TalkContext.HEAD_DIRECTION.LEFT)
            {
                _dialguePlayers[role._headId].transform.parent = _dirctionTrans[0].transform;
            }
            else
            {
                _dialguePlayers[role._headId].transform.parent = _dirctionTrans[1].transform;
            }
            _dialguePlayers[role._headId].transform.localPosition = Vector3.zero;
            _dialguePlayers[role._headId].transform.localRotation = Quaternion.Euler(Vector3.zero);
        }

        //remove this once
        _talkContexts.RemoveAt(0);

        // Pausing is decided per talk, so a talk that does not pause resumes the time scale that
        // an earlier talk stopped.
        if (talkContext._isPauseGame)
        {
            StartCoroutine(DelayPauseGame());
        }
        else
        {
            Time.timeScale = 1f;
        }

        return true;
    }

    private IEnumerator DelayPauseGame()
    {
        // If the game is already paused, nothing changes; otherwise it pauses immediately.
        if (Time.timeScale == 0)
        {
            yield break;
        }

        Time.timeScale = 0;
        yield return new WaitForEndOfFrame();
    }

    //callback from continue button
    private void ClickToNext()
    {
        // A false result means the last talk has already been shown.
        if (!ShowTalk())
        {
            GuideMgr.Instance._disControl = false;   // 指导结束

            // A guide without a button ends completely: time resumes, and both the finger and this
            // overlay are destroyed.
            if (_isNoButtonGuide)
            {
                Time.timeScale = 1f;    // 开局指导结束后恢复
                Destroy(_fingerObj);
				Destroy(this.gameObject);

                if (GameManager.instance != null)
                {
                    if (GameManager.instance.beginGuideTrialRole)
                    {
                        // 说明开局新手指导有试用思路，指导说完后使用思路切换
                        GameManager.instance.beginGuideTrialRole = false;
                        GameManager.instance.SetTrialRoleInGuide();
                    }
                }

                if (FightUIPanelMgr.instance != null)     //if not switch role in guide  ，关闭黑色背景
                {
                    if (!GameManager.instance.guideChangeRole)
                    {
                        FightUIPanelMgr.instance.SetActiveFightUIBackImg(false);
                    }
                }
            }
            else
            {
                // A forced guide keeps the current time scale. A non-forced one resumes time and
                // stops any pending DelayPauseGame.
                if (!_isForceGuide)          // 缩放指导时候不停
                {
                    Time.timeScale = 1f;    // 结束后恢复
                    StopAllCoroutines();
                }

                // The finger reappears on the button, and the talk box is hidden.
                _fingerObj.SetActive(true);
                _btnClickToNext.transform.parent.gameObject.SetActive(false);

                // A road guide lifts the button only now, matching ShowGuid, which skips the lift
                // while talks remain.
                if (_inRoad)
                {
                    // 对话结束后缩放button恢复操作
                    Canvas canvas = _contanier.GetComponent<Canvas>();

                    if (canvas == null)
                    {
                        canvas = _contanier.AddComponent<Canvas>();
                        _contanier.AddComponent<GraphicRaycaster>();
                    }

                    canvas.overrideSorting = true;
                    canvas.sortingOrder = 100;
                }
            }
        }
    }

    //callback from contanier button
    private void ButtonOnClickCallBack()
    {
        // Completion of a panel step: the index advances in memory and the listener is removed, so
        // later clicks do not advance it again. This overlay stays in place.
        GuideMgr.Instance._disControl = false;
        GuideMgr.Instance.CurGuideComplet();

        if (_curButton)
        {
            _curButton.onClick.RemoveListener(ButtonOnClickCallBack);
        }
    }

    // 缩放指导点击按钮后回调
    private void RoadGuideButtonCallBack()
    {
        if (GameManager.instance != null)
        {
            if (GameManager.instance.beginGuideTrialRole)
            {
                GameManager.instance.beginGuideTrialRole = false;         // 指导对话
                GameManager.instance.SetTrialRoleInGuide();
            }
        }

        if (FightUIPanelMgr.instance != null)
        {
            if (!GameManager.instance.guideChangeRole)
            {
                FightUIPanelMgr.instance.SetActiveFightUIBackImg(false);
            }
        }

        // Unpauses the game that ShowGuid or a talk paused.
        Time.timeScale = 1f;
        GuideMgr.Instance._disControl = false;

        if (_inRoad)
        {
            Canvas canvas = _contanier.GetComponent<Canvas>();

            if (canvas == null)
            {
                canvas = _contanier.AddComponent<Canvas>();
                _contanier.AddComponent<GraphicRaycaster>();
            }

            // The Canvas is kept but its sorting is reset, so the button no longer draws above
            // other UI.
            canvas.overrideSorting = false;
            canvas.sortingOrder = 1;
        }

        if (_curButton)
        {
            _curButton.onClick.RemoveListener(RoadGuideButtonCallBack);
        }

        // The finger is destroyed separately because AddFinger parented it to the container, not
        // to this overlay.
        Destroy(_fingerObj);
        Destroy(this.gameObject);
    }

    #endregion

}
