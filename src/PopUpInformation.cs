/*
 * Floating popup that shows a signed value with an item icon, or a plain message, then drifts
 * upward and fades out. Start launches two iTween animations together: a four-second rise of 0.6
 * units and a two-second fade of alpha from 1 to 0, delivered to changeAlpha by name. Update
 * destroys the popup once alpha is zero, so the fade ends it before the rise completes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopUpInformation : MonoBehaviour
{
	public Text valueText;
    public Image itemIcon;

    public Items item;
	public Sprite[] sprites;

    private GameObject target;

    private RectTransform rectTransform;
    private CanvasGroup canvasGroup;

    public void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    // Use this for initialization
	private void Start ()
    {
        rectTransform = GetComponent<RectTransform>();

        target = GameObject.FindGameObjectWithTag("Player");

        StartPopUp();
	}

    public void StartPopUp()
    {
        MovePopupUp();
        HideObject();
    }

	public void SetPopUpInformations(int value, Items item)
	{
		// Zero and positive values show in white; negatives such as -1 show in red.
		if (value >= 0)
		{
		    valueText.color = Color.white;
		}
		else
		{
		    valueText.color = Color.red;
		}

		valueText.text = value.ToString();
        // The enum's integer value indexes sprites, so the array must follow the order of Items
        // and cover every value used.
        itemIcon.sprite = sprites[(int)item];
	}

    public void SetPopUpInformations(string text)
    {
        valueText.color = Color.white;
        valueText.text = text;
        // A fully transparent icon hides the icon for text-only messages.
        itemIcon.color = new Color(1f, 1f, 1f, 0f);
    }

	private void MovePopupUp()
	{
		iTween.MoveBy(gameObject, iTween.Hash("y", 0.6f, "time", 4f, "easetype", iTween.EaseType.easeOutCubic));
	}

	private void Update()
	{
	    if (canvasGroup.alpha == 0)
	    {
	        Destroy(gameObject);
	    }
	}

    private void SetPopUpPosition()
    {
        if (target != null)
        {
            rectTransform.position = target.transform.position;
        }
    }

    public void HideObject()
    {
        Hashtable hash = new Hashtable();
        hash.Add("from", 1);
        hash.Add("to", 0);
        hash.Add("time", 2.0f);
        // iTween calls the method with this name on every update, so renaming changeAlpha stops
        // the fade and the popup is never destroyed.
        hash.Add("onupdate", "changeAlpha");

        iTween.ValueTo(gameObject, hash);
    }

    public void changeAlpha(float newValue)
    {
        canvasGroup.alpha = newValue;
    }
}
