/*
 * Plays the intro animation that opens on the logo and then hands off to the title page. Start
 * builds the scene: a background, the logo with a cover sprite over it, a smoke emitter, a
 * coloured vehicle with driver and gunner, a monster, and a black overlay that fades out.
 * HandleUpdate then moves the car and the monster left each frame, and three _do flags fire the
 * engine sound, the logo reveal and the fade to the title once each.
 */
using System;
using System.Linq;
using UnityEngine;

// Define CPage_Logo
public class CPage_Logo : CPage,FMultiTouchableInterface
{
   
	// Create reference
	public static CPage_Logo instance;

	// Create variables	
	private bool _touchEvent;
	private FSprite _logo;
	private CVehicle _car;
	private CAnimatedSprite _carSprite;
	private CAnimatedSprite _carDriver;
	/// <summary>
	/// Each _do flag is a one-shot trigger: 1 means waiting, 0 means fire on this frame, and -1
	/// means done.
	/// </summary>
	private int _doCover = 1;
	private int _doEnd = 1;
	private int _doSound = 1;
	
	// Create containers
	private FContainer _gutters = new FContainer();
	
	// Create objects
	private FSprite _white = new FSprite("white");
	private FSprite _cover = new FSprite("white");	
	private FContainer _carContainer = new FContainer();
	private FSprite _carShooter = new FSprite("player-gunner1-1");	
	private CAnimatedSprite _monster = new CMonsterItem("slime",1.5f)._animatedSprite;
	private FParticleSystem _psSmokeEmitter = new FParticleSystem(250,true);
	private float _particleTimer = 0.2f;
	
	// Constructor
	public CPage_Logo ()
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
		_currentPageType = "logo";
		
		// Add camera container
		stage.AddChild(_cameraContainer);
		
		// Add white
		_white.scale = 10f * Futile.resourceScale;
		_white.color = new CColor("logo-bg",1).color;
		stage.AddChild(_white);
		
		// Add logo		
		if (Main._gutterWidth <= 770) {
			_logo = new FSprite("DALTEVEL-Logo-620");
		} else {
			_logo = new FSprite("DALTEVEL-Logo");
		}
		stage.AddChild(_logo);
				
		// Add cover
		_cover.anchorX = 0f;
		// The cover is anchored at its left edge and spans x -378 to 378. When scaleX later tweens
		// to 0 it collapses toward that left edge, so the logo is uncovered from the right side
		// first.
		_cover.width = 756;
		_cover.height = 122;
		_cover.x = -378;
		_cover.color = new CColor("logo-bg",1).color;
		stage.AddChild(_cover);
		
		// Add particle emitter	
		stage.AddChild(_psSmokeEmitter);
		
		// Add car
		_car = new CVehicle("Libra",false);
		_carSprite = _car._car;
		_carSprite._playPaused = true;
		// The integer Random.Range(1,10) excludes 10, so the colour is one of vehicle1 to
		// vehicle9.
		_carSprite.color = new CColor("vehicle" + UnityEngine.Random.Range(1,10),1f).color;
		_carContainer.AddChild(_carSprite);

		// Add driver
		_carDriver = _car._driver;
		_carDriver._playPaused = true;
		_carContainer.AddChild(_carDriver);		

		// Add shooter
		_carShooter.x = _car._playerX;
		_carShooter.y = _car._playerY;
		// The car starts 1000 units beyond the right edge of the play area, turned -90 degrees and
		// drawn at double scale.
		_carContainer.x = Main._gutterHalfWidth + 1000;
		_carContainer.AddChild(_carShooter);
		
		// Add container
		_carContainer.scale = 2;
		_carContainer.rotation = -90;
		stage.AddChild(_carContainer);
		
		// Add monster
		_monster.x = 900;
		_monster._playPaused = true;
		stage.AddChild(_monster);
		
		// Add black
		_black.scale = 10f * Futile.resourceScale;
		stage.AddChild(_black);		
		Go.to(_black,1f,new TweenConfig().floatProp("alpha",0f).onComplete(t => {             
		                                                                   }));		
		HandleResize(true);		

		if (Main._platformPC){
			// Create gutters
			FSprite _gutterLeft = new FSprite("black");
			// On PC, four black sprites frame the play area. Each sits just outside one edge and
			// is made half again as large so the corners are covered too.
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
		//make monster animate
		if (_doEnd == 1){
			//animate monster walking
			_monster.x -= 750 * Time.deltaTime;
			
			//animate car leaving
			_carContainer.x -= 750 * Time.deltaTime;

			// The car and the monster both move at 750 units per second. With the car starting at
			// half width + 1000, the engine sound fires after about 950 units (about 1.27 s), the
			// cover once x is 300 or less, and the end once the car is 500 past the left edge.
			if (_carContainer.x <= Main._gutterHalfWidth + 50 && _doSound != -1){
				//revver engine
				_doSound = 0;
			}

			if (_carContainer.x <= 300 && _doCover != -1){
				//hide logo
				_doCover = 0;
			}
			
			if (_carContainer.x <= -Main._gutterHalfWidth - 500 && _doEnd != -1){
				//end sequence
				_doEnd = 0;
			}


			// Do sound
			if (_doSound == 0){
				_doSound = -1;           
				CSoundPlayer.PlayUIEngine();
			}

			// Do cover
			if (_doCover == 0){
				_doCover = -1;           
				Go.to(_cover,1f,new TweenConfig().floatProp("scaleX",0f).onComplete(t => {
					_cover.alpha = 0;
				}));
			}
			
			//animate smoke pouring from car
			_particleTimer -= Time.deltaTime;
			if (_particleTimer <= 0){
				// The integer Random.Range(4,6) returns 4 or 5, and the loop bound is inclusive,
				// so 5 or 6 puffs are emitted. For example, 4 gives a step of 30 and puffs at y
				// 60, 30, 0, -30 and -60.
				int _particleTotal = UnityEngine.Random.Range(4,6);
				float _particleSize = (120 / _particleTotal);
				for (int i =0; i <= _particleTotal; i++) {
					FParticleDefinition _particleDef = new FParticleDefinition("weapon-smoke-2");
					_particleDef.startScale = UnityEngine.Random.Range(4f,5f);
					_particleDef.endScale = UnityEngine.Random.Range(7f,8f);
					_particleDef.lifetime = UnityEngine.Random.Range(1f,1.1f);					
					_particleDef.x = _carContainer.x + _carSprite.height + UnityEngine.Random.Range(-5f,-15f);
					_particleDef.y = 60 - (i * _particleSize);
					_particleDef.delayColor = _particleDef.lifetime - 0.8f;
					_particleDef.endColor = new Color(1f,1f,1f,0f);
					_particleDef.startRotation = UnityEngine.Random.Range(0f,360f);
					_particleDef.endRotation = _particleDef.startRotation + UnityEngine.Random.Range(25f,50f);
					_psSmokeEmitter.AddParticle(_particleDef); 
				}			
				// After the first burst at 0.2 s, puffs repeat every 0.05 s.
				_particleTimer = 0.05f; //particle emit interval
			}
		}
		
		//end sequence
		if (_doEnd == 0){
			// Setting _doEnd to -1 in this same frame also stops the car, the monster and the
			// smoke. The overlay fades back in after a 1 s delay, then the stage is cleared and
			// the title page opens.
			Go.to(_black,1,new TweenConfig().setDelay(1).floatProp("alpha",1f).onComplete(t => {             
				Main.instance.Stage_Clear();
				Main.instance.GoToPage(PageType.CPage_Title);
			}));
			_doEnd = -1;
		}
	}
	
	public void HandleMultiTouch (FTouch[] touches)
	{
	}
}
