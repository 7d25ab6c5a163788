/*
 * Shows a single button and opens the game page when that button is released. The resize and
 * update handlers are subscribed while the page is on stage, but they do nothing.
 */
using UnityEngine;

// Define CPage_Score
public class CPage_Score : CPage
{
	// Create bodies
	private FButton _donttouch = new FButton("hud-donttouch-1");

	// Constructor
	public CPage_Score ()
	{
	}

	public override void HandleAddedToStage()
	{	
		Futile.instance.SignalUpdate += HandleUpdate;
		Futile.screen.SignalResize += HandleResize;

		base.HandleAddedToStage();
	}
	
	public override void HandleRemovedFromStage()
	{		
		Futile.instance.SignalUpdate -= HandleUpdate;
		Futile.screen.SignalResize -= HandleResize;

		base.HandleRemovedFromStage();
	}

	public override void Start()
	{
		_donttouch.SignalRelease += HandleStartButtonRelease;
		_stage.AddChild(_donttouch);
		HandleResize(true);
	}
		
	private void HandleStartButtonRelease(FButton button)
	{
		// The button is taken off the stage before the page switches.
		_stage.RemoveChild(_donttouch);
		Main.instance.GoToPage(PageType.CPage_Game);
	}
	
	// Resize
	protected void HandleResize(bool wasOrientationChange)
	{
	}

	// Update
	protected void HandleUpdate()
	{			
	}
}
