/*
 * Drives the game's front-end menu from one Unity component. Start reads saved progress and
 * settings from PlayerPrefs and builds every texture, font and GUIStyle, keeping shared ones in
 * static fields so later scene loads reuse them. Each OnGUI call applies a scaling matrix, eases
 * the title graphic, and then draws either the modal confirm window or the screen that curScreen
 * selects. Button handlers change curScreen, write PlayerPrefs or load a level scene. Update
 * handles taps on the 3D level thumbnails and the Escape key, while handleTouchEvents, called from
 * levelSelectGui, turns horizontal swipes into paging.
 */
using UnityEngine;

[System.Serializable]
public class mainMenu : MonoBehaviour {
    
    /// <summary>
    /// Logical layout width. All GUI rectangles are laid out in this space, and guiMatrix scales it
    /// to the real screen size.
    /// </summary>
    public static int SCREEN_WIDTH;
    
    public static int SCREEN_HEIGHT;
    
    public static bool retinaDisplay;
    
    public static string resourcePrefix;
    
    /// <summary>
    /// Multiplier applied to nearly every layout constant (for example 50 * mul for button sizes)
    /// and used as the unit for swipe distances in handleTouchEvents.
    /// </summary>
    public static int mul;
    
    private float nativeWidth;
    
    private float nativeHeight;
    
    private Matrix4x4 guiMatrix;
    
    /// <summary>
    /// Sizes levelImagesArr and sets the paging limit. With 65 levels and nine thumbnails per
    /// screen, 65 / 9 = 7, so screens 0 to 7 exist.
    /// </summary>
    public static int totalLevelCount = 65;
    
    /// <summary>
    /// Level indices 0 through this value are playable and have their lock removed in Start. A
    /// value of 0 leaves only the first level playable.
    /// </summary>
    public static int unlockedLevelCount;
    
    /// <summary>
    /// Holds one time in seconds per level index, 65 entries to match totalLevelCount. levelInfoGui
    /// shows it as the target time and uses it as the threshold for the star rating.
    /// </summary>
    public static float[] goldTimeArray = new float[] {5.93f, 14.31f, 12.33f, 9.19f, 12.79f, 17.44f, 21.54f, 19.77f, 10.89f, 23.49f, 17.77f, 13.32f, 14.73f, 18.62f, 22.3f, 13.11f, 25.67f, 10.58f, 43.62f, 21.09f, 21.57f, 22.9f, 7.13f, 35.48f, 21.06f, 16.22f, 19.3f, 12.05f, 29.48f, 19.1f, 23.98f, 15.4f, 37.97f, 5.14f, 15.35f, 10.17f, 25.66f, 14.72f, 10.88f, 17.19f, 9.65f, 5.74f, 17.51f, 10.03f, 14.63f, 20.5f, 26.46f, 20.54f, 30.29f, 9.7f, 35.23f, 17.25f, 18.79f, 14.09f, 7.45f, 35.49f, 14.86f, 14.31f, 8.02f, 27.86f, 18.75f, 26.52f, 29.61f, 22.13f, 61.09f};
    
    /// <summary>
    /// Shared loop counter used by Start and levelSelectGui. Because it is a field rather than a
    /// local, no loop that uses it may call code that also loops with it.
    /// </summary>
    int i;
    
    /// <summary>
    /// OnGUI has branches only for MAIN_MENU, LOADING, LEVEL_SELECET, LEVEL_INFO, SETTINGS, ABOUT
    /// and STATS. For any other value only the easing title is drawn.
    /// </summary>
    public enum CUR_SCREEN {
        
        MAIN_MENU = 0,
        
        GAME_PLAYING = 1,
        
        PAUSE = 2,
        
        WIN = 3,
        
        LEVEL_COMPLETED = 4,
        
        LEVEL_SELECET = 5,
        
        LEVEL_INFO = 6,
        
        SETTINGS = 7,
        
        ABOUT = 8,
        
        LOADING = 9,
        
        STATS = 10,
        
        COUNT = 11,
    }
    
    private mainMenu.CUR_SCREEN curScreen;
    
    /// <summary>
    /// LEFT means the finger moved left, which advances to the next screen or level. RIGHT goes
    /// back. Consumers reset it to NONE after acting on it.
    /// </summary>
    public enum DRAG {
        
        LEFT = 0,
        
        RIGHT = 1,
        
        NONE = 2,
    }
    
    private mainMenu.DRAG dragDirection;
    
    /// <summary>
    /// Accelerometer reading treated as neutral. The settings preview subtracts it from
    /// Input.acceleration, and it is saved as calibration_x and calibration_y.
    /// </summary>
    public static Vector2 calibration = new Vector2(0, 0);
    
    /// <summary>
    /// Tilt sensitivity in the settings slider range 0.3 to 1.5. It is saved under the key
    /// "sensitivity" when settings are left by the back button or Escape.
    /// </summary>
    public static float sensitivity = 1.2f;
    
    public static Texture2D blackFill;
    
    public static Texture2D blackBottom;
    
    public static Texture2D blackTop;
    
    Texture2D blankTex;
    
    Texture2D gameNameTex;
    
    /// <summary>
    /// Vertical title positions: the off-screen position, the resting position, the current eased
    /// value, and the target that OnGUI eases toward.
    /// </summary>
    float gameNameOutPos;
    
    float gameNameInPos;
    
    float gameNamePos;
    
    float nextGameNamePos;
    
    public static Font font1;
    
    public static Font font2;
    
    public static Font font3;
    
    public static GUIStyle normalTextStyle;
    
    GUIStyle bottomDotsTextStyle;
    
    GUIStyle infoTextStyle;
    
    public static Font fontInfoText;
    
    /// <summary>
    /// Runs when the component instance is created, so SCREEN_WIDTH, SCREEN_HEIGHT and mul must
    /// already hold their values. Otherwise every position computed here comes out as zero.
    /// </summary>
    public mainMenu() {
        nativeWidth = SCREEN_WIDTH;
        nativeHeight = SCREEN_HEIGHT;
        curScreen = CUR_SCREEN.MAIN_MENU;
        dragDirection = DRAG.NONE;
        gameNameOutPos = (-110 * mul);
        gameNameInPos = (5 * mul);
        // The title starts off-screen with its target on-screen, so OnGUI slides it in when the
        // menu first appears.
        gameNamePos = gameNameOutPos;
        nextGameNamePos = gameNameInPos;
        bottomDotsTextStyle = new GUIStyle();
        infoTextStyle = new GUIStyle();
        // Number of page dots on the level select screen: 65 / 9 + 1 = 8.
        levelSelScreenCount = ((totalLevelCount / 9) + 1);
        levelSelSmoothTime = 0.3f;
        levelSelTouchReleased = true;
        levelBtnStyle = new GUIStyle();
        // Y position of the page dots, 25 * mul above the bottom of the logical screen.
        BOTTOM_DOTS_Y = (SCREEN_HEIGHT - (25 * mul));
        rightArrowBtn = new GUIStyle();
        leftArrowBtn = new GUIStyle();
        aboutBtnStyle = new GUIStyle();
        statsBtnStyle = new GUIStyle();
        thumbStartX = (60 * mul);
        thumbStartY = (40 * mul);
        thumbDispX = (125 * mul);
        thumbDispY = (80 * mul);
        playLevelBtnStyle = new GUIStyle();
        ballSelectionX = (18 * mul);
        ballSelectionX_next = ballSelectionX;
        ballSelectionY = (100 * mul);
        ballSelectionY_next = ballSelectionY;
        // Each Vector2 stores two candidates rather than a point. ballSelectionXPos holds the left
        // and right column X values, and ballSelectionYPos holds the top and bottom row Y values.
        // changeBallSelection picks one from each.
        ballSelectionXPos = new Vector2(ballSelectionX, (68 * mul));
        ballSelectionYPos = new Vector2(ballSelectionY, (150 * mul));
        selectedBallName = string.Empty;
        messageConfirmTextString = string.Empty;
        messageConfirmFunctionToCall = string.Empty;
        version = "1.0.0";
        // Starts the about text with the version line. Main appends the rest.
        aboutTextString = (("v " + version) + "\n");
    }
    
    /// <summary>
    /// Loads saved state and assets, places the 3D thumbnails, and builds the GUI styles. Statics
    /// are loaded only when still null, so re-entering this scene reuses them.
    /// </summary>
    void Start() {
        // Time.timeScale is global and survives scene loads. Setting it to 1 keeps SmoothDamp, the
        // PingPong blink and Time.time-based effects at normal speed.
        Time.timeScale = 1.0f;
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        // Maps logical SCREEN_WIDTH x SCREEN_HEIGHT coordinates to the device resolution. For
        // example, a 480 x 320 layout on a 960 x 640 screen gives a scale of 2 on both axes.
        Vector3 scale_v3 = new Vector3(Screen.width / nativeWidth, Screen.height / nativeHeight, 1);
        guiMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale_v3);
        unlockedLevelCount = PlayerPrefs.GetInt("unlockedLevelCount", 0);
        // Opens level select on the screen holding the next unlocked level. For example,
        // unlockedLevelCount 20 gives 20 / 9 = 2, the screen with indices 18 to 26.
        curLevelSelectScreen = unlockedLevelCount / 9;
        levelImagesArr = new Texture2D[totalLevelCount];
        i = 0;
        while ((i < totalLevelCount)) {
            // Images are loaded by 1-based file number, so array slot k holds the image for level
            // number k + 1.
            levelImagesArr[i] = ((Texture2D)(Resources.Load(((resourcePrefix + "levelImages/") + (i + 1)))));
            i = (i + 1);
        }
        levelSelThumbParent = GameObject.Find("levelThumbs");
        i = 0;
        while ((i < totalLevelCount)) {
            // ballScript.levelArray maps each display index to a 1-based level number. The -1
            // picks that level's image, and levelInfoGui builds the scene name from the same
            // entry.
            GameObject.Find((("levelThumbs/" + (i + 1)) + "/thumb")).renderer.material.mainTexture = levelImagesArr[ballScript.levelArray[i]-1];
            // Locks are removed for indices 1 through unlockedLevelCount. Index 0's lock object is
            // not touched here.
            if (((i > 0) 
                        && (i <= unlockedLevelCount))) {
                GameObject.Find((("levelThumbs/" + (i + 1)) + "/lock")).SetActive(false);
            }
            i = (i + 1);
        }
        int thumbParentX = 30;
        // Parks the thumbnail strip at x = 30 while the main menu shows. Level select moves it to
        // -screen * 30.
        levelSelThumbParent.transform.position = new Vector3(thumbParentX, levelSelThumbParent.transform.position.y, levelSelThumbParent.transform.position.z);
        if ((soundPlayer == null)) {
            soundPlayer = GameObject.Find("soundPlayer");
            // Keeps the sound player alive across Application.LoadLevel, so button clicks can
            // still play during scene changes.
            DontDestroyOnLoad(soundPlayer);
        }
        // Default 2 selects the steel ball on first run. This also sets ballScript.ballType and
        // writes the choice back to PlayerPrefs.
        changeBallSelection(PlayerPrefs.GetInt("selectedBall", 2));
        if ((calibrateBack == null)) {
            calibrateBack = ((Texture2D)(Resources.Load((resourcePrefix + "calibrateBack"))));
        }
        if ((calibrateCross == null)) {
            calibrateCross = ((Texture2D)(Resources.Load((resourcePrefix + "calibrateCross"))));
        }
        calibration = new Vector2(PlayerPrefs.GetFloat("calibration_x", 0), PlayerPrefs.GetFloat("calibration_y", 0));
        sensitivity = PlayerPrefs.GetFloat("sensitivity", 1.2f);
        if ((sensitivitySliderBack == null)) {
            sensitivitySliderBack = ((Texture2D)(Resources.Load((resourcePrefix + "sensitivitySliderBack"))));
        }
        if ((sensitivitySliderThumb == null)) {
            sensitivitySliderThumb = ((Texture2D)(Resources.Load((resourcePrefix + "sensitivitySliderThumb"))));
        }
        if ((soundFxOnTex == null)) {
            soundFxOnTex = ((Texture2D)(Resources.Load((resourcePrefix + "soundFxOn"))));
        }
        if ((soundFxOffTex == null)) {
            soundFxOffTex = ((Texture2D)(Resources.Load((resourcePrefix + "soundFxOff"))));
        }
        // Stored as int. Only 0 counts as off, so sound defaults to on and tilt view to off.
        soundFxEnabled = !(((PlayerPrefs.GetInt("soundFxEnabled", 1) == 0)));
        tiltViewEnabled = !(((PlayerPrefs.GetInt("tiltViewEnabled", 0) == 0)));
        if ((levelInfoTexts == null)) {
            levelInfoTexts = ((Texture2D)(Resources.Load((resourcePrefix + "levelInfoTexts"))));
        }
        // Per-level best times indexed like goldTimeArray. A value of 0 is treated as not played
        // by levelInfoGui.
        playerTimeArray = PlayerPrefsX.GetFloatArray("playerTimeArray", 0, totalLevelCount);
        holeFallVal = PlayerPrefs.GetInt("holeFallVal", 0);
        waterFallVal = PlayerPrefs.GetInt("waterFallVal", 0);
        totalTimePlayed = PlayerPrefs.GetInt("totalTimePlayed", 0);
        // Shared back button in the lower left corner, used by every sub-screen.
        backBtnRect = new Rect((5 * mul), (SCREEN_HEIGHT - (55 * mul)), (50 * mul), (50 * mul));
        BUTTON_W = (250 * mul);
        BUTTON_H = (40 * mul);
        // Right-aligned button column: 260 * mul from the right edge, 250 * mul wide.
        BUTTON_X = (SCREEN_WIDTH - (260 * mul));
        // Static assets are loaded only when null, because static fields keep their values across
        // scene loads while this instance is recreated.
        if ((blackFill == null)) {
            blackFill = ((Texture2D)(Resources.Load("blackFill")));
        }
        if ((blackBottom == null)) {
            blackBottom = ((Texture2D)(Resources.Load((resourcePrefix + "blackBottom"))));
        }
        if ((blackTop == null)) {
            blackTop = ((Texture2D)(Resources.Load((resourcePrefix + "blackTop"))));
        }
        blankTex = ((Texture2D)(Resources.Load("blank")));
        gameNameTex = ((Texture2D)(Resources.Load((resourcePrefix + "gameName"))));
        if ((font1 == null)) {
            font1 = ((Font)(Resources.Load((resourcePrefix + "fonts/font1"))));
        }
        if ((font2 == null)) {
            font2 = ((Font)(Resources.Load((resourcePrefix + "fonts/font2"))));
        }
        if ((font3 == null)) {
            font3 = ((Font)(Resources.Load((resourcePrefix + "fonts/DINPro-Bold-3"))));
        }
        if ((normalTextStyle == null)) {
            normalTextStyle = new GUIStyle();
            normalTextStyle.font = font2;
            normalTextStyle.normal.textColor = Color.white;
            normalTextStyle.alignment = TextAnchor.MiddleRight;
        }
        if ((fontInfoText == null)) {
            fontInfoText = ((Font)(Resources.Load((resourcePrefix + "fonts/fontInfoText"))));
        }
        infoTextStyle.font = fontInfoText;
        infoTextStyle.normal.textColor = Color.white;
        infoTextStyle.alignment = TextAnchor.MiddleRight;
        infoTextStyle.padding.right = (25 * mul);
        if ((btnStyle == null)) {
            btnStyle = new GUIStyle();
            btnStyle.active.background = blankTex;
            btnStyle.font = font1;
            btnStyle.normal.textColor = Color.white;
            btnStyle.active.textColor = new Color(0.9f, 0.47f, 0, 1);
            btnStyle.alignment = TextAnchor.MiddleRight;
            btnStyle.padding.bottom = (4 * mul);
            btnStyle.padding.right = (20 * mul);
        }
        if ((roundBtnStyle == null)) {
            roundBtnStyle = new GUIStyle();
            roundBtnStyle.normal.background = ((Texture2D)(Resources.Load((resourcePrefix + "btn_n"))));
            roundBtnStyle.active.background = ((Texture2D)(Resources.Load((resourcePrefix + "btn_h"))));
            roundBtnStyle.font = font3;
            // The chained assignment gives the normal and pressed states the same white text.
            roundBtnStyle.normal.textColor = (roundBtnStyle.active.textColor = Color.white);
            roundBtnStyle.alignment = TextAnchor.MiddleLeft;
            roundBtnStyle.padding.bottom = (2 * mul);
            roundBtnStyle.padding.left = (12 * mul);
            // A 10 * mul border on every side lets the background stretch without distorting its
            // corners.
            roundBtnStyle.border.left = (roundBtnStyle.border.right = (roundBtnStyle.border.top = (roundBtnStyle.border.bottom = (10 * mul))));
        }
        if ((backBtnStyle == null)) {
            backBtnStyle = new GUIStyle();
            backBtnStyle.normal.background = ((Texture2D)(Resources.Load((resourcePrefix + "backBtn_n"))));
            backBtnStyle.active.background = ((Texture2D)(Resources.Load((resourcePrefix + "backBtn_h"))));
        }
        if ((messageBoxStyle == null)) {
            messageBoxStyle = new GUIStyle();
            messageBoxStyle.normal.background = ((Texture2D)(Resources.Load((resourcePrefix + "msgBoxBg"))));
            messageBoxStyle.border.left = (messageBoxStyle.border.right = (messageBoxStyle.border.top = (messageBoxStyle.border.bottom = (20 * mul))));
        }
        levelBtnStyle.normal.background = ((Texture2D)(Resources.Load("blackFill")));
        levelBtnStyle.active.background = ((Texture2D)(Resources.Load("levelBtn_h")));
        rightArrowBtn.normal.background = ((Texture2D)(Resources.Load((resourcePrefix + "rightArrowBtn_n"))));
        rightArrowBtn.active.background = ((Texture2D)(Resources.Load((resourcePrefix + "rightArrowBtn_h"))));
        leftArrowBtn.normal.background = ((Texture2D)(Resources.Load((resourcePrefix + "leftArrowBtn_n"))));
        leftArrowBtn.active.background = ((Texture2D)(Resources.Load((resourcePrefix + "leftArrowBtn_h"))));
        aboutBtnStyle.normal.background = ((Texture2D)(Resources.Load((resourcePrefix + "aboutBtn_n"))));
        aboutBtnStyle.active.background = ((Texture2D)(Resources.Load((resourcePrefix + "aboutBtn_h"))));
        statsBtnStyle.normal.background = ((Texture2D)(Resources.Load((resourcePrefix + "statsBtn_n"))));
        statsBtnStyle.active.background = ((Texture2D)(Resources.Load((resourcePrefix + "statsBtn_h"))));
        if ((settingsBtnStyle == null)) {
            settingsBtnStyle = new GUIStyle();
            settingsBtnStyle.normal.background = ((Texture2D)(Resources.Load((resourcePrefix + "settingsBtn_n"))));
            settingsBtnStyle.active.background = ((Texture2D)(Resources.Load((resourcePrefix + "settingsBtn_h"))));
        }
        if ((leftAlignBigText == null)) {
            leftAlignBigText = new GUIStyle();
            leftAlignBigText.font = font1;
            leftAlignBigText.normal.textColor = Color.white;
            leftAlignBigText.alignment = TextAnchor.UpperLeft;
        }
        playLevelBtnStyle.normal.background = ((Texture2D)(Resources.Load((resourcePrefix + "playLevelBtn_n"))));
        playLevelBtnStyle.active.background = ((Texture2D)(Resources.Load((resourcePrefix + "playLevelBtn_h"))));
        if ((fontLevelTime == null)) {
            fontLevelTime = ((Font)(Resources.Load((resourcePrefix + "fonts/DINPro-Bold-2"))));
        }
        if ((levelTimeText == null)) {
            levelTimeText = new GUIStyle();
            levelTimeText.font = fontLevelTime;
            levelTimeText.normal.textColor = Color.white;
            levelTimeText.alignment = TextAnchor.UpperLeft;
        }
        unlockPrevLevelsText = ((Texture2D)(Resources.Load((resourcePrefix + "unlockPrevLevelsText"))));
        if ((starTexArray == null)) {
            // Four star images: index 0 for unplayed, and 1 to 3 for increasing ratings chosen in
            // levelInfoGui.
            starTexArray = new Texture2D[4];
            i = 0;
            while ((i < 4)) {
                starTexArray[i] = ((Texture2D)(Resources.Load((((resourcePrefix + "stars/") + i)))));
                i = (i + 1);
            }
        }
        ballSelectBalls = ((Texture2D)(Resources.Load((resourcePrefix + "ballSelectBalls"))));
        ballSelection = ((Texture2D)(Resources.Load((resourcePrefix + "ballSelectSelection"))));
        ballSelectFont = ((Font)(Resources.Load((resourcePrefix + "fonts/DINPro-Bold-1"))));
        if ((ballSelectTextStyle == null)) {
            ballSelectTextStyle = new GUIStyle();
            ballSelectTextStyle.font = ballSelectFont;
            ballSelectTextStyle.normal.textColor = Color.white;
            ballSelectTextStyle.alignment = TextAnchor.MiddleLeft;
        }
        if ((mediumTextStyle == null)) {
            mediumTextStyle = new GUIStyle();
            mediumTextStyle.font = font3;
            mediumTextStyle.normal.textColor = Color.white;
            mediumTextStyle.alignment = TextAnchor.MiddleLeft;
        }
        if ((calibrateSetBtnStyle == null)) {
            calibrateSetBtnStyle = new GUIStyle();
            calibrateSetBtnStyle.normal.background = ((Texture2D)(Resources.Load((resourcePrefix + "calibrateSetBtn_n"))));
            calibrateSetBtnStyle.active.background = ((Texture2D)(Resources.Load((resourcePrefix + "calibrateSetBtn_h"))));
        }
        if ((calibrateResetBtnStyle == null)) {
            calibrateResetBtnStyle = new GUIStyle();
            calibrateResetBtnStyle.normal.background = ((Texture2D)(Resources.Load((resourcePrefix + "calibrateResetBtn_n"))));
            calibrateResetBtnStyle.active.background = ((Texture2D)(Resources.Load((resourcePrefix + "calibrateResetBtn_h"))));
        }
        // The calibration box is centred 230 * mul from the right edge. The 25 * mul cross is
        // offset by half its size (12.5 * mul), so its resting top-left corner sits at the box
        // centre minus 12.5 * mul.
        calibrateBoxSize = new Vector2((53f * mul), (53f * mul));
        calibrateCenter = new Vector2((SCREEN_WIDTH - (230f * mul)), (125f * mul));
        calibrateCrossPos = new Vector2((calibrateCenter.x - ((12.5f * mul))), (calibrateCenter.y - ((12.5f * mul))));
        calibrateCrossPosTarger = calibrateCrossPos;
        calibrateCrossPosCenter = calibrateCrossPos;
        if ((sensitivityTextStyle == null)) {
            sensitivityTextStyle = new GUIStyle();
            sensitivityTextStyle.font = ballSelectFont;
            sensitivityTextStyle.normal.textColor = Color.white;
            sensitivityTextStyle.alignment = TextAnchor.MiddleRight;
        }
        statsTexts = ((Texture2D)(Resources.Load((resourcePrefix + "statsTexts"))));
        bottomDot_n = ((Texture2D)(Resources.Load((resourcePrefix + "bottomDot_n"))));
        bottomDot_a = ((Texture2D)(Resources.Load((resourcePrefix + "bottomDot_a"))));
        bottomDotsTextStyle.font = ballSelectFont;
        bottomDotsTextStyle.normal.textColor = Color.white;
        bottomDotsTextStyle.alignment = TextAnchor.MiddleCenter;
        if ((buttonClickSound == null)) {
            buttonClickSound = ((AudioClip)(Resources.Load("sounds/buttonClick")));
        }
        // Random.Range with int arguments excludes the upper bound, so this rate prompt fires
        // about once in 23 starts, and only while no userRated key exists for this version string.
        if (((PlayerPrefs.HasKey(("userRated" + version)) 
                        == false) 
                    && (Random.Range(0, 23) == 10))) {
            messageConfirmTextString = "If you like Labyrinth Game,\nPlease rate it in the App Store!";
            messageConfirmFunctionToCall = "callbackRateGame";
            showMessageWindow = true;
        }
    }
    
    float curY;
    
    float prevY;
    
    float startX;
    
    float curX;
    
    float prevX;
    
    /// <summary>
    /// Horizontal movement since the previous drag event, in mul units. It is positive when the
    /// finger moves left and drives the manual strip movement in levelSelectGui.
    /// </summary>
    float touchValue;
    
    /// <summary>
    /// Unity may call this several times per frame, once per GUI event. The easing steps below
    /// therefore advance per call rather than per frame.
    /// </summary>
    void OnGUI() {
        GUI.matrix = guiMatrix;
        // Moves one twelfth of the remaining distance each call. Going from -110 * mul to 5 * mul,
        // the first step covers 115 * mul / 12, about 9.6 * mul.
        gameNamePos = (gameNamePos + ((nextGameNamePos - gameNamePos) / 12));
        // Skips drawing once the title is within 5 * mul of its off-screen position, since it only
        // approaches that position and never quite reaches it.
        if ((gameNamePos > (gameNameOutPos + (5 * mul)))) {
            GUI.DrawTexture(new Rect((10 * mul), gameNamePos, gameNameTex.width, gameNameTex.height), gameNameTex);
        }
        // The confirm window replaces all screen GUIs while it is open, which makes it modal.
        if (showMessageWindow) {
            makeConfirmWindow(new Rect(((SCREEN_WIDTH / 2) - (205 * mul)), ((SCREEN_HEIGHT / 2) - (80 * mul)), (410 * mul), (160 * mul)));
        }
        else {
            if ((curScreen == CUR_SCREEN.MAIN_MENU)) {
                mainMenuGui();
            }
            else {
                if ((curScreen == CUR_SCREEN.LOADING)) {
                    GUI.DrawTexture(new Rect((10 * mul), gameNameInPos, gameNameTex.width, gameNameTex.height), gameNameTex);
                    GUI.Label(new Rect(SCREEN_WIDTH - (160 * mul), SCREEN_HEIGHT - (60 * mul), (150 * mul), (40 * mul)), "Loading...", normalTextStyle);
                }
                else {
                    if ((curScreen == CUR_SCREEN.LEVEL_SELECET)) {
                        levelSelectGui();
                    }
                    else {
                        if ((curScreen == CUR_SCREEN.LEVEL_INFO)) {
                            levelInfoGui();
                        }
                        else {
                            if ((curScreen == CUR_SCREEN.SETTINGS)) {
                                settingsGui();
                            }
                            else {
                                if ((curScreen == CUR_SCREEN.ABOUT)) {
                                    aboutGui();
                                }
                                else {
                                    if ((curScreen == CUR_SCREEN.STATS)) {
                                        statsGui();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    
    void mainMenuGui() {
        if (GUI.Button(new Rect(BUTTON_X, (115 * mul), BUTTON_W, BUTTON_H), "Play Game", btnStyle)) {
            curScreen = CUR_SCREEN.LEVEL_SELECET;
            nextGameNamePos = gameNameOutPos;
            // Positions the strip directly at the current page before level select takes over.
            // SmoothDamp then continues from there.
            int thumbParentX = (-(curLevelSelectScreen) * 30);
            levelSelThumbParent.transform.position = new Vector3(thumbParentX, levelSelThumbParent.transform.position.y, levelSelThumbParent.transform.position.z);
            playButtonClickSound();
        }
        if (GUI.Button(new Rect(BUTTON_X, (165 * mul), BUTTON_W, BUTTON_H), "Settings", btnStyle)) {
            curScreen = CUR_SCREEN.SETTINGS;
            playButtonClickSound();
        }
        if (GUI.Button(new Rect(BUTTON_X, (215 * mul), BUTTON_W, BUTTON_H), "More Games", btnStyle)) {
            playButtonClickSound();
            // Opens an external store search. The menu state does not change.
            Application.OpenURL("market://search?q=northwindgames");
        }
        if (GUI.Button(new Rect((10 * mul), (SCREEN_HEIGHT - (110 * mul)), (50 * mul), (50 * mul)), "", aboutBtnStyle)) {
            curScreen = CUR_SCREEN.ABOUT;
            playButtonClickSound();
        }
        if (GUI.Button(new Rect((80 * mul), (SCREEN_HEIGHT - (110 * mul)), (50 * mul), (50 * mul)), "", statsBtnStyle)) {
            curScreen = CUR_SCREEN.STATS;
            playButtonClickSound();
        }
    }
    
    /// <summary>
    /// Eased copy of -curLevelSelectScreen that slides the active page dot.
    /// </summary>
    float levelSelectBgPos;
    
    int levelSelScreenCount;
    
    int curLevelSelectScreen;
    
    /// <summary>
    /// Draws the level select screen and pages the 3D thumbnail strip. Arrow buttons and swipes
    /// both set dragDirection, which the code after handleTouchEvents consumes in the same call.
    /// </summary>
    void levelSelectGui() {
        // normalTextStyle is static and shared, so its alignment is restored right after this
        // label.
        normalTextStyle.alignment = TextAnchor.MiddleCenter;
        GUI.Label(new Rect(((SCREEN_WIDTH - (300 * mul)) >> 1), (-(4) * mul), (300 * mul), (40 * mul)), "Select Level", normalTextStyle);
        normalTextStyle.alignment = TextAnchor.MiddleRight;
        // Eases toward -curLevelSelectScreen by 1/12 of the gap per call. The value is negative,
        // so the dot code negates it again.
        levelSelectBgPos = (levelSelectBgPos + ((-(curLevelSelectScreen) - levelSelectBgPos) / 12));
        if (GUI.Button(backBtnRect, "", backBtnStyle)) {
            curScreen = CUR_SCREEN.MAIN_MENU;
            nextGameNamePos = gameNameInPos;
            int thumbParentX = 30;
            levelSelThumbParent.transform.position = new Vector3(thumbParentX, levelSelThumbParent.transform.position.y, levelSelThumbParent.transform.position.z);
            playButtonClickSound();
        }
        i = 0;
        while ((i < levelSelScreenCount)) {
            // Dots start half the dot count to the left of centre. With 8 screens, that is 4 * 20
            // * mul = 80 * mul left of the middle, spaced 20 * mul apart.
            GUI.DrawTexture(new Rect((((SCREEN_WIDTH >> 1) - (((20 * mul) * (levelSelScreenCount >> 1)))) + (i * (20 * mul))), BOTTOM_DOTS_Y, bottomDot_n.width, bottomDot_n.height), bottomDot_n);
            i = (i + 1);
        }
        // The active dot uses the eased position, so it slides between dots instead of jumping.
        GUI.DrawTexture(new Rect((((SCREEN_WIDTH >> 1) 
                                - (((20 * mul) * (levelSelScreenCount >> 1)))) 
                            + ((-(levelSelectBgPos) * (20 * mul)))), BOTTOM_DOTS_Y, bottomDot_n.width, bottomDot_n.height), bottomDot_a);
        // Shows the 1-based page number 18 * mul above the active dot.
        GUI.Label(new Rect((((SCREEN_WIDTH >> 1) 
                                - (((20 * mul) * (levelSelScreenCount >> 1)))) 
                            + ((-(levelSelectBgPos) * (20 * mul)))), (BOTTOM_DOTS_Y - (18 * mul)), bottomDot_n.width, (18 * mul)), (string.Empty + (curLevelSelectScreen + 1)), bottomDotsTextStyle);
        // Each arrow appears only when paging that way is possible. Clicking it sets
        // dragDirection, so it shares the swipe path below.
        if (((curLevelSelectScreen > 0) 
                    && GUI.Button(new Rect(0, ((SCREEN_HEIGHT - (50 * mul)) >> 1), (50 * mul), (50 * mul)), "", leftArrowBtn))) {
            playButtonClickSound();
            dragDirection = DRAG.RIGHT;
        }
        if (((curLevelSelectScreen < (totalLevelCount / 9)) 
                    && GUI.Button(new Rect((SCREEN_WIDTH - (50 * mul)), ((SCREEN_HEIGHT - (50 * mul)) >> 1), (50 * mul), (50 * mul)), "", rightArrowBtn))) {
            playButtonClickSound();
            dragDirection = DRAG.LEFT;
        }
        // Must run before dragDirection is read, because a finger release inside handleTouchEvents
        // sets dragDirection in this same call.
        handleTouchEvents();
        // The bounds check keeps the page within 0 to totalLevelCount / 9 even when a swipe
        // arrives at an edge.
        if ((dragDirection == DRAG.LEFT)) {
            dragDirection = DRAG.NONE;
            if ((curLevelSelectScreen < (totalLevelCount / 9))) {
                curLevelSelectScreen++;
            }
        }
        else {
            if ((dragDirection == DRAG.RIGHT)) {
                dragDirection = DRAG.NONE;
                if ((curLevelSelectScreen > 0)) {
                    curLevelSelectScreen--;
                }
            }
        }
        // Once released, SmoothDamp glides the strip to -page * 30 over about levelSelSmoothTime
        // seconds. levelSelVel carries the velocity between calls.
        if (levelSelTouchReleased) {
            float sliderPos = Mathf.SmoothDamp(levelSelThumbParent.transform.position.x, (-(curLevelSelectScreen) * 30), ref levelSelVel, levelSelSmoothTime);
            levelSelThumbParent.transform.position = new Vector3(sliderPos, levelSelThumbParent.transform.position.y, levelSelThumbParent.transform.position.z);
        }
        else {
            // While dragging past the first or last page, the strip moves at one third of the
            // normal rate (touchValue / 60 instead of / 20), which resists overscroll.
            if (((curLevelSelectScreen == 0) 
                        && (touchValue < 0))) {
                float sliderPos = (levelSelThumbParent.transform.position.x - (touchValue / 60));
                levelSelThumbParent.transform.position = new Vector3(sliderPos, levelSelThumbParent.transform.position.y, levelSelThumbParent.transform.position.z);
            }
            else {
                if (((curLevelSelectScreen == (totalLevelCount / 9)) 
                            && (touchValue > 0))) {
                    float sliderPos = (levelSelThumbParent.transform.position.x - (touchValue / 60));
                    levelSelThumbParent.transform.position = new Vector3(sliderPos, levelSelThumbParent.transform.position.y, levelSelThumbParent.transform.position.z);
                }
                else {
                    // Normal drag: a 20-unit finger move shifts the strip by one world unit. It
                    // moves opposite to touchValue, so it follows the finger.
                    float sliderPos = (levelSelThumbParent.transform.position.x - (touchValue / 20));
                    levelSelThumbParent.transform.position = new Vector3(sliderPos, levelSelThumbParent.transform.position.y, levelSelThumbParent.transform.position.z);
                }
            }
        }
    }
    
    int thumbStartX;
    
    int thumbStartY;
    
    int thumbDispX;
    
    int thumbDispY;
    
    RaycastHit lineHit;
    
    /// <summary>
    /// Thumbnail collider hit by the last press. Its material colour marks the tap state:
    /// translucent white while pressed, black once cancelled or released.
    /// </summary>
    GameObject levelThumbRayHittedObj;
    
    /// <summary>
    /// Handles thumbnail taps and the Escape key each frame. A tap opens level info only if the
    /// press was not turned into a drag.
    /// </summary>
    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            // Raycasts up to 100 units from the main camera through the pointer and highlights the
            // hit thumbnail with 0.4 alpha.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out lineHit, 100)) {
                lineHit.collider.renderer.material.color = new Color(1, 1, 1, 0.4f);
                levelThumbRayHittedObj = lineHit.collider.gameObject;
            }
        }
        if (Input.GetMouseButtonUp(0)) {
            if (levelThumbRayHittedObj) {
                // handleTouchEvents sets the colour to black when the finger moves more than 5 *
                // mul in one step. A black colour here means the press became a swipe, so no level
                // opens.
                if ((levelThumbRayHittedObj.renderer.material.color != Color.black)) {
                    playButtonClickSound();
                    // The collider name is parsed as the 1-based level number. A name that is not
                    // an integer makes Int32.Parse throw.
                    curInfoLevel = System.Int32.Parse(lineHit.collider.name)-1;
                    curScreen = CUR_SCREEN.LEVEL_INFO;
                    // levelSelectGui, and so handleTouchEvents, no longer runs to see this release.
                    levelSelTouchReleased = true;
                    int thumbParentX = 30;
                    levelSelThumbParent.transform.position = new Vector3(thumbParentX, levelSelThumbParent.transform.position.y, levelSelThumbParent.transform.position.z);
                }
                // Resets the highlight whether or not the tap opened a level.
                levelThumbRayHittedObj.renderer.material.color = Color.black;
            }
        }
        // Unity also reports the Android back key as Escape. Each screen returns to its parent,
        // and on the main menu the app quits.
        if (Input.GetKeyUp(KeyCode.Escape)) {
            if (showMessageWindow) {
                showMessageWindow = false;
                playButtonClickSound();
            }
            else {
                if ((curScreen == CUR_SCREEN.MAIN_MENU)) {
                    // Application.Quit has no effect in the editor.
                    Application.Quit();
                }
                else {
                    if ((curScreen == CUR_SCREEN.LEVEL_SELECET)) {
                        curScreen = CUR_SCREEN.MAIN_MENU;
                        nextGameNamePos = gameNameInPos;
                        int thumbParentX = 30;
                        levelSelThumbParent.transform.position = new Vector3(thumbParentX, levelSelThumbParent.transform.position.y, levelSelThumbParent.transform.position.z);
                        playButtonClickSound();
                    }
                    else {
                        if ((curScreen == CUR_SCREEN.LEVEL_INFO)) {
                            curScreen = CUR_SCREEN.LEVEL_SELECET;
                            int thumbParentX = (-(curLevelSelectScreen) * 30);
                            levelSelThumbParent.transform.position = new Vector3(thumbParentX, levelSelThumbParent.transform.position.y, levelSelThumbParent.transform.position.z);
                            playButtonClickSound();
                        }
                        else {
                            if ((curScreen == CUR_SCREEN.SETTINGS)) {
                                // Saves sensitivity just like the settings back button, so leaving
                                // by either route keeps the slider value.
                                PlayerPrefs.SetFloat("sensitivity", sensitivity);
                                curScreen = CUR_SCREEN.MAIN_MENU;
                                playButtonClickSound();
                            }
                            else {
                                if ((curScreen == CUR_SCREEN.ABOUT)) {
                                    curScreen = CUR_SCREEN.MAIN_MENU;
                                    playButtonClickSound();
                                }
                                else {
                                    if ((curScreen == CUR_SCREEN.STATS)) {
                                        curScreen = CUR_SCREEN.MAIN_MENU;
                                        playButtonClickSound();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Zero-based index of the level shown on the info screen. It is set by a thumbnail tap and
    /// stepped by the arrow buttons.
    /// </summary>
    int curInfoLevel;
    
    public static GUIStyle leftAlignBigText;
    
    public static Texture2D levelInfoTexts;
    
    public static Font fontLevelTime;
    
    public static GUIStyle levelTimeText;
    
    Texture2D unlockPrevLevelsText;
    
    /// <summary>
    /// Shows one level's image, star rating, best and target times, and either a play button or a
    /// blinking locked notice. The arrows step through all 65 indices.
    /// </summary>
    void levelInfoGui() {
        GUI.DrawTexture(new Rect((SCREEN_WIDTH - (163 * mul)), (57 * mul), (111 * mul), (76 * mul)), blackFill);
        GUI.DrawTexture(new Rect((SCREEN_WIDTH - (160 * mul)), (60 * mul), (105 * mul), (70 * mul)), levelImagesArr[ballScript.levelArray[curInfoLevel]-1]);
        GUI.Label(new Rect((55 * mul), (55 * mul), (200 * mul), (40 * mul)), ("Level: " + (curInfoLevel + 1)), leftAlignBigText);
        // Ratings: 0 means unplayed and gives star image 0. At or under the target time gives
        // image 3, within 5 s over gives image 2, and anything slower gives image 1. For a 5.93 s
        // target, 9.0 s gives image 2 and 12.0 s gives image 1.
        if ((playerTimeArray[curInfoLevel] == 0)) {
            GUI.DrawTexture(new Rect((52 * mul), (98 * mul), (78 * mul), (23 * mul)), starTexArray[0]);
        }
        else {
            if ((playerTimeArray[curInfoLevel] <= goldTimeArray[curInfoLevel])) {
                GUI.DrawTexture(new Rect((52 * mul), (98 * mul), (78 * mul), (23 * mul)), starTexArray[3]);
            }
            else {
                if ((playerTimeArray[curInfoLevel] <= (goldTimeArray[curInfoLevel] + 5f))) {
                    GUI.DrawTexture(new Rect((52 * mul), (98 * mul), (78 * mul), (23 * mul)), starTexArray[2]);
                }
                else {
                    // When reached, this test always holds, because the previous test already
                    // failed for times at most target + 5.
                    if ((playerTimeArray[curInfoLevel] >= (goldTimeArray[curInfoLevel] + 5f))) {
                        GUI.DrawTexture(new Rect((52 * mul), (98 * mul), (78 * mul), (23 * mul)), starTexArray[1]);
                    }
                }
            }
        }
        GUI.DrawTexture(new Rect((52 * mul), (169 * mul), (116 * mul), (64 * mul)), levelInfoTexts);
        if ((playerTimeArray[curInfoLevel] == 0)) {
            GUI.Label(new Rect((54 * mul), (180 * mul), (200 * mul), (40 * mul)), "--", levelTimeText);
        }
        else {
            GUI.Label(new Rect((54 * mul), (180 * mul), (200 * mul), (40 * mul)), (playerTimeArray[curInfoLevel] + " s"), levelTimeText);
        }
        GUI.Label(new Rect((54 * mul), (230 * mul), (200 * mul), (40 * mul)), (goldTimeArray[curInfoLevel] + " s"), levelTimeText);
        // Uses the same rule as the lock removal in Start: indices 0 through unlockedLevelCount
        // can be played.
        if ((curInfoLevel <= unlockedLevelCount)) {
            if (GUI.Button(new Rect((SCREEN_WIDTH - (163 * mul)), (202 * mul), (111 * mul), (53 * mul)), "", playLevelBtnStyle)) {
                playButtonClickSound();
                curScreen = CUR_SCREEN.LOADING;
                // Tells ballScript which display index is being played, then loads the scene named
                // "level" plus that index's 1-based level number.
                ballScript.curLevel = curInfoLevel;
                Application.LoadLevel(("level" + ballScript.levelArray[curInfoLevel]));
            }
        }
        else {
            // PingPong returns 0 to 0.5 and back, so alpha cycles between 0.5 and 1 once per
            // second.
            float alphaVal = (Mathf.PingPong(Time.time, 0.5f) + 0.5f);
            Color colorMod = GUI.color;
            colorMod.a = alphaVal;
            GUI.color = colorMod;
            GUI.DrawTexture(new Rect((SCREEN_WIDTH - (204 * mul)), (221 * mul), (153 * mul), (38 * mul)), unlockPrevLevelsText);
            // Restores full alpha so later draws in this call are not faded.
            colorMod = GUI.color;
            colorMod.a = 1f;
            GUI.color = colorMod;
        }
        if (((curInfoLevel > 0) 
                    && GUI.Button(new Rect(0, ((SCREEN_HEIGHT - (50 * mul)) >> 1), (50 * mul), (50 * mul)), "", leftArrowBtn))) {
            playButtonClickSound();
            curInfoLevel--;
        }
        if (((curInfoLevel < (totalLevelCount - 1)) 
                    && GUI.Button(new Rect((SCREEN_WIDTH - (50 * mul)), ((SCREEN_HEIGHT - (50 * mul)) >> 1), (50 * mul), (50 * mul)), "", rightArrowBtn))) {
            playButtonClickSound();
            curInfoLevel++;
        }
        // Steps the level if dragDirection was set, bounded to 0 to totalLevelCount - 1.
        if ((dragDirection == DRAG.LEFT)) {
            dragDirection = DRAG.NONE;
            if ((curInfoLevel < (totalLevelCount - 1))) {
                curInfoLevel++;
            }
        }
        else {
            if ((dragDirection == DRAG.RIGHT)) {
                dragDirection = DRAG.NONE;
                if ((curInfoLevel > 0)) {
                    curInfoLevel--;
                }
            }
        }
        if (GUI.Button(backBtnRect, "", backBtnStyle)) {
            curScreen = CUR_SCREEN.LEVEL_SELECET;
            // Returns to level select with the strip placed directly on the current page.
            int thumbParentX = (-(curLevelSelectScreen) * 30);
            levelSelThumbParent.transform.position = new Vector3(thumbParentX, levelSelThumbParent.transform.position.y, levelSelThumbParent.transform.position.z);
            playButtonClickSound();
        }
    }
    
    int BOTTOM_DOTS_Y;
    
    GUIStyle rightArrowBtn;
    
    GUIStyle leftArrowBtn;
    
    GUIStyle aboutBtnStyle;
    
    GUIStyle statsBtnStyle;
    
    /// <summary>
    /// Draws the ball picker, accelerometer calibration preview, sensitivity slider, and sound and
    /// tilt toggles. Several controls are invisible buttons laid over textures, made invisible by
    /// setting GUI.color alpha to 0.
    /// </summary>
    void settingsGui() {
        // Slides the selection highlight toward the cell chosen in changeBallSelection, by 1/13 of
        // the gap per call.
        ballSelectionX = (ballSelectionX + ((ballSelectionX_next - ballSelectionX) / 13));
        ballSelectionY = (ballSelectionY + ((ballSelectionY_next - ballSelectionY) / 13));
        GUI.DrawTexture(new Rect(ballSelectionX, ballSelectionY, ballSelection.width, ballSelection.height), ballSelection);
        GUI.DrawTexture(new Rect(0, (SCREEN_HEIGHT - (220 * mul)), ballSelectBalls.width, ballSelectBalls.height), ballSelectBalls);
        GUI.Label(new Rect(ballSelectionX, (ballSelectionY + (36 * mul)), (150 * mul), (20 * mul)), selectedBallName, ballSelectTextStyle);
        // Alpha 0 hides the default button skin. The four buttons below form a 2 x 2 hit grid over
        // the ball image while staying clickable.
        Color colorMod = GUI.color;
        colorMod.a = 0;
        GUI.color = colorMod;
        if (GUI.Button(new Rect((15 * mul), (SCREEN_HEIGHT - (225 * mul)), (50 * mul), (50 * mul)), "")) {
            playButtonClickSound();
            changeBallSelection(0);
        }
        if (GUI.Button(new Rect((65 * mul), (SCREEN_HEIGHT - (225 * mul)), (50 * mul), (50 * mul)), "")) {
            playButtonClickSound();
            changeBallSelection(1);
        }
        if (GUI.Button(new Rect((15 * mul), (SCREEN_HEIGHT - (175 * mul)), (50 * mul), (50 * mul)), "")) {
            playButtonClickSound();
            changeBallSelection(2);
        }
        if (GUI.Button(new Rect((65 * mul), (SCREEN_HEIGHT - (175 * mul)), (50 * mul), (50 * mul)), "")) {
            playButtonClickSound();
            changeBallSelection(3);
        }
        colorMod = GUI.color;
        colorMod.a = 1f;
        GUI.color = colorMod;
        // The target offset is the calibrated tilt times 60 * mul. X is negated and Y is added, so
        // a calibrated x reading of 0.25 puts the target 15 * mul left of centre.
        calibrateCrossPosTarger = new Vector2((calibrateCrossPosCenter.x - (((Input.acceleration.x - calibration.x) * ((60 * mul))))), (calibrateCrossPosCenter.y + (((Input.acceleration.y - calibration.y) * ((60 * mul))))));
        // Moves the cross a tenth of the way toward its target each call.
        calibrateCrossPos = (calibrateCrossPos + ((calibrateCrossPosTarger - calibrateCrossPos) / 10));
        // Each axis is clamped to 20 * mul around the resting position. A reading that asks for 30
        // * mul stops at 20 * mul.
        if ((calibrateCrossPos.x < ((calibrateCenter.x - ((12.5f * mul))) - ((20 * mul))))) {
            calibrateCrossPos.x = ((calibrateCenter.x - ((12.5f * mul))) - ((20 * mul)));
        }
        if ((calibrateCrossPos.x > ((calibrateCenter.x - ((12.5f * mul))) + ((20 * mul))))) {
            calibrateCrossPos.x = ((calibrateCenter.x - ((12.5f * mul))) + ((20 * mul)));
        }
        if ((calibrateCrossPos.y < ((calibrateCenter.y - ((12.5f * mul))) - ((20 * mul))))) {
            calibrateCrossPos.y = ((calibrateCenter.y - ((12.5f * mul))) - ((20 * mul)));
        }
        if ((calibrateCrossPos.y > ((calibrateCenter.y - ((12.5f * mul))) + ((20 * mul))))) {
            calibrateCrossPos.y = ((calibrateCenter.y - ((12.5f * mul))) + ((20 * mul)));
        }
        GUI.DrawTexture(new Rect((calibrateCenter.x - (calibrateBoxSize.x / 2)), (calibrateCenter.y - (calibrateBoxSize.y / 2)), calibrateBoxSize.x, calibrateBoxSize.y), calibrateBack);
        GUI.DrawTexture(new Rect(calibrateCrossPos.x, calibrateCrossPos.y, (25 * mul), (25 * mul)), calibrateCross);
        if (GUI.Button(new Rect((SCREEN_WIDTH - (192 * mul)), (98.5f * mul), (111 * mul), (53 * mul)), "", calibrateSetBtnStyle)) {
            // Stores the current reading as neutral. Only x and y are kept, because calibration is
            // a Vector2.
            calibration = Input.acceleration;
            PlayerPrefs.SetFloat("calibration_x", calibration.x);
            PlayerPrefs.SetFloat("calibration_y", calibration.y);
        }
        if (GUI.Button(new Rect((SCREEN_WIDTH - (70 * mul)), (98.5f * mul), (53 * mul), (53 * mul)), "", calibrateResetBtnStyle)) {
            calibration = new Vector2(0, 0);
            PlayerPrefs.SetFloat("calibration_x", 0);
            PlayerPrefs.SetFloat("calibration_y", 0);
        }
        colorMod = GUI.color;
        colorMod.a = 0;
        GUI.color = colorMod;
        // The real slider is drawn invisibly over the custom graphics so it still takes input. Its
        // 0.3 to 1.5 range matches the thumb formula below.
        sensitivity = GUI.HorizontalSlider(new Rect((SCREEN_WIDTH - (255 * mul)), (175 * mul), (230 * mul), (35 * mul)), sensitivity, 0.3f, 1.5f);
        colorMod = GUI.color;
        colorMod.a = 1f;
        GUI.color = colorMod;
        GUI.DrawTexture(new Rect((SCREEN_WIDTH - (255 * mul)), (171 * mul), (233 * mul), (24 * mul)), sensitivitySliderBack);
        // The thumb offset is 202 * (sensitivity - 0.3) / 1.2 * mul. For example, 1.2 gives 151.5
        // * mul and 1.5 gives the full 202 * mul.
        GUI.DrawTexture(new Rect(((SCREEN_WIDTH - (255 * mul)) + ((202 * (1 / (1.2f / (sensitivity - 0.3f)))) * mul)), (183 * mul), (32 * mul), (18 * mul)), sensitivitySliderThumb);
        // Shows sensitivity as a whole percentage, so 1.2 is displayed as 120.
        GUI.Label(new Rect((SCREEN_WIDTH - (255 * mul) + (132 * mul)), (166 * mul), (100 * mul), (20 * mul)), string.Empty + (int)(sensitivity * 100), sensitivityTextStyle);
        if (GUI.Button(backBtnRect, "", backBtnStyle)) {
            PlayerPrefs.SetFloat("sensitivity", sensitivity);
            curScreen = CUR_SCREEN.MAIN_MENU;
            playButtonClickSound();
        }
        colorMod = GUI.color;
        colorMod.a = 0;
        GUI.color = colorMod;
        // Invisible hit area 10 * mul taller than the drawn toggle. Clicking it flips the flag and
        // saves it immediately.
        if (GUI.Button(new Rect((SCREEN_WIDTH - (255 * mul) + (122 * mul)), (220 * mul), (112 * mul), (33 * mul + (10 * mul))), "")) {
            soundFxEnabled = !soundFxEnabled;
            PlayerPrefs.SetInt("soundFxEnabled", ((soundFxEnabled) ? 1 : 0));
        }
        colorMod = GUI.color;
        colorMod.a = 1f;
        GUI.color = colorMod;
        GUI.Label(new Rect((SCREEN_WIDTH - (255 * mul)), (225 * mul), (300 * mul), (33 * mul)), "Sound FX", mediumTextStyle);
        if (soundFxEnabled) {
            GUI.DrawTexture(new Rect((SCREEN_WIDTH - (255 * mul) + (122 * mul)), (225 * mul), (112 * mul), (33 * mul)), soundFxOnTex);
        }
        else {
            GUI.DrawTexture(new Rect((SCREEN_WIDTH - (255 * mul) + (122 * mul)), (225 * mul), (112 * mul), (33 * mul)), soundFxOffTex);
        }
        colorMod = GUI.color;
        colorMod.a = 0;
        GUI.color = colorMod;
        // The tilt toggle reuses the sound on and off textures, at the left column.
        if (GUI.Button(new Rect((80 * mul), (220 * mul), (112 * mul), (33 * mul + (10 * mul))), "")) {
            tiltViewEnabled = !(tiltViewEnabled);
            PlayerPrefs.SetInt("tiltViewEnabled", ((tiltViewEnabled == false) 
                            ? 0 : 1));
        }
        colorMod = GUI.color;
        colorMod.a = 1f;
        GUI.color = colorMod;
        GUI.Label(new Rect((18 * mul), (225 * mul), (100 * mul), (33 * mul)), "3D Tilt", mediumTextStyle);
        if (tiltViewEnabled) {
            GUI.DrawTexture(new Rect((80 * mul), (225 * mul), (112 * mul), (33 * mul)), soundFxOnTex);
        }
        else {
            GUI.DrawTexture(new Rect((80 * mul), (225 * mul), (112 * mul), (33 * mul)), soundFxOffTex);
        }
    }
    
    /// <summary>
    /// Sets both the highlight target cell and ballScript.ballType from a picker index. 0 is
    /// top-left, 1 top-right, 2 bottom-left and 3 bottom-right. Any other value changes nothing but
    /// is still saved.
    /// </summary>
    void changeBallSelection(int ballType) {
        if ((ballType == 0)) {
            ballSelectionX_next = ballSelectionXPos.x;
            ballSelectionY_next = ballSelectionYPos.x;
            ballScript.ballType = BALL_TYPE.METAL;
            selectedBallName = "Metal Ball";
        }
        else {
            if ((ballType == 1)) {
                ballSelectionX_next = ballSelectionXPos.y;
                ballSelectionY_next = ballSelectionYPos.x;
                ballScript.ballType = BALL_TYPE.FOOTBALL;
                selectedBallName = "Soccer Ball";
            }
            else {
                if ((ballType == 2)) {
                    ballSelectionX_next = ballSelectionXPos.x;
                    ballSelectionY_next = ballSelectionYPos.y;
                    ballScript.ballType = BALL_TYPE.CHROME;
                    selectedBallName = "Steel Ball";
                }
                else {
                    if ((ballType == 3)) {
                        ballSelectionX_next = ballSelectionXPos.y;
                        ballSelectionY_next = ballSelectionYPos.y;
                        ballScript.ballType = BALL_TYPE.GLASS1;
                        selectedBallName = "Glass Ball";
                    }
                }
            }
        }
        // Saved every time, including the call from Start that restores the saved value.
        PlayerPrefs.SetInt("selectedBall", ballType);
    }
    
    Texture2D bottomDot_n;
    
    Texture2D bottomDot_a;
    
    /// <summary>
    /// Shows total play time and the two fall counters, and offers a reset that goes through the
    /// confirm window.
    /// </summary>
    void statsGui() {
        GUI.DrawTexture(new Rect((49 * mul), (109 * mul), statsTexts.width, statsTexts.height), statsTexts);
        // A total of 0 or less shows "--", because formatTime would return an empty string.
        GUI.Label(new Rect((60 * mul), (120 * mul), (300 * mul), (40 * mul)), ((totalTimePlayed <= 0) 
                            ? "--" : formatTime(totalTimePlayed)), levelTimeText);
        GUI.Label(new Rect((60 * mul), (170 * mul), (300 * mul), (40 * mul)), (holeFallVal + " times"), levelTimeText);
        GUI.Label(new Rect((60 * mul), (220 * mul), (300 * mul), (40 * mul)), (waterFallVal + " times"), levelTimeText);
        if (GUI.Button(new Rect((SCREEN_WIDTH - (250 * mul)), (210 * mul), (200 * mul), (36 * mul)), "Reset Game", roundBtnStyle)) {
            messageConfirmTextString = "All your progress and settings will be reset.\nAre you sure you want to do this?\n(Requires Restart)";
            messageConfirmFunctionToCall = "callbackResetGame";
            showMessageWindow = true;
            playButtonClickSound();
        }
        if (GUI.Button(backBtnRect, "", backBtnStyle)) {
            curScreen = CUR_SCREEN.MAIN_MENU;
            playButtonClickSound();
        }
    }
    
    /// <summary>
    /// Builds text from whole seconds and omits zero parts. For example, 3725 gives "1 h 2 m 5 s"
    /// and 3600 gives "1 h " with a trailing space.
    /// </summary>
    public static string formatTime(int curTime) {
        int hour = (curTime / (3600));
        int min = ((curTime / 60) % (60));
        int sec = (curTime % 60);
        return (((  ((hour <= 0) 
                        ? string.Empty : (hour + " h ")) 
                    + ((min <= 0) 
                        ? string.Empty : (min + " m "))) 
                + ((sec <= 0) 
                    ? string.Empty : (sec + " s"))));
    }
    
    /// <summary>
    /// While true, OnGUI draws only the confirm window. Escape, Cancel and both callbacks clear it.
    /// </summary>
    bool showMessageWindow;
    
    string messageConfirmTextString;
    
    /// <summary>
    /// Name of a method on this component to run when Yes is chosen. It is called through Invoke,
    /// so a misspelled name fails at run time rather than at compile time.
    /// </summary>
    string messageConfirmFunctionToCall;
    
    /// <summary>
    /// Draws the modal box, centred text, and Cancel and Yes buttons inside rectVal. Yes does not
    /// close the window itself; the invoked callback closes it.
    /// </summary>
    void makeConfirmWindow(Rect rectVal) {
        GUI.Box(new Rect(rectVal.x, rectVal.y, rectVal.width, rectVal.height), string.Empty, messageBoxStyle);
        mediumTextStyle.alignment = TextAnchor.MiddleCenter;
        // The text is centred on the screen. This matches rectVal only because OnGUI passes a
        // horizontally centred rectangle.
        GUI.Label(new Rect(((SCREEN_WIDTH - rectVal.width) / 2), (rectVal.y + (15 * mul)), rectVal.width, (70 * mul)), messageConfirmTextString, mediumTextStyle);
        mediumTextStyle.alignment = TextAnchor.MiddleLeft;
        if (GUI.Button(new Rect((rectVal.x + (20 * mul)), (rectVal.y + (105 * mul)), (170 * mul), (36 * mul)), "Cancel", roundBtnStyle)) {
            showMessageWindow = false;
            playButtonClickSound();
        }
        if (GUI.Button(new Rect((rectVal.x + (220 * mul)), (rectVal.y + (105 * mul)), (170 * mul), (36 * mul)), "Yes", roundBtnStyle)) {
            playButtonClickSound();
            // MonoBehaviour.Invoke calls the named method on this component after 0.01 s.
            Invoke(messageConfirmFunctionToCall, 0.01f);
        }
    }
    
    /// <summary>
    /// Clears every saved key, then writes the three stats back as zero. Other in-memory values
    /// such as unlockedLevelCount, playerTimeArray and calibration keep their current values until
    /// Start reads them again.
    /// </summary>
    void callbackResetGame() {
        PlayerPrefs.DeleteAll();
        showMessageWindow = false;
        totalTimePlayed = 0;
        holeFallVal = 0;
        waterFallVal = 0;
        PlayerPrefs.SetInt("totalTimePlayed", 0);
        PlayerPrefs.SetInt("holeFallVal", 0);
        PlayerPrefs.SetInt("waterFallVal", 0);
    }
    
    void callbackRateGame() {
        // The key includes the version string, so a different version string shows the rate prompt
        // again.
        PlayerPrefs.SetInt(("userRated" + version), 1);
        Application.OpenURL("market://details?id=com.northwindgames.LabyrinthGame");
        showMessageWindow = false;
    }
    
    string version;
    
    string aboutTextString;
    
    Texture2D statsTexts;
    
    /// <summary>
    /// Draws the about text with a drop shadow, an invisible link area over the website line, a
    /// rate button and the back button.
    /// </summary>
    void aboutGui() {
        // Draws the text in black 1 * mul lower and to the right, then in white on top. The static
        // style colour is set back to white for other users.
        infoTextStyle.normal.textColor = Color.black;
        GUI.Label(new Rect((1 * mul), (1 * mul), SCREEN_WIDTH, SCREEN_HEIGHT), aboutTextString, infoTextStyle);
        infoTextStyle.normal.textColor = Color.white;
        GUI.Label(new Rect(0, 0, SCREEN_WIDTH, SCREEN_HEIGHT), aboutTextString, infoTextStyle);
        GUI.Label(new Rect((SCREEN_WIDTH - (37 * mul)), (SCREEN_HEIGHT - (100 * mul)), (50 * mul), (50 * mul)), "\u00BB", levelTimeText);
        Color colorMod = GUI.color;
        colorMod.a = 0;
        GUI.color = colorMod;
        // Transparent hit area covering the website line near the bottom right. It opens an
        // external page.
        if (GUI.Button(new Rect((SCREEN_WIDTH - (300 * mul)), (SCREEN_HEIGHT - (115 * mul)), (280 * mul), (45 * mul)), "")) {
            Application.OpenURL("http://www.northwindgames.example/");
        }
        colorMod = GUI.color;
        colorMod.a = 1f;
        GUI.color = colorMod;
        if (GUI.Button(new Rect((SCREEN_WIDTH - (270 * mul)), (backBtnRect.y + (5 * mul)), (270 * mul), BUTTON_H), "Rate this Game", btnStyle)) {
            Application.OpenURL("market://details?id=com.northwindgames.LabyrinthGame");
        }
        if (GUI.Button(backBtnRect, "", backBtnStyle)) {
            curScreen = CUR_SCREEN.MAIN_MENU;
            playButtonClickSound();
        }
    }
    
    /// <summary>
    /// Reads pointer input for level select paging. Press records the start, hold reports per-event
    /// movement, and release sets dragDirection if the total move reaches 10 * mul.
    /// </summary>
    void handleTouchEvents() {
        if (Input.GetMouseButtonDown(0)) {
            prevX = Input.mousePosition.x;
            prevY = Input.mousePosition.y;
            curX = startX = prevX;
            curY = prevY;
            // Marks a drag in progress, so levelSelectGui follows the finger instead of running
            // SmoothDamp.
            levelSelTouchReleased = false;
        }
        else {
            if (Input.GetMouseButton(0)) {
                curX = Input.mousePosition.x;
                curY = Input.mousePosition.y;
                // Divides by mul so thresholds match across scales. With mul 2, a 12-pixel move to
                // the left gives touchValue 6.
                touchValue = ((prevX - curX) / mul);
                prevX = curX;
                levelSelTouchReleased = false;
                // A single step over 5 * mul cancels the pending thumbnail tap by blackening it.
                // Update then ignores the release.
                if ((levelThumbRayHittedObj 
                            && !((Mathf.Abs(touchValue) <= (5 * mul))))) {
                    levelThumbRayHittedObj.renderer.material.color = Color.black;
                }
            }
            else {
                // The release is handled only once per drag, guarded by levelSelTouchReleased.
                if ((Input.GetMouseButtonUp(0) && !(levelSelTouchReleased))) {
                    // A total leftward move of at least 10 * mul pages forward, and a rightward
                    // move of at least 10 * mul pages back. Smaller moves leave dragDirection
                    // unchanged.
                    if ((startX - curX) >= (10 * mul)) {
                        dragDirection = DRAG.LEFT;
                    }
                    else {
                        if ((startX - curX) <= (-10 * mul)) {
                            dragDirection = DRAG.RIGHT;
                        }
                    }
                    levelSelTouchReleased = true;
                }
            }
        }
    }
    
    /// <summary>
    /// Found once in Start and marked DontDestroyOnLoad.
    /// </summary>
    GameObject soundPlayer;
    
    public static AudioClip buttonClickSound;
    
    /// <summary>
    /// Plays the click only when sound effects are enabled.
    /// </summary>
    void playButtonClickSound() {
        if (soundFxEnabled) {
            soundPlayer.audio.PlayOneShot(buttonClickSound);
        }
    }
    
    void Main() {
        aboutTextString = (aboutTextString + "Copyright \u00A9 NorthwindGames\n\nDeveloped by NorthwindGames\nAlex Carter\nSam Carter\n\n");
        aboutTextString = (aboutTextString + "Go to NorthwindGames Website    \u00BB");
    }
    
    /// <summary>
    /// Statistics loaded in Start and shown on the stats screen. They are saved under matching
    /// PlayerPrefs keys.
    /// </summary>
    public static int holeFallVal;
    
    public static int waterFallVal;
    
    public static int totalTimePlayed;
    
    public static float[] playerTimeArray;
    
    GUIStyle playLevelBtnStyle;
    
    public static Texture2D[] starTexArray;
    
    /// <summary>
    /// Velocity state that SmoothDamp updates by reference. It must persist between calls for the
    /// glide to stay smooth.
    /// </summary>
    float levelSelVel;
    
    float levelSelSmoothTime;
    
    /// <summary>
    /// False while a finger is down on level select. It is cleared on press, set again on release,
    /// and also set when a tap opens level info.
    /// </summary>
    bool levelSelTouchReleased;
    
    Texture2D[] levelImagesArr;
    
    /// <summary>
    /// Parent of all 3D thumbnails. It is moved along x in steps of 30 world units per page, and to
    /// +30 to hide the strip.
    /// </summary>
    GameObject levelSelThumbParent;
    
    GUIStyle levelBtnStyle;
    
    public static int BUTTON_W;
    
    public static int BUTTON_H;
    
    public static int BUTTON_X;
    
    public static GUIStyle messageBoxStyle;
    
    public static Texture2D calibrateBack;
    
    public static Texture2D calibrateCross;
    
    public static Rect backBtnRect;
    
    public static GUIStyle settingsBtnStyle;
    
    public static GUIStyle backBtnStyle;
    
    public static GUIStyle roundBtnStyle;
    
    public static GUIStyle btnStyle;
    
    Texture2D ballSelectBalls;
    
    Texture2D ballSelection;
    
    float ballSelectionX;
    
    float ballSelectionX_next;
    
    float ballSelectionY;
    
    float ballSelectionY_next;
    
    Vector2 ballSelectionXPos;
    
    Vector2 ballSelectionYPos;
    
    string selectedBallName;
    
    Font ballSelectFont;
    
    public static GUIStyle ballSelectTextStyle;
    
    public static GUIStyle mediumTextStyle;
    
    public static Vector2 calibrateBoxSize;
    
    public static Vector2 calibrateCenter;
    
    public static Vector2 calibrateCrossPos;
    
    /// <summary>
    /// Target the calibration cross eases toward. It is recomputed from Input.acceleration on each
    /// settings call.
    /// </summary>
    public static Vector2 calibrateCrossPosTarger;
    
    public static Vector2 calibrateCrossPosCenter;
    
    public static GUIStyle calibrateSetBtnStyle;
    
    public static GUIStyle calibrateResetBtnStyle;
    
    public static Texture2D sensitivitySliderBack;
    
    public static Texture2D sensitivitySliderThumb;
    
    public static GUIStyle sensitivityTextStyle;
    
    public static Texture2D soundFxOnTex;
    
    public static Texture2D soundFxOffTex;
    
    /// <summary>
    /// Defaults to true here, but Start replaces it with the saved value.
    /// </summary>
    public static bool soundFxEnabled = true;
    
    /// <summary>
    /// Flag toggled on the settings screen and saved as 0 or 1 under tiltViewEnabled.
    /// </summary>
    public static bool tiltViewEnabled;
}
