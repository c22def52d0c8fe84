/*
 * Controls the character-select screen. Awake picks the back button's size and position and the
 * coins panel scale from the screen height. Start finds scene objects, fills the four player
 * slots, turns on the shadow only for the active player, rescales the coins panel and shows the
 * total coins. Update polls the back button, which asks PlayerScene to load the map.
 */
using UnityEngine;

public class SelectUI : MonoBehaviour
{
	public GameObject backBtn;	//backBtn
	public GameObject sceneControl;
	public GameObject coinsPanel;
	public GameObject coinsLabel;
	
	public string loadScene = "map";
	private GameObject player2;
	
	//coins panel scale
	private float coinsPanelScaleF = 0.4f;
	
	/// <summary>
	/// Slot order matters: SetActivePlayer compares each index with Registry.active_player_id.
	/// </summary>
	public GameObject[] players = new GameObject[4];
	
	// Use this for initialization
	void Awake()
	{
		//adjust the popup size based on device
		bool adjustScale = true;
		if (Application.platform == RuntimePlatform.OSXEditor ||
		    Application.platform == RuntimePlatform.OSXPlayer ||
		    Application.platform == RuntimePlatform.WindowsEditor)
		{
			adjustScale = false;
		}
	
		//ipad air/retina	
		if(Screen.currentResolution.height > 1500 && adjustScale){
			// The button is moved as well as scaled so it keeps the same corner margin. At scale 1
			// the position is 112.5, and at 0.75 it is 85.
			if(backBtn){
				backBtn.transform.localScale = new Vector3(1f,1f,1f);
				backBtn.transform.localPosition = new Vector3(112.5f, -112.5f, 0f);
			}
			
			coinsPanelScaleF = 1f;
			adjustScale = false;
		}					
		
		//ipad, galaxy tab
		if(Screen.currentResolution.height > 700 && adjustScale){
			if(backBtn){
				backBtn.transform.localScale = new Vector3(0.75f,0.75f,1f);
				backBtn.transform.localPosition = new Vector3(85f, -85f, 0f);
			}
			
			coinsPanelScaleF = 0.65f;
		}     		          
	}
		
	// Use this for initialization
	void Start ()
	{
		FindUIElements();
	}
	
	// Update is called once per frame
	void Update ()
	{						
		BackBtnPressed();		
	}
	
	void BackBtnPressed(){
		VCButtonBase b = VCButtonBase.GetInstance("BackB");
		if(b && (b.PressEndedThisFrame)){ 
			if(b.TouchWasCollidingWhenPressEnded || DRUtils.EditorMode()){
				Debug.LogWarning("BackB pressed at > "+Time.time);								
				
				if(sceneControl)
				{					
					sceneControl.GetComponent<PlayerScene>().LoadMap();
				}
			}
		}		
	}	
		
	//find ui elements
	void FindUIElements(){		
		sceneControl = GameObject.Find("Scene Control (player)");
		
		if(sceneControl){
			for(int i=0;i < players.Length;i++){
				// PlayerScene.players needs at least as many entries as this array; each null
				// entry is filled by the name lookups below.
				players[i] = sceneControl.GetComponent<PlayerScene>().players[i];
			}
		}		
		
		//if sceneControl player did not work
		if(!players[0])
			players[0] = GameObject.Find("emma_2");
		
		if(!players[1])
			players[1] = GameObject.Find("kim");
		
		if(!players[2])
			players[2] = GameObject.Find("Eva");
		
		if(!players[3])
			players[3] = GameObject.Find("mike");
		 
		SetActivePlayer();
		
		//rescale coins
		coinsPanel = GameObject.Find ("Coins Panel");
		if(coinsPanel){
			RescaleCoinsPanel();
		}	
		
		coinsLabel = GameObject.Find ("coins-lbl");
		if(coinsLabel){
			coinsLabel.GetComponent<UILabel>().text = CoinManager.GetInstance().GetTotalCoins().ToString();
		}
							
		//find players			
		player2 = GameObject.Find("kim");
	}	
	
	/// <summary>
	/// Keeps the panel's x distance in proportion to its scale, and sets y to half the new x minus
	/// 10. For example, scale 0.4 at x 200 with a new scale of 1 gives x = 200 × 1 / 0.4 = 500 and
	/// y = 500 / 2 − 10 = 240.
	/// </summary>
	private void RescaleCoinsPanel(){				
		//calculate new positions
		float coinsScale = coinsPanel.transform.localScale.x;
		float coinsPosition = coinsPanel.transform.localPosition.x;
		
		float newScale = coinsPanelScaleF;				
		coinsPanel.transform.localScale = new Vector3(newScale, newScale, 1f);
		
		float newPosition = coinsPosition * newScale / coinsScale;
		coinsPanel.transform.localPosition = new Vector3(newPosition, newPosition / 2f - 10f, coinsPanel.transform.localPosition.z);		
	}
		
	/// <summary>
	/// Only the slot whose index equals Registry.active_player_id has its shadow enabled. Empty
	/// slots, and players without an FS_ShadowSimple, are skipped.
	/// </summary>
	public void SetActivePlayer(){		
		for(int i=0;i < players.Length;i++){
			if(players[i] && players[i].GetComponent<FS_ShadowSimple>()){
				players[i].GetComponent<FS_ShadowSimple>().enabled = (i == Registry.active_player_id);
			}
		}
	}
}
