/*
 * Drives a set of cameras, on-screen controls, player visibility and scene changes from serialized
 * flags. Each flag's setter applies its effect at once. Update also reapplies every camera flag,
 * the controls flag and the intro flag each frame, so a change to a backing field that skips the
 * setter still takes hold within a frame. Intro state is published to Registry, and the player is
 * shown or hidden through its BotCtrl. The load flags start at most one transition between them,
 * and after skipDelay seconds SkipAnim jumps the object's allcams animation to skipTime.
 */
using UnityEngine;

public class ChangeCamera : MonoBehaviour {
	
	/// <summary>
	/// camera_4, camera_5, camera_6 and camera_9 are switched by the kay, oscaras, sara and
	/// pukumuku flags; each other camera is switched by the camN flag with its number.
	/// </summary>
	public Camera camera_0;
	public Camera camera_1;
	public Camera camera_2;
	public Camera camera_3;
	public Camera camera_4;
	public Camera camera_5;
	public Camera camera_6;
	public Camera camera_7;
	public Camera camera_8;
	public Camera camera_9;
	
	[SerializeField]
	private bool _cam0;
	public bool cam0{
		get {
			return _cam0;
		}
		set {
			_cam0 = value;
            // A missing camera is skipped, but the flag is still stored.
            if(camera_0)
            {
                camera_0.enabled = _cam0;
            }
		}
	}
	
	[SerializeField]
	private bool _cam1;
	public bool cam1{
		get {
			return _cam1;
		}
		set {
			_cam1 = value;
            if(camera_1)
            {
                camera_1.enabled = _cam1;
            }
		}
	}
	
	[SerializeField]
	private bool _cam2;
	public bool cam2{
		get {
			return _cam2;
		}
		set {
			_cam2 = value;
            if(camera_2)
            {
                camera_2.enabled = _cam2;
            }
		}
	}
	
	[SerializeField]
	private bool _cam3;
	public bool cam3{
		get {
			return _cam3;
		}
		set {
			_cam3 = value;
            if(camera_3)
            {
                camera_3.enabled = _cam3;
            }
		}
	}
	
	[SerializeField]
	private bool _kay;
	public bool kay{
		get {
			return _kay;
		}
		set {
			_kay = value;
            if(camera_4)
            {
                camera_4.enabled = _kay;
            }
		}
	}
	
	[SerializeField]
	private bool _oscaras;
	public bool oscaras{
		get {
			return _oscaras;
		}
		set {
			_oscaras = value;
            if(camera_5)
            {
                camera_5.enabled = _oscaras;
            }
		}
	}
	
	[SerializeField]
	private bool _sara;
	public bool sara{
		get {
			return _sara;
		}
		set {
			_sara = value;
            if(camera_6)
            {
                camera_6.enabled = _sara;
            }
		}
	}
	
	[SerializeField]
	private bool _cam7;
	public bool cam7{
		get {
			return _cam7;
		}
		set {
			_cam7 = value;
            if(camera_7)
            {
                camera_7.enabled = _cam7;
            }
		}
	}
	
	[SerializeField]
	private bool _cam8;
	public bool cam8{
		get {
			return _cam8;
		}
		set {
			_cam8 = value;
            if(camera_8)
            {
                camera_8.enabled = _cam8;
            }
		}
	}
	
	[SerializeField]
	private bool _pukumuku;
	public bool pukumuku{
		get {
			return _pukumuku;
		}
		set {
			_pukumuku = value;
            if(camera_9)
            {
                camera_9.enabled = _pukumuku;
            }
		}
	}
	
	public GameObject touchController;
	public GameObject buttonA;
	public GameObject buttonF;
	public GameObject buttonU;
	
	public GameObject back;
	public GameObject front;
	/// <summary>
	/// Holds the state last applied to the control objects. EnableControls acts only when the
	/// requested state differs, so calling it every frame costs a single comparison.
	/// </summary>
	private bool controlsAreEnabled = false;
	[SerializeField]
	private bool _controlsEnabled = true;
	public bool controlsEnabled{
		get {
			return _controlsEnabled;
		}
		set {
			_controlsEnabled = value;
			EnableControls(value);
		}
	}
	
	public GameObject controls;
	
	[SerializeField]
	private bool _showPlayer;
	public bool showPlayer{
		get {
			return _showPlayer;
		}
		set {
			_showPlayer = value;
		}
	}
	
	[SerializeField]
	private bool _introIsPlaying;
	public bool introIsPlaying{
		get {
			return _introIsPlaying;
		}
		set {
			_introIsPlaying = value;
		}
	}
	
	/// <summary>
	/// Set while the intro plays, so on the frame after it ends the player is shown once rather
	/// than forced visible every frame.
	/// </summary>
	private bool showPlayerOneTime;
	
	public float skipDelay = 3;
	public float skipTime = 140;
	
	[SerializeField]
	private bool _loadMenu;
	public bool loadMenu{
		get {
			return _loadMenu;
		}
		set {
			_loadMenu = value;
		}
	}
	
	[SerializeField]
	private bool _loadMenu02;
	public  bool loadMenu02{
		get {
			return _loadMenu02;
		}
		set {
			_loadMenu02 = value;
		}
	}
	
	[SerializeField]
	private bool _loadMiestas;
	public bool loadMiestas{
		get {
			return _loadMiestas;
		}
		set {
			_loadMiestas = value;
		}
	}
	
	private bool menuIsNotLoading = true;
	
	private bool isEnabled;
	
	private void Awake()
	{ 
	}
	
	// Use this for initialization
	private void Start () 
	{
		if(camera_0)
		{
			camera_0.enabled = cam0;
		}
		if(camera_1)
		{
			camera_1.enabled = cam1;
		}
		if(camera_2)
		{
			camera_2.enabled = cam2;
		}
		if(camera_3)
		{
			camera_3.enabled =  cam3;
		}
		
		if(camera_4)
		{
			camera_4.enabled = kay;
		}
		if(camera_5)
		{
			camera_5.enabled = oscaras;
		}
		if(camera_6)
		{
			camera_6.enabled = sara;
		}
		if(camera_7)
		{
			camera_7.enabled =  cam7;
		}
		
		if(camera_8)
		{
			camera_8.enabled =  cam8;
		}
		
		if(camera_9)
		{
			camera_9.enabled = pukumuku;
		}
		
		// Seeds the cache with the opposite value so the next call applies the state to every
		// control object.
		controlsAreEnabled = !controlsEnabled;
		EnableControls(controlsEnabled);
		
		Registry.introIsPlaying = introIsPlaying;
		
		if(Registry.player)
		{
			Registry.player.GetComponent<BotCtrl>().show(showPlayer);
		}
		
		// Runs once, skipDelay seconds after Start.
		Invoke("SkipAnim", skipDelay);
	}
	
	// Update is called once per frame
	private void Update () 
	{
		if(camera_0)
		{
			camera_0.enabled = cam0;
		}
		if(camera_1)
		{
			camera_1.enabled = cam1;
		}
		if(camera_2)
		{
			camera_2.enabled = cam2;
		}
		if(camera_3)
		{
			camera_3.enabled =  cam3;
		}
		
		if(camera_4)
		{
			camera_4.enabled = kay;
		}
		if(camera_5)
		{
			camera_5.enabled = oscaras;
		}
		if(camera_6)
		{
			camera_6.enabled = sara;
		}
		if(camera_7)
		{
			camera_7.enabled =  cam7;
		}
		
		if(camera_8)
		{
			camera_8.enabled =  cam8;
		}
		
		if(camera_9)
		{
			camera_9.enabled = pukumuku;
		}
		
		EnableControls(controlsEnabled);
		
		Registry.introIsPlaying = introIsPlaying;
		// During the intro the player follows showPlayer each frame; on the first frame after it
		// ends, the player is forced visible.
		if(introIsPlaying)
		{
			if(Registry.player) Registry.player.GetComponent<BotCtrl>().show(showPlayer);
			showPlayerOneTime = true;
		}
		else if(showPlayerOneTime)
		{
			if(Registry.player) Registry.player.GetComponent<BotCtrl>().show(true);
			showPlayerOneTime = false;
		}
		
		// Whichever load flag fires first clears menuIsNotLoading, and nothing here sets it back,
		// so any later load flag is ignored.
		if(loadMenu && menuIsNotLoading)
		{
			Registry.scene.GetComponent<BaseScene>().LoadMenu();
			menuIsNotLoading = false;
		}
		
		if(loadMenu02 && menuIsNotLoading)
		{
			Registry.scene.GetComponent<IntroScene>().LoadMenu();
			menuIsNotLoading = false;
		}
		
		if(loadMiestas && menuIsNotLoading)
		{
			// If the scene object lacks MiestasScene, nothing loads, but the guard is still
			// cleared.
			if(Registry.scene.GetComponent<MiestasScene>())
			{
				Registry.scene.GetComponent<MiestasScene>().flag = "miestas";
				Registry.scene.GetComponent<MiestasScene>().FadeIn("end_in");
			}
			menuIsNotLoading = false;
		}		
	}
	
	private void EnableControls(bool param)
	{
		if(controlsAreEnabled != param)
		{
			if(touchController){
				touchController.SetActive(param);
			}
			if(buttonA){
				buttonA.SetActive(param);
			}
			if(buttonF){
				buttonF.SetActive(param);
			}
			if(buttonU){
				buttonU.SetActive(param);
			}
			if(back)
			{
				back.SetActive(param);
			}
			if(front)
			{
				front.SetActive(param);
			}
			if(controls && controls.GetComponent<UIControls>())
			{
				// The opposite of param: UIControls is hidden when controls are off.
				controls.GetComponent<UIControls>().hide = !param;
			}
			controlsAreEnabled = param;
		}
	}
	
	private void SkipAnim()
	{
		if(animation)
		{
			if(animation["allcams"])
			{
				// Starts the clip skipTime seconds in, only when an Animation with an allcams
				// state is present.
				animation["allcams"].time = skipTime;
				animation.Play("allcams");
			}
		}
	}
}
