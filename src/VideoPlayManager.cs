/*
 * Limits rewarded-video views per UI position, keeping a remaining count for each slot in a static
 * array that is loaded from PlayerPrefs on Awake and saved back after every change. PlayVideo
 * checks the count, pauses time and mutes background music, then either shows the platform ad
 * through GMGSDK.ShowAdAndVideo or, in the Windows editor, counts the view at once. A successful
 * view decrements the slot and runs the caller's action before time and volume are restored.
 * ClearData refills every slot from MAX_NUM_EVERY.
 */
using UnityEngine;

public class VideoPlayManager : MonoBehaviour {
    static string SAVE_VIDEO = "video";

    /// <summary>
    /// Index 0 is 0, so a position of 0 gets no views.
    /// </summary>
    static int[] MAX_NUM_EVERY = { 0, 10, 10, 10, 10, 10, 10, 10, 10, 10 };
    //编辑器测试使用
    static int editorVideoNum = 10;
    //剩余观看各界面观看广告的次数
    static int[] remainNum;

	// Use this for initialization
	void Awake () 
    {
        Debug.Log("here111111");
        ReadData();
	}

    static public bool haveVideo()
    {
        return true;
    }
    /// <summary>
    /// 看视频
    /// 为便于测试，目前编辑器模式下直接做减法处理，打包时候调用对应平台的接口，如果看完视频则减法
    /// </summary>
    static public void PlayVideo(int position, UnityEngine.Events.UnityAction videoOverAction)
    {
        Debug.Log("haveVideo:" + haveVideo() + " GetPanelRemainVideoTimes" + GetPanelRemainVideoTimes(position));
        // The count is checked before anything pauses; e.g. position -3 reads slot 3, which starts
        // at 10, and once that slot reaches 0 only the limit tip is shown.
        if (haveVideo() && GetPanelRemainVideoTimes(position) > 0)
        {
            Time.timeScale = 0;
            MusicMgr.instance.SetBgmVolume(0);
            Resources.UnloadUnusedAssets();

            if (Application.platform != RuntimePlatform.WindowsEditor)
            {
                // Only a Succ result spends a view and calls videoOverAction; Limted, NotAct and
                // other codes just show a tip.
                GMGSDK.ShowAdAndVideo(position, (issuccess, type, code, remaintime) =>
                {
                    if (type != PushType.Video)
                        return;
                    if (code == AdPlayResultCode.Limted)
                    {
                        UImgr.instance.ShowTips("今天观看视频次数已达上限，请明天再来！");
                    }
                    else if (code == AdPlayResultCode.Succ)
                    {
                        ReduceRemainTimes(position);
                        videoOverAction();
                    }
                    else if (code == AdPlayResultCode.NotAct)
                    {
                        UImgr.instance.ShowTips("看完视频才能领取钻石！");
                    }
                    else
                    {
                        Debug.LogError(string.Format("失败原因{0}+{1}+{2}+{3}+{4}", issuccess, type, code, remaintime, position));
                        UImgr.instance.ShowTips("当前视频播放失败，请稍后再试！");
                    }
                    Time.timeScale = 1;
                    MusicMgr.instance.SetBgmVolume(1.0f);
                });
            }
            else
            {
                ReduceRemainTimes(position);
                videoOverAction();

                Time.timeScale = 1;
                MusicMgr.instance.SetBgmVolume(1.0f);
            }
        }
        else
        {
            UImgr.instance.ShowTips("今日观看次数已达上限!");
        }
    }

    /// <summary>
    /// 某个界面剩余次数
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    static public int GetPanelRemainVideoTimes(int pos)
    {
        // A negative (panel) position uses the slot of its absolute value.
        return remainNum[Mathf.Abs(pos)];
    }

    static private void ReduceRemainTimes(int pos)
    {
        remainNum[Mathf.Abs(pos)]--;
        SaveData();
    }

    static public void ClearData()
    {
        // Clone gives remainNum its own copy, so decrements never change MAX_NUM_EVERY.
        remainNum = (int[])MAX_NUM_EVERY.Clone();
        SaveData();
    }

    static void SaveData()
    {
        // Saved as comma-separated counts, index = position.
        PlayerPrefs.SetString(SAVE_VIDEO, string.Join(",", remainNum));
    }

    void ReadData()
    {
        string savedData = PlayerPrefs.GetString(SAVE_VIDEO, string.Empty);
        // With no saved entry, every position starts at its MAX_NUM_EVERY value.
        if (savedData == string.Empty)
        {
            remainNum = (int[])MAX_NUM_EVERY.Clone();
        }
        else
        {
            // Each field becomes one count in saved order; a field that is not an integer makes
            // int.Parse throw.
            remainNum = System.Array.ConvertAll(savedData.Split(','), int.Parse);
        }
    }
}
