using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers shared by the game scripts.
/// </summary>
public static class GameHelper
{
    const string m_chineseDigits = "零一二三四五六七八九";
    static readonly string[] m_chineseUnits = { "", "十", "百", "千" };

    /// <summary>
    /// SetActive that does nothing for a null or destroyed object.
    /// </summary>
    public static void SetActiveSafely(GameObject go, bool active)
    {
        if (go != null)
        {
            go.SetActive(active);
        }
    }

    /// <summary>
    /// Sets the image's sprite by name, loaded from Resources.
    /// </summary>
    public static void SetSprite(Image img, string spriteName)
    {
        img.sprite = Resources.Load<Sprite>(spriteName);
    }

    public static bool GetIsPlayer(this Component c)
    {
        return GameManager.GetIsPlayer(c);
    }

    /// <summary>
    /// "25" -> "二十五", "105" -> "一百零五", "10" -> "十" (0 to 9999).
    /// </summary>
    public static string SetStringToChinese(this string s)
    {
        int num = int.Parse(s);
        if (num == 0)
        {
            return "零";
        }
        string result = "";
        bool needZero = false;
        int unit = 1000;
        for (int i = 3; i >= 0; i--, unit /= 10)
        {
            int digit = num / unit % 10;
            if (digit == 0)
            {
                // A zero is read once, and only between two non-zero digits.
                needZero = result.Length > 0;
                continue;
            }
            if (needZero)
            {
                result += "零";
                needZero = false;
            }
            result += m_chineseDigits[digit] + m_chineseUnits[i];
        }
        // 10 to 19 are read without the leading "one": 十, 十五.
        if (num >= 10 && num < 20)
        {
            result = result.Substring(1);
        }
        return result;
    }
}
