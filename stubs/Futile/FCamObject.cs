// Stand-in for Futile (2D framework; drawing not rebuilt, scene graph kept): FCamObject, a container whose
// shake moves the whole stage about for a while, then puts it back.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FCamObject : FContainer
{
	private float _shakeMagnitude;
	private float _shakeTimeLeft;

	public FCamObject()
	{
	}

	// For `duration` seconds each frame (while this is on the stage) the stage is offset at random within
	// ±magnitude points; then it is back at 0,0.
	public void shake(float magnitude, float duration)
	{
		_shakeMagnitude = Math.Abs(magnitude);
		_shakeTimeLeft = duration;
	}

	public override void Redraw(bool shouldForceDirty, bool shouldUpdateDepth)
	{
		if (_shakeTimeLeft > 0f)
		{
			_shakeTimeLeft -= Time.deltaTime;
			FStage shakenStage = Futile.stage;
			if (shakenStage != null)
			{
				if (_shakeTimeLeft > 0f)
				{
					shakenStage.x = UnityEngine.Random.Range(-_shakeMagnitude, _shakeMagnitude);
					shakenStage.y = UnityEngine.Random.Range(-_shakeMagnitude, _shakeMagnitude);
				}
				else
				{
					StopShake();
				}
			}
		}
		base.Redraw(shouldForceDirty, shouldUpdateDepth);
	}

	public override void HandleRemovedFromStage()
	{
		if (_shakeTimeLeft > 0f)
		{
			StopShake();
		}
		base.HandleRemovedFromStage();
	}

	private void StopShake()
	{
		_shakeTimeLeft = 0f;
		if (Futile.stage != null)
		{
			Futile.stage.x = 0f;
			Futile.stage.y = 0f;
		}
	}
}
