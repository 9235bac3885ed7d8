using UnityEngine;
using System.Collections;

/// <summary>
/// The player's progress in PlayerPrefs: the best star of each level and the last level started.
/// </summary>
public static class JModel
{
    public const int totalLevel = 50;

    public static void SaveNearLv(int lv)
    {
        PlayerPrefs.SetInt("nearLv", lv);
    }

    public static int GetNearLv()
    {
        return PlayerPrefs.GetInt("nearLv", 1);
    }

    /// <summary>
    /// 0 to 3; 0 when the level has not been passed.
    /// </summary>
    public static int GetStar(int lv)
    {
        return PlayerPrefs.GetInt("star" + lv, 0);
    }

    /// <summary>
    /// Keeps the better star of the level; with upload, sends all stars to the score server.
    /// </summary>
    public static void SaveScore(int lv, int star, bool upload)
    {
        if (star > GetStar(lv))
        {
            PlayerPrefs.SetInt("star" + lv, star);
        }
        if (upload)
        {
            HTTPMng.instance.UploadScore(BlueToothManager.instance.did, () => { });
        }
    }

    /// <summary>
    /// The highest playable level: one past the highest level with a star, at most totalLevel.
    /// </summary>
    public static int GetMaxLv()
    {
        int max = 1;
        for (int lv = 1; lv <= totalLevel; lv++)
        {
            if (GetStar(lv) > 0)
            {
                max = lv + 1;
            }
        }
        return Mathf.Min(max, totalLevel);
    }

    public static bool isUnLock(int lv)
    {
        return lv <= GetMaxLv();
    }

    /// <summary>
    /// Level number as string to star, for every level with a star.
    /// </summary>
    public static Hashtable GetStars()
    {
        Hashtable stars = new Hashtable();
        for (int lv = 1; lv <= totalLevel; lv++)
        {
            int star = GetStar(lv);
            if (star > 0)
            {
                stars[lv.ToString()] = star;
            }
        }
        return stars;
    }

    /// <summary>
    /// Stores stars in the shape of GetStars; numbers decoded from JSON arrive as double.
    /// </summary>
    public static void SaveStars(Hashtable stars)
    {
        foreach (DictionaryEntry e in stars)
        {
            SaveScore(int.Parse((string)e.Key), System.Convert.ToInt32(e.Value), false);
        }
    }
}
