/*
 * Manages the game's short-lived visuals: pooled animated sprites in four categories (bullet,
 * monster, submonster, touch), three particle systems, and a queue of explosions. Effect_New takes
 * a sprite from a category's pool or builds one, configures it and adds it to that category's
 * active list. CEffects_Update later moves sprites flagged _remove back into the pool or out of
 * their container, and CEffects_Trim shrinks the pools. The Particles_ methods build particle
 * definitions and feed them to the systems created by Particles_Start during construction.
 * Explosions queued by CExplosion_Create damage nearby crates on their first CExplosion_Update
 * pass and are dropped on a later one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CEffectsController
{
	
	/// <summary>
	/// Set by the constructor, so it refers to the most recently constructed controller.
	/// </summary>
	public static CEffectsController instance;
	
	private CPage_Game _game;
	
	private HUDController _hudController;
	
	/// <summary>
	/// Explosions waiting for CExplosion_Update; in this class they are added only through
	/// CExplosion_Create, though the list is public.
	/// </summary>
	public List<CExplosion> _cexplosions = new List<CExplosion>();
	
	/// <summary>
	/// Each effect category has an active list, an idle pool and a display container. A sprite
	/// stays a child of its container while it is active or pooled, which is why Effect_New does
	/// not add reused sprites again.
	/// </summary>
	private List<CAnimatedSprite> _cbulletEffects = new List<CAnimatedSprite>();
	public FContainer _cbulletEffectsContainer = new FContainer();
	
	private List<CAnimatedSprite> _cmonstersEffects = new List<CAnimatedSprite>();
	public FContainer _cmonstersEffectsContainer = new FContainer();
	
	private List<CAnimatedSprite> _cmonstersSubEffects = new List<CAnimatedSprite>();
	public FContainer _cmonstersSubEffectsContainer = new FContainer();
	
	/// <summary>
	/// Touch effects have no container here; they live in the HUD controller's _touchContainer.
	/// </summary>
	private List<CAnimatedSprite> _touchEffects = new List<CAnimatedSprite>();

    /// <summary>
    /// Created in Particles_Start. _psBlast draws in the monsters container, _psSmoke in the bullet
    /// container and _psSubMonster in the sub-monster container, so each is layered with that
    /// category's sprites.
    /// </summary>
    private FParticleSystem _psBlast;
	
	private FParticleSystem _psSmoke;
	
	private FParticleSystem _psSubMonster;
	
	/// <summary>
	/// Idle sprites kept for reuse by Effect_New. CEffects_Update lets each pool grow to at most 11
	/// entries, and CEffects_Trim cuts each pool to one.
	/// </summary>
	private List<CAnimatedSprite> _effectsPoolBullets = new List<CAnimatedSprite>();
	private List<CAnimatedSprite> _effectsPoolMonsters = new List<CAnimatedSprite>();
	private List<CAnimatedSprite> _effectsPoolSubMonsters = new List<CAnimatedSprite>();
	private List<CAnimatedSprite> _effectsPoolTouch = new List<CAnimatedSprite>();

    public CEffectsController(CPage_Game game, HUDController hudController)
    {
		instance = this;
		_game = game;
		_hudController = hudController;
		
		// Field initializers have already created the containers, so the particle systems can be
		// attached to them here.
		Particles_Start();
    }
	
	/// <summary>
	/// Recycles finished sprites in all four categories. Each loop runs backwards so that removing
	/// from the active list does not skip the next element. A sprite flagged _remove is deactivated
	/// and parked at (Main._gutterWidth, Main._gutterHeight). If its pool already holds more than
	/// 10 sprites, it is detached from its container and dropped; otherwise it joins the pool and
	/// stays in the container. Example: with 10 pooled, the sprite is added (11); with 11 pooled,
	/// the next one is removed from the container.
	/// </summary>
	public void CEffects_Update()
	{
		for (int i = _cbulletEffects.Count - 1; i >= 0; i--)
		{
			CAnimatedSprite cbulletEffect = _cbulletEffects[i];
			if(cbulletEffect._remove)
			{
				cbulletEffect._active = false;
				cbulletEffect.x = Main._gutterWidth;
				cbulletEffect.y = Main._gutterHeight;
				if(_effectsPoolBullets.Count > 10)
				{
					_cbulletEffectsContainer.RemoveChild(cbulletEffect);
				}
				else
				{
					_effectsPoolBullets.Add(cbulletEffect);
				}
				_cbulletEffects.Remove(cbulletEffect);
			}
		}	
		
		for (int i = _cmonstersEffects.Count - 1; i >= 0; i--)
		{
			CAnimatedSprite cmonstersEffect = _cmonstersEffects[i];
			if(cmonstersEffect._remove)
			{
				cmonstersEffect._active = false;
				cmonstersEffect.x = Main._gutterWidth;
				cmonstersEffect.y = Main._gutterHeight;
				if(_effectsPoolMonsters.Count > 10)
				{
					_cmonstersEffectsContainer.RemoveChild(cmonstersEffect);
				}
				else
				{
					_effectsPoolMonsters.Add(cmonstersEffect);
				}
				_cmonstersEffects.Remove(cmonstersEffect);
			}
		}
		
		for (int i = _cmonstersSubEffects.Count - 1; i >= 0; i--)
		{
			CAnimatedSprite cmonstersSubEffect = _cmonstersSubEffects[i];
			if(cmonstersSubEffect._remove)
			{
				cmonstersSubEffect._active = false;
				cmonstersSubEffect.x = Main._gutterWidth;
				cmonstersSubEffect.y = Main._gutterHeight;
				if(_effectsPoolSubMonsters.Count > 10)
				{
					_cmonstersSubEffectsContainer.RemoveChild(cmonstersSubEffect);
				}
				else
				{
					_effectsPoolSubMonsters.Add(cmonstersSubEffect);
				}
				_cmonstersSubEffects.Remove(cmonstersSubEffect);
			}
		}
		
		for (int i = _touchEffects.Count - 1; i >= 0; i--)
		{
			CAnimatedSprite cTouchEffect = _touchEffects[i];
			if(cTouchEffect._remove)
			{
				cTouchEffect._active = false;
				cTouchEffect.x = Main._gutterWidth;
				cTouchEffect.y = Main._gutterHeight;
				if(_effectsPoolTouch.Count > 10)
				{
					_hudController._touchContainer.RemoveChild(cTouchEffect);
				}
				else
				{
					_effectsPoolTouch.Add(cTouchEffect);
				}
				_touchEffects.Remove(cTouchEffect);
			}
		}
	}
	
	/// <summary>
	/// Shrinks every pool to a single sprite. The loops stop at index 1, so element 0 stays both
	/// pooled and in its container, while the rest are detached from their containers and dropped.
	/// Active sprites are untouched. Backward iteration keeps the indices valid while removing.
	/// </summary>
	public void CEffects_Trim()
	{
		for (int i = _effectsPoolBullets.Count - 1; i >= 1; i--)
		{
			_cbulletEffectsContainer.RemoveChild(_effectsPoolBullets[i]);
			_effectsPoolBullets.Remove(_effectsPoolBullets[i]);
		}
	
		for (int i = _effectsPoolMonsters.Count - 1; i >= 1; i--)
		{
			_cmonstersEffectsContainer.RemoveChild(_effectsPoolMonsters[i]);
			_effectsPoolMonsters.Remove(_effectsPoolMonsters[i]);
		}
		
		for (int i = _effectsPoolSubMonsters.Count - 1; i >= 1; i--)
		{
			_cmonstersSubEffectsContainer.RemoveChild(_effectsPoolSubMonsters[i]);
			_effectsPoolSubMonsters.Remove(_effectsPoolSubMonsters[i]);
		}
		
		for (int i = _effectsPoolTouch.Count - 1; i >= 1; i--)
		{
			_hudController._touchContainer.RemoveChild(_effectsPoolTouch[i]);
			_effectsPoolTouch.Remove(_effectsPoolTouch[i]);
		}
	}
	
	/// <summary>
	/// Shows an animated sprite of the given category at (posX, posY). Only the four strings
	/// "bullet", "monster", "submonster" and "touch" select a pool and a list. When the pool is
	/// empty, a new CAnimatedSprite is built from the arguments. Otherwise a pooled sprite is
	/// reused, and its fields must be overwritten because its constructor is not run again.
	/// </summary>
	public void Effect_New(string type, int frames, string sprite, bool loop, bool pingpong, float speed, float posX, float posY, Color tint, bool fadeOut = false, float fadeSpeed = 0, float fadeAmount = 0, bool rotate = false, float rotation = 0, string position = "", bool flipX = false, float scale = 1, string anchorY = "middle", bool reverse = false, float speedX = 0, float speedY = 0)
	{
		CAnimatedSprite cEffect = null;
		
		// True when cEffect came from a pool, which also means the sprite is already a child of
		// its container.
		bool update = false;
		
		if(type == "bullet")
		{
			if(_effectsPoolBullets.Count == 0)
			{
				cEffect = new CAnimatedSprite(frames, sprite, loop, pingpong, speed, tint, fadeOut, fadeSpeed, fadeAmount, scale, reverse, false, 0f, 0, speedX, speedY);
			}
			else
			{
				cEffect = _effectsPoolBullets.Unshift();
				update = true;
			}
		}
		else if(type == "monster")
		{
			if(_effectsPoolMonsters.Count == 0)
			{
				cEffect = new CAnimatedSprite(frames, sprite, loop, pingpong, speed, tint, fadeOut, fadeSpeed, fadeAmount, scale, reverse, false, 0f, 0, speedX, speedY);
			}
			else
			{
				cEffect = _effectsPoolMonsters.Unshift();
				update = true;
			}
		}
		else if(type == "submonster")
		{
			if(_effectsPoolSubMonsters.Count == 0)
			{
				cEffect = new CAnimatedSprite(frames, sprite, loop, pingpong, speed, tint, fadeOut, fadeSpeed, fadeAmount, scale, reverse, false, 0f, 0, speedX, speedY);
			}
			else
			{
				cEffect = _effectsPoolSubMonsters.Unshift();
				update = true;
			}
		}
		else if(type == "touch")
		{
			if(_effectsPoolTouch.Count == 0)
			{
				cEffect = new CAnimatedSprite(frames, sprite, loop, pingpong, speed, tint, fadeOut, fadeSpeed, fadeAmount, scale, reverse, false, 0f, 0, speedX, speedY);
			}
			else
			{
				cEffect = _effectsPoolTouch.Unshift();
				update = true;
			}
		}
		
		// Copies each constructor argument onto the reused sprite so it does not keep the previous
		// effect's settings, then calls Reset.
		if(update)
		{
			cEffect._numFrames = frames;
			cEffect._spriteName = sprite;
			cEffect._animationLoop = loop;
			cEffect._animationPingPong = pingpong;
			cEffect._frameSpeed = speed;
			cEffect._scale = scale;
			cEffect._fadeOut = fadeOut;
			cEffect._fadeSpeed = fadeSpeed;
			cEffect._fadeAmount = fadeAmount;
			cEffect.color = tint;
			cEffect._reverse = reverse;
			cEffect._speedX = speedX;
			cEffect._speedY = speedY;
			cEffect.Reset();
		}
		
		cEffect.x = posX;
		cEffect.y = posY;
		// Marks the sprite live; CEffects_Update sets it back to false when the sprite is
		// recycled.
		cEffect._active = true;
		
		if(rotate)
		{
			cEffect.rotation = rotation;
		}
		
		// Any position value other than "bottom" brings the sprite in front of its siblings.
		if(position == "bottom")
		{
			cEffect.MoveToBack();
		}
		else
		{
			cEffect.MoveToFront();
		}
		
		// The requested scale is multiplied by Futile.resourceScale; for example, scale 2 with
		// resourceScale 0.5 gives 1.
		cEffect.scale  = scale * Futile.resourceScale;
		
		if(flipX)
		{
			// Flipping sets scaleX to -resourceScale regardless of the scale argument. With scale
			// 2 and resourceScale 0.5 the result is scaleX -0.5 and scaleY 1.
			cEffect.scaleX = -1f * Futile.resourceScale;
		}
		
		// "top" gives anchorY 1, "bottom" gives 0, and any other string gives the centre, 0.5.
		if(anchorY == "top")
		{
			cEffect.anchorY = 1f;
		}
		else if(anchorY == "bottom")
		{
			cEffect.anchorY = 0f;
		}
		else
		{
			cEffect.anchorY = .5f;
		}
		
		// ADD TO LIST
		
		if(type == "bullet")
		{
			// Only a newly built sprite needs attaching; a pooled one never left its container.
			if(!update)
			{
				_cbulletEffectsContainer.AddChild(cEffect);
			}
			_cbulletEffects.Add(cEffect);
		}
		else if(type == "monster")
		{
			if(!update)
			{
				_cmonstersEffectsContainer.AddChild(cEffect);
			}
			_cmonstersEffects.Add(cEffect);
		}
		else if(type == "submonster")
		{
			if(!update)
			{
				_cmonstersSubEffectsContainer.AddChild(cEffect);
			}
			_cmonstersSubEffects.Add(cEffect);
		}
		else if(type == "touch")
		{
			if(!update)
			{
				_hudController._touchContainer.AddChild(cEffect);
			}
			_touchEffects.Add(cEffect);
		}
	}
	
	public void Particles_Start()
	{
		// Blast capacity is maxParticles, smoke capacity is maxParticles2, and the sub-monster
		// system gets half of maxParticles2: 500/200/100, or 2000/600/300 on PC.
		int maxParticles = 500;
		int maxParticles2 = 200;
		if(Main._platformPC)
		{
			maxParticles = 2000;
			maxParticles2 = 600;
		}
		
		// BLAST - ALL
		
		_psBlast = new FParticleSystem(maxParticles);
		// When a system is full, new particles replace existing ones instead of being dropped.
		_psBlast.shouldNewParticlesOverwriteExistingParticles = true;
		// Only the blast system has a vertical acceleration: a constant -1200 on y applied to
		// every particle it holds.
		_psBlast.accelY = -1200f;
		_cmonstersEffectsContainer.AddChild(_psBlast);
		
		// SMOKE - ALL
		
		_psSmoke = new FParticleSystem(maxParticles2);
		_psSmoke.shouldNewParticlesOverwriteExistingParticles = true;
		_cbulletEffectsContainer.AddChild(_psSmoke);
		
		// SUB MONSTER SMOKE
		
		_psSubMonster = new FParticleSystem(maxParticles2/2);
		_psSubMonster.shouldNewParticlesOverwriteExistingParticles = true;
		_cmonstersSubEffectsContainer.AddChild(_psSubMonster);
	}
	
	/// <summary>
	/// Emits one smoke particle into either the sub-monster system or the general smoke system.
	/// MoveToFront first raises the chosen system above the other children of its container.
	/// </summary>
	public void Particles_Smoke(string type, float posX, float posY, bool subMonster, float scale = 1, float lifetime = .75f, float speedY = 0, string effect = "", string effectColor = "")
	{
		if(subMonster)
		{
			_psSubMonster.MoveToFront();
		}
		else
		{
			_psSmoke.MoveToFront();
		}
		
		FParticleDefinition particle = new FParticleDefinition(type);
		particle.x = posX;
		particle.y = posY;
		particle.speedY = speedY;
		particle.lifetime = lifetime;
		// Colour holds for half the lifetime, then moves to transparent white; for example,
		// lifetime 0.75 begins fading at 0.375.
		particle.delayColor = particle.lifetime/2;
		particle.endColor = new Color(1f, 1f, 1f, 0f);
		
		particle.startRotation = UnityEngine.Random.Range(-180f, 180f);
		// Each puff starts at a random angle and turns 10 to 20 degrees over its life.
		particle.endRotation = particle.startRotation + UnityEngine.Random.Range (10f, 20f);
		// Start and end scale are equal, so the puff does not grow.
		particle.startScale = scale  * Futile.displayScale;
		particle.endScale = scale * Futile.displayScale;
		
		// Only these three effect names set startColor. "splash" uses effectColor as a colour
		// name, and any other value keeps the definition's default colour.
		switch(effect)
		{
			case "splash":
				particle.startColor = new CColor(effectColor, .5f).color;
				break;
			case "dirt":
				particle.startColor = new CColor("gray", .5f).color;
				break;
			case "dust":
				particle.startColor = new CColor("brown", .5f).color;
				break;
		}
		
		if(subMonster)
		{
			_psSubMonster.AddParticle(particle);
		}
		else
		{
			_psSmoke.AddParticle(particle);
		}
	}
	
	/// <summary>
	/// Dispatches on effect first. For most branches, type supplies the particle sprite suffix or a
	/// colour name; type itself is tested only when effect matches none of the named effects, and
	/// then "car" selects the car debris branch. Every branch converts a rotation in degrees to a
	/// velocity of (cos·speed, −sin·speed), so the y component is negated.
	/// </summary>
	public void Particles_Blast(string type, float posX, float posY, string effect = "normal", float objX = 0, float objY = 0)
	{
        _psBlast.MoveToFront();
        
        if(effect == "deflect")
        {
			// UnityEngine.Random.Range with int arguments excludes the maximum, so this makes 10
			// to 19 sparks.
			for (int i = 0, count = UnityEngine.Random.Range(10, 20); i < count; i++)
			{
				float speed = UnityEngine.Random.Range(500f,600f);
				
				float rotation;
				if(type == "projectile")
				{
					// For projectiles, the angle of the vector from pos to obj is negated to match
					// the −sin convention. Adding 140–219 degrees below then points the spray away
					// from obj. Example: obj straight to the right gives 0, so rotation is 140–219
					// and speedX is negative.
					rotation = Mathf.Atan2(objY - posY, objX - posX) * -180 / Mathf.PI;
				}
				else
				{
					// Other types measure the angle from obj to pos, without the negation.
					rotation = Mathf.Atan2(posY - objY, posX - objX) * 180 / Mathf.PI;
				}
				
				rotation = rotation + UnityEngine.Random.Range(140,220);
			
				FParticleDefinition particle = new FParticleDefinition("particle-deflection");
				particle.x = posX;
				particle.y = posY;
				particle.speedX = (Mathf.Cos (rotation * Mathf.PI / 180)) * speed;
				particle.speedY = (Mathf.Sin (rotation * Mathf.PI / 180)) * speed * -1;
				particle.startRotation = rotation;
				particle.lifetime = UnityEngine.Random.Range(.4f, .5f);
				particle.delayColor = UnityEngine.Random.Range(.3f, .35f);
				particle.endColor = new Color(1f, 1f, 1f, 0f);
				particle.endRotation = rotation;
				_psBlast.AddParticle(particle);
			}
		}
		else if(effect == "grind")
        {
			for (int i = 0, count = UnityEngine.Random.Range(7,15); i < count; i++)
			{
				float speed = UnityEngine.Random.Range(400f, 700f);
				// Atan2(-1, 0) is −90 degrees. Adding 165–194 gives 75–104, and the −sin
				// conversion then makes speedY negative, so sparks fly along negative y within
				// about 15 degrees either side.
				float rotation = Mathf.Atan2(-1, 0) * 180 / Mathf.PI;
				rotation = rotation + UnityEngine.Random.Range(165,195);
			
				FParticleDefinition particle = new FParticleDefinition("particle-deflection");
				particle.x = posX;
				particle.y = posY;
				particle.speedX = (Mathf.Cos (rotation * Mathf.PI / 180)) * speed;
				particle.speedY = (Mathf.Sin (rotation * Mathf.PI / 180)) * speed * -1;
				particle.startRotation = rotation;
				particle.lifetime = UnityEngine.Random.Range(.4f, .5f);
				particle.delayColor = UnityEngine.Random.Range(.3f, .35f);
				particle.endColor = new Color(1f, 1f, 1f, 0f);
				particle.endRotation = rotation;
				_psBlast.AddParticle(particle);
			}
		}
		else if(effect == "splash")
		{
			for (int i = 0, count = UnityEngine.Random.Range(3,6); i < count; i++)
			{
				float speed = UnityEngine.Random.Range(100f, 200f);
				float rotation = Mathf.Atan2(-1, 0) * 180 / Mathf.PI;
				// Uses the same base angle as grind but a wider 160–199 spread, with slower white
				// droplets tinted by the colour named in type.
				rotation = rotation + UnityEngine.Random.Range(160,200);
			
				FParticleDefinition particle = new FParticleDefinition("particle-white");
				particle.x = posX;
				particle.y = posY;
				particle.speedX = (Mathf.Cos (rotation * Mathf.PI / 180)) * speed;
				particle.speedY = (Mathf.Sin (rotation * Mathf.PI / 180)) * speed * -1;
				particle.startColor = new CColor(type, .5f).color;
				particle.startRotation = rotation;
				particle.startScale = UnityEngine.Random.Range(.5f, .75f) * Futile.displayScale;
				particle.lifetime = UnityEngine.Random.Range(.25f, .35f);
				// Colour holds until 0.05 before the end of the lifetime, so droplets vanish
				// quickly.
				particle.delayColor = particle.lifetime - .05f;
				particle.endColor = new Color(1f, 1f, 1f, 0f);
				particle.endRotation = rotation;
				particle.endScale = UnityEngine.Random.Range(.85f, 1f) * Futile.displayScale;
				
				_psBlast.AddParticle(particle);
			}
		}
		else if(effect == "dust")
		{
			for (int i = 0, count = UnityEngine.Random.Range(2,5); i < count; i++)
			{
				float speed = UnityEngine.Random.Range(100f, 200f);
				float rotation = Mathf.Atan2(-1, 0) * 180 / Mathf.PI;
				// The narrow 175–184 spread keeps dust close to straight along negative y.
				rotation = rotation + UnityEngine.Random.Range(175,185);
			
				FParticleDefinition particle = new FParticleDefinition("weapon-smoke-1");
				particle.x = posX;
				particle.y = posY;
				particle.speedX = (Mathf.Cos (rotation * Mathf.PI / 180)) * speed;
				particle.speedY = (Mathf.Sin (rotation * Mathf.PI / 180)) * speed * -1;
				particle.startColor = new CColor("brown", .5f).color;
				particle.startRotation = rotation;
				particle.startScale = UnityEngine.Random.Range(1f, 1.1f) * Futile.displayScale;
				particle.lifetime = UnityEngine.Random.Range(.75f, .95f);
				particle.delayColor = particle.lifetime - .2f;
				particle.endColor = new Color(1f, 1f, 1f, 0f);
				particle.endRotation = rotation;
				particle.endScale = UnityEngine.Random.Range(1.35f, 1.65f) * Futile.displayScale;
				// Dust and dirt go to the game page's smoke emitter rather than to _psBlast.
				_game._psSmokeEmitter.AddParticle(particle);
			}
		}
		else if(effect == "dirt")
		{
			for (int i = 0, count = UnityEngine.Random.Range(2,5); i < count; i++)
			{
				float speed = UnityEngine.Random.Range(100f, 200f);
				float rotation = Mathf.Atan2(-1, 0) * 180 / Mathf.PI;
				rotation = rotation + UnityEngine.Random.Range(175,185);
			
				FParticleDefinition particle = new FParticleDefinition("weapon-smoke-1");
				particle.x = posX;
				particle.y = posY;
				particle.speedX = (Mathf.Cos (rotation * Mathf.PI / 180)) * speed;
				particle.speedY = (Mathf.Sin (rotation * Mathf.PI / 180)) * speed * -1;
				// Differs from dust only in its gray colour, smaller scales and shorter life.
				particle.startColor = new CColor("gray", .5f).color;
				particle.startRotation = rotation;
				particle.startScale = UnityEngine.Random.Range(.35f, .5f) * Futile.displayScale;
				particle.lifetime = UnityEngine.Random.Range(.35f, .5f);
				particle.delayColor = particle.lifetime - .2f;
				particle.endColor = new Color(1f, 1f, 1f, 0f);
				particle.endRotation = rotation;
				particle.endScale = UnityEngine.Random.Range(.75f, .95f) * Futile.displayScale;
				_game._psSmokeEmitter.AddParticle(particle);
			}
		}
		else if(effect == "gib")
		{
			// Gibs use their own per-monster piece counts.
			Particles_Gib(type, posX, posY);
		}
		else if(effect == "gas")
		{
			// Emits 35 to 49 particles in random directions, each growing to 1.5–2 times the
			// display scale as it fades.
			for (int i = 0, count = UnityEngine.Random.Range(35,50); i < count; i++)
			{
				float speed = UnityEngine.Random.Range(650f, 800f);
				float rotation = UnityEngine.Random.Range(0f,360f);
			
				FParticleDefinition particle = new FParticleDefinition("particle-" + type);
				particle.x = posX;
				particle.y = posY;
				particle.speedX = (Mathf.Cos (rotation * Mathf.PI / 180)) * speed;
				particle.speedY = (Mathf.Sin (rotation * Mathf.PI / 180)) * speed * -1;
				particle.lifetime = UnityEngine.Random.Range(.75f, .85f);
				particle.delayColor = UnityEngine.Random.Range(.25f, .35f);
				particle.endColor = new Color(1f, 1f, 1f, 0f);
				particle.endScale = UnityEngine.Random.Range(1.5f, 2f) * Futile.displayScale;
				_psBlast.AddParticle(particle);
			}
		}
		else if(effect == "big")
		{
			// Emits a fixed count of 100 fast particles.
			for (int i = 0; i < 100; i++)
			{
				float speed = UnityEngine.Random.Range(900f, 1000f);
				float rotation = UnityEngine.Random.Range(0f,360f);
			
				FParticleDefinition particle = new FParticleDefinition("particle-" + type);
				particle.x = posX;
				particle.y = posY;
				particle.startScale = UnityEngine.Random.Range(.8f, 1f) * Futile.displayScale;
				particle.speedX = (Mathf.Cos (rotation * Mathf.PI / 180)) * speed;
				particle.speedY = (Mathf.Sin (rotation * Mathf.PI / 180)) * speed * -1;
				particle.lifetime = UnityEngine.Random.Range(.65f, .75f);
				particle.delayColor = UnityEngine.Random.Range(.45f, .55f);
				particle.endColor = new Color(1f, 1f, 1f, 0f);
				_psBlast.AddParticle(particle);
			}
		}
		else if(effect == "boss")
		{
			for (int i = 0, count = UnityEngine.Random.Range(25,35); i < count; i++)
			{
				float speed = UnityEngine.Random.Range(500f, 650f);
				float rotation = UnityEngine.Random.Range(0f,360f);
			
				FParticleDefinition particle = new FParticleDefinition("particle-" + type);
				particle.x = posX;
				particle.y = posY;
				particle.speedX = (Mathf.Cos (rotation * Mathf.PI / 180)) * speed;
				particle.speedY = (Mathf.Sin (rotation * Mathf.PI / 180)) * speed * -1;
				particle.lifetime = UnityEngine.Random.Range(.5f, .65f);
				particle.delayColor = particle.lifetime - .25f;
				particle.endColor = new Color(1f, 1f, 1f, 0f);
				particle.endScale = UnityEngine.Random.Range(1f, 1.5f) * Futile.displayScale;
				_psBlast.AddParticle(particle);
			}
		}
		else if(effect == "shock")
		{
			// Builds a ring of count spokes, spaced 360/count degrees apart from a random base
			// angle, with each spoke jittered by up to 15 degrees. Example: count 12 gives
			// 30-degree spacing.
			float rotlast = UnityEngine.Random.Range(0f,360f);
			int count = UnityEngine.Random.Range(10,20);
			for (int i = 0; i < count; i++)
			{
				float rotation = (360f/count) * i + rotlast + UnityEngine.Random.Range(-15f,15f);
				
				float speed = 1200;
			
				FParticleDefinition particle = new FParticleDefinition("particle-" + type);
				particle.x = posX;
				particle.y = posY;
				// Each sprite is turned 90 degrees from its direction of travel and keeps that
				// angle.
				particle.startRotation = rotation + 90;
				particle.speedX = (Mathf.Cos (rotation * Mathf.PI / 180)) * speed;
				particle.speedY = (Mathf.Sin (rotation * Mathf.PI / 180)) * speed * -1;
				particle.lifetime = UnityEngine.Random.Range(.12f,.7f);
				// Fading starts 0.035 before the end of each particle's lifetime.
				particle.delayColor = particle.lifetime - .035f;
				particle.endColor = new Color(1f, 1f, 1f, 0f);
				particle.endRotation = rotation + 90;
				_psBlast.AddParticle(particle);
			}
		}
		else if(type == "car")
		{
			// Reached only when effect matched none of the named branches above. "death" raises
			// the count from 8–10 to 20 debris pieces, each drawn at random from the five sprites
			// car1 to car5.
			int count = UnityEngine.Random.Range(8,11); 
			if(effect == "death")
				count = 20;
			
			for (int i = 0; i < count; i++)
			{
				float rotation = UnityEngine.Random.Range(0f,360f);
				float speed = UnityEngine.Random.Range(300f, 350f);
			
				FParticleDefinition particle = new FParticleDefinition("particle-gibs-car" + UnityEngine.Random.Range(1,6));
				particle.x = posX;
				particle.y = posY;
				particle.speedX = (Mathf.Cos (rotation * Mathf.PI / 180)) * speed;
				particle.speedY = (Mathf.Sin (rotation * Mathf.PI / 180)) * speed * -1;
				particle.lifetime = UnityEngine.Random.Range(.7f, .85f);
				particle.delayColor = particle.lifetime - .25f;
				particle.endColor = new Color(1f, 1f, 1f, 0f);
				// Pieces spin toward their horizontal direction: a positive end rotation when
				// moving right, a negative one when moving left.
				if(particle.speedX > 0)
					particle.endRotation = UnityEngine.Random.Range(20,65);
				else
					particle.endRotation = UnityEngine.Random.Range(-65,-20);
				_psBlast.AddParticle(particle);
			}
		}
		else
		{
			// Default burst for any other effect, including the default "normal": 20 to 29
			// particles of "particle-" + type in random directions.
			for (int i = 0, count = UnityEngine.Random.Range(20,30); i < count; i++)
			{
				float speed = UnityEngine.Random.Range(500f, 650f);
				float rotation = UnityEngine.Random.Range(0f,360f);
			
				FParticleDefinition particle = new FParticleDefinition("particle-" + type);
				particle.x = posX;
				particle.y = posY;
				particle.speedX = (Mathf.Cos (rotation * Mathf.PI / 180)) * speed;
				particle.speedY = (Mathf.Sin (rotation * Mathf.PI / 180)) * speed * -1;
				particle.lifetime = UnityEngine.Random.Range(.65f, .75f);
				particle.delayColor = UnityEngine.Random.Range(.45f, .55f);
				particle.endColor = new Color(1f, 1f, 1f, 0f);
				_psBlast.AddParticle(particle);
			}
		}
	}
	
	/// <summary>
	/// Emits one numbered debris sprite per piece of the named monster, from "particle-gibs-" +
	/// type + 1 up to the count; for example, "slime" emits slime1 to slime4. Unlisted types leave
	/// count at 0 and emit nothing.
	/// </summary>
	public void Particles_Gib(string type, float posX, float posY)
	{
		int count = 0;
		switch(type)
		{
			case "flybabby":
				count = 1;
				break;
			case "flydaddy":
			case "novabeetle":
			case "novawasp":
			case "buzz":
				count = 2;
				break;
			case "gasbag":
			case "lizard":
			case "gasbaron":
			case "salamander":
			case "soulcagesilver":
			case "soulcagegold":
				count = 3;
				break;
			case "slime":
			case "swarmlord":
				count = 4;
				break;
			case "medipus":
			case "shockjockey":
			case "stormrider":
				count = 5;
				break;
		}
		for (int i = 0; i < count; i++)
		{
			FParticleDefinition particle = new FParticleDefinition("particle-gibs-" + type + (i+1));
			
			float speed = UnityEngine.Random.Range(250f, 300f);
			float rotation = UnityEngine.Random.Range(0f,360f);
			
			particle.x = posX;
			particle.y = posY;
			particle.speedX = (Mathf.Cos (rotation * Mathf.PI / 180)) * speed;
			particle.speedY = (Mathf.Sin (rotation * Mathf.PI / 180)) * speed * -1;
			particle.lifetime = UnityEngine.Random.Range(.7f, .85f);
			particle.delayColor = particle.lifetime - .25f;
			particle.endColor = new Color(1f, 1f, 1f, 0f);
			// An end rotation of 5 to 44 degrees follows the horizontal direction of travel, made
			// negative when moving left.
			if(particle.speedX > 0)
				particle.endRotation = UnityEngine.Random.Range(5,45);
			else
				particle.endRotation = UnityEngine.Random.Range(-45,-5);
			
			_psBlast.AddParticle(particle);
		}
	}
	
	/// <summary>
	/// Processes queued explosions, iterating backwards because entries are removed. An explosion
	/// with _statusUpdate set damages crates once, plays a sound for some types and clears the
	/// flag. An explosion whose _statusUpdate and _statusMonster are both false is removed, so
	/// removal always happens on a later call than the crate pass.
	/// </summary>
	public void CExplosion_Update(List<CPowerup> cpowerups)
	{
		for (int i = _cexplosions.Count - 1; i >= 0; i--)
		{
			CExplosion cexplosion = _cexplosions[i];
			if(cexplosion._statusUpdate)
			{
				for (int j = cpowerups.Count - 1; j >= 0; j--)
				{
					CPowerup cpowerup = cpowerups[j];
					// Only powerups that carry a crate and lie within the visible area plus a
					// 25-unit margin on each side are tested.
					if(cpowerup._crate != null && cpowerup.x >= -Main._gutterHalfWidth - 25f && cpowerup.x <= Main._gutterHalfWidth + 25f && cpowerup.y >= -Main._gutterHalfHeight - 25f && cpowerup.y <= Main._gutterHalfHeight + 25f)
					{
						// Euclidean distance from the explosion centre; a crate at exactly _radius
						// still counts. Example: radius 100 and a crate offset of (60, 80) give
						// distance 100, which is a hit.
						double distance = Math.Sqrt(Math.Pow(cpowerup.x - (cexplosion._posX), 2) + Math.Pow(cpowerup.y - (cexplosion._posY), 2));
						if(distance >= -cexplosion._radius && distance <= cexplosion._radius)
						{
							_game.CBullet_DamageCrate(cpowerup, cexplosion._damage, cpowerup.x, cpowerup.y);
							// Each hit crate also gets a blast of the explosion's particle type
							// with the default effect.
							Particles_Blast(cexplosion._particleType, cpowerup.x, cpowerup.y);
						}
					}
				}
				// Only the four monster explosion types play a sound; the other listed types do
				// nothing here.
				switch (cexplosion._type) {
				case "godhand":
					break;
				
				case "missile":
					break;
				
				case "nuke":
					break;
				
				case "bomb":
					break;
				case "soulcagesilver":
				case "soulcagegold":
				case "gasbag":
				case "gasbaron":
					CSoundPlayer.PlayMonsterExplode();
					break;
				}
				
				// Clearing the flag stops the same explosion from damaging crates again on later
				// calls.
				cexplosion._statusUpdate = false;
			}
			else
			{
				if(cexplosion._statusMonster == false && cexplosion._statusUpdate == false)
				{
					// A bomb that hit no monster advances trophy 18 just before it is removed.
					if(cexplosion._type == "bomb" && !cexplosion._hitMonster)
					{
						// TROPHY
						_game._ctrophiesController.IncrementTrophy(18);
					}
				
					_cexplosions.Remove(cexplosion);
				}
			}
		}
	}
	
	/// <summary>
	/// Queues an explosion; its effects are applied on the next CExplosion_Update.
	/// </summary>
	public void CExplosion_Create(CPlayer player, float damage, float radius, float posX, float posY, bool isPlayer = false, string type = "", bool hitMonster = false)
	{
		_cexplosions.Add(new CExplosion(player, damage, radius, posX, posY, isPlayer, type, hitMonster));
	}
}
