/*
 * Drives two Animator layer weights: layer 1 is full or zero depending on talk, and layer 2 takes
 * emotion. Update rewrites both every frame, so setting the public fields is enough. Each layer is
 * skipped when the Animator has too few layers.
 */
using UnityEngine;

public class AnimLayerSwich : MonoBehaviour {

    private Animator character_anim;
	
	public 	bool	talk 		= true;
	public 	float	emotion		= 0f;
	public 	bool	rankos		= false;
	public 	bool	galva		= false;
	public 	bool	kojos		= false;
	public 	bool	special		= false;

	// Use this for initialization
	void Start () {
		character_anim = GetComponent<Animator>();
		
		Talk(talk);
	}
	
	// Update is called once per frame
	void Update () {
		if(character_anim.layerCount >= 2)
			character_anim.SetLayerWeight(1, BoolToInt(talk));
		
		if(character_anim.layerCount >= 3)
			character_anim.SetLayerWeight(2, emotion);
	}
	
	
	/// <summary>
	/// Applies the weight at once instead of waiting for Update, and stores the flag so that Update
	/// keeps it.
	/// </summary>
	public void Talk(bool param)
	{
		if(character_anim.layerCount >= 2)
		{
			if(param)
				character_anim.SetLayerWeight(1, 1);
			else
				character_anim.SetLayerWeight(1, 0);
		}
		
		this.talk = param;
	}
	
	private int BoolToInt(bool param)
	{
		return param ? 1 : 0;
	}
}
