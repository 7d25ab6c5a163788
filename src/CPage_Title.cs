/*
 * Runs the title screen. It restores any saved level, wave and difficulty, starts a wave, builds
 * the roads and menu, and then fades in from black. Each frame it updates the menu navigation and
 * the roads, and horizontal touch swipes page the menu left or right.
 */
using UnityEngine;

// Define CPage_Title
public class CPage_Title : CPage,FMultiTouchableInterface
{
   
	// Create reference
	public static CPage_Title instance;

	// Create variables
	private CMenu _cmenu;
	private bool _touchEvent;
	public CRoads _croads {get;set;}
	
	// Create containers
	private FContainer _gutters = new FContainer();
	
	// Constructor
	public CPage_Title ()
	{
	}
		
	public override void HandleAddedToStage()
	{	
		Futile.touchManager.AddMultiTouchTarget(this);

		Futile.instance.SignalUpdate += HandleUpdate;
		Futile.screen.SignalResize += HandleResize;

		base.HandleAddedToStage();
	}
	
	public override void HandleRemovedFromStage()
	{		
		Futile.touchManager.RemoveMultiTouchTarget(this);

		Futile.instance.SignalUpdate -= HandleUpdate;
		Futile.screen.SignalResize -= HandleResize;

		base.HandleRemovedFromStage();
	}

	public override void Start()
	{
		// Set page type
		_currentPageType = "title";
				
		// Load comic sheet
		Futile.atlasManager.LoadAtlas("Atlases/Comics1");
		
		// Check if player progress
		if(PlayerPrefs.HasKey("playerContinueLevel")){
			// Each saved value is read only when its key exists; otherwise the value already held
			// is kept.
			_currentLevel = PlayerPrefs.GetInt("playerContinueLevel");
		}
		if(PlayerPrefs.HasKey("playerContinueWave")){
			_currentWave = PlayerPrefs.GetInt("playerContinueWave");
		}	
		if(PlayerPrefs.HasKey("playerContinueDifficulty")){
			_currentDifficulty = PlayerPrefs.GetInt("playerContinueDifficulty");
		}		
		
		// Add camera container
		stage.AddChild(_cameraContainer);
		// The wave starts before CRoads is built, and CRoads receives the restored level and wave.
		CWave_Start(false);
		
		// Add roads
		_croads = new CRoads("title", _currentLevel ,_currentWave);		
				
		// Add menu
		_cmenu = new CMenu(null,"title",0,0,string.Empty,string.Empty,false);
		
		// Add black
		_black.scale = 10f * Futile.resourceScale;
		stage.AddChild(_black);		
		// Here the overlay is removed from the stage once it has faded out.
		Go.to(_black,1f,new TweenConfig().floatProp("alpha",0f).onComplete(t => {
			stage.RemoveChild(_black);
		}));		
		HandleResize(true);

		if (Main._platformPC){
			// Create gutters
			FSprite _gutterLeft = new FSprite("black");
			_gutterLeft.width = Main._gutterWidth;
			_gutterLeft.height = Main._gutterHeight * 1.5f;
			_gutterLeft.anchorX = 1f;
			_gutterLeft.x = -Main._gutterHalfWidth;		
		
			FSprite _gutterRight = new FSprite("black");
			_gutterRight.width = Main._gutterWidth;
			_gutterRight.height = Main._gutterHeight * 1.5f;
			_gutterRight.anchorX = 0f;
			_gutterRight.x = Main._gutterHalfWidth;

			FSprite _gutterTop = new FSprite("black");
			_gutterTop.width = Main._gutterWidth * 1.5f;
			_gutterTop.height = Main._gutterHeight;
			_gutterTop.anchorY = 0f;
			_gutterTop.y = Main._gutterHalfHeight;

			FSprite _gutterBottom = new FSprite("black");
			_gutterBottom.width = Main._gutterWidth * 1.5f;
			_gutterBottom.height = Main._gutterHeight;
			_gutterBottom.anchorY = 1f;
			_gutterBottom.y = -Main._gutterHalfHeight;

			_gutters.AddChild(_gutterLeft);
			_gutters.AddChild(_gutterRight);
			_gutters.AddChild(_gutterTop);
			_gutters.AddChild(_gutterBottom);
			
			// Add to stage
			stage.AddChild(_gutters);				
		}
	}

	// Resize
	protected void HandleResize(bool wasOrientationChange)
	{
	}

	// Update
	protected void HandleUpdate()
	{	
		// Update nav
		_cmenu.UpdateNav(false);
		
		// Update roads
		_croads.CRoad_Update();
	}
	
	/// <summary>
	/// A press arms _touchEvent. The first move whose x delta goes beyond 15 in either direction
	/// swipes once and disarms it until the next press, so one press pages the menu at most once.
	/// For example, a move delta of 20 swipes right, while 10 does nothing and keeps waiting. A
	/// lift or cancel disarms it.
	/// </summary>
	public void HandleMultiTouch (FTouch[] touches)
	{
		// Check if mouse is held down	
		foreach (FTouch fTouch in touches) {			
			if (fTouch.phase == TouchPhase.Began) {
				_touchEvent = true;
			}
			if (fTouch.phase == TouchPhase.Moved) {
				if (_touchEvent == true) {
					Vector2 _touchdelta = fTouch.deltaPosition;
					if (_touchdelta.x > 15f) {
						_cmenu.Swipe_Right();
						_touchEvent = false;
					} else if (_touchdelta.x < -15f) {
						_cmenu.Swipe_Left();
						_touchEvent = false;
					}
				}
			}
			if (fTouch.phase == TouchPhase.Ended || fTouch.phase == TouchPhase.Canceled) {
				_touchEvent = false;
			}
		}
	}
}
