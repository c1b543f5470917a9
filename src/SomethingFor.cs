/*
 * Records in PlayerPrefs whether the like and rate pages were opened; each flag is set to 1 and
 * saved right after its page opens, whatever the user then does there.
 */
using UnityEngine;

public class SomethingFor
{

    public static bool IsLiked()
    {
        return PlayerPrefs.GetInt("SomethingForLiked") == 1;
    }

    public static bool IsRated()
    {
        return PlayerPrefs.GetInt("SomethingForRated") == 1;
    }

    public static void OpenLike(Games game)
    {
        AppsData.GoToLikeSite((int)game);
        PlayerPrefs.SetInt("SomethingForLiked", 1);
        PlayerPrefs.Save();
    }

    public static void OpenRate(Games game)
    {
        AppsData.GoToAppRate((int)game);
        PlayerPrefs.SetInt("SomethingForRated", 1);
        PlayerPrefs.Save();
    }

}
