/*
 * Runs one table scene of a cue-and-ball game. Start spawns a cue ball from ball_pre and either
 * the all_balls set (mode 0) or one of ten level prefabs (mode 1), poses the camera and danda
 * behind the cue ball, and enters placement (mset). During placement, FixedUpdate moves the cue
 * ball with touch drags, and the Done button in OnGUI unfreezes the other balls and calls regen.
 * While aiming, Update turns the camera and danda around the cue ball and draws an aim line.
 * Releasing the hit button starts action, which pushes danda. Other classes raise the static flags
 * next and mana, and Update turns them into regen and manna_gya.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Controller : MonoBehaviour { 
	#region vars
	public GameObject ball_pre;
	GameObject ball_main;
	/// <summary>
	/// Root made from all_balls or a level prefab; its child count is read as the number of balls
	/// left, both for the win check in regen and for the HUD.
	/// </summary>
	GameObject gaind;
	public GameObject danda;
	public GameObject top_cam;
	
	public GameObject level1;
	public GameObject level2;
	public GameObject level3;
	public GameObject level4;
	public GameObject level5;
	public GameObject level6;
	public GameObject level7;
	public GameObject level8;
	public GameObject level9;
	public GameObject level10;
	
	public GameObject all_balls;
	
	GameObject ball1;
	GameObject ball2;
	GameObject ball3;
	GameObject ball4;
	GameObject ball5;
	GameObject ball6;
	GameObject ball7;
	GameObject ball8;
	GameObject ball9;
	GameObject ball10;
	GameObject ball11;
	GameObject ball12;
	GameObject ball13;
	GameObject ball14;
	GameObject ball15;
	
	/// <summary>
	/// Camera forward captured when a shot starts; it is static, so other classes can read it.
	/// </summary>
	public static Vector3 dir ;
	
	Vector3 fwd;
	Vector2 startPos, endPos, force, mpos;
	
	/// <summary>
	/// Layout resolution that every OnGUI rect is written in; OnGUI scales the layout from this
	/// size to the real screen.
	/// </summary>
	float native_width = 1280;
	float native_height = 800;
	
	/// <summary>
	/// Seconds the hit button has been held, used as the Lerp parameter for power; Lerp clamps it
	/// at 1, so each sweep of the bar takes one second.
	/// </summary>
	float power_time;
	
	/// <summary>
	/// Shot power between 0 and 5, set while the hit button is held and multiplied into both danda
	/// forces in action.
	/// </summary>
	static public float variable;
	float stime;
	float svalue;
	
	float turn_time;
	public static float rem_time;
	
	float hph;
	float hpv;
	
	/// <summary>
	/// Even values mean power is rising and odd values mean it is falling; it is incremented at
	/// each end, so the power bar sweeps up and down.
	/// </summary>
	int inc_dec;
	int nobs;
	
	public static int adc;
	/// <summary>
	/// Steps 3500, 3250, 3000, 2800 with each shot in action; the chalk button sets it back to
	/// 3500, and the current value picks the l1–l4 style.
	/// </summary>
	public static int clevel;
	
	/// <summary>
	/// Static, so it keeps its value when the scene reloads; it is a 1-based index into nosh and
	/// the level prefabs.
	/// </summary>
	public static int level_no = 1;
	public static int mode;
	
	/// <summary>
	/// Shot allowance for each of the ten levels, filled in Start only in mode 1.
	/// </summary>
	int[] nosh = new int[10];
	/// <summary>
	/// Shots left, shown in the HUD and counted down in regen.
	/// </summary>
	int nos; 
	
	/// <summary>
	/// Set outside this class: next makes Update call regen, mana makes it run manna_gya, fs picks
	/// the placement label, and gyaa makes regen add a shot instead of taking one in mode 0.
	/// </summary>
	public static bool next,mana,fs,gyaa;
	public LineRenderer lr;
	RaycastHit mid_hit;
	
	bool isGameOver;
	bool isGamePaused;
	
	/// <summary>
	/// False while the hit button is held; this blocks turning, and the release check in OnGUI
	/// depends on it.
	/// </summary>
	bool hit_up;
	bool shot;
	
	bool won;
	/// <summary>
	/// Placement phase: FixedUpdate moves the cue ball, aiming and the aim line are off, and OnGUI
	/// shows the Done button.
	/// </summary>
	public static bool mset;
	/// <summary>
	/// True from action until regen; it blocks aiming, the aim line and the power bar.
	/// </summary>
	bool shooting;
	
	bool can_lower;
	bool can_raise;
	
	bool mycam;
	
	/// <summary>
	/// False until the first Done press; it picks the wider x clamp (-19 to 52) over the narrow one
	/// (36 to 52) in FixedUpdate.
	/// </summary>
	bool fmanna;
	
	/// <summary>
	/// True while the spin picker overlay is open.
	/// </summary>
	bool cue_point;
	
	public static bool ad;
	
	
	
	//GUI vars
	public Texture pb_bg; 
	public Texture pb;
	
	public Texture score_bg;
	
	public Texture time_bg;
	public Texture dot;
	
	public Texture dark;
	public Texture gamepaused;
	public Texture gameover;
	public Texture pass;
	public Texture fail;
	
	public Texture cong;
	
	public GUIStyle labelStyle;
	public GUIStyle timeStyle;
	public GUIStyle newStyle;
	
	public GUIStyle hit_btn;
	public GUIStyle camu_3d;
	public GUIStyle camu_t;
	public GUIStyle point;
	public GUIStyle cueball;
	
	public GUIStyle pause;
	public GUIStyle mainmenu;
	public GUIStyle restart;
	public GUIStyle resume;
	public GUIStyle done;
	public GUIStyle nextlev;
	
	public GUIStyle l1;
	public GUIStyle l2;
	public GUIStyle l3;
	public GUIStyle l4;
	
	//sounds
	public AudioClip chalk;
	public AudioClip hit_sound;
	
	public PhysicMaterial bounce;
	
	/// <summary>
	/// Lets the game-over interstitial be requested only once, because OnGUI runs several times per
	/// frame.
	/// </summary>
	bool isads;
	/// <summary>
	/// When true, OnGUI draws loadingtex over everything else.
	/// </summary>
	public bool isload;
	public Texture2D loadingtex;
	
	
	#endregion
	
	#region start_func
	/// <summary>
	/// Runs on every scene load; mode and level_no are static, so the restart and next-level
	/// buttons choose the level by reloading the scene.
	/// </summary>
	public void Start(){
		AdsManager.HideBanner();
		top_cam.SetActive(true);
		// Pause and game over set timeScale to 0, and timeScale is global and survives LoadLevel,
		// so it must be restored here.
		Time.timeScale = 1;
		bounce.bounciness = .5f;
		isads=true;
		mpos = new Vector2(140,370);
		ball_main = (GameObject)Instantiate(ball_pre);
		// Mode 0 gives a fixed 7 shots.
		if(mode==0){
			nos = 7;
			gaind = (GameObject)Instantiate(all_balls);
		}
		else{
			nosh[0]=6;
			nosh[1]=6;
			nosh[2]=3;
			nosh[3]=3;
			nosh[4]=5;
			nosh[5]=6;
			nosh[6]=4;
			nosh[7]=10;
			nosh[8]=8;
			nosh[9]=12;
			// Example: level_no 3 instantiates level3, and nos becomes nosh[2], which is 3.
			if(mode==1 && level_no==1)gaind = (GameObject)Instantiate(level1);
			else if(mode==1 && level_no==2)gaind = (GameObject)Instantiate(level2);
			else if(mode==1 && level_no==3)gaind = (GameObject)Instantiate(level3);
			else if(mode==1 && level_no==4)gaind = (GameObject)Instantiate(level4);
			else if(mode==1 && level_no==5)gaind = (GameObject)Instantiate(level5);
			else if(mode==1 && level_no==6)gaind = (GameObject)Instantiate(level6);
			else if(mode==1 && level_no==7)gaind = (GameObject)Instantiate(level7);
			else if(mode==1 && level_no==8)gaind = (GameObject)Instantiate(level8);
			else if(mode==1 && level_no==9)gaind = (GameObject)Instantiate(level9);
			else if(mode==1 && level_no==10)gaind = (GameObject)Instantiate(level10);
			
			nos=nosh[level_no-1];
		}
		// Euler components are set one at a time, ending at pitch 15, yaw 270, roll 0; regen
		// restores the same pose.
		transform.eulerAngles = new Vector3(15, transform.eulerAngles.y, transform.eulerAngles.z);
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, 270, transform.eulerAngles.z);
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
		danda.transform.eulerAngles = new Vector3(358, danda.transform.eulerAngles.y, danda.transform.eulerAngles.z);
		danda.transform.eulerAngles = new Vector3(danda.transform.eulerAngles.x, 90, danda.transform.eulerAngles.z);
		danda.transform.eulerAngles = new Vector3(danda.transform.eulerAngles.x, danda.transform.eulerAngles.y, 0);
		// The camera sits 25 units along +x from the cue ball at height 30 and danda sits 17 units
		// out at 20.8, so both start on the same side before rotating around the ball.
		transform.position = new Vector3(ball_main.transform.position.x+25,30,ball_main.transform.position.z);
		danda.transform.position = new Vector3(ball_main.transform.position.x+17,20.8f,ball_main.transform.position.z);
		// Find returns null for a ball that is no longer in the scene, so the lookups are repeated
		// before each later use and null-checked.
		ball1 = GameObject.Find("ball_1");
		ball2 = GameObject.Find("ball_2");
		ball3 = GameObject.Find("ball_3");
		ball4 = GameObject.Find("ball_4");
		ball5 = GameObject.Find("ball_5");
		ball6 = GameObject.Find("ball_6");
		ball7 = GameObject.Find("ball_7");
		ball8 = GameObject.Find("ball_8");
		ball9 = GameObject.Find("ball_9");
		ball10 = GameObject.Find("ball_10");
		ball11 = GameObject.Find("ball_11");
		ball12 = GameObject.Find("ball_12");
		ball13 = GameObject.Find("ball_13");
		ball14 = GameObject.Find("ball_14");
		ball15 = GameObject.Find("ball_15");
		
		// enable cam1
		mycam = true;
		
		// gameover = false
		isGameOver = false;
		
		rem_time = 241;
		
		// Starts in placement: manna_set freezes the other balls and hides danda until Done is
		// pressed.
		mset = true;
		manna_set();
		danda.SetActive(false);
		shooting = false;
		hit_up = true;
		
		can_lower = true;
		can_raise = true;
		fs = false;
		next = false;
		mana = false;
		clevel = 3500;
		
		adc = 0;
	}
	
	/// <summary>
	/// Waits one second of scaled time, so a pause delays it, then spawns a fresh cue ball and goes
	/// back to placement.
	/// </summary>
	IEnumerator manna_gya(){
	yield return new WaitForSeconds(1);
	ball_main = (GameObject)Instantiate(ball_pre);
	mset = true;
	manna_set();
	}
	#endregion
	
	#region update_func
	//update func
	
	public void Update(){
		
		// Time.timeScale 0 stops physics and scaled waits, but Update still runs, so Escape can
		// also unpause.
		if (Input.GetKeyDown(KeyCode.Escape)){
         // Check if game is over, this is important because we dont want the player to be able to pause a game that is over.
         if(!isGameOver && !isGamePaused)
         {
			// Sound effects play only when the stored "sound" value is 0, which is also what
			// GetInt returns for a missing key.
			if(PlayerPrefs.GetInt("sound")==0)audio.PlayOneShot(hit_sound);
            isGamePaused = true;
            Time.timeScale = 0;
         }
			else if(!isGameOver && isGamePaused)
         {
			if(PlayerPrefs.GetInt("sound")==0)audio.PlayOneShot(hit_sound);
            isGamePaused = false;
            Time.timeScale = 1;
         }
		
		}
		
		
		// Each flag is cleared before it is acted on, so each request from another class runs
		// once.
		if(mana){
		mana = false;
		Debug.Log("MANNA GYAA");
		StartCoroutine(manna_gya());}
		
		if(next){
		next = false;
		regen();}
		
	// The editor is driven by the mouse and devices by touch.
	if (Application.isEditor){
		
		// Aiming needs the hit button up, no shot in flight, placement over and the spin picker
		// closed.
		if (Input.GetMouseButton (0) == true && hit_up && !shooting && !mset && !cue_point){
		turn_time += Time.deltaTime;
		// turn_time grows while the button is held and Lerp caps it at 1, so turning ramps up to 1
		// degree per frame.
		transform.RotateAround(ball_main.transform.position, Vector3.up, Mathf.Lerp(0, -1, turn_time));
		danda.transform.RotateAround(ball_main.transform.position, Vector3.up, Mathf.Lerp(0, -1, turn_time));
		}
		else{turn_time = 0;}
	}
	else{
		
		// Limits the camera height to between 23 and 40 for vertical drags in the non-mycam
		// branch.
		if(transform.position.y>= 40)
		can_raise = false;
		else
		can_raise = true;
		
		if(transform.position.y<= 23)
		can_lower = false;
		else
		can_lower = true;
		
		if ((Input.touchCount > 0) && hit_up && !shooting && !mset && !cue_point){
		
		Touch touch = Input.GetTouch(0);
		// startPos is recorded when the touch begins, so force below is the whole drag from that
		// point.
		if (touch.phase == TouchPhase.Began){ 
		startPos = touch.position;}
		else if (touch.phase == TouchPhase.Moved){
		endPos = touch.position;
		force = endPos - startPos;
		
			if(!mset){
			if (mycam){
			turn_time += Time.deltaTime;
			// Turn angle follows the sum of this frame's x and y touch movement, ramped by
			// turn_time.
			transform.RotateAround(ball_main.transform.position, Vector3.up, Mathf.Lerp(0, touch.deltaPosition.y+touch.deltaPosition.x, turn_time));
			danda.transform.RotateAround(ball_main.transform.position, Vector3.up, Mathf.Lerp(0, touch.deltaPosition.y+touch.deltaPosition.x, turn_time));
			}
			else{
				// if ball goes below the plane else it will freeze
				if(touch.deltaPosition.y > 3 && can_raise)
				transform.position += new Vector3(0, 0.2f, 0);
				else if(touch.deltaPosition.y < -3 && can_lower)
				transform.position -= new Vector3(0, 0.2f, 0);
				turn_time += Time.deltaTime;
				// force is measured from where the touch began, so turning speeds up with drag
				// distance: 200 px right gives up to 10 degrees per frame once turn_time reaches 1.
				transform.RotateAround(ball_main.transform.position, Vector3.up, Mathf.Lerp(0, force.x/20, turn_time));
				danda.transform.RotateAround(ball_main.transform.position, Vector3.up, Mathf.Lerp(0, force.x/20, turn_time));
			}
		}
		}
		else if (touch.phase == TouchPhase.Ended){
		// Lifting the finger resets the turn ramp, so the next drag starts slowly again.
		turn_time = 0;  
		}
		}
	}
	
	
	
	//raycast for end point of stick
	if(!shooting && !mset){
	// Only x and z are copied and fwd.y is never set, so the ray runs level from the cue ball
	// along the camera's heading; otherwise a vertex count of 0 hides the line.
	fwd.x = Camera.main.transform.TransformDirection(Vector3.forward).x;
	fwd.z = Camera.main.transform.TransformDirection(Vector3.forward).z;
	lr.SetVertexCount(2);
	if (Physics.Raycast(ball_main.transform.position, fwd, out mid_hit))
	{
		
		lr.SetPosition (0, ball_main.transform.position);
		lr.SetPosition (1, mid_hit.point);
	}
	}
	else{lr.SetVertexCount(0);}
	
	}
	
	#endregion
	
	#region fixed_update
	/// <summary>
	/// During placement, each moving touch nudges the cue ball 0.2 units per physics step on each
	/// axis, against the drag sign: a drag right lowers x and a drag up lowers z.
	/// </summary>
	public void FixedUpdate(){
	
	if(mset){
		
		foreach(Touch t in Input.touches)
			{
				if(t.phase == TouchPhase.Moved)
				{
					if(t.deltaPosition.x > 0){
					ball_main.transform.position -= new Vector3(0.2f, 0, 0);
					}
					else if(t.deltaPosition.x < 0){
					ball_main.transform.position += new Vector3(0.2f, 0, 0);
					}
					
					if(t.deltaPosition.y > 0){
					ball_main.transform.position -= new Vector3(0, 0, 0.2f);
					}
					else if(t.deltaPosition.y < 0){
					ball_main.transform.position += new Vector3(0, 0, 0.2f);
					}
					
					// After the first Done press the ball may go over the wider x range; before
					// that it stays in the 36 to 52 strip.
					if(fmanna){
					//free ball in hand
					ball_main.transform.position = new Vector3(Mathf.Clamp(ball_main.transform.position.x, -19, 52), ball_main.transform.position.y, ball_main.transform.position.z);
					}
					else{
					//attached ball in half plane
					ball_main.transform.position = new Vector3(Mathf.Clamp(ball_main.transform.position.x, 36, 52), ball_main.transform.position.y, ball_main.transform.position.z);
					}
					// z is always kept between -34 and -1.9.
					ball_main.transform.position = new Vector3(ball_main.transform.position.x, ball_main.transform.position.y, Mathf.Clamp(ball_main.transform.position.z, -34, -1.9f));
					
					// Clears motion so the physics engine does not carry the ball away after it is
					// moved by hand.
					ball_main.rigidbody.velocity = Vector3.zero;
					ball_main.rigidbody.angularVelocity = Vector3.zero;
				}
			}
	}
	
	}
	#endregion
	
	
	#region tasks
	//coroutines
	IEnumerator action(){
	// danda is pushed back by 400 times the power, then after 0.4 s forward by 1000 times it; at
	// power 2.5 that is 1000 back and 2500 forward, along the camera's heading.
	dir = Camera.main.transform.forward;
	shooting = true;
	cammove();
	danda.rigidbody.AddForce(dir.x*-400*variable, 0, dir.z*-400*variable);
	yield return new WaitForSeconds(.4f);
	danda.rigidbody.AddForce(dir.x*1000*variable, 0, dir.z*1000*variable);
	// Each shot moves clevel down one step until it stops at 2800.
	if(clevel==3500)clevel=3250;
	else if(clevel==3250)clevel=3000;
	else if(clevel==3000)clevel=2800;
	}
	//regenerate player
	void regen(){
	// Puts the camera and danda back in the Start pose around the cue ball's current position and
	// shows danda again.
	transform.eulerAngles = new Vector3(15, transform.eulerAngles.y, transform.eulerAngles.z);
	transform.eulerAngles = new Vector3(transform.eulerAngles.x, 270, transform.eulerAngles.z);
	transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
	danda.transform.eulerAngles = new Vector3(358, danda.transform.eulerAngles.y, danda.transform.eulerAngles.z);
	danda.transform.eulerAngles = new Vector3(danda.transform.eulerAngles.x, 90, danda.transform.eulerAngles.z);
	danda.transform.eulerAngles = new Vector3(danda.transform.eulerAngles.x, danda.transform.eulerAngles.y, 0);
	transform.position = new Vector3(ball_main.transform.position.x+25,30,ball_main.transform.position.z);
	danda.transform.position = new Vector3(ball_main.transform.position.x+17,20.8f,ball_main.transform.position.z);
	danda.SetActive(true);
	if(mode==0){
	if(!gyaa)
	nos=nos-1;
	else{
	nos=nos+1;
	gyaa=false;
	}
	// The loss check comes first but needs balls left, so clearing the table on the last shot
	// still counts as a win. Example: nos 1 becomes 0 with 2 balls left, so the player loses.
	if((nos<1) && (gaind.transform.childCount!=0)){
	won=false;
	Time.timeScale = 0;
	isGameOver = true;
	}
	else if(gaind.transform.childCount==0){
	won=true;
	Time.timeScale = 0;
	isGameOver = true;
	}
	}
	else if(mode==1){
	nos = nos-1;
	if((nos<1) && (gaind.transform.childCount!=0)){
	won=false;
	Time.timeScale = 0;
	isGameOver = true;
	}
	else if(gaind.transform.childCount==0){
	// Marks the next level as open under its number as a key, for example "4" after level 3.
	PlayerPrefs.SetInt((level_no+1).ToString(),1);
	won=true;
	Time.timeScale = 0;
	print("abc");
	isGameOver = true;
	}
	}
	// top_cam is shown only when mycam is true.
	if(mycam)
	top_cam.SetActive(true);
	else
	top_cam.SetActive(false);
	shooting = false;
	// Resets the spin choice: bounciness back to 0.5 and the picker point back to its default.
	bounce.bounciness = .5f;
	mpos = new Vector2(140,370);
	}
	
	//pull top cam backwords
	void cammove(){
	// A yaw in [90, 270) moves the camera to z = -98 facing yaw 0; any other yaw moves it to z =
	// 62 facing 180. Example: the Start yaw of 270 takes the second branch. The move takes 2 s and
	// the turn 1.5 s.
	if(transform.eulerAngles.y >= 90 && transform.eulerAngles.y < 270){
	iTween.MoveTo(gameObject,new Vector3(16.5f,98,-98),2);
	iTween.RotateTo(gameObject,new Vector3(45.0f,0,0),1.5f);
	}
	else{
	iTween.MoveTo(gameObject,new Vector3(16.5f,98,62),2);
	iTween.RotateTo(gameObject,new Vector3(45.0f,180,0),1.5f);
	}
	}
	
	//multi ball task
	void manna_set(){
	// Hides danda and freezes every ball found, so nothing rolls while the cue ball is placed.
	danda.SetActive(false);
	top_cam.SetActive(true);
	ball1 = GameObject.Find("ball_1");
	ball2 = GameObject.Find("ball_2");
	ball3 = GameObject.Find("ball_3");
	ball4 = GameObject.Find("ball_4");
	ball5 = GameObject.Find("ball_5");
	ball6 = GameObject.Find("ball_6");
	ball7 = GameObject.Find("ball_7");
	ball8 = GameObject.Find("ball_8");
	ball9 = GameObject.Find("ball_9");
	ball10 = GameObject.Find("ball_10");
	ball11 = GameObject.Find("ball_11");
	ball12 = GameObject.Find("ball_12");
	ball13 = GameObject.Find("ball_13");
	ball14 = GameObject.Find("ball_14");
	ball15 = GameObject.Find("ball_15");
	
	//to stop all balls
	
	if (ball1!=null) ball1.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	if (ball2!=null) ball2.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	if (ball3!=null) ball3.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	if (ball4!=null) ball4.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	if (ball5!=null) ball5.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	if (ball6!=null) ball6.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	if (ball7!=null) ball7.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	if (ball8!=null) ball8.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	if (ball9!=null) ball9.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	if (ball10!=null) ball10.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	if (ball11!=null) ball11.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	if (ball12!=null) ball12.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	if (ball13!=null) ball13.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	if (ball14!=null) ball14.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	if (ball15!=null) ball15.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	}
	#endregion
	
	#region game_gui
	//OnGUI function
	public void OnGUI () {
	
	// OnGUI runs once per GUI event, often several times a frame; everything below is laid out in
	// 1280x800 and scaled, so on 1920x1080 scaleX is 1.5 and scaleY is 1.35.
	GUI.contentColor = Color.black;
		
	// Compute a scale value based on the current resolution
        float scaleX = Screen.width/native_width;
        float scaleY = Screen.height/native_height;
  
        // Scale the GUI with non-uniform values to account for
        // differences in the native and current aspect ratios
        GUI.matrix = Matrix4x4.TRS(
            new Vector3(0,0,0), 
            Quaternion.identity, 
            new Vector3(scaleX, scaleY, 1)
        );
		
	// The screens are exclusive and checked in order: game over, pause, placement, spin picker,
	// then aiming.
	if(isGameOver){
	if(isads){
	print("Gameover");
	AdsManager.ShowUnityInterstitial();
	isads=false;
	}
	GUI.DrawTexture(new Rect (0,0,native_width,native_height), dark);
	if(mode==0){
	GUI.DrawTexture(new Rect(native_width/2-(gameover.width/2), 200, gameover.width, gameover.height), gameover);
	if(won)
	GUI.Label (new Rect(0,340,native_width,100), "YOU WIN...",newStyle);
	else
	GUI.Label (new Rect(0,340,native_width,100), "YOU LOSE...",newStyle);
	// Restart reloads the current scene with level_no unchanged, so Start builds the same level.
	if(GUI.Button (new Rect((native_width/2)-125,470,250,150), "", restart)){
	if(PlayerPrefs.GetInt("sound")==0)audio.PlayOneShot(hit_sound);
	Application.LoadLevel (Application.loadedLevelName);
	}
	
	}
	else if(mode==1){
	if(won){
	// After the tenth level, a screen-sized invisible button returns to the menu.
	if(level_no==10){
	GUI.DrawTexture(new Rect(native_width/2-(cong.width/2), native_height/2-(cong.height/2), cong.width, cong.height), cong);
	if(GUI.Button(new Rect(0,0,native_width,native_height), "", labelStyle))
	Application.LoadLevel("mainmenu");
	}
	else{
	GUI.DrawTexture(new Rect(native_width/2-(pass.width/2), native_height/2-(pass.height/2), pass.width, pass.height), pass);
	if(GUI.Button (new Rect(190,470,250,110), "", mainmenu)){
	if(PlayerPrefs.GetInt("sound")==0)audio.PlayOneShot(hit_sound);
	print ("main menu");
	Application.LoadLevel ("mainmenu");
	}
	
	if(GUI.Button (new Rect(515,470,250,150), "", restart)){
	if(PlayerPrefs.GetInt("sound")==0)audio.PlayOneShot(hit_sound);
	Application.LoadLevel (Application.loadedLevelName);
	}
	
	if(GUI.Button (new Rect(840,470,250,110), "", nextlev)){
	if(PlayerPrefs.GetInt("sound")==0)audio.PlayOneShot(hit_sound);
	// level_no goes up before the reload so that Start instantiates the next level prefab.
	level_no++;
	Application.LoadLevel (Application.loadedLevelName);
	}
	}
	}
	else{
	GUI.DrawTexture(new Rect(native_width/2-(fail.width/2), native_height/2-(fail.height/2), fail.width, fail.height), fail);
	if(GUI.Button (new Rect(360,470,250,110), "", mainmenu)){
	if(PlayerPrefs.GetInt("sound")==0)audio.PlayOneShot(hit_sound);
	print ("main menu");
	Application.LoadLevel ("mainmenu");
	}
	
	if(GUI.Button (new Rect(670,470,250,110), "", restart)){
	if(PlayerPrefs.GetInt("sound")==0)audio.PlayOneShot(hit_sound);
	Application.LoadLevel (Application.loadedLevelName);
	}
	}
	}
	
	}
	else if(isGamePaused){
	GUI.DrawTexture(new Rect(0,0,native_width,native_height), dark);
	GUI.DrawTexture(new Rect(native_width/2-(gamepaused.width/2), native_height/2-(gamepaused.height/2)-60, gamepaused.width, gamepaused.height), gamepaused);
	if(GUI.Button (new Rect(190,470,250,110), "", mainmenu)){
	if(PlayerPrefs.GetInt("sound")==0)audio.PlayOneShot(hit_sound);
	// The loading texture is drawn, the Adcall coroutine is started, and the scene load begins.
	isload=true;
	StartCoroutine("Adcall",5);
	Application.LoadLevel ("mainmenu");
	}
	
	if(GUI.Button (new Rect(515,470,250,110), "", restart)){
	if(PlayerPrefs.GetInt("sound")==0)audio.PlayOneShot(hit_sound);
	isload=true;
	StartCoroutine("Adcall",5);
	Application.LoadLevel (Application.loadedLevelName);
	}
	
	if(GUI.Button(new Rect(840,470,250,110), "", resume)){
	if(PlayerPrefs.GetInt("sound")==0)audio.PlayOneShot(hit_sound);
	isGamePaused=false;
	Time.timeScale = 1;
	}
	}
	else if(mset){
	if(mode==1)
	if(!fs)
	GUI.Label(new Rect(0,0,native_width,100),"Place The CueBall...",newStyle);
	else
	GUI.Label(new Rect(0,0,native_width,100),"BALL IN HAND...",newStyle);
	else if(mode==0)
	GUI.Label(new Rect(0,0,native_width,100),"Place The CueBall...",newStyle);
	
	// Done ends placement, turns on the wider clamp, unfreezes the balls and runs regen, which
	// also applies its shot-count step.
	if(GUI.Button(new Rect(1070,10,200,100), "", done)){
	mset =false; 
	fmanna=true;
	ball1 = GameObject.Find("ball_1");
	ball2 = GameObject.Find("ball_2");
	ball3 = GameObject.Find("ball_3");
	ball4 = GameObject.Find("ball_4");
	ball5 = GameObject.Find("ball_5");
	ball6 = GameObject.Find("ball_6");
	ball7 = GameObject.Find("ball_7");
	ball8 = GameObject.Find("ball_8");
	ball9 = GameObject.Find("ball_9");
	ball10 = GameObject.Find("ball_10");
	ball11 = GameObject.Find("ball_11");
	ball12 = GameObject.Find("ball_12");
	ball13 = GameObject.Find("ball_13");
	ball14 = GameObject.Find("ball_14");
	ball15 = GameObject.Find("ball_15");
	
	if (ball1!=null) ball1.rigidbody.constraints = RigidbodyConstraints.None;
	if (ball2!=null) ball2.rigidbody.constraints = RigidbodyConstraints.None;
	if (ball3!=null) ball3.rigidbody.constraints = RigidbodyConstraints.None;
	if (ball4!=null) ball4.rigidbody.constraints = RigidbodyConstraints.None;
	if (ball5!=null) ball5.rigidbody.constraints = RigidbodyConstraints.None;
	if (ball6!=null) ball6.rigidbody.constraints = RigidbodyConstraints.None;
	if (ball7!=null) ball7.rigidbody.constraints = RigidbodyConstraints.None;
	if (ball8!=null) ball8.rigidbody.constraints = RigidbodyConstraints.None;
	if (ball9!=null) ball9.rigidbody.constraints = RigidbodyConstraints.None;
	if (ball10!=null) ball10.rigidbody.constraints = RigidbodyConstraints.None;
	if (ball11!=null) ball11.rigidbody.constraints = RigidbodyConstraints.None;
	if (ball12!=null) ball12.rigidbody.constraints = RigidbodyConstraints.None;
	if (ball13!=null) ball13.rigidbody.constraints = RigidbodyConstraints.None;
	if (ball14!=null) ball14.rigidbody.constraints = RigidbodyConstraints.None;
	if (ball15!=null) ball15.rigidbody.constraints = RigidbodyConstraints.None;
	regen();}
	}
	else if(cue_point){
	GUI.DrawTexture(new Rect(0,0,native_width,native_height), dark);
	if(GUI.RepeatButton (new Rect(native_width/2-200,native_height/2-200,400,400), "",cueball) && Input.touchCount > 0){
	
	Touch touch = Input.GetTouch(0);
	if (touch.phase == TouchPhase.Moved){ 
	// Touch positions are screen pixels with y counted from the bottom: the GUI scale brings them
	// to the layout, and 750 minus y turns it toward GUI's top-down axis.
	mpos = touch.position;
	hph = mpos.x/scaleX;
	hpv = 750-mpos.y/scaleY;
	}
	
	}
	// Keeps the dot inside the picker area.
	hph=Mathf.Clamp(hph, 500,720);
	hpv=Mathf.Clamp(hpv, 240,500);
	GUI.DrawTexture(new Rect(hph,hpv,60,60), dot);
	
	if(GUI.Button (new Rect(1070,10,200,100), "", done)){
	// Only the vertical dot position is used here: a value from 240 to 500 maps to a bounciness
	// from 0 to 1, so 370 gives the default 0.5.
	bounce.bounciness = (hpv-240)/260;
	cue_point = false;
	}
	}
	else{
	
	if(!shooting && !cue_point){
	//printing power bar
	GUI.DrawTexture(new Rect (1230,175,63,450), pb_bg);
	
	//inverted power bar coding
	//normal button_down
	if (GUI.RepeatButton (new Rect(native_width-128,native_height-128,128,128), "", hit_btn)){
	hit_up=false;
	if(inc_dec%2==0){
	power_time += Time.deltaTime; 
	variable = Mathf.Lerp(0,5, power_time);
	if(variable==5){power_time=0; inc_dec++;}
	}
	else{
	power_time += Time.deltaTime; 
	variable = Mathf.Lerp(5,0,power_time);
	if(variable==0){power_time=0; inc_dec++;}
	}
	// A negative height draws the bar upward from y 605 at 82 px per power unit, so full power is
	// 410 px tall.
	GUI.DrawTexture(new Rect (1230,605,63,-82*variable), pb);
	}
	//normal button_up
	else if(Event.current.type == EventType.Repaint && !hit_up){
	hit_up=true;
	power_time=0;
	inc_dec=0;
	stime=0;
	dir = Camera.main.transform.forward;
	if(!shooting)
	StartCoroutine(action());
	}
	// Opens the spin picker overlay.
	if(GUI.Button(new Rect(10,550,100,100), "", point))
	cue_point = true;
	// The chalk button's look follows clevel, and pressing it always sets clevel back to 3500.
	if(clevel == 3500){
	if(GUI.Button(new Rect(15,690,100,100), "", l1)){
	if(PlayerPrefs.GetInt("sound")==0)audio.PlayOneShot(chalk);
	clevel=3500;
	}
	}
	else if(clevel == 3250){
	if(GUI.Button(new Rect(15,690,100,100), "", l2)){
	if(PlayerPrefs.GetInt("sound")==0)audio.PlayOneShot(chalk);
	clevel=3500;
	}
	}
	else if(clevel == 3000){
	if(GUI.Button(new Rect(15,690,100,100), "", l3)){
	if(PlayerPrefs.GetInt("sound")==0)audio.PlayOneShot(chalk);
	clevel=3500;
	}
	}
	else if(clevel == 2800){
	if(GUI.Button(new Rect(15,690,100,100), "", l4)){
	if(PlayerPrefs.GetInt("sound")==0)audio.PlayOneShot(chalk);
	clevel=3500;
	}
	}
	}
	
	// HUD shows shots left on the left and balls left on the right; both modes draw the same HUD.
	if(mode==0){
	nobs = gaind.transform.childCount;
	
	GUI.DrawTexture(new Rect (20,0,1240,90), time_bg);
	if(GUI.Button(new Rect(602.5f,7.5f,75,75), "", pause)){
	isGamePaused=true;
	Time.timeScale = 0;
	}
	GUI.Label(new Rect(470,20,100,100),""+nos,timeStyle);
	GUI.Label(new Rect(1125,20,100,100),""+nobs,timeStyle);

	}
	else if(mode==1){
	nobs = gaind.transform.childCount;
	GUI.DrawTexture(new Rect (20,0,1240,90), time_bg);
	if(GUI.Button(new Rect(602.5f,7.5f,75,75), "", pause)){
	isGamePaused=true;
	Time.timeScale = 0;
	}
	GUI.Label(new Rect(470,20,100,100),""+nos,timeStyle);
	GUI.Label(new Rect(1125,20,100,100),""+nobs,timeStyle);
	}
	}
	
	// Drawn last, so it covers every other screen.
	if(isload){
	print("loading bar");
	GUI.DrawTexture(new Rect(0,0,native_width,native_height), loadingtex);
	}
	
	}
	
	/// <summary>
	/// Asks AdsManager for an interstitial, then waits 10 seconds of scaled time.
	/// </summary>
	public IEnumerator Adcall(){
	print ("adshow");
	AdsManager.ShowAdmobInterstitial();
	yield return new WaitForSeconds(10);
	}
	
	#endregion
}
