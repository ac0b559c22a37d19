/*
 * Drives a tilt-controlled ball in a level scene. FixedUpdate turns keyboard axes or calibrated
 * accelerometer readings into force, changes gravity by the ball's height above ground, tilts the
 * camera parent, and sweeps a ray along each step's motion. Trigger and collision callbacks
 * respawn the ball after holes, water or cannon hits, and resize it on power-up triggers. Reaching
 * the finish records the time, unlocks the next level and opens the end screen. Pause and end
 * screens are drawn in OnGUI under a matrix that scales a fixed native layout to the real screen.
 * State is shared through mainMenu's static fields and PlayerPrefs, and static fields here such as
 * curLevel and the loaded clips survive scene reloads.
 */
using UnityEngine;
using System.Collections; 

[System.Serializable]
public class ballScript : MonoBehaviour {
	
	//normal vars
	private int i, mul = mainMenu.mul;
	private float nativeWidth = mainMenu.SCREEN_WIDTH;
	private float nativeHeight = mainMenu.SCREEN_HEIGHT;
	/// <summary>
	/// Built in Start from the ratio of the real screen size to the native size, so OnGUI can lay
	/// everything out in native coordinates.
	/// </summary>
	private Matrix4x4 guiMatrix;	
	public LayerMask layerMask;
	private float force = 100;
	private GameObject levelObj;
	private float timePlayed;
	static public BALL_TYPE ballType = BALL_TYPE.CHROME;
	private GameObject innerMesh, ballPlaneObj, ballShadowObj, ballTrailObj;
	static public Vector3 spawnPoint;
	static public Texture ballTexture1, ballTexture2;
	private Transform camParentObjTransform;
	
	//raycast col
	private float skinWidth = 0.1f; // Probably doesn't need to be changed 
	/// <summary>
	/// The sweep check in FixedUpdate treats any single step longer than minimumExtent as a
	/// possible tunnel. A hit places the ball partialExtent (0.25 * 0.9 = 0.225) short of the hit
	/// point.
	/// </summary>
	private float minimumExtent;
	private float partialExtent; 
	private float sqrMinimumExtent; 
	private Vector3 previousPosition;
	private Rigidbody thisRigidbody;
	private Transform thisTransform;
	private bool disableCol;


	//pause menu
	private bool showPauseButton, gamePaused, showSettings, pauseMenuGoing, levelComplete, loadingLevel;
	/// <summary>
	/// The Pos/NextPos/PosOut triples are the current, slid-in and slid-out positions of each
	/// pause-menu element. OnGUI eases the current value toward one of the other two.
	/// </summary>
	private float blackTopPos;
	private float blackTopNextPos;
	private float blackTopPosOut;
	private float blackBottomPos = mainMenu.SCREEN_HEIGHT;
	private float blackBottomNextPos;
	private float blackBottomPosOut = mainMenu.SCREEN_HEIGHT;
	static public Texture2D levelCompleteTimeTexts;
	private GUIStyle nextLevelBtn = new GUIStyle(), prevLevelBtn = new GUIStyle(), pauseBtnStyle = new GUIStyle();
	/// <summary>
	/// Buttons start off-screen below (prev/next) or at the right edge (menu buttons). They slide
	/// to their NextPos while the menu opens and to their PosOut while it closes.
	/// </summary>
	private float nextPrevBtnPos = mainMenu.SCREEN_HEIGHT + 200*mainMenu.mul, nextPrevBtnNextPos = mainMenu.SCREEN_HEIGHT - 50*mainMenu.mul, nextPrevBtnPosOut = mainMenu.SCREEN_HEIGHT + 80*mainMenu.mul, pauseMenuBtnPos = mainMenu.SCREEN_WIDTH, pauseMenuBtnNextPos = mainMenu.BUTTON_X, pauseMenuBtnPosOut = mainMenu.SCREEN_WIDTH;
	private string pauseTitle = string.Empty;

	//levels
	static public int curLevel;
	
	//sounds	
	static public AudioClip levelCompleteSound, waterSplashSound, ballWallColSound, steelBallColSound, ballSmallBigSound;
	private GameObject ballRollingSoundObj;
	// hole sounds
	static public AudioClip[] holeSound;

	//cam
	private float camRotateTime = 0.2f;	
	/// <summary>
	/// Holds the SmoothDampAngle velocities across FixedUpdate calls: x for the pitch tilt, y for
	/// the roll tilt.
	/// </summary>
	private Vector2 camRotatelVel = new Vector2(0.2f, 0.2f);
	
	//level array
	static public int[] levelArray = new int[]{ 1, 4, 23, 33, 5, 2, 49, 6, 32, 10, 38, 8, 31, 13, 43, 15, 36, 17, 47, 18, 30, 19, 44, 20, 3, 24, 46, 9, 34, 12, 50, 21, 42, 22, 37, 7, 48, 28, 40, 11, 29, 39, 14, 45, 16, 35, 26, 25, 41, 27, 52, 51, 53, 54, 55, 56, 57, 58, 59, 60, 65, 62, 63, 64, 61};
	
	/// <summary>
	/// Defined in native GUI units. Update rescales a copy by hand because Input.mousePosition is
	/// in real pixels and is not affected by GUI.matrix.
	/// </summary>
	private Rect pauseBtnRect = new Rect(mainMenu.SCREEN_WIDTH - 127*mainMenu.mul, 100*mainMenu.mul, 127*mainMenu.mul, 72*mainMenu.mul);


	/// <summary>
	/// Restores normal time because a level can be loaded from the pause menu while timeScale is
	/// still 0.
	/// </summary>
	void Awake () {
		Time.timeScale = 1;
		
	    thisRigidbody = rigidbody;

	    setupRaycastCol();
	} 
	
	/// <summary>
	/// Resets the sweep origin to the rigidbody's current position. It is called again after every
	/// teleport and resize, so the next step is measured from the new place rather than the old
	/// one.
	/// </summary>
	public virtual void setupRaycastCol() {		
		previousPosition = thisRigidbody.position;
		minimumExtent = 0.25f; //cause using sphere col
		partialExtent = minimumExtent * (1.0f - skinWidth);
		sqrMinimumExtent = minimumExtent * minimumExtent;
	}
	
	void Start ()  {
		// Example: a 2048-wide screen with a 1024 native width gives an x scale of 2.
		guiMatrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (Screen.width / nativeWidth, Screen.height / nativeHeight, 1));
		useGUILayout = false;
		levelObj = GameObject.Find("level");
		
		//get spawn point
		thisTransform = transform;
		spawnPoint = thisTransform.position;
		
		// Keeps the screen awake during play; pausing switches back to SystemSetting and resuming
		// restores NeverSleep.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		//defaults
		gamePaused = false;
		levelComplete = false;
		loadingLevel = false;
		
		//find
		innerMesh = GameObject.Find("ball/mesh");
		ballPlaneObj = GameObject.Find("ball/ballPlane");
		ballShadowObj =	GameObject.Find("ball/shadow-ball");
		ballTrailObj = GameObject.Find("ball/trail");
		camParentObjTransform = GameObject.Find("camParent").transform;
		
		// blackTopPos starts one bar height above the screen, and that same value is the slid-out
		// target. The bottom bar's slid-in target leaves it flush with the bottom edge.
		Camera.main.backgroundColor = Color.black;
		blackTopPos = -mainMenu.blackTop.height;
		blackTopPosOut = blackTopPos;
		blackBottomNextPos = mainMenu.SCREEN_HEIGHT - mainMenu.blackBottom.height;

		//gui resources
		if(levelCompleteTimeTexts == null) levelCompleteTimeTexts = ((Texture2D)Resources.Load(mainMenu.resourcePrefix+"levelCompleteTimeTexts")); 
		// These styles are instance fields, so their textures are reloaded on every scene load,
		// unlike the static resources guarded by null checks.
		nextLevelBtn.normal.background = ((Texture2D)Resources.Load(mainMenu.resourcePrefix+"nextLevelBtn_n")); 
		nextLevelBtn.active.background = ((Texture2D)Resources.Load(mainMenu.resourcePrefix+"nextLevelBtn_h")); 
		prevLevelBtn.normal.background = ((Texture2D)Resources.Load(mainMenu.resourcePrefix+"prevLevelBtn_n")); 
		prevLevelBtn.active.background = ((Texture2D)Resources.Load(mainMenu.resourcePrefix+"prevLevelBtn_h")); 
		pauseBtnStyle.normal.background = ((Texture2D)Resources.Load(mainMenu.resourcePrefix+"pauseBtn_n")); 
		
		//sfx			
		if(levelCompleteSound == null) levelCompleteSound = ((AudioClip)Resources.Load("sounds/levelComplete"));
		if(waterSplashSound == null) waterSplashSound = ((AudioClip)Resources.Load("sounds/waterSplash"));
		if(ballWallColSound == null) ballWallColSound = ((AudioClip)Resources.Load("sounds/ballWallCol"));
		if(steelBallColSound == null) steelBallColSound = ((AudioClip)Resources.Load("sounds/steelBallCol"));
		if(ballSmallBigSound == null) ballSmallBigSound = ((AudioClip)Resources.Load("sounds/ballSmallBig"));		
		ballRollingSoundObj = GameObject.Find("ballRollingSoundObj");
		// Both hole clips are loaded together, and OnTriggerEnter picks one of indices 0 or 1 at
		// random.
		if(holeSound == null) {
			holeSound = new AudioClip[2];
			holeSound[0] = ((AudioClip)Resources.Load("sounds/hole"));
			holeSound[1] = ((AudioClip)Resources.Load("sounds/hole2"));
		}

		//non serialized (not reload on lvl restart)
		if(ballTexture1 == null) ballTexture1 = ((Texture)Resources.Load("ball1"));
		if(ballTexture2 == null) ballTexture2 = ((Texture)Resources.Load("ball2"));
		
		//apply proper ball texture
		switch(ballType) {
		// Each ball type shows a different set of child objects. Football and metal keep the
		// textured inner mesh, chrome hides the mesh and shadow and keeps the plane, and glass
		// swaps the mesh material and keeps the trail.
		case BALL_TYPE.FOOTBALL:
			innerMesh.renderer.material.mainTexture = ballTexture1;
			ballPlaneObj.SetActive(false);
			ballTrailObj.SetActive(false);
			break;
		
		case BALL_TYPE.METAL:
			innerMesh.renderer.material.mainTexture = ballTexture2;
			ballPlaneObj.SetActive(false);
			ballTrailObj.SetActive(false);
		break;
		
		case BALL_TYPE.CHROME:
			innerMesh.SetActive(false);
			ballShadowObj.SetActive(false);
			ballTrailObj.SetActive(false);
		break;
		
		case BALL_TYPE.GLASS1:
			innerMesh.renderer.material = (Resources.Load("ball4-mat", typeof(Material)) as Material);
			ballPlaneObj.SetActive(false);
		break;
	}
	
	}
		
	void FixedUpdate () {		
		// Nothing runs while the pause menu has frozen time, which also stops the sweep origin
		// from advancing.
		if (Time.timeScale == 0) return;
			
		//ball gravity
		RaycastHit hit = new RaycastHit();
		// The else pairs with the distance check, not the raycast. Within 0.5 units of ground the
		// gravity is normal. Higher up it is much stronger (-110 for football, -370 otherwise) to
		// pull the ball down fast. If the ray hits nothing within 100 units, gravity keeps its
		// previous value.
		if(Physics.Raycast (thisRigidbody.position, -thisTransform.up, out hit, 100, layerMask)) if(hit.distance > 0.5f) { //avoid inaccurate glitchhes while jumping 
			switch(ballType) {
			case BALL_TYPE.FOOTBALL:
				Physics.gravity = new Vector3(0, -110, 0);
			break;
			default:
				Physics.gravity = new Vector3(0, -370, 0);
			break;
			}
		} else Physics.gravity = new Vector3(0, -9.81f, 0);

		//control add
		Vector3 movement = Vector3.zero;
		if(Application.platform == RuntimePlatform.OSXEditor) {
            movement.x = Input.GetAxis("Horizontal");
            movement.z = Input.GetAxis("Vertical");
		} else {
            // Tilt is measured against the stored calibration and clamped to ±0.5 per axis.
            // Example: raw x 0.8 with calibration 0.1 gives 0.7, clamped to 0.5.
            movement.x = Input.acceleration.x - mainMenu.calibration.x;
            movement.z = Input.acceleration.y - mainMenu.calibration.y;
            if(movement.x > 0.5f) movement.x = 0.5f; else if(movement.x < -0.5f) movement.x = -0.5f; 
            if(movement.z > 0.5f) movement.z = 0.5f; else if(movement.z < -0.5f) movement.z = -0.5f; 
            if(movement.sqrMagnitude > 1) movement.Normalize();
		}
        // Force opposes the input vector. Example: movement.x 0.3 at sensitivity 1 pushes with -30
        // along x.
        thisRigidbody.AddForce(-movement * force * mainMenu.sensitivity);
		
		//tilt camera
		if(mainMenu.tiltViewEnabled) {
			// The camera parent pitches toward movement.z * 15 degrees and rolls toward
			// -movement.x * 15. With the ±0.5 clamp this is at most 7.5 degrees each way. Each
			// axis is damped separately with its own velocity slot.
			float cameraTiltX = Mathf.SmoothDampAngle(camParentObjTransform.rotation.eulerAngles.x, movement.z*15, ref camRotatelVel.x, camRotateTime); 
			camParentObjTransform.rotation = Quaternion.Euler(cameraTiltX, camParentObjTransform.rotation.eulerAngles.y, camParentObjTransform.rotation.eulerAngles.z);
			float cameraTiltZ = Mathf.SmoothDampAngle(camParentObjTransform.rotation.eulerAngles.z, -movement.x*15, ref camRotatelVel.y, camRotateTime);
			camParentObjTransform.rotation = Quaternion.Euler(camParentObjTransform.rotation.eulerAngles.x, camParentObjTransform.rotation.eulerAngles.y, cameraTiltZ);
		}

		//col check raycast
		if ((previousPosition - thisRigidbody.position).sqrMagnitude > sqrMinimumExtent) {
			// Example: if the ball moved 1 unit along +x and the ray hits a wall 0.6 units out,
			// the ball is put back at 0.6 - 0.225 = 0.375 from its previous position. disableCol
			// skips this right after a respawn.
			Vector3 movementThisStep = thisRigidbody.position - previousPosition;
			float movementMagnitude = movementThisStep.magnitude;
			RaycastHit hitInfo = new RaycastHit();
			if (Physics.Raycast(previousPosition, movementThisStep, out hitInfo, movementMagnitude, layerMask.value) && !disableCol) {
				thisRigidbody.position = hitInfo.point - movementThisStep / movementMagnitude * partialExtent;
			}
		}
		// Updated every step so the next check measures only one step's travel.
		previousPosition = thisRigidbody.position;
		
		//fake rotate (not needed for chrome ball)
		if(ballType != BALL_TYPE.CHROME) if (thisRigidbody.velocity.magnitude > 0.2f) innerMesh.transform.Rotate(thisRigidbody.velocity.z*1.6f, 0, -thisRigidbody.velocity.x*1.6f, Space.World);
		
		// Volume rises linearly with speed and tops out at 1 from speed 50 up; for example, speed
		// 25 gives 0.5. Below 0.001 the last volume is left as it was.
		if(mainMenu.soundFxEnabled) if (thisRigidbody.velocity.magnitude > 0.001f) ballRollingSoundObj.audio.volume = Mathf.Clamp01(thisRigidbody.velocity.magnitude/50);
	}
	
	//keep in separate from fixedupdate
	void Update () {
		// Tapping anywhere reveals the pause button. Tapping outside it while shown hides it, and
		// while it stays shown a 2-second timer restarts to hide it again.
		if(!gamePaused) {   
			//show pause button
			if(Input.GetMouseButtonDown(0)) {
				if(showPauseButton) {					
					Rect pauseBtnCheckRect = new Rect(pauseBtnRect.x*(Screen.width/nativeWidth), pauseBtnRect.y*(Screen.height/nativeHeight), pauseBtnRect.width*(Screen.width/nativeWidth), pauseBtnRect.height*(Screen.height/nativeHeight));
					// GUI y runs down from the top while mouse y runs up from the bottom.
					// SCREEN_HEIGHT times the height ratio equals Screen.height, so this converts
					// the tap to GUI pixels before the hit test.
					if(!pauseBtnCheckRect.Contains(new Vector2(Input.mousePosition.x, Mathf.Abs(Input.mousePosition.y-mainMenu.SCREEN_HEIGHT*(Screen.height/nativeHeight))))) showPauseButton = false;
				} else showPauseButton = true;
				
				if(showPauseButton) {
					CancelInvoke("hidePauseButton");
					Invoke("hidePauseButton", 2f);
				}
			}
		}
		
		// Escape first closes the settings page, saving sensitivity. Pressed again it resumes, and
		// while playing it opens the pause menu. It is ignored once the level is complete.
		if(!levelComplete) {
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				if(gamePaused) {
					if(showSettings) {
						PlayerPrefs.SetFloat("sensitivity", mainMenu.sensitivity);
						showSettings = false;
						playButtonClickSound();
					} else resumeGameNow();
				} else {					
					// SystemSetting lets the device sleep while paused; NeverSleep is used during play.
					Screen.sleepTimeout = SleepTimeout.SystemSetting;
					pauseGameNow(); 
				}
			}
		}
	}
	
	/// <summary>
	/// Animation is not scaled by time. Each call moves every element 1/12 of its remaining
	/// distance, so it still runs while timeScale is 0.
	/// </summary>
	void OnGUI () {
		GUI.matrix = guiMatrix;
		
		if(gamePaused) {
		
			if(!pauseMenuGoing)  {
				blackTopPos += (blackTopNextPos-blackTopPos)/12;
				blackBottomPos += (blackBottomNextPos-blackBottomPos)/12;
				nextPrevBtnPos += (nextPrevBtnNextPos-nextPrevBtnPos)/12;
				pauseMenuBtnPos += (pauseMenuBtnNextPos-pauseMenuBtnPos)/12;
			} else {
				blackTopPos += (blackTopPosOut-blackTopPos)/12;
				blackBottomPos += (blackBottomPosOut-blackBottomPos)/12;
				nextPrevBtnPos += (nextPrevBtnPosOut-nextPrevBtnPos)/12;
				pauseMenuBtnPos += (pauseMenuBtnPosOut-pauseMenuBtnPos)/12;
				// When closing, the menu counts as gone once the top bar is within 2*mul of its
				// off-screen position. Only then are time and gamePaused restored, so the
				// slide-out finishes before play continues.
				if(blackTopPos < blackTopPosOut+2*mul) {
					gamePaused = false;
					Time.timeScale = 1;
					pauseMenuGoing = false;
				}
			}
			
			//fill bar
			float blackTopTotalMove = Mathf.Abs(blackTopNextPos - blackTopPosOut);
			// The fraction evaluates to current/total distance left, and the backdrop alpha is
			// 0.45 minus half of it. At the start current equals total, giving -0.05 (invisible).
			// As the bar arrives, current nears 0, the float ratio reaches infinity, and the alpha
			// becomes 0.45.
			float blackTopCurrentMove = Mathf.Abs(blackTopNextPos - blackTopPos);
			float blackTopMovePercentDone = blackTopTotalMove/blackTopCurrentMove;
			float blackFillOpacity = 100/blackTopMovePercentDone/100;
			float blackFillMinOpacity = 0.45f - blackFillOpacity/2;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, blackFillMinOpacity);
			GUI.DrawTexture(new Rect(0, 0, mainMenu.SCREEN_WIDTH, mainMenu.SCREEN_HEIGHT), mainMenu.blackFill);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
			
			GUI.DrawTexture(new Rect(0, blackTopPos, mainMenu.SCREEN_WIDTH, mainMenu.blackTop.height), mainMenu.blackTop);
			GUI.DrawTexture(new Rect(0, blackBottomPos, mainMenu.SCREEN_WIDTH, mainMenu.blackBottom.height), mainMenu.blackBottom);
			
			if (loadingLevel) GUI.Label (new Rect (mainMenu.SCREEN_WIDTH-160*mul,mainMenu.SCREEN_HEIGHT-60*mul,150*mul,40*mul), "Loading...", mainMenu.normalTextStyle);
			else {
				mainMenu.normalTextStyle.alignment = TextAnchor.MiddleCenter;
				if(levelComplete) { 
					// curLevel is a zero-based index, so the title shows it plus one; the last
					// index in levelArray gets the game-complete title instead.
					if(curLevel < levelArray.Length-1)  pauseTitle = "Level " + (curLevel + 1) + " Complete";
					else pauseTitle = "Congratulations! Game Complete";
				} else { 
					if(showSettings) {
						pauseTitle = "Settings";
					} else { 
						pauseTitle = "Game Paused [ Level: "+(curLevel + 1)+" ]";
					}
				}
				GUI.Label (new Rect (0, blackTopPos-4*mul, mainMenu.SCREEN_WIDTH, 40*mul), pauseTitle, mainMenu.normalTextStyle);
				mainMenu.normalTextStyle.alignment = TextAnchor.MiddleRight;
					
				if(!levelComplete) { //pause & exit		
					if(showSettings) settingsGui(); else { //menu normal pause menu	
						
						// Resume only starts the slide-out; Restart and Main Menu add the elapsed
						// whole seconds to the total play time before loading.
						if (GUI.Button (new Rect (pauseMenuBtnPos,65*mul,mainMenu.BUTTON_W,mainMenu.BUTTON_H), "Resume", mainMenu.btnStyle)) resumeGameNow();
						
						if (GUI.Button (new Rect(pauseMenuBtnPos,115*mul,mainMenu.BUTTON_W,mainMenu.BUTTON_H), "Restart", mainMenu.btnStyle))
						{
							saveTotalTime(); 					
							playButtonClickSound();
							loadingLevel = true; //load effect
							Application.LoadLevel(Application.loadedLevelName);
						}
						
						//settings
						if (GUI.Button (new Rect(pauseMenuBtnPos, 165*mul,mainMenu.BUTTON_W,mainMenu.BUTTON_H), "Settings", mainMenu.btnStyle))
						{
							playButtonClickSound();
							showSettings = true;
						}
						
						//exit to main menu								
						if (GUI.Button (new Rect(pauseMenuBtnPos, 215*mul,mainMenu.BUTTON_W,mainMenu.BUTTON_H), "Main Menu", mainMenu.btnStyle))
						{
							saveTotalTime(); 					
							playButtonClickSound();
							loadingLevel = true; //load effect
							Application.LoadLevel("mainMenu");
						}
					}
				} else {				
					//replay
					if (GUI.Button (new Rect (pauseMenuBtnPos,65*mul,mainMenu.BUTTON_W,mainMenu.BUTTON_H), "Play Again", mainMenu.btnStyle)) {
						playButtonClickSound();
						loadingLevel = true; //load effect
						Application.LoadLevel(Application.loadedLevelName);
					}
					if (GUI.Button (new Rect(pauseMenuBtnPos, 115*mul,mainMenu.BUTTON_W,mainMenu.BUTTON_H), "Main Menu", mainMenu.btnStyle)) {
						playButtonClickSound();
						loadingLevel = true; //load effect
						Application.LoadLevel("mainMenu");
					}
					
					//star
					if(!(timePlayed > mainMenu.goldTimeArray[curLevel])) GUI.DrawTexture(new Rect(Mathf.Abs(pauseMenuBtnPos - mainMenu.SCREEN_WIDTH) - 220*mul - 2*mul, 70*mul, 78*mul, 23*mul), mainMenu.starTexArray[3]); else //both gold
					if(!(timePlayed > mainMenu.goldTimeArray[curLevel]+5)) GUI.DrawTexture(new Rect(Mathf.Abs(pauseMenuBtnPos - mainMenu.SCREEN_WIDTH) - 220*mul - 2*mul, 70*mul, 78*mul, 23*mul), mainMenu.starTexArray[2]); else //one gold one silver
					if(!(timePlayed < mainMenu.goldTimeArray[curLevel]+5)) GUI.DrawTexture(new Rect(Mathf.Abs(pauseMenuBtnPos - mainMenu.SCREEN_WIDTH) - 220*mul - 2*mul, 70*mul, 78*mul, 23*mul), mainMenu.starTexArray[1]);
					// Both star rows use the same tiers: at or under the gold time draws
					// starTexArray[3], up to 5 s over draws [2], and slower draws [1]. The row
					// above grades this run and this row grades the stored best. Example: gold 20
					// s and a run of 23 s gives [2].
					if(!(mainMenu.playerTimeArray[curLevel] > mainMenu.goldTimeArray[curLevel])) GUI.DrawTexture(new Rect(Mathf.Abs(pauseMenuBtnPos - mainMenu.SCREEN_WIDTH) - 140*mul, 160*mul, 39*mul, 11.5f*mul), mainMenu.starTexArray[3]); else //both gold
					if(!(mainMenu.playerTimeArray[curLevel] > mainMenu.goldTimeArray[curLevel]+5)) GUI.DrawTexture(new Rect(Mathf.Abs(pauseMenuBtnPos - mainMenu.SCREEN_WIDTH) - 140*mul, 160*mul, 39*mul, 11.5f*mul), mainMenu.starTexArray[2]); else //one gold one silver
					if(!(mainMenu.playerTimeArray[curLevel] < mainMenu.goldTimeArray[curLevel]+5)) GUI.DrawTexture(new Rect(Mathf.Abs(pauseMenuBtnPos - mainMenu.SCREEN_WIDTH) - 140*mul, 160*mul, 39*mul, 11.5f*mul), mainMenu.starTexArray[1]);
					  
					//level font
					GUI.DrawTexture(new Rect(Mathf.Abs(pauseMenuBtnPos - mainMenu.SCREEN_WIDTH) - 220*mul - 2*mul, 109*mul, 87*mul, 114*mul), levelCompleteTimeTexts);
					// Abs(pauseMenuBtnPos - SCREEN_WIDTH) grows from 0 as the buttons slide left,
					// so this time panel slides in from the left edge in step with them.
					GUI.Label (new Rect (Mathf.Abs(pauseMenuBtnPos - mainMenu.SCREEN_WIDTH) - 220*mul,120*mul,200*mul,40*mul), (timePlayed + " s"), mainMenu.levelTimeText);
					GUI.Label (new Rect (Mathf.Abs(pauseMenuBtnPos - mainMenu.SCREEN_WIDTH) - 220*mul,170*mul,200*mul,40*mul), (mainMenu.playerTimeArray[curLevel] + " s"), mainMenu.levelTimeText); 
					GUI.Label (new Rect (Mathf.Abs(pauseMenuBtnPos - mainMenu.SCREEN_WIDTH) - 220*mul,220*mul,200*mul,40*mul), (mainMenu.goldTimeArray[curLevel] + " s"), mainMenu.levelTimeText); //display gold time
				}
				
				// Prev appears for any level past the first. Next appears only below the last
				// index and below unlockedLevelCount, so locked levels cannot be reached from
				// here.
				if(!showSettings) { //nvm to show prev/next buttons as its in mainmenu+pause menu
					if(curLevel > 0 && GUI.Button(new Rect(0,nextPrevBtnPos,150*mul, 50*mul), string.Empty, prevLevelBtn)) {
						if(!levelComplete) saveTotalTime();
						playButtonClickSound();
						loadingLevel = true;
						loadPrevLevel();
					} 
					if(curLevel < levelArray.Length-1 && curLevel < mainMenu.unlockedLevelCount && GUI.Button(new Rect(mainMenu.SCREEN_WIDTH-110*mul,nextPrevBtnPos,110*mul, 50*mul), string.Empty, nextLevelBtn)) {
						if(!levelComplete) saveTotalTime();
						playButtonClickSound();
						loadingLevel = true;
						loadNextLevel();
					}
				}
			}
		} else {
			//pause btn
			if(showPauseButton) 
				if (GUI.Button(pauseBtnRect, string.Empty, pauseBtnStyle))
				{
					// Same pause path as the Escape key: let the device sleep, then open the menu.
					playButtonClickSound();
					Screen.sleepTimeout = SleepTimeout.SystemSetting;
					pauseGameNow(); 
				}
		}
	}
	
	/// <summary>
	/// Target of the Invoke and CancelInvoke calls in Update, which refer to it by name.
	/// </summary>
	public virtual void hidePauseButton() {
		showPauseButton = false;
	}
	
	public virtual void settingsGui() {	
		// The cross aims at the calibration box centre, offset 60*mul per unit of tilt beyond the
		// calibration. It moves 1/10 of the way per call and is then clamped to ±20*mul around the
		// centre less half the 25*mul cross size.
		mainMenu.calibrateCrossPosTarger = new Vector2(mainMenu.calibrateCrossPosCenter.x - ((Input.acceleration.x - mainMenu.calibration.x)*(60*mul)), mainMenu.calibrateCrossPosCenter.y + ((Input.acceleration.y - mainMenu.calibration.y)*(60*mul)));
		mainMenu.calibrateCrossPos += (mainMenu.calibrateCrossPosTarger-mainMenu.calibrateCrossPos)/10;
		if(mainMenu.calibrateCrossPos.x < mainMenu.calibrateCenter.x-12.5f*mul-20*mul) mainMenu.calibrateCrossPos.x = mainMenu.calibrateCenter.x-12.5f*mul-20*mul; 
		if(mainMenu.calibrateCrossPos.x > mainMenu.calibrateCenter.x-12.5f*mul+20*mul) mainMenu.calibrateCrossPos.x = mainMenu.calibrateCenter.x-12.5f*mul+20*mul; 
		if(mainMenu.calibrateCrossPos.y < mainMenu.calibrateCenter.y-12.5f*mul-20*mul) mainMenu.calibrateCrossPos.y = mainMenu.calibrateCenter.y-12.5f*mul-20*mul; 
		if(mainMenu.calibrateCrossPos.y > mainMenu.calibrateCenter.y-12.5f*mul+20*mul) mainMenu.calibrateCrossPos.y = mainMenu.calibrateCenter.y-12.5f*mul+20*mul; 
        GUI.DrawTexture(new Rect(mainMenu.calibrateCenter.x-mainMenu.calibrateBoxSize.x/2, mainMenu.calibrateCenter.y-mainMenu.calibrateBoxSize.y/2, mainMenu.calibrateBoxSize.x, mainMenu.calibrateBoxSize.y), mainMenu.calibrateBack);
        GUI.DrawTexture(new Rect(mainMenu.calibrateCrossPos.x, mainMenu.calibrateCrossPos.y, 25*mul, 25*mul), mainMenu.calibrateCross);
        // Set stores the current acceleration as the neutral tilt used in FixedUpdate; the reset
        // button zeroes it. Both write the value to PlayerPrefs at once.
        if (GUI.Button(new Rect(mainMenu.SCREEN_WIDTH-192*mul, 98.5f*mul, 111*mul, 53*mul), string.Empty, mainMenu.calibrateSetBtnStyle)) {
            mainMenu.calibration = Input.acceleration; 
            PlayerPrefs.SetFloat("calibration_x", mainMenu.calibration.x);
			PlayerPrefs.SetFloat("calibration_y", mainMenu.calibration.y);
        }
		if (GUI.Button(new Rect(mainMenu.SCREEN_WIDTH-70*mul, 98.5f*mul, 53*mul, 53*mul), string.Empty, mainMenu.calibrateResetBtnStyle)) {
			mainMenu.calibration = new Vector2(0,0);
			PlayerPrefs.SetFloat("calibration_x", 0);
			PlayerPrefs.SetFloat("calibration_y", 0);
		}
		
		//hidden lbl
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0);
		// The built-in slider is drawn fully transparent so it only takes input over a custom
		// back, thumb and label drawn afterwards.
		mainMenu.sensitivity = GUI.HorizontalSlider(new Rect(mainMenu.SCREEN_WIDTH-255*mul, 175*mul, 230*mul, 35*mul), mainMenu.sensitivity, 0.3f, 1.5f);
		
		// Range 0.3 to 1.5 maps the thumb 0 to 202 native units right of the slider start.
		// Example: 0.9 gives 0.6/1.2*202 = 101. The label shows the value times 100 truncated, so
		// 0.87 reads 87.
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);

		//new slider
		GUI.DrawTexture(new Rect(mainMenu.SCREEN_WIDTH-255*mul, 171*mul, 233*mul, 24*mul), mainMenu.sensitivitySliderBack);
		//x1=10,x2=205 : y1=183,y2=201
		GUI.DrawTexture(new Rect(mainMenu.SCREEN_WIDTH-255*mul+((1/(1.2f/(mainMenu.sensitivity-0.3f)))*202)*mul,183*mul, 32*mul, 18*mul), mainMenu.sensitivitySliderThumb);
		
		//lbl
		GUI.Label(new Rect(mainMenu.SCREEN_WIDTH-255*mul+132*mul, 165*mul, 100*mul, 20*mul), string.Empty+(int)(mainMenu.sensitivity*100), mainMenu.sensitivityTextStyle);
		
		// Sensitivity is saved only when this page is left, here or by Escape, not on every slider
		// move.
		if(GUI.Button(mainMenu.backBtnRect, string.Empty, mainMenu.backBtnStyle)) {
			PlayerPrefs.SetFloat("sensitivity", mainMenu.sensitivity);
			showSettings = false;
			playButtonClickSound();
		}
		
		//3
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0);
		// Each toggle is an invisible button sitting 5 units above the on/off picture drawn below
		// it; both toggles reuse the sound on/off textures.
		if(GUI.Button (new Rect(mainMenu.SCREEN_WIDTH-255*mul+122*mul, 220*mul, 112*mul, 33*mul+10*mul), string.Empty)) {
			mainMenu.soundFxEnabled = !mainMenu.soundFxEnabled;
			PlayerPrefs.SetInt("soundFxEnabled", mainMenu.soundFxEnabled ? 1 : 0);
		}
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
		GUI.Label (new Rect(mainMenu.SCREEN_WIDTH-255*mul, 225*mul, 300*mul, 33*mul), "Sound FX", mainMenu.mediumTextStyle); 
		if(mainMenu.soundFxEnabled) GUI.DrawTexture(new Rect(mainMenu.SCREEN_WIDTH-255*mul+122*mul, 225*mul, 112*mul, 33*mul), mainMenu.soundFxOnTex); else GUI.DrawTexture(new Rect(mainMenu.SCREEN_WIDTH-255*mul+122*mul, 225*mul, 112*mul, 33*mul), mainMenu.soundFxOffTex);
		
		//4
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0);
		if(GUI.Button (new Rect(80*mul, 220*mul, 112*mul, 33*mul+10*mul), string.Empty)) {
			mainMenu.tiltViewEnabled = !mainMenu.tiltViewEnabled;
			PlayerPrefs.SetInt("tiltViewEnabled", mainMenu.tiltViewEnabled ? 1 : 0);
		}
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
		GUI.Label (new Rect(18*mul, 225*mul, 100*mul, 33*mul), "3D Tilt", mainMenu.mediumTextStyle); 
		if(mainMenu.tiltViewEnabled) GUI.DrawTexture(new Rect(80*mul, 225*mul, 112*mul, 33*mul), mainMenu.soundFxOnTex); else GUI.DrawTexture(new Rect(80*mul, 225*mul, 112*mul, 33*mul), mainMenu.soundFxOffTex);
	}
	
	/// <summary>
	/// Unity runs an IEnumerator-returning OnTriggerEnter as a coroutine, so the waits below delay
	/// only this handler.
	/// </summary>
	public virtual IEnumerator OnTriggerEnter(Collider collision) {
       
		if(collision.collider.name == "bottomTrigger") {
			if(mainMenu.soundFxEnabled) {
				audio.volume = 1;
				audio.PlayOneShot(holeSound[Random.Range(0, 2)]);
			}
			// disableCol blocks the sweep snap for 0.3 s so the teleport to spawnPoint is not
			// pulled back toward the hole. Scale and velocity are reset so the ball restarts at
			// full size and at rest.
			disableCol = true;
			thisTransform.localScale = new Vector3(1, 1, 1);
			thisTransform.position = spawnPoint;
			setupRaycastCol();
			thisRigidbody.velocity = Vector3.zero;
			//reset ball properties
			mainMenu.holeFallVal += 1;
			// holeFallVal is only counted in memory here; saveHoleFall writes it when the game
			// pauses or the app goes to the background.
			yield return new WaitForSeconds(0.3f);
			disableCol = false;
		}
        if(collision.collider.name == "waterTrigger") {
			if(mainMenu.soundFxEnabled) {
				audio.volume = 1;
				audio.PlayOneShot(waterSplashSound);
			}
			disableCol = true;
			// The ball is left to sink for 1.5 s before it is moved, and disableCol is held for
			// that whole time plus 0.3 s after the respawn.
			yield return new WaitForSeconds(1.5f);
			thisTransform.localScale = new Vector3(1, 1, 1);
			thisTransform.position = spawnPoint;
			setupRaycastCol();
			thisRigidbody.velocity = Vector3.zero;
			//reset ball properties
			mainMenu.waterFallVal += 1;
			yield return new WaitForSeconds(0.3f);
			disableCol = false;
		}
		//for power ups
		if(collision.collider.name == "smallBallTrigger")
			if(thisTransform.localScale.x == 1) {
				// The exact scale checks make shrink act only on a full-size ball and grow only on
				// a half-size one, so passing the same trigger again changes nothing.
				if(mainMenu.soundFxEnabled) {
					audio.volume = 1;
					audio.PlayOneShot(ballSmallBigSound);
				}
				thisTransform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				setupRaycastCol();
		}
		if(collision.collider.name == "bigBallTrigger")
			if(thisTransform.localScale.x == 0.5f) {
				if(mainMenu.soundFxEnabled) {
					audio.volume = 1;
					audio.PlayOneShot(ballSmallBigSound);
				}
				thisTransform.localScale = new Vector3(1, 1, 1);
				setupRaycastCol();
		}
		// A cannon hit respawns the ball at full size like a hole, without sound or a counter.
		if(collision.collider.name == "CannonBall") {
			disableCol = true;
			thisTransform.localScale = new Vector3(1, 1, 1);
			thisTransform.position = spawnPoint;
			setupRaycastCol();
			yield return new WaitForSeconds(0.3f);
			disableCol = false;
		}
    }
	
	public virtual void OnCollisionEnter(Collision collision) {
		//level complete
		if(collision.collider.name == "lastTrigger" && !levelComplete) {
			//save time
			timePlayed = Mathf.Floor(Time.timeSinceLevelLoad*100)/100;
			// The time is floored to hundredths, for example 12.3456 becomes 12.34. A stored 0
			// means no record, so the first finish always saves and later ones only if faster.
			if(mainMenu.playerTimeArray[curLevel] == 0 || mainMenu.playerTimeArray[curLevel] > timePlayed) {
				mainMenu.playerTimeArray[curLevel] = timePlayed;
				PlayerPrefsX.SetFloatArray("playerTimeArray", mainMenu.playerTimeArray); 
			}			
			saveTotalTime();
			unlockAchievements();
			//sound
			if(mainMenu.soundFxEnabled) {
				audio.volume = 1;
				audio.PlayOneShot(levelCompleteSound);
			}
			//save last level
			if(mainMenu.unlockedLevelCount == curLevel) {
				// Completing the newest unlocked level unlocks one more. Example: 3 unlocked,
				// finishing index 3 makes it 4, while replaying an earlier level changes nothing.
				mainMenu.unlockedLevelCount++;
				PlayerPrefs.SetInt("unlockedLevelCount", mainMenu.unlockedLevelCount);
			}
			// Set before pauseGameNow so the end screen keeps time running and the check above
			// stops the finish from being recorded twice.
			levelComplete = true;
			pauseGameNow();
		}
		
		// A wall sound plays only if no other sound is playing on this source and the ball hits at
		// over 2.5 speed within 80 degrees of the contact normal. Volume is speed/20, so 10 gives
		// 0.5. Metal and chrome balls use the steel clip.
		if(collision.collider.tag == "wallTag") if (mainMenu.soundFxEnabled) if(!audio.isPlaying) { //check performance reason
			if (thisRigidbody.velocity.magnitude > 2.5f) if(Vector3.Angle(thisRigidbody.velocity, collision.contacts[0].normal) < 80) { //was 40, quick fix for ball slowing before sticking to wall //sound for wall collision
				audio.volume = thisRigidbody.velocity.magnitude/20;
				if(ballType == BALL_TYPE.METAL || ballType == BALL_TYPE.CHROME) audio.PlayOneShot(steelBallColSound); else audio.PlayOneShot(ballWallColSound);
			}
		}
	}
	
	/// <summary>
	/// Puts every menu element back at its off-screen start so the slide-in restarts each time. It
	/// also saves the fall counters and silences the rolling sound.
	/// </summary>
	public virtual void pauseGameNow() {
		blackTopPos = -mainMenu.blackTop.height;
		blackBottomPos = mainMenu.SCREEN_HEIGHT;
		nextPrevBtnPos = mainMenu.SCREEN_HEIGHT + 200*mul;
		pauseMenuBtnPos = mainMenu.SCREEN_WIDTH;
		saveHoleFall(); //score
		audio.volume = 1;
		ballRollingSoundObj.audio.volume = 0;
		// Time freezes for a normal pause but not on level completion, so the ball can keep moving
		// behind the end screen.
		gamePaused = true;
		//disabled time again for fell effect
		if(!levelComplete) Time.timeScale = 0;
		
	}
	
	/// <summary>
	/// Play does not resume here. pauseMenuGoing makes OnGUI slide the menu out and then restore
	/// timeScale and gamePaused.
	/// </summary>
	public virtual void resumeGameNow() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// With tilt view off, the camera parent is snapped back to level, since FixedUpdate no
		// longer rotates it.
		if(!mainMenu.tiltViewEnabled) camParentObjTransform.rotation = Quaternion.identity; //need to reset
		playButtonClickSound();
		pauseMenuGoing = true;
		showPauseButton = false;
	}
	
	public virtual void loadPrevLevel() {
		// curLevel is static, so it is changed before the load and still holds in the next scene.
		// levelArray turns the play-order index into a scene number; for example, index 1 loads
		// "level4".
		Application.LoadLevel("level"+levelArray[curLevel = curLevel-1]);
	}
	
	public virtual void loadNextLevel() {
		Application.LoadLevel("level"+levelArray[curLevel = curLevel+1]);
	}
	
	/// <summary>
	/// Called once per level completion, after the time has been saved.
	/// </summary>
	public virtual void unlockAchievements() {
	}

	public virtual void saveHoleFall() {
		PlayerPrefs.SetInt("holeFallVal", mainMenu.holeFallVal);
		PlayerPrefs.SetInt("waterFallVal", mainMenu.waterFallVal);
	}
	
	public virtual void saveTotalTime() {
		// Only whole seconds are added: 42.9 s since load adds 42.
		mainMenu.totalTimePlayed += (int)Mathf.Floor(Time.timeSinceLevelLoad);
		PlayerPrefs.SetInt("totalTimePlayed", mainMenu.totalTimePlayed);
	}
	
	/// <summary>
	/// Every button click sound goes through here and respects the sound setting.
	/// </summary>
	public virtual void playButtonClickSound() {
		if(mainMenu.soundFxEnabled) audio.PlayOneShot(mainMenu.buttonClickSound);
	}
	
	/// <summary>
	/// Going to the background saves the fall counters. Coming back during play opens the pause
	/// menu, unless the game was already paused or the level is complete.
	/// </summary>
	public virtual void OnApplicationPause(bool paused) {
        if (paused) {
            saveHoleFall();
        } else {
            if(!gamePaused) {
            	if(!levelComplete) {
					Screen.sleepTimeout = SleepTimeout.SystemSetting;
					pauseGameNow();
				}
            } 
        }
    }
}
