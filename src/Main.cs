/*
 * Boots the game: in Awake it reads or rewrites a small resolution config file in the user's
 * Documents folder, applies it with Screen.SetResolution and mirrors it into PlayerPrefs. In Start
 * it sets up input bindings, the language, Futile with its resolution levels, atlases and fonts,
 * and default save values. It then shows the logo page. The static fields hold screen metrics and
 * the stage, and are filled in Start before the first page runs, so pages can read them. GoToPage
 * swaps the single current page on the stage. OnApplicationQuit sends an analytics event and
 * flushes both preference stores.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

public enum PageType { CPage_Logo,CPage_Title,CPage_Game,CPage_Comic,CPage_Score,CPage_Blank}

public class Main : MonoBehaviour 
{
	/// <summary>
	/// Build name and version go into the GameStart and GameQuit analytics event names and values.
	/// </summary>
	public static string _buildName = "Desura";
	public static string _buildVersion = "1.1";
	public static float _buildVersionFloat = 1.1f;

	public static float _minHeight = 850;
	public static bool _platformPC = true;

    public static Main instance;   
    private PageType _currentPageType; 
	private CPage _currentPage;
	public static FStage _stage;
	/// <summary>
	/// Usable play-area size taken from Futile.screen in Start; on PC it is capped at 1024 wide and
	/// 1280 high.
	/// </summary>
	public static float _gutterWidth,_gutterHalfWidth;
	public static float _gutterHeight,_gutterHalfHeight;
	/// <summary>
	/// Diagonal of the capped play area, computed once in Start from _gutterWidth and
	/// _gutterHeight.
	/// </summary>
	public static float _gutterHypo;
	/// <summary>
	/// Filled at the end of Awake from PlayerPrefs, so it holds whichever resolution Awake applied,
	/// from the file or the desktop default.
	/// </summary>
	public static float _resolutionX,_resolutionY;
	/// <summary>
	/// Copied from the "numControllers" pref after cInput_Init has counted the pads it configured.
	/// </summary>
	public static int _numControllers;
	public static bool _debug;

	/// <summary>
	/// Set in Awake; the folder is created if absent before the file path is built from it.
	/// </summary>
	public static string _configFolder,_configFile;
	
	public CPage_Game cpage_game;
	public LanguageManager languageManager;
	
	private void Awake()
	{
		Debug.Log("Build Version: "+_buildVersion);
		Debug.Log("Build Name: "+_buildName);
		
		// Environment.GetFolderPath resolves the per-user Documents folder, so each OS user gets a
		// separate config.
		_configFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)+"/ZenroNia/DriveToHell";
		
		if(!Directory.Exists(_configFolder))
		{
			Directory.CreateDirectory(_configFolder);
		}
		
		_configFile = _configFolder+"/config.txt";
		Debug.Log("Config Path: "+_configFile);
		
		String path = _configFile;
			
		// Start from the current desktop resolution and windowed mode; these stay as the values if
		// the file is missing or incomplete.
		int configWidth = Screen.currentResolution.width;
		int configHeight = Screen.currentResolution.height;
		bool configWindowed = true;	
		
		bool configSuccess = false;
		
		if(File.Exists(path))
		{
			// Counts the recognised lines. All three settings count as loaded only when exactly
			// three matches were seen.
			int configCheck = 0;
			
			//READ CONFIG FILE
			try
			{
				using(StreamReader sr = new StreamReader(path))
				{
					// Peek returns -1 at end of stream, so the loop reads every line, blank ones
					// included.
					while (sr.Peek() >= 0) 
					{
						// Each line is trimmed, lowercased and split on ':'. For example, "Screen
						// Width : 1920" gives "screen width " and " 1920". A line with no colon
						// has no strings[1], so it throws and the catch below treats the whole
						// file as failed.
						string[] strings = sr.ReadLine().Trim().ToLower().Split(char.Parse(":"));
						
						// Keys are matched with Contains, so any text with "width" before the
						// colon matches. "screen height" contains no "width", so the height line
						// does not fall into this branch.
						if(strings[0].Trim().Contains("width"))
						{
							// int.Parse throws on non-numeric text, and that also ends in the
							// catch and a rewrite of the file.
							configWidth = int.Parse(strings[1].Trim());
							PlayerPrefs.SetInt("currentResolutionWidth",configWidth);
							configCheck += 1;
						}
						else if (strings[0].Trim().Contains("height"))
						{
							configHeight = int.Parse(strings[1].Trim());
							PlayerPrefs.SetInt("currentResolutionHeight",configHeight);
							configCheck += 1;
						}
						else if (strings[0].Trim().Contains("windowed"))
						{
							// Any value other than exactly "true" after trimming and lowercasing
							// counts as not windowed.
							configWindowed = strings[1].Trim() == "true" ? true : false;
							PlayerPrefs.SetInt("currentWindowed",configWindowed ? 1 : 0);
							configCheck += 1;
						}
					}
				}
				
				// A repeated key counts again. For example, two width lines plus a height line
				// also reach 3, and windowed stays at its starting value of true.
				if(configCheck==3)
				{
					// SetResolution's third argument means fullscreen, hence the negation of the
					// windowed flag.
					Screen.SetResolution(configWidth,configHeight,!configWindowed);
					Debug.Log("SAVED RESOLUTION SET TO "+configWidth+"x"+configHeight);
					configSuccess = true;
				}
				else
				{
					configSuccess = false;
				}
			}
			catch
			{
				configSuccess = false;
			}
		}
		
		// Reached when the file is missing, unreadable, malformed or has a count other than 3. The
		// file is overwritten with the desktop resolution, and the game goes fullscreen, matching
		// "windowed : false" in the file.
		if(configSuccess==false)
		{
			using(StreamWriter sw = new StreamWriter(path,false))
			{
				// Lines are written in the "key : value" form that the reader above splits on ':'
				// and matches by key text.
				sw.WriteLine("screen width : "+configWidth);
				sw.WriteLine("screen height : "+configHeight);
				sw.WriteLine("windowed : "+"false");
			}
				
			FileAttributes newAttributes = File.GetAttributes(path);
			// Resets the file attributes to Normal after writing.
			File.SetAttributes(path,FileAttributes.Normal);
			// These overwrite any prefs set from a partly read file, so PlayerPrefs always match
			// what was just written.
			PlayerPrefs.SetInt("currentResolutionWidth",configWidth);
			PlayerPrefs.SetInt("currentResolutionHeight",configHeight);
			PlayerPrefs.SetInt("currentWindowed",0);
			Screen.SetResolution(configWidth,configHeight,true);
			Debug.Log("DEFAULT RESOLUTION SET TO "+configWidth+"x"+configHeight);
		}
		
		// Read back from PlayerPrefs rather than from locals, so both the loaded path and the
		// default path land here.
		_resolutionX = PlayerPrefs.GetInt("currentResolutionWidth");
		_resolutionY = PlayerPrefs.GetInt("currentResolutionHeight");
	}

    private void Start()
    {
        // Both flags are set here on every start and override the static initializers; the
        // PlayerPrefs wipe below needs _debug to be true with Escape held.
        _debug = false;
		_platformPC = true;
		if (_debug && Input.GetKey(KeyCode.Escape))
		{
			PlayerPrefs.DeleteAll();
			Debug.Log("PLAYERPREFS CLEARED!");
		}
		
		// The mobile branch locks the screen to landscape-left and turns off all autorotation.
		if (!_platformPC)
		{
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
		}
		
		// The singleton is assigned before anything else in Start, so code reached from later
		// steps, such as the first page, can use Main.instance.
		instance = this;
		
		// Must run before PlayerPrefs_Default, which reads _numControllers to choose the default
		// control scheme.
		cInput_Init();
		
		languageManager = LanguageManager.Instance;

		// A stored language wins when it is supported. With no stored language, a supported system
		// language is used; otherwise the manager keeps its own current language.
		if (PlayerPrefs.HasKey("optionsLanguage"))
		{
			if (languageManager.IsLanguageSupported(PlayerPrefs.GetString("optionsLanguage")))
			{
				languageManager.ChangeLanguage(PlayerPrefs.GetString("optionsLanguage"));
			}
		}
		else if (languageManager.IsLanguageSupported(languageManager.GetSystemLanguage()))
		{
			languageManager.ChangeLanguage(languageManager.GetSystemLanguage());
		}
        
		
        // FutileParams holds the orientation flags and a list of resolution levels, each with a
        // display scale, a resource scale and a resource suffix; the suffix is empty everywhere
        // here.
        FutileParams fparams = new FutileParams(false,false,true,false);

		if (!_platformPC)
		{
			// Creates a scale of 0.5 when the device height is <= 480
			fparams.AddResolutionLevel(480,0.5f,0.5f,string.Empty);
			
			fparams.AddResolutionLevel(800f, 1,1, string.Empty);
			
			fparams.AddResolutionLevel(850f, 1, 1, string.Empty);
			
			fparams.AddResolutionLevel(854f, 1, 1, string.Empty);
			
			fparams.AddResolutionLevel(960, 1, 1, string.Empty);
			
			fparams.AddResolutionLevel(1136f, 1, 1, string.Empty);
			
			fparams.AddResolutionLevel(1024f,1,1, string.Empty);
			
			// Creates a scale of 1 when the device height is > 1024 and <= 1280
			fparams.AddResolutionLevel(1280f, 1,1, string.Empty);
			
			// Creates a scale of 1 when the device height is > 1280 and <= 1366
			fparams.AddResolutionLevel(1366f, 1, 1, string.Empty);
			
			fparams.AddResolutionLevel(1920f, 2,2, string.Empty);
			
			fparams.AddResolutionLevel(2048f, 2, 2, string.Empty);
			
			fparams.AddResolutionLevel(2560f, 2, 2, string.Empty);
		}
		else
		{
			// PC builds replace the mobile params with different flags. Only the 640 level uses
			// 0.5 scaling; every other PC level uses scale 1 with no suffix.
			fparams = new FutileParams(false,false,false,false);
			
			// Creates a scale of 0.5 when the device height is <= 640
			fparams.AddResolutionLevel(640f,0.5f,0.5f,string.Empty);
			
			fparams.AddResolutionLevel(800f, 1,1, string.Empty);
			fparams.AddResolutionLevel(848f, 1,1, string.Empty);
			fparams.AddResolutionLevel(850f, 1, 1, string.Empty);
			fparams.AddResolutionLevel(900, 1, 1, string.Empty);
			
			fparams.AddResolutionLevel(1024f,1,1, string.Empty);
			fparams.AddResolutionLevel(1152, 1, 1, string.Empty);
			
			fparams.AddResolutionLevel(1280f, 1,1, string.Empty);
			fparams.AddResolutionLevel(1360f, 1, 1, string.Empty);
			
			fparams.AddResolutionLevel(1366f, 1, 1, string.Empty);
			fparams.AddResolutionLevel(1440f, 1,1, string.Empty);
			
			fparams.AddResolutionLevel(1600f, 1, 1, string.Empty);
			
			fparams.AddResolutionLevel(1680f, 1,1, string.Empty);
			fparams.AddResolutionLevel(1920f, 1,1, string.Empty);
		}
        
		// An origin of (0.5, 0.5) centres the stage origin on the screen, so positions are
		// measured from the middle.
		fparams.origin = new Vector2(0.5f,0.5f);
		
       	// Atlases, fonts and Futile.stage/screen are used only after Init has run with these
       	// params.
       	Futile.instance.Init(fparams);
		
		Futile.atlasManager.LoadAtlas("Atlases/Enemies1");
		Futile.atlasManager.LoadAtlas("Atlases/Weapons1");
		Futile.atlasManager.LoadAtlas("Atlases/Player");
		Futile.atlasManager.LoadAtlas("Atlases/HUD");
		Futile.atlasManager.LoadAtlas("Atlases/HUD2");
		
        // Each font call gives a font name, the atlas element name, the font data path and x/y
        // offsets of 0.
        Futile.atlasManager.LoadFont("Aachen_Big","aachen-60-1","Fonts/aachen-60-1",0,0);
		Futile.atlasManager.LoadFont("Aachen_GodHand","aachen-60-godhand","Fonts/aachen-60-godhand",0,0);
		Futile.atlasManager.LoadFont("Aachen_Medium","aachen-medium-1","Fonts/aachen-medium-1",0,0);
		Futile.atlasManager.LoadFont("Aachen_Small","aachen-small-1","Fonts/aachen-small-1",0,0);
		Futile.atlasManager.LoadFont("Aachen_Boss","aachen-boss-1","Fonts/aachen-boss-1",0,0);
        Futile.atlasManager.LoadFont("Eurostile_Small","eurostile-small-1","Fonts/eurostile-small-1",0,0);
        Futile.atlasManager.LoadFont("Eurostile_HUD","eurostile-hud-1","Fonts/eurostile-hud-1",0,0);
        Futile.atlasManager.LoadFont("Eurostile_Bubble","eurostile-bubble-1","Fonts/eurostile-bubble-1",0,0);
		
		// Stage and screen metrics are cached statically so pages read them without going through
		// Futile.
		_stage = Futile.stage;
		_gutterWidth = Futile.screen.width;
		_gutterHalfWidth = Futile.screen.halfWidth;
		_gutterHeight = Futile.screen.height;
		_gutterHalfHeight = Futile.screen.halfHeight;

		if(_platformPC)
		{
			// Caps the play area on PC. For example, if Futile.screen reports 1920x1080, the width
			// becomes 1024 with a half of 512 and the height stays 1080, giving _gutterHypo =
			// sqrt(1024² + 1080²) ≈ 1488.3.
			if(_gutterWidth>1024)
			{
				_gutterWidth = 1024;
				_gutterHalfWidth = 512;
			}

			if(_gutterHeight>1280)
			{
				_gutterHeight = 1280;
				_gutterHalfHeight = 640;
			}
		}

		_gutterHypo = Mathf.Sqrt( Mathf.Pow(_gutterWidth,2) + Mathf.Pow(_gutterHeight,2));

		// Runs after languageManager and _numControllers are set, because defaults depend on both;
		// it also bumps the launch counter "playerBoots".
		PlayerPrefs_Default();
		
		// Reset on every launch so no music track counts as playing yet.
		PlayerPrefs.SetInt("playerCurrentMusic",-1);
		
		// A stored value of 1 means muted, for both effects and music.
		if(PlayerPrefs.GetInt("optionsSoundEffects")==1)
		{
			FSoundManager.MuteSound();
		}
		
		if(PlayerPrefs.GetInt("optionsSoundMusic")==1)
		{
			FSoundManager.MuteMusic();
		}
		
		// The logo page is the first page shown; after this, GoToPage is the way pages change.
		GoToPage(PageType.CPage_Logo);
		
		// The event carries the build version, launch count, play time and coin balance;
		// playerBoots already includes this launch.
		GA.API.Design.NewEvent("GameStart:"+_buildName, _buildVersionFloat, PlayerPrefs.GetInt("playerBoots"),PlayerPrefs.GetFloat("playerTime"),CryptoPlayerPrefs.GetInt("itemsCoins"));
	}



    private void Update()
    {
		
    }

    /// <summary>
    /// Builds a fresh page object for the type, so a page's state does not carry over between
    /// visits. An unmatched type leaves the page null, and then the current page and type stay as
    /// they were.
    /// </summary>
    public void GoToPage(PageType pageType)
    {
		CPage page = null;

        if (pageType == PageType.CPage_Logo)
            page = new CPage_Logo();
        else if (pageType == PageType.CPage_Title)
            page = new CPage_Title();
        else if (pageType == PageType.CPage_Game)
            page = new CPage_Game();
        else if (pageType == PageType.CPage_Comic)
            page = new CPage_Comic();
        else if (pageType == PageType.CPage_Score)
            page = new CPage_Score();
        else if (pageType == PageType.CPage_Blank)
            page = new CPage_Blank();

        if (page != null)
        {
            // Order matters: the old page leaves the stage first, then the new one is added, and
            // Start is called only once it is attached.
            _currentPageType = pageType;

            if (_currentPage != null)
                _stage.RemoveChild(_currentPage);
            _currentPage = page;
            _stage.AddChild(_currentPage);
            _currentPage.Start();
        }
    }
	

	private void cInput_Init()
	{
		// Reset to 0 because each Controller_* setup method adds one to this pref.
		PlayerPrefs.SetInt("numControllers",0);

		// cInput.SetKey takes an action name followed by one or more inputs; here Pause is bound
		// to two.
		cInput.SetKey("Pause", "Escape", "Pause");

		cInput.SetKey("KeyboardMoveLeft", "A");
		cInput.SetKey("KeyboardMoveRight", "D");
		// SetAxis combines two key actions into one axis: the first is the negative side and the
		// second the positive side, so A/D give left/right.
		cInput.SetAxis("KeyboardMoveHorizontal", "KeyboardMoveLeft", "KeyboardMoveRight");
		cInput.SetKey("KeyboardMoveUp", "W");
		cInput.SetKey("KeyboardMoveDown", "S");
		// Down is listed first here, so it is the negative side of the vertical axis.
		cInput.SetAxis("KeyboardMoveVertical", "KeyboardMoveDown", "KeyboardMoveUp");

		cInput.SetKey("KeyboardAimLeft", "LeftArrow");
		cInput.SetKey("KeyboardAimRight", "RightArrow");
		cInput.SetKey("KeyboardAimUp", "UpArrow");
		cInput.SetKey("KeyboardAimDown", "DownArrow");

		cInput.SetKey("KeyboardNuke", "Space");
		cInput.SetKey("KeyboardBomb", "LeftControl","RightControl");
		cInput.SetKey("KeyboardShield", "LeftShift","RightShift");
		cInput.SetKey("KeyboardNitro", "F", "Mouse1");
        cInput.SetKey("KeyboardHorn", "LeftAlt", "RightAlt");
        cInput.SetKey("KeyboardAbility", "E", "Q");
		
		cInput.SetKey("KeyboardMenuLeft", "LeftArrow");
		cInput.SetKey("KeyboardMenuRight", "RightArrow");
		cInput.SetKey("KeyboardMenuUp", "UpArrow");
		cInput.SetKey("KeyboardMenuDown", "DownArrow");
		cInput.SetKey("KeyboardMenuConfirm", "Return");
		cInput.SetKey("KeyboardMenuBack","Escape");

		cInput.SetKey("MouseFire","Mouse0");
		
		// Checks up to four pads. GetJoystickNames returns only as many entries as Unity reports,
		// so a higher index throws IndexOutOfRangeException, which the catch logs as missing. Pad
		// numbers are 1-based to match Unity's "Joystick1"/"Joy1" input names.
		for(int i=0;i<4;i++)
		{
			try
			{
				Debug.Log("Controller "+(i+1)+": "+Input.GetJoystickNames()[i]);
				// Every detected pad is given the Windows 360 layout, whatever its reported name.
				Controller_Windows_360(i+1);
			}
			catch
            {
                Debug.Log("Controller " + (i + 1) + " missing");
			}
		}
		
		_numControllers = PlayerPrefs.GetInt("numControllers");

    }
	
	/// <summary>
	/// Binds every action for pad i under the "Controller{i}" prefix, for example
	/// "Controller2Nuke". Move and menu directions use both the left stick (axes 1 and 2) and the
	/// d-pad (axes 6 and 7). Aim uses axes 4 and 5.
	/// </summary>
	private void Controller_Windows_360(int i)
	{
		Debug.Log("Controller "+i+" configured Windows 360");
		// Adds one to the controller count that cInput_Init copies into _numControllers.
		PlayerPrefs.SetInt("numControllers",PlayerPrefs.GetInt("numControllers")+1);

		cInput.SetKey("Controller"+i+"Pause", "Joystick"+i+"Button7");
		cInput.SetKey("Controller"+i+"Screenshot", "Joystick"+i+"Button6");//not needed unless taking screenshots
		
		cInput.SetKey("Controller"+i+"Nuke", "Joystick"+i+"Button0","Joystick"+i + "Button5");
		
		cInput.SetKey("Controller"+i+"Bomb", "Joystick"+i+"Button1","Joystick"+i+"Button4");
		
		cInput.SetKey("Controller"+i+"Shield", "Joystick"+i+"Button3");
		// The second binding is the positive half of axis 3, while Nitro below uses the negative
		// half, so the two triggers share one axis.
		cInput.SetKey("Controller"+i+"Ability", "Joystick"+i+"Button2","Joy" +i + " Axis 3+");
		
		cInput.SetKey("Controller"+i+"MoveLeft", "Joy"+i+" Axis 1-", "Joy"+i+" Axis 6-");
		cInput.SetKey("Controller"+i+"MoveRight", "Joy"+i+" Axis 1+", "Joy"+i+" Axis 6+");
		// Up is axis 2 positive for movement, while the menu block below maps up to axis 2
		// negative, so movement and menu navigation read the stick's vertical direction with
		// opposite signs.
		cInput.SetKey("Controller"+i+"MoveUp", "Joy"+i+" Axis 2+", "Joy"+i+" Axis 7+");
		cInput.SetKey("Controller"+i+"MoveDown", "Joy"+i+" Axis 2-", "Joy"+i+" Axis 7-");
		cInput.SetAxis("Controller"+i+"MoveHorizontal", "Controller"+i+"MoveLeft", "Controller"+i+"MoveRight");
		cInput.SetAxis("Controller"+i+"MoveVertical", "Controller"+i+"MoveUp", "Controller"+i+"MoveDown");
		
		cInput.SetKey("Controller"+i+"AimLeft", "Joy"+i+" Axis 4-");
		cInput.SetKey("Controller"+i+"AimRight", "Joy"+i+" Axis 4+");
		cInput.SetKey("Controller"+i+"AimUp", "Joy"+i+" Axis 5+");
		cInput.SetKey("Controller"+i+"AimDown", "Joy"+i+" Axis 5-");
		cInput.SetAxis("Controller"+i+"AimHorizontal", "Controller"+i+"AimLeft", "Controller"+i+"AimRight");
		cInput.SetAxis("Controller"+i+"AimVertical", "Controller"+i+"AimUp", "Controller"+i+"AimDown");
		
		cInput.SetKey("Controller"+i+"Nitro","Joystick"+i+"Button8","Joy"+i+" Axis 3-");
		cInput.SetKey("Controller"+i+"Horn","Joystick"+i+"Button9");
		
		cInput.SetKey("Controller"+i+"MenuLeft", "Joy"+i+" Axis 1-", "Joy"+i+" Axis 6-");
		cInput.SetKey("Controller"+i+"MenuRight", "Joy"+i+" Axis 1+", "Joy"+i+" Axis 6+");
		cInput.SetKey("Controller"+i+"MenuUp", "Joy"+i+" Axis 2-", "Joy"+i+" Axis 7+");
		cInput.SetKey("Controller"+i+"MenuDown", "Joy"+i+" Axis 2+", "Joy"+i+" Axis 7-");
		cInput.SetAxis("Controller"+i+"MenuHorizontal", "Controller"+i+"MenuLeft", "Controller"+i+"MenuRight");
		cInput.SetAxis("Controller"+i+"MenuVertical", "Controller"+i+"MenuUp", "Controller"+i+"MenuDown");		
			cInput.SetKey("Controller"+i+"MenuConfirm", "Joystick"+i+"Button0");
			cInput.SetKey("Controller"+i+"MenuBack","Joystick"+i+"Button1");
	}
	
	/// <summary>
	/// Same action names as the Windows layout, with different button numbers. Directions use axes
	/// 1 and 2 plus d-pad buttons 5 to 8, and aim uses axes 3 and 4.
	/// </summary>
	private void Controller_OSX_360(int i)
	{
		Debug.Log("Controller "+i+" configured OSX 360");
		PlayerPrefs.SetInt("numControllers",PlayerPrefs.GetInt("numControllers")+1);

		cInput.SetKey("Controller"+i+"Pause", "Joystick"+i+"Button9");
		cInput.SetKey("Controller"+i+"Screenshot", "Joystick"+i+"Button10");//not needed unless taking screenshots
		
		cInput.SetKey("Controller"+i+"Nuke", "Joystick"+i+"Button16","Joystick"+i + "Button14");
		
		cInput.SetKey("Controller"+i+"Bomb", "Joystick"+i+"Button17","Joystick"+i+"Button13");
		
		cInput.SetKey("Controller"+i+"Shield", "Joystick"+i+"Button19");
		cInput.SetKey("Controller"+i+"Ability", "Joystick"+i+"Button18","Joy" +i + " Axis 5+");
		
		cInput.SetKey("Controller"+i+"MoveLeft", "Joy"+i+" Axis 1-", "Joystick"+i+"Button7");
		cInput.SetKey("Controller"+i+"MoveRight", "Joy"+i+" Axis 1+", "Joystick"+i+"Button8");
		cInput.SetKey("Controller"+i+"MoveUp", "Joy"+i+" Axis 2+", "Joystick"+i+"Button5");
		cInput.SetKey("Controller"+i+"MoveDown", "Joy"+i+" Axis 2-",  "Joystick"+i+"Button6");
		cInput.SetAxis("Controller"+i+"MoveHorizontal", "Controller"+i+"MoveLeft", "Controller"+i+"MoveRight");
		cInput.SetAxis("Controller"+i+"MoveVertical", "Controller"+i+"MoveUp", "Controller"+i+"MoveDown");
		
		cInput.SetKey("Controller"+i+"AimLeft", "Joy"+i+" Axis 3-");
		cInput.SetKey("Controller"+i+"AimRight", "Joy"+i+" Axis 3+");
		cInput.SetKey("Controller"+i+"AimUp", "Joy"+i+" Axis 4+");
		cInput.SetKey("Controller"+i+"AimDown", "Joy"+i+" Axis 4-");
		cInput.SetAxis("Controller"+i+"AimHorizontal", "Controller"+i+"AimLeft", "Controller"+i+"AimRight");
		cInput.SetAxis("Controller"+i+"AimVertical", "Controller"+i+"AimUp", "Controller"+i+"AimDown");
		
		cInput.SetKey("Controller"+i+"Nitro","Joystick"+i+"Button11","Joy"+i+" Axis 6+");
		cInput.SetKey("Controller"+i+"Horn","Joystick"+i+"Button12");
		
		cInput.SetKey("Controller"+i+"MenuLeft", "Joy"+i+" Axis 1-", "Joystick"+i+"Button7");
		cInput.SetKey("Controller"+i+"MenuRight", "Joy"+i+" Axis 1+", "Joystick"+i+"Button8");
		cInput.SetKey("Controller"+i+"MenuUp", "Joy"+i+" Axis 2-", "Joystick"+i+"Button5");
		cInput.SetKey("Controller"+i+"MenuDown", "Joy"+i+" Axis 2+", "Joystick"+i+"Button6");
		cInput.SetAxis("Controller"+i+"MenuHorizontal", "Controller"+i+"MenuLeft", "Controller"+i+"MenuRight");
		cInput.SetAxis("Controller"+i+"MenuVertical", "Controller"+i+"MenuUp", "Controller"+i+"MenuDown");		
			cInput.SetKey("Controller"+i+"MenuConfirm", "Joystick"+i+"Button16");
			cInput.SetKey("Controller"+i+"MenuBack","Joystick"+i+"Button17");
	}
	
	/// <summary>
	/// Same action names again. The d-pad is buttons 4 to 7, and Nitro and Ability use buttons
	/// rather than trigger axes.
	/// </summary>
	private void Controller_OSX_PS3(int i)
	{
		Debug.Log("Controller "+i+" configured OSX PS3");
		PlayerPrefs.SetInt("numControllers",PlayerPrefs.GetInt("numControllers")+1);

		cInput.SetKey("Controller"+i+"Pause", "Joystick"+i+"Button3");
		cInput.SetKey("Controller"+i+"Screenshot", "Joystick"+i+"Button0");//not needed unless taking screenshots
		
		cInput.SetKey("Controller"+i+"Nuke", "Joystick"+i+"Button14","Joystick"+i + "Button11");
		
		cInput.SetKey("Controller"+i+"Bomb", "Joystick"+i+"Button13","Joystick"+i+"Button10");
		
		cInput.SetKey("Controller"+i+"Shield", "Joystick"+i+"Button12");
		cInput.SetKey("Controller"+i+"Ability", "Joystick"+i+"Button15","Joystick"+i+ "Button8");
		
		cInput.SetKey("Controller"+i+"MoveLeft", "Joy"+i+" Axis 1-", "Joystick"+i+"Button7");
		cInput.SetKey("Controller"+i+"MoveRight", "Joy"+i+" Axis 1+", "Joystick"+i+"Button5");
		cInput.SetKey("Controller"+i+"MoveUp", "Joy"+i+" Axis 2+", "Joystick"+i+"Button4");
		cInput.SetKey("Controller"+i+"MoveDown", "Joy"+i+" Axis 2-",  "Joystick"+i+"Button6");
		cInput.SetAxis("Controller"+i+"MoveHorizontal", "Controller"+i+"MoveLeft", "Controller"+i+"MoveRight");
		cInput.SetAxis("Controller"+i+"MoveVertical", "Controller"+i+"MoveUp", "Controller"+i+"MoveDown");
		
		cInput.SetKey("Controller"+i+"AimLeft", "Joy"+i+" Axis 3-");
		cInput.SetKey("Controller"+i+"AimRight", "Joy"+i+" Axis 3+");
		cInput.SetKey("Controller"+i+"AimUp", "Joy"+i+" Axis 4+");
		cInput.SetKey("Controller"+i+"AimDown", "Joy"+i+" Axis 4-");
		cInput.SetAxis("Controller"+i+"AimHorizontal", "Controller"+i+"AimLeft", "Controller"+i+"AimRight");
		cInput.SetAxis("Controller"+i+"AimVertical", "Controller"+i+"AimUp", "Controller"+i+"AimDown");
		
		cInput.SetKey("Controller"+i+"Nitro","Joystick"+i+"Button1","Joystick"+i+"Button9");
		cInput.SetKey("Controller"+i+"Horn","Joystick"+i+"Button2");
		
		cInput.SetKey("Controller"+i+"MenuLeft", "Joy"+i+" Axis 1-", "Joystick"+i+"Button7");
		cInput.SetKey("Controller"+i+"MenuRight", "Joy"+i+" Axis 1+", "Joystick"+i+"Button5");
		cInput.SetKey("Controller"+i+"MenuUp", "Joy"+i+" Axis 2-", "Joystick"+i+"Button4");
		cInput.SetKey("Controller"+i+"MenuDown", "Joy"+i+" Axis 2+", "Joystick"+i+"Button6");
		cInput.SetAxis("Controller"+i+"MenuHorizontal", "Controller"+i+"MenuLeft", "Controller"+i+"MenuRight");
		cInput.SetAxis("Controller"+i+"MenuVertical", "Controller"+i+"MenuUp", "Controller"+i+"MenuDown");		
			cInput.SetKey("Controller"+i+"MenuConfirm", "Joystick"+i+"Button14");
			cInput.SetKey("Controller"+i+"MenuBack","Joystick"+i+"Button13");
	}

    /// <summary>
    /// Writes a default for each save key only when that key is absent, so existing progress is
    /// kept. The exceptions are playerBoots, which counts launches, and optionsControlsComputer,
    /// which is adjusted to the connected controllers.
    /// </summary>
    public void PlayerPrefs_Default()
    {
		//ITEMS
		
		if( ! CryptoPlayerPrefs.HasKey("itemsCoins") )
		{
			if(_debug)
			{
				CryptoPlayerPrefs.SetInt("itemsCoins",30000);
			}
			else
			{
				CryptoPlayerPrefs.SetInt("itemsCoins",0);
			}
		}
		
		if( ! CryptoPlayerPrefs.HasKey("itemsDoubler") )
		{
			CryptoPlayerPrefs.SetInt("itemsDoubler",0);
		}
		
		//PLAYER
		
		if(!PlayerPrefs.HasKey("playerTime"))
		{
			PlayerPrefs.SetFloat("playerTime",0f);
		}
		
		// The first launch stores 0 and each later launch adds one, so a value of 0 means this is
		// the first run.
		if(!PlayerPrefs.HasKey("playerBoots"))
		{
			PlayerPrefs.SetInt("playerBoots",0);
		}
		else
		{
			PlayerPrefs.SetInt("playerBoots",PlayerPrefs.GetInt("playerBoots") + 1);
		}
		
		if( ! PlayerPrefs.HasKey("playerComic") )
		{
			PlayerPrefs.SetInt("playerComic",0);
		}
		
		if( ! PlayerPrefs.HasKey("playerComicReturn") )
		{
			PlayerPrefs.SetInt("playerComicReturn",0);
		}
		
		if( ! PlayerPrefs.HasKey("playerDoEnding") )
		{
			PlayerPrefs.SetInt("playerDoEnding",0);
		}
		
		if( ! PlayerPrefs.HasKey("playerGameCount") )
		{
			PlayerPrefs.SetInt("playerGameCount",0);
		}
		
		//PLAYER PREFS: CONTINUE VALUES
		
		if( ! PlayerPrefs.HasKey("playerContinue") )
		{
			// Continue-related values default to 2.
			PlayerPrefs.SetInt("playerContinue",2);
		}
		
		if( ! PlayerPrefs.HasKey("playerDoContinue") )
		{
			PlayerPrefs.SetInt("playerDoContinue",2);
		}
		
		if( ! PlayerPrefs.HasKey("playerContinueLevel") )
		{
			PlayerPrefs.SetInt("playerContinueLevel",1);
		}

		if( ! PlayerPrefs.HasKey("playerContinueWave") )
		{
			PlayerPrefs.SetInt("playerContinueWave",1);
		}
		
		if( ! PlayerPrefs.HasKey("playerContinueDifficulty") )
		{
			PlayerPrefs.SetInt("playerContinueDifficulty",1);
		}
		
		if( ! PlayerPrefs.HasKey("playerContinuePlayers") )
		{
			PlayerPrefs.SetInt("playerContinuePlayers",1);
		}
		
		if( ! PlayerPrefs.HasKey("playerContinueTime") )
		{
			PlayerPrefs.SetFloat("playerContinueTime",0);
		}
		
		// One vehicle and colour entry per player slot, 0 to 3, matching the four controllers
		// cInput_Init can configure.
		if( ! PlayerPrefs.HasKey("playerContinueVehicle0") )
		{
			PlayerPrefs.SetString("playerContinueVehicle0","");
		}
		if( ! PlayerPrefs.HasKey("playerContinueVehicle1") )
		{
			PlayerPrefs.SetString("playerContinueVehicle1","");
		}
		if( ! PlayerPrefs.HasKey("playerContinueVehicle2") )
		{
			PlayerPrefs.SetString("playerContinueVehicle2","");
		}
		if( ! PlayerPrefs.HasKey("playerContinueVehicle3") )
		{
			PlayerPrefs.SetString("playerContinueVehicle3","");
		}
		
		if( ! PlayerPrefs.HasKey("playerContinueColor0") )
		{
			PlayerPrefs.SetString("playerContinueColor0","vehicle4");
		}
		if( ! PlayerPrefs.HasKey("playerContinueColor1") )
		{
			PlayerPrefs.SetString("playerContinueColor1","vehicle2");
		}
		if( ! PlayerPrefs.HasKey("playerContinueColor2") )
		{
			PlayerPrefs.SetString("playerContinueColor2","vehicle9");
		}
		if( ! PlayerPrefs.HasKey("playerContinueColor3") )
		{
			PlayerPrefs.SetString("playerContinueColor3","vehicle6");
		}
		
		if( ! PlayerPrefs.HasKey("playerDoSurvival") )
		{
			PlayerPrefs.SetInt("playerDoSurvival",2);
		}
		
		//PLAYER PREFS: SURVIVAL DATA
		if( ! PlayerPrefs.HasKey("playerSurvivalLevel") )
		{
			PlayerPrefs.SetInt("playerSurvivalLevel",1);
		}
		
		if( ! PlayerPrefs.HasKey("playerSurvivalPlayers") )
		{
			PlayerPrefs.SetInt("playerSurvivalPlayers",1);
		}
		
		if( ! PlayerPrefs.HasKey("playerSurvivalTime1") )
		{
			PlayerPrefs.SetFloat("playerSurvivalTime1",0);
		}
		
		if( ! PlayerPrefs.HasKey("playerSurvivalTime2") )
		{
			PlayerPrefs.SetFloat("playerSurvivalTime2",0);
		}
		
		if( ! PlayerPrefs.HasKey("playerSurvivalTime3") )
		{
			PlayerPrefs.SetFloat("playerSurvivalTime3",0);
		}
		
		if( ! PlayerPrefs.HasKey("playerSurvivalTime4") )
		{
			PlayerPrefs.SetFloat("playerSurvivalTime4",0);
		}
		
		if( ! PlayerPrefs.HasKey("playerSurvivalTime5") )
		{
			PlayerPrefs.SetFloat("playerSurvivalTime5",0);
		}
		
		//PLAYER PREFS: GAME DATA
		
		for(int i =0;i<4;i++)
		{
			if( ! PlayerPrefs.HasKey("playerContinueHealth"+i) )
			{
				PlayerPrefs.SetInt("playerContinueHealth"+i,0);
			}
			
			
			if( ! PlayerPrefs.HasKey("playerContinueScore"+i) )
			{
				PlayerPrefs.SetFloat("playerContinueScore"+i,0);
			}
			
			
			if( ! PlayerPrefs.HasKey("playerContinueNukes"+i) )
			{
				PlayerPrefs.SetInt("playerContinueNukes"+i,0);
			}
			
			
			if( ! PlayerPrefs.HasKey("playerContinueBombs"+i) )
			{
				PlayerPrefs.SetInt("playerContinueBombs"+i,0);
			}
			
			
			if( ! PlayerPrefs.HasKey("playerContinueShields"+i) )
			{
				PlayerPrefs.SetInt("playerContinueShields"+i,0);
			}
			
			
			if( ! PlayerPrefs.HasKey("playerContinueMultiplier"+i) )
			{
				PlayerPrefs.SetInt("playerContinueMultiplier"+i,1);
			}
			
			
			if( ! PlayerPrefs.HasKey("playerContinueMultiplierCount"+i) )
			{
				PlayerPrefs.SetInt("playerContinueMultiplierCount"+i,0);
			}
			
			//WAVE DATA
			
			if(!PlayerPrefs.HasKey("waveKills"+i))
			{
				PlayerPrefs.SetInt("waveKills"+i,0);
			}
			
			if(!PlayerPrefs.HasKey("waveStreak"+i))
			{
				PlayerPrefs.SetInt("waveStreak"+i,0);
			}
			
			if(!PlayerPrefs.HasKey("waveScore"+i))
			{
				PlayerPrefs.SetFloat("waveScore"+i,0);
			}

			if(!PlayerPrefs.HasKey("waveHits"+i))
			{
				PlayerPrefs.SetInt("waveHits"+i,0);
			}
		}
		
		if(!PlayerPrefs.HasKey("playerHighScore"))
		{
			PlayerPrefs.SetFloat("playerHighScore", 0);
		}

		if( ! PlayerPrefs.HasKey("playerHighScorePop") )
		{
			PlayerPrefs.SetInt("playerHighScorePop",0);
		}
		
		if( ! PlayerPrefs.HasKey("playerHighSurvivalPop") )
		{
			PlayerPrefs.SetInt("playerHighSurvivalPop",0);
		}
		
		if( ! PlayerPrefs.HasKey("playerBoost1") )
		{
			PlayerPrefs.SetInt("playerBoost1",0);
		}
		
		if( ! PlayerPrefs.HasKey("playerBoost2") )
		{
			PlayerPrefs.SetInt("playerBoost2",0);
		}
		
		if( ! PlayerPrefs.HasKey("playerBoost3") )
		{
			PlayerPrefs.SetInt("playerBoost3",0);
		}
		
		if( ! PlayerPrefs.HasKey("playerBoost4") )
		{
			PlayerPrefs.SetInt("playerBoost4",0);
		}
		
		if( ! PlayerPrefs.HasKey("playerBoost5") )
		{
			PlayerPrefs.SetInt("playerBoost5",0);
		}
		
		if( ! PlayerPrefs.HasKey("playerBoost6") )
		{
			PlayerPrefs.SetInt("playerBoost6",0);
		}

		if( ! PlayerPrefs.HasKey("playerDeathContinue") )
		{
			PlayerPrefs.SetInt("playerDeathContinue",0);
		}
		
		if( ! PlayerPrefs.HasKey("playerDeathLevel") )
		{
			PlayerPrefs.SetInt("playerDeathLevel",1);
		}
		
		if( ! PlayerPrefs.HasKey("playerDeathWave") )
		{
			PlayerPrefs.SetInt("playerDeathWave",1);
		}
		
		if( ! PlayerPrefs.HasKey("playerDeathDifficulty") )
		{
			PlayerPrefs.SetInt("playerDeathDifficulty",1);
		}
		
		if( ! PlayerPrefs.HasKey("playerDeathTime") )
		{
			PlayerPrefs.SetFloat("playerDeathTime",0f);
		}
		
		// The same four player slots hold the stats saved at death.
		for(int i=0;i<4;i++)
		{
			if( ! PlayerPrefs.HasKey("playerDeathScore"+i) )
			{
				PlayerPrefs.SetFloat("playerDeathScore"+i,0);
			}
			
			if( ! PlayerPrefs.HasKey("playerDeathNukes"+i) )
			{
				PlayerPrefs.SetInt("playerDeathNukes"+i,0);
			}
			
			if( ! PlayerPrefs.HasKey("playerDeathBombs"+i) )
			{
				PlayerPrefs.SetInt("playerDeathBombs"+i,0);
			}
			
			if( ! PlayerPrefs.HasKey("playerDeathShields"+i) )
			{
				PlayerPrefs.SetInt("playerDeathShields"+i,0);
			}


		}
		
		// Vehicle 0 starts owned (1) and vehicles 1 to 12 start locked (0), all in the encrypted
		// store.
		if( ! CryptoPlayerPrefs.HasKey("playerVehicle0") )
		{
			CryptoPlayerPrefs.SetInt("playerVehicle0",1);
		}
		
		for(int i=1;i<13;i++)
		{
			if( ! CryptoPlayerPrefs.HasKey("playerVehicle"+i) )
			{
				CryptoPlayerPrefs.SetInt("playerVehicle"+i,0);
			}
		}
		
		//PLAYERPREFS: OPTIONS

		if( ! PlayerPrefs.HasKey("optionsSoundEffects") )
		{
			PlayerPrefs.SetInt("optionsSoundEffects",0);
		}

		if( ! PlayerPrefs.HasKey("optionsSoundMusic") )
		{
			PlayerPrefs.SetInt("optionsSoundMusic",0);
		}

		if( ! PlayerPrefs.HasKey("optionsDisplayLaser") )
		{
			PlayerPrefs.SetInt("optionsDisplayLaser",0);
		}
		
		if( ! PlayerPrefs.HasKey("optionsDisplayScore") )
		{
			PlayerPrefs.SetInt("optionsDisplayScore",0);
		}

		// Defaults to whatever the language manager reports as the system language; Start has
		// already applied a supported stored language.
		if( ! PlayerPrefs.HasKey("optionsLanguage") )
		{
			PlayerPrefs.SetString("optionsLanguage",languageManager.GetSystemLanguage());
		}

		if( ! PlayerPrefs.HasKey("optionsControlsMobile") )
		{

			PlayerPrefs.SetInt("optionsControlsMobile",0);

		}

		if( ! PlayerPrefs.HasKey("optionsControlsButtons") )
		{
			PlayerPrefs.SetInt("optionsControlsButtons",0);
		}

		if( ! PlayerPrefs.HasKey("optionsControlsCrosshair") )
		{
			PlayerPrefs.SetInt("optionsControlsCrosshair",0);
		}

		if( ! PlayerPrefs.HasKey("optionsRumble") )
		{
			PlayerPrefs.SetInt("optionsRumble",1);
		}

		if( ! PlayerPrefs.HasKey("optionsControlsComputer") )
		{
			PlayerPrefs.SetInt("optionsControlsComputer",0);
		}

		// On the first launch with a pad connected, value 2 is chosen. On any launch with no pads,
		// a stored 2 goes back to 0. Otherwise the stored choice stays.
		if(PlayerPrefs.GetInt("playerBoots")==0 && _numControllers>0)
        {
			PlayerPrefs.SetInt("optionsControlsComputer",2);
		}
		else if(_numControllers==0 && PlayerPrefs.GetInt("optionsControlsComputer")==2)
		{
			PlayerPrefs.SetInt("optionsControlsComputer",0);
		}
		
        if (!PlayerPrefs.HasKey("optionsReticleColor"))
        {
			PlayerPrefs.SetString("optionsReticleColor","white");
        }
		
		// Auto-fire defaults to off on mobile and on for PC; an existing value is kept on both.
		if(!_platformPC)
		{
			if( ! PlayerPrefs.HasKey("optionsAutoFire") )
			{
				PlayerPrefs.SetInt("optionsAutoFire",0);
			}
		}
		else
		{
			if( ! PlayerPrefs.HasKey("optionsAutoFire") )
			{
				PlayerPrefs.SetInt("optionsAutoFire",1);
			}	
		}
    }

	/// <summary>
	/// Removes every stage child from the last index down, so each removal does not shift the
	/// children still to visit. On each removal it also resets the current page's _speed to
	/// _speedMax, so _currentPage must be set whenever the stage has children.
	/// </summary>
	public void Stage_Clear()
	{
		for (int x=_stage.GetChildCount()-1;x>=0;x--)	
		{
			_stage.RemoveChild(_stage.GetChildAt(x));

			_currentPage._speed = _currentPage._speedMax;


		}
		
		
	}

    public CPage Current_Page()
    {
        return _currentPage;
    }

    public PageType Current_PageType()
    {
        return _currentPageType;
    }

    /// <summary>
    /// Calls MonoBehaviour.Invoke, which runs the named method on this Main after the given number
    /// of seconds; the name must match a method on this class.
    /// </summary>
    public void Invoke_Function(string function, float time)
    {
        Invoke(function, time);
    }
	
	private void OnApplicationQuit()
	{
		// Mirrors the GameStart event with the same values, so a session's start and end can be
		// paired.
		GA.API.Design.NewEvent("GameQuit:"+_buildName, _buildVersionFloat, PlayerPrefs.GetInt("playerBoots"),PlayerPrefs.GetFloat("playerTime"),CryptoPlayerPrefs.GetInt("itemsCoins"));
		
		// Set on every quit.
		CryptoPlayerPrefs.SetInt("trophyMarathon",1);
		
		// Saves both stores explicitly so values written during the session are flushed to disk on
		// exit.
		PlayerPrefs.Save();
		CryptoPlayerPrefs.Save();
	}
}
