/*
 * Fades a UI window through its CanvasGroup: ShowWindow and HideWindow start 0.2-second iTween
 * value tweens that call changeAlpha by name on each update, and the Instant methods set the end
 * state directly. Awake must have cached the CanvasGroup before any of these run.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (CanvasGroup))]
public class MenuWindow : MonoBehaviour {
	CanvasGroup canvasGroup;
	public void Awake () {
		
		canvasGroup = GetComponent<CanvasGroup>();
		
		
	}
	
	
	public virtual void ShowWindow()
	{

		Hashtable tweenProperites = new Hashtable();
		
		tweenProperites.Add("from", 0);
		tweenProperites.Add("to", 1);
		tweenProperites.Add("time", 0.2f);
		tweenProperites.Add("onupdate", "changeAlpha");
		
		iTween.ValueTo(gameObject, tweenProperites);
		
	}
	
	public void HideWindow()
	{
		
		
		Hashtable tweenProperites = new Hashtable();
		
		tweenProperites.Add("from", 1);
		tweenProperites.Add("to", 0);
		tweenProperites.Add("time", 0.2f);
		tweenProperites.Add("onupdate", "changeAlpha");
		
		iTween.ValueTo(gameObject, tweenProperites);
		
	}
	
	
	public void changeAlpha( float newValue)
	{
		
		
		
		canvasGroup.alpha = newValue	;
		
		
		
		
		
		// Input is taken only at full opacity; during a fade and when hidden, raycasts pass
		// through.
		if (newValue == 1f)
		{
			canvasGroup.blocksRaycasts = true;
		}
		else if (newValue == 0.0f)
		{
			
			canvasGroup.blocksRaycasts = false;
			
		}
		else
		{
			canvasGroup.blocksRaycasts = false;
			
			
		}
		
		
		
	}
	
	public bool IsHided()
	{
		
		// Exact comparison, relying on the hide tween finishing at exactly 0.
		return canvasGroup.alpha == 0f;
		
		
	}
	
	public virtual void InstantShowWindow()
	{
		
		canvasGroup.alpha = 1f;
		
		
		canvasGroup.blocksRaycasts = true;
		
	}
	public virtual void InstanstHideWindow()
	{
		
		
		canvasGroup.alpha = 0f;
		
		
		
		canvasGroup.blocksRaycasts = false;
		
		
	}
}
