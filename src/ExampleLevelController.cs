/*
 * Every frame, spawns the Ads prefab while NextAd is at or below zero and neither like nor rate
 * was done.
 */
using UnityEngine;

public class ExampleLevelController : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {
        if (PlayerPrefs.GetInt("NextAd", 5) <= 0 && !SomethingFor.IsLiked() && !SomethingFor.IsRated())
        {
            Instantiate(Resources.Load("Ads"));
        }
    }
}
