// Stand-in for Futile (2D framework; drawing not rebuilt, scene graph kept): FParticleSystem and
// FParticleDefinition. Particles are born, move, turn, scale, fade and die; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FParticleDefinition
{
	public string elementName;
	public float x;
	public float y;
	public float speedX;
	public float speedY;
	public float lifetime = 1f;
	public float delayColor;
	public float startScale = 1f;
	public float endScale = 1f;
	public float startRotation;
	public float endRotation;
	public Color startColor = Color.white;
	public Color endColor = Color.white;

	public FParticleDefinition(string elementName)
	{
		this.elementName = elementName;
	}
}

public class FParticleSystem : FNode
{
	private class Particle
	{
		public float x;
		public float y;
		public float speedX;
		public float speedY;
		public float age;
		public float lifetime;
		public float delayColor;
		public float startScale;
		public float endScale;
		public float startRotation;
		public float endRotation;
		public Color startColor;
		public Color endColor;
		public float scale;
		public float rotation;
		public Color color;
	}

	private int _maxParticleCount;
	private List<Particle> _particles = new List<Particle>();

	// When full: true recycles the oldest particle for a new one, false drops the new one.
	public bool shouldNewParticlesOverwriteExistingParticles = true;

	// Added to every particle's speedY each second.
	public float accelY;

	public FParticleSystem(int maxParticleCount)
		: this(maxParticleCount, true)
	{
	}

	// The flag's meaning isn't known from the game's calls; it changes nothing here.
	public FParticleSystem(int maxParticleCount, bool flag)
	{
		_maxParticleCount = Math.Max(0, maxParticleCount);
	}

	// A particle born at the definition's x/y (in this system's space).
	public void AddParticle(FParticleDefinition definition)
	{
		if (_particles.Count >= _maxParticleCount)
		{
			if (!shouldNewParticlesOverwriteExistingParticles || _particles.Count == 0)
			{
				return;
			}
			_particles.RemoveAt(0);
		}
		Particle particle = new Particle();
		particle.x = definition.x;
		particle.y = definition.y;
		particle.speedX = definition.speedX;
		particle.speedY = definition.speedY;
		particle.lifetime = definition.lifetime;
		particle.delayColor = definition.delayColor;
		particle.startScale = definition.startScale;
		particle.endScale = definition.endScale;
		particle.startRotation = definition.startRotation;
		particle.endRotation = definition.endRotation;
		particle.startColor = definition.startColor;
		particle.endColor = definition.endColor;
		particle.scale = definition.startScale;
		particle.rotation = definition.startRotation;
		particle.color = definition.startColor;
		_particles.Add(particle);
	}

	public override void Redraw(bool shouldForceDirty, bool shouldUpdateDepth)
	{
		float deltaTime = Time.deltaTime;
		for (int i = _particles.Count - 1; i >= 0; i--)
		{
			Particle particle = _particles[i];
			particle.age += deltaTime;
			if (particle.age >= particle.lifetime)
			{
				_particles.RemoveAt(i);
				continue;
			}
			particle.speedY += accelY * deltaTime;
			particle.x += particle.speedX * deltaTime;
			particle.y += particle.speedY * deltaTime;

			float t = particle.age / particle.lifetime;
			particle.scale = particle.startScale + (particle.endScale - particle.startScale) * t;
			particle.rotation = particle.startRotation + (particle.endRotation - particle.startRotation) * t;
			float colorTime = particle.lifetime - particle.delayColor;
			float c = particle.age <= particle.delayColor ? 0f : (colorTime > 0f ? (particle.age - particle.delayColor) / colorTime : 1f);
			particle.color = new Color(
				particle.startColor.r + (particle.endColor.r - particle.startColor.r) * c,
				particle.startColor.g + (particle.endColor.g - particle.startColor.g) * c,
				particle.startColor.b + (particle.endColor.b - particle.startColor.b) * c,
				particle.startColor.a + (particle.endColor.a - particle.startColor.a) * c);
		}
		base.Redraw(shouldForceDirty, shouldUpdateDepth);
	}
}
