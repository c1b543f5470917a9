/*
 * Shows a window by setting its anchored position to zero and hides it by moving it back to the
 * position it had before it was shown. That position is recorded in Awake and again on every show.
 * Hiding does nothing while a full-screen movie is playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameWindow : MonoBehaviour
{
    private Vector3 startPositionVector3;

    private RectTransform rectTransform;

    public bool isShowed;

    void Awake()
    {
        rectTransform = gameObject.GetComponent<RectTransform>();
        startPositionVector3 = rectTransform.anchoredPosition;
    }

    public virtual void ShowWindow()
    {
        if (rectTransform != null)
        {
            startPositionVector3 = rectTransform.anchoredPosition;
            rectTransform.anchoredPosition = Vector2.zero;

            isShowed = true;
        }
    }

    public virtual void HideWindow()
    {
        if (Global.instance.isFullScreenMoviePlayed)
        {
            return;
        }
        rectTransform.anchoredPosition = startPositionVector3;
        isShowed = false;
    }

}
