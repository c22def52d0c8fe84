using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
#if  (UNITY_IOS || UNITY_ANDROID) || UNITY_BLACKBERRY || (UNITY_WP8 || UNITY_WP8_1)
using ns.elanmanager;
using ns.billing;
#endif


public class Registry : MonoBehaviour {

	//root
	public static AxisTrigger activeAxis;
	
	public static float camFollow_Y;			//staigus kameros judesys kylant ir krentant

	public static bool _debug = false;						//pranesimai apie zaidejo pozicija, krintancio kvadrato pozicija
	public static bool appPreparedToQuit = false; 	//app will close message handling
	public static bool exit = true;							//virsutinis meniu mygtukas, false reiskia, kad yra paspausti pradzia ir zaidimo mygtukai
	public static bool audioOn = true;					//leisti/neleisti muzika
	public static bool showControls = true;		//rodo/nerodo valdymo mygtukus
	public static bool timeBonus = false;				//kai yra true kasdien suskaiciuojami prasibegimo balai
	
	public static float levelTime = 0f;					//uzpraleistas levelio laikas
	public static bool firstTimeInMenu = true;	//kai meniu paleidziamas pirma karta nerodo zaidimu mygtuku
	public static bool levelFinished = false; 	//kai praejus checkpoint pabaigiamas bieznis zaidimas
	public static bool pausePopup = false;
  public static bool quitPopup = false;
	
	public static int score = 0;
	public static int totalScore = 0;
	public static int score2 = 0;
	
	public static bool showIconsBalloon = false;//kai luzta
	public static GameObject player;						//to please AxisTrigger.cs
	public static int activeSavePos = 0;				//saugumo kamuolio pozicija

	public static string playerMovementAxis;		//zaidejo juodimosi kryptis X arba Z
	public static float playerDirection;				//zaidejo juodimosi kryptis
	public static string purchaseBtn;
	public static string bandymai = "Vector3.one";

public static float achievementScorePercentage = 0.8f;//procentais, koliekciniu monetu procentas, kuri turi ziureti, kad gautu zvaigzdute



	public int activePlayerId = 0;
	
	public GameObject[] players = new GameObject[3];

	public GameObject coinPrefab; //auksine!

	CoinGuide coin_guide_data;
	public GameObject[] coins;

	public static GameObject dropCoin;

	public static int sceneIndex = -1;

	public static int MIESTAS_INDEX = 0;
	public static int SACHTA_INDEX = 1;
	public static int MISKAS_INDEX = 2;
	public static int REKLAMA_INDEX = 3;
	public static int FABRIKAS_INDEX = 4;
	public static int FABRIKAS_2_INDEX = 5;
	public static int PELKE_INDEX = 6;
	public  static int OLA_INDEX = 7;
	public  static int NAMAS_INDEX = 8;
	public  static int SAPNAS_INDEX = 9;
	public  static int HROTORG_INDEX = 10;
	
	public static int INTRO_INDEX = 20;
	
	public static float MIESTAS_TIME = 100.0f;
	public static float SACHTA_TIME = 180.0f;
	public static float MISKAS_TIME = 225.0f;
	public static float FABRIKAS_TIME = 155.0f;
	public static float FABRIKAS_2_TIME = 230.0f;
	public static float PELKE_TIME = 130.0f;
	public  static float OLA_TIME = 180.0f;
	public  static float NAMAS_TIME = 470.0f;
	public  static float SAPNAS_TIME = 135.0f;
	public  static float HROTORG_TIME = 190.0f;
	
	
	public static int MEDIUM_QUALITY = 0;
	public static int LOW_QUALITY = 1;
	public static int HIGH_QUALITY = 2;

	public static int currentQuality = MEDIUM_QUALITY; 
	
	public static int[] levelStars = new int[11];
	public static int[] levelLocked = new int[11];
	
	public static Vector3 diffPos;
	
	public static float COLLECT_COIN_AUDIO_VOLUME = 0.8f;
	
	public static GameObject scene = null;
	public static GameObject settings = null;


public static List<Hashtable> playerData = new List<Hashtable>();

void Awake(){

playerData.Clear();//pasialinam duomenis is zaidimo i zaidima


activeSavePos = 0;
playerData.Add(new Hashtable());//itraukiam pirmaji nuostabini kamuoli

//set the player with id = activePlayerId
		
 

if (!testPlayer){
	activePlayerId = active_player_id;
}
		
SetPlayer(activePlayerId,true);	
		
//set this as setting object
settings = this.gameObject;

}


	// Use this for initialization
void Start () {
	
	if (!players[0]){
		players[0] = GameObject.FindWithTag("Player");
		SetPlayer(activePlayerId,true);	
	}
	
	Debug.Log("Registry.player = "+player);
	
	for (int i=0;i < players.Length;i++){
		
		if (players[i]){
			players[i].GetComponent<BotCtrl>().id = i;
		}
	}
	
	scene = GameObject.FindWithTag("Scene");
	if (scene){
		if (scene.GetComponent<SceneInput>()){
			scene.GetComponent<SceneInput>().player = player;
		}
		Debug.Log("Registry.scene = "+scene.name);
	
	}else{ 
		
	  Debug.Log("Registry.scene = null");
	
	}
	
	
	GetPositions();
	
	InitCoins();
	
}
	
	// Update is called once per frame
void Update () {
	

	
}


	public static void returnActiveAxis(){
		
		if (activeAxis){
			
		}
	}




	public void InitCoins(){
		
		coins = GameObject.FindGameObjectsWithTag("coin_guide");
		
		totalScore = coins.Length;
		
		foreach(GameObject coin_obj in coins){
			
		coin_guide_data = coin_obj.GetComponent<CoinGuide>();
		
		GameObject newCoin = (GameObject)Instantiate(coinPrefab,coin_obj.transform.position,coin_obj.transform.rotation);
		
		newCoin.transform.parent = coin_obj.transform.parent;
		
		if (newCoin.GetComponent<Coin>()){
			newCoin.GetComponent<Coin>().activeAxis = (coin_guide_data.axis == CoinGuide.axisEnum.X) ? Coin.axisEnum.X : Coin.axisEnum.Z;
			newCoin.GetComponent<Coin>().positiveDirection = coin_guide_data.positiveDirection;
		}
		
		if (coin_guide_data.axis == CoinGuide.axisEnum.X){
			newCoin.transform.eulerAngles = new Vector3(0.0f,180.0f,0.0f);
		}else{
			newCoin.transform.eulerAngles = new Vector3(0.0f,90.0f,0.0f);
		}
		
		Destroy(coin_obj);

			
		}
		
		//suskurtam sauga kamuolio
		dropCoin = (GameObject)Instantiate(coinPrefab,player.transform.position + new Vector3(0.0f,2.0f,0.0f),player.transform.rotation);
		
			//jos dar nereikia 
			if (dropCoin.collider){
				dropCoin.collider.enabled = false;
			}
			dropCoin.SetActive(false);
	}




  public static int GetNextSavePos(){
  	
  	int ret;
  	
  	if (activeSavePos < playerData.Count-1){
	  	ret = ++activeSavePos;
  	}else{
	  	
	  	//pereina prie pradzios
	  	ret = 0;
  	}
  	
  	return ret;
  	
  }


  public static int GetPrevSavePos(){
  	
  	int ret;
  	
  	if (activeSavePos > 0){
	  	ret = --activeSavePos;
  	}else{
	  	//pereina prie galo
	  	ret = playerData.Count-1;
  	}
  	
  	return ret;
  	
  }







	private void GetPositions(){
		 
		//jei to levelio scenoje yra isaugota kameros pozicija - ja panaudoja
		if (scene && scene.GetComponent<PlayerPositions>()){
			
			List<Hashtable> collectionRef = scene.GetComponent<PlayerPositions>().GetData();
			
			//sukraunu visa elementu masyva, to paties levelio scenoje
			for (int i=1;i < collectionRef.Count;i++){
				playerData.Add(collectionRef[i]);
			}
			
		}			
		
	}//GetPositions





 public void SetPlayer(int id, bool eqPositions = false){
	 
	if (id < 0 || id >= players.Length){
		id = 0;
	}
	
	for (int i=0;i<players.Length;i++){
		
		if (i != id){
			
			if (players[i]){
		 		players[i].transform.parent = null;
				players[i].SetActive(false);
			}
			
		}else if (players[i]){
			   
			player = players[i];
			
			players[i].SetActive(true);
			
			Camera.main.GetComponent<CameraController>().target = players[i];
			
		}
		
		if (eqPositions && players[i] && players[0]){
			players[i].transform.position = players[0].transform.position;
		}
		
	} 
	 
 }






 public void ChangePlayer(int id){
	 
	if (id < 0 || id >= players.Length){
		id = 0;
	}
	
	if (id != activePlayerId){
	 //save current state:
	 
	 GameObject current = players[activePlayerId];
	 
	 BotCtrl currentCtrl = players[activePlayerId].GetComponent<BotCtrl>();
	 
	 Vector3 velocity 		= current.rigidbody.velocity;
	 Vector3 position 		= current.transform.position;
	 Vector3 eulerAngles 	= current.transform.eulerAngles;
	 
	 
	 bool fw					= currentCtrl.fw;
	 bool positiveDirection	= currentCtrl.positiveDirection; 
	 float deltaX 			= currentCtrl.deltaX;
	 float deltaZ 			= currentCtrl.deltaZ;
	 float yRot 			= currentCtrl.yRot;
	 float deltaAngle 		= currentCtrl.deltaAngle; 
	 string moveAxis 		= currentCtrl.moveAxis;
	 
	 if (currentCtrl.hangObj){ 
	 	currentCtrl.ReleaseHangObj();
	 }
				
	 	//naujas zaidejas
	 	activePlayerId = id;
	 
		SetPlayer(id);
		
		//update dependend game objects:
		CheckPlayerDependencies();	
	 
	 //set current state:
	 GameObject newPlayer = 	players[activePlayerId];
	 
	 BotCtrl newPlayerCtrl = players[activePlayerId].GetComponent<BotCtrl>();
	 
		 newPlayer.rigidbody.velocity 	= velocity;
		 newPlayer.transform.position 	= position;
		 newPlayer.transform.eulerAngles= eulerAngles;
	 
	 
		 newPlayerCtrl.fw					= fw;
		 newPlayerCtrl.positiveDirection	= positiveDirection; 
		 newPlayerCtrl.deltaX 				= deltaX;
		 newPlayerCtrl.deltaZ 				= deltaZ;
		 newPlayerCtrl.yRot 				= yRot;
		 newPlayerCtrl.deltaAngle 			= deltaAngle; 
		 newPlayerCtrl.moveAxis 			= moveAxis;
	 
	}//if 
	 
 }



 private void CheckPlayerDependencies(){
	 
	 if (!scene) return;

	 //SCENE >>>
	 if (scene.GetComponent<SceneInput>()){
	 	scene.GetComponent<SceneInput>().player = players[activePlayerId];
	 }else{
	 	Debug.LogWarning("'"+scene.name+"' doesn't have 'SceneInput' script attached.");
	 }
	 
	 //IF we're at Miskas scene >>>
	 if (scene.GetComponent<MiskasScene>()){
	 	scene.GetComponent<MiskasScene>().meska.GetComponent<Meska>().target = players[activePlayerId].transform;
	 }

	 //PELKE Scene

	if (scene.GetComponent<PelkeScene>()){
		scene.GetComponent<PelkeScene>().bebras.GetComponent<Bebras>().target = players[activePlayerId].transform;
	}

	 //NAMAS Scene

	if (scene.GetComponent<NamasScene>()){
		scene.GetComponent<NamasScene>().benas.GetComponent<Benas>().target = players[activePlayerId].transform;
	}


	 //HROTHORG Scene
	if (scene.GetComponent<HrotorgScene>()){
		scene.GetComponent<HrotorgScene>().hrothorg.GetComponent<HrothorgCtrl>().target = players[activePlayerId].transform;
	}	
 }
	
	

//app purchase information:
public static string appKey = @"YOUR_BILLING_PUBLIC_KEY";
public static string appProduct = "buylvl";

//app billing information:
public static bool isBillingSupported = false;
public static string nupirkta = "ne";
public static string pilnas = "taip";

public bool testPlayer;
		
public static int active_player_id = 0;

public static int currentLevel = 1;

public static bool jumpGesture = false;

public static bool introIsPlaying;

}//class



public class ReminderDays {
  public ReminderDays() {

  }


  public int Get10Min(){
    return 600;
  }

  public int Get1Hour(){

    return 3600;
  }


 public int get24hours(){
   return 60*60*24;
 }


  public int get48hours(){
   return 60*60*24*2;
 }

  public int get4days(){

			int year 	= System.DateTime.Now.Year;
			int month 	= System.DateTime.Now.Month;
			int day 	= System.DateTime.Now.Day;
			
    DateTime today = new DateTime(year, month, day, 17, 0,0);
    DateTime futureDate = today.AddDays(4);

    int rand = UnityEngine.Random.Range(1, 30);
    futureDate = futureDate.AddMinutes(rand);

    return (int)Math.Floor((futureDate - DateTime.Now).TotalSeconds);
  }

  public int getFriday(int week){

    week--;
    
    if (week < 0) {

     week = 0;
    }

			int year 	= System.DateTime.Now.Year;
			int month 	= System.DateTime.Now.Month;
			int day 	= System.DateTime.Now.Day;
			
    DateTime today = new DateTime(year, month, day, 17, 0,0);
    DateTime futureDate = today.AddDays(5);

    int rand = UnityEngine.Random.Range(1, 60);
    futureDate = futureDate.AddMinutes(rand);


    int currentDayOfWeek = (int)futureDate.DayOfWeek; //jei current = 5 => 5

    int next = 0;


    if (currentDayOfWeek<5){

      next = 5 - currentDayOfWeek;

    }else{

      next = 6 + (6-currentDayOfWeek);

    }


    futureDate = futureDate.AddDays(next);
    futureDate = futureDate.AddDays(week*7);//adding week

    return (int)Math.Floor((futureDate - DateTime.Now).TotalSeconds);

  }
}
