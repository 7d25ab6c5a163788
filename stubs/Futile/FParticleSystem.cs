// Stand-in for Futile (2D framework; drawing not rebuilt, scene graph kept): FParticleSystem and
// FParticleDefinition. A particle system is a node in the scene graph that takes particles; nothing is drawn.
using UnityEngine;

public class FParticleDefinition
{
	public float x;
	public float y;
	public float speedX;
	public float speedY;
	public float lifetime;
	public float delayColor;
	public float startScale;
	public float endScale;
	public float startRotation;
	public float endRotation;
	public Color startColor;
	public Color endColor;

	public FParticleDefinition(string elementName)
	{
	}
}

public class FParticleSystem : FNode
{
	public bool shouldNewParticlesOverwriteExistingParticles;
	public float accelY;

	public FParticleSystem(int maxParticleCount)
	{
	}

	public FParticleSystem(int maxParticleCount, bool flag)
	{
	}

	/// <summary>
	/// Ignores the definition, unlike Futile, which spawns the particle from it.
	/// </summary>
	public void AddParticle(FParticleDefinition definition)
	{
	}
}
