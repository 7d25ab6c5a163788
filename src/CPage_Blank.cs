/*
 * A test page that emits a smoke trail continuously and shows a burst of electric particles at
 * each new touch. Adding it to the stage hooks touch, update and resize handlers, and removing it
 * unhooks them. Start loads the atlas, adds a test sprite and the smoke system, then runs the
 * resize handler once. HandleUpdate counts a timer down and spawns one smoke particle each time it
 * runs out. HandleMultiTouch builds a fresh particle system at each touch start.
 */
using System;
using UnityEngine;


public class CPage_Blank : CPage,FMultiTouchableInterface
{
	/// <summary>
	/// Seconds left until the next smoke particle; starting at zero makes the first update emit at
	/// once.
	/// </summary>
	float smokeTimer = 0.0f;
	FParticleSystem psSmokeTrail = new FParticleSystem(100); //maximum number of particles onscreen at a time	
	float smokeTime = 0.05f;

	public CPage_Blank() 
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
		Futile.atlasManager.LoadAtlas("Atlases/Test");

		FSprite spr = new FSprite("test");
		stage.AddChild(spr);

		psSmokeTrail.shouldNewParticlesOverwriteExistingParticles = true;
		stage.AddChild(psSmokeTrail);

		HandleResize(true);
    }
	
	protected void HandleResize(bool wasOrientationChange)
	{
	}
	
	/// <summary>
	/// With smokeTime at 0.05 this emits about 20 smoke particles per second, so up to 100 live
	/// ones fill the pool.
	/// </summary>
	protected void HandleUpdate()
	{
		smokeTimer-=Time.deltaTime;

		if (smokeTimer<=0.0f)
		{
			FParticleDefinition pd = new FParticleDefinition("weapon-smoke-1");
			pd.speedY = UnityEngine.Random.Range(90.0f,100.0f);
			pd.lifetime = 5.0f;
			pd.endColor = Color.clear;
			pd.endScale = UnityEngine.Random.Range(2.0f,4.0f)*Futile.displayScale;
			pd.endRotation = UnityEngine.Random.Range(540.0f,720.0f);
				
			psSmokeTrail.AddParticle(pd);

			smokeTimer = smokeTime;
		}
	}

	public void HandleMultiTouch(FTouch[] touches)
	{
		foreach (FTouch touch in touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				// Each touch start gets its own system, placed at the touch point so that particle
				// motion is relative to it.
				FParticleSystem ps02 = new FParticleSystem(100); //maximum number of particles onscreen at a time
				ps02.shouldNewParticlesOverwriteExistingParticles = true;
				ps02.x = touch.position.x;
				ps02.y = touch.position.y;
				stage.AddChild(ps02);

				// Random base angle, so each burst is rotated differently.
				float ang = UnityEngine.Random.Range(0.0f,360.0f);

				// The integer Range excludes its upper bound, giving 6 to 9 sparks.
				int max = UnityEngine.Random.Range(6,10);

				for (int cnt=0;cnt<max;cnt++)
				{

					// Sparks are spaced evenly around the circle, then jittered by up to 15
					// degrees; with max 8, spark 2 sits at 90 degrees plus ang, give or take 15.
					float angle = 360.0f/max*cnt+ang+UnityEngine.Random.Range(-15f,15f);

					Debug.Log(angle);

					float speed = 40.0f*8f*5.0f; 

					// Picks texture 1, 2 or 3, since the upper bound is exclusive.
					FParticleDefinition pd = new FParticleDefinition("particle-elec-cyan-"+UnityEngine.Random.Range(1,4));
					pd.startRotation = angle+90f;
					pd.speedX = Mathf.Cos(angle*Mathf.PI/180.0f)*speed;
					pd.speedY = -Mathf.Sin(angle*Mathf.PI/180.0f)*speed;
					pd.lifetime = UnityEngine.Random.Range(0.1f,0.15f);
					// Holds the colour until 0.035 s before the lifetime ends, so the spark fades
					// only at the very end.
					pd.delayColor = pd.lifetime-0.035f;
					pd.endColor = Color.clear;
					pd.endRotation = angle+90f;
					
					ps02.AddParticle(pd);

				}
			}
		}
	}
}
