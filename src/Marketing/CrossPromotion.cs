/*
 * Full-screen promotion that pauses the game while shown. Awake resets the NextAd counter that
 * ExampleLevelController watches, then picks a random other game whose image exists in Resources
 * and sets Time.timeScale to 0. closeAd, also called after the store page opens, restores
 * timeScale 1 and destroys the object; with no other game available it runs at once.
 */
using UnityEngine;
using UnityEngine.UI;
using Marketing;

namespace Marketing
{
    public class CrossPromotion : MonoBehaviour
    {

        public Games actualGame;
        public Image adImage;


        int whichGame;

        void Awake()
        {
            // The int Random.Range excludes 10, so the counter restarts between 5 and 9.
            PlayerPrefs.SetInt("NextAd", Random.Range(5, 10));
            showAd();
            Debug.Log("Start CrossPromotion");
        }

        public void showAd()
        {
            if (!AppsData.IsAnyAppAvailable(actualGame))
            {

                closeAd();
                return;
            }
            do
            {
                whichGame = Random.Range(0, AppsData.gamesInfo.Length);
                adImage.sprite = Resources.Load<Sprite>(GetPromotionPath());
            } while (adImage.sprite == null || whichGame == (int)actualGame);

            Time.timeScale = 0;
        }

        string GetPromotionPath()
        {

            // The resource name is the game name plus orientation: a 1920x1080 screen gives
            // "darktowerLandscape", and an unavailable game gives just "Landscape" or "Portrait".
            return (AppsData.IsAppAvailable(whichGame) ? AppsData.gamesInfo[whichGame].name : "") + GetOrientationByResolution();

        }

        string GetOrientation()
        {
            if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft || Input.deviceOrientation == DeviceOrientation.LandscapeRight)
            {
                return "Landscape";
            }
            else
            {
                return "Portrait";
            }
        }

        string GetOrientationByResolution()
        {
            if (Screen.width > Screen.height)
            {
                return "Landscape";
            }
            else
            {
                return "Portrait";
            }
        }

        public void closeAd()
        {
            Time.timeScale = 1;
            Debug.Log("Closing");
            Destroy(this.gameObject);
        }

        public void onAdButtonPressed()
        {
            AppsData.goToShop(whichGame);
            closeAd();
        }
    }
}
