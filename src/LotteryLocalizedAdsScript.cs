/*
 * Shows one of several ad sprites when enabled and opens the matching link when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LotteryLocalizedAdsScript : MonoBehaviour {

    int index = 0;
    public Sprite[] LocalizedAds;

    void OnEnable()
    {
        if (Application.systemLanguage == SystemLanguage.Polish)
        {
            // The int Random.Range excludes its upper bound, so with five sprites this picks 0 to
            // 3; index 4 goes to other languages and needs at least five sprites.
            index = Random.Range(0, LocalizedAds.Length - 1);
        }
        else
        {
            index = 4;
        }

        gameObject.GetComponent<Image>().sprite = LocalizedAds[index];
    }

    public void OnClickInAd()
    {
        // Indexes 0 to 2 share one affiliate link, 3 has another, and 4 opens the publisher's
        // store listing.
        switch (index)
        {
            case 0:
            case 1:
            case 2:
                {
                    Application.OpenURL("http://affiliateempire.net/?a=AFFILIATE_ID&c=1796&s1=");
                } break;
            case 3:
                {
                    Application.OpenURL("http://worldlotteryclub.net/?a=AFFILIATE_ID&c=913&s1=");
                } break;
            case 4:
                {
                    AppsData.ShowPublisherApps();
                } break;
            default:
                {

                } break;
        }

    }

    public void EnableAds(bool _enable)
    {
        gameObject.SetActive(_enable);
    }
}
