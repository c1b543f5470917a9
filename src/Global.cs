/*
 * Keeps one lasting Global object across scene loads and reaches it through the static instance;
 * it holds shared controllers and sound settings, and hands out SharpSerializers for save files.
 */
using Polenter.Serialization;
using UnityEngine;

public class Global : MonoBehaviour
{
    public static Global instance;

    public MusicController musicController;
    public FadeInOut fader;
    public Leaderboard leaderboard;
    public bool SoundOn = true;
    public bool MusicOn = true;
    [HideInInspector]
    public bool isFullScreenMoviePlayed;
    [HideInInspector]
    public bool isShowingCredits;

    private void Awake()
    {
        // A second Global, such as one in a scene loaded again, destroys its own object, so the
        // first instance stays.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static SharpSerializer CreateSharpSerializer()
    {
        return new SharpSerializer();
    }
}
