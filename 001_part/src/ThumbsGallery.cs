/*
 * Cycles two UISprites through images named thumbPrefix plus 1 to thumbCount. Every delayTime
 * seconds the top sprite gets the next image and HOTween fades it in. The bottom sprite then takes
 * that image, and the top sprite goes transparent again.
 */
using UnityEngine;
using Holoville.HOTween;

public class ThumbsGallery : MonoBehaviour 
{
	public  GameObject	thumb0;
	public  GameObject	thumb1;
	public  int 		thumbCount	= 4;
	public 	int			currentThumb = 1;
	public	string		thumbPrefix = "apps-thumb";
	public	int			delayTime = 3;
	public	int			transitionTime = 1;
	
    void Start () 
	{		
		FindUIElements();
		Invoke("GetNextThumb", delayTime);
    }
	
    void Update()
	{	
    }
	
	
	
	
	void GetNextThumb()
	{
		// Wraps after thumbCount: with 4, currentThumb 4 becomes 1, which gives apps-thumb1.
		currentThumb = (currentThumb < thumbCount) ? (currentThumb + 1) : 1;
	
		if(thumb1)
		{
			thumb1.GetComponent<UISprite>().spriteName = thumbPrefix + currentThumb;
		
			TweenParms parms = new TweenParms();
			parms.Prop("alpha", 1);
			parms.OnComplete(TransitionComplete);
			
			// The loop continues only through TransitionComplete. Without thumb1 no tween runs, so
			// the cycle stops after one step.
			HOTween.To(thumb1.GetComponent<UISprite>(), transitionTime, parms);
		}
			
	}
	
	
	
	
	void TransitionComplete()
	{
		if(thumb0)
		{
			thumb0.GetComponent<UISprite>().spriteName = thumbPrefix + currentThumb;
		}
		
		if(thumb1)
		{
			thumb1.GetComponent<UISprite>().alpha = 0f;
		}
		
		Invoke("GetNextThumb", delayTime);
	}
	
	
	
	
	
	
	void FindUIElements()
	{
		thumb0 = GameObject.Find("thumb_0");
		if(thumb0)
		{
			thumb0.GetComponent<UISprite>().spriteName = thumbPrefix + currentThumb;
		}
		
		thumb1 = GameObject.Find("thumb_1");
		if(thumb1)
		{
			thumb1.GetComponent<UISprite>().spriteName = thumbPrefix + currentThumb;
			thumb1.GetComponent<UISprite>().alpha = 0f;
		}
	}
}
