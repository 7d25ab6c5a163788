/*
 * Turns touches on mobile into play actions for the first player while that player is alive. A
 * touch that begins is tested against the six item slots and the special slot, then against
 * powerups not in a crate, and it also fires the god-hand explosion when that powerup is on.
 * Began, moved and stationary touches then steer the gunner, by a rotation pad or by horizontal
 * swiping, chosen by the optionsControlsMobile preference. The shared _allowRotation flag ties
 * these together: tapping a slot, a powerup or the god-hand clears it so the same touch does not
 * also steer, and any ended or cancelled touch sets it again.
 */
using System;
using System.Linq;
using UnityEngine;

// Define CPage_Game
public partial class CPage_Game : CPage,FMultiTouchableInterface
{
	/// <summary>
	/// Touches are handled one at a time in array order, and _allowRotation is shared across them,
	/// so one finger lifting turns steering back on for the touches handled after it and for later
	/// frames.
	/// </summary>
	public void HandleMultiTouch (FTouch[] touches)
	{
		// CPlayer multi-touch handling
		if (!Main._platformPC && !(CPlayer_IsDead())){
			foreach (FTouch fTouch in touches) {

				// Phase - began
				if (fTouch.phase == TouchPhase.Began) {
					
					CPlayer player = _cplayers[0];
					// Each slot converts the touch into its own local space, because textureRect
					// is tested in that sprite's local coordinates.
					Vector2 posLocalVector2One = player._itemSlot1.GlobalToLocal(fTouch.position);
					Vector2 posLocalVector2Two = player._itemSlot2.GlobalToLocal(fTouch.position);
					Vector2 posLocalVector2Three = player._itemSlot3.GlobalToLocal(fTouch.position);
					Vector2 posLocalVector2Four = player._itemSlot4.GlobalToLocal(fTouch.position);
					Vector2 posLocalVector2Five = player._itemSlot5.GlobalToLocal(fTouch.position);
					Vector2 posLocalVector2Six = player._itemSlot6.GlobalToLocal(fTouch.position);
					Vector2 posLocalVector2Special = player._specialSlot.GlobalToLocal(fTouch.position);
					
					// Check item and special slots
					if (player._itemSlot1.textureRect.Contains(posLocalVector2One) || player._itemSlot2.textureRect.Contains(posLocalVector2Two) || player._itemSlot3.textureRect.Contains(posLocalVector2Three) || player._itemSlot4.textureRect.Contains(posLocalVector2Four) || player._itemSlot5.textureRect.Contains(posLocalVector2Five) || player._itemSlot6.textureRect.Contains(posLocalVector2Six) || player._specialSlot.textureRect.Contains(posLocalVector2Special)) {
						// Slot taps only act while steering is allowed. Clearing the flag uses up
						// this touch, so the rotation code later in the loop skips it. When slots
						// overlap, the else-if chain gives slot 1 priority, then slots 2 to 6,
						// then the special slot. A slot whose element name matches none of the
						// cases still clears the flag but fires nothing.
						if (_allowRotation == true) {
							// Reset rotation pad
							_allowRotation = false;
	
							// Do player one
							if (player._itemSlot1.textureRect.Contains(posLocalVector2One)) {
								// The slot's current sprite name selects the weapon. A nuke
								// flashes green, a bomb red and a shield cyan at the slot's
								// position, and then the player fires it.
								switch (player._itemSlot1.element.name) {
									case "weapon-slot-nuke-1":
										_ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, player._itemSlot1.x, player._itemSlot1.y, new CColor("green",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", true, 0f, 0f);									
										_cplayers[0].NukeFire();
										break;
									case "weapon-slot-bomb-1":
										_ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, player._itemSlot1.x, player._itemSlot1.y, new CColor("red",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", true, 0f, 0f);									
										_cplayers[0].BombFire();
										break;
									case "weapon-slot-shield-1":
										_ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, player._itemSlot1.x, player._itemSlot1.y, new CColor("cyan",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", true, 0f, 0f);									
										_cplayers[0].ShieldFire();
										break;
								}
							} else if (player._itemSlot2.textureRect.Contains(posLocalVector2Two)) {
								// This is the same dispatch as slot 1, applied to slot 2, and
								// slots 3 to 6 repeat it.
								switch (player._itemSlot2.element.name) {
									case "weapon-slot-nuke-1":
										_ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, player._itemSlot2.x, player._itemSlot2.y, new CColor("green",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", true, 0f, 0f);									
										_cplayers[0].NukeFire();
										break;
									case "weapon-slot-bomb-1":
										_ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, player._itemSlot2.x, player._itemSlot2.y, new CColor("red",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", true, 0f, 0f);									
										_cplayers[0].BombFire();
										break;
									case "weapon-slot-shield-1":
										_ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, player._itemSlot2.x, player._itemSlot2.y, new CColor("cyan",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", true, 0f, 0f);									
										_cplayers[0].ShieldFire();
										break;
								}
							} else if (player._itemSlot3.textureRect.Contains(posLocalVector2Three)) {
								switch (player._itemSlot3.element.name) {
									case "weapon-slot-nuke-1":
										_ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, player._itemSlot3.x, player._itemSlot3.y, new CColor("green",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", true, 0f, 0f);									
										_cplayers[0].NukeFire();
										break;
									case "weapon-slot-bomb-1":
										_ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, player._itemSlot3.x, player._itemSlot3.y, new CColor("red",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", true, 0f, 0f);									
										_cplayers[0].BombFire();
										break;
									case "weapon-slot-shield-1":
										_ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, player._itemSlot3.x, player._itemSlot3.y, new CColor("cyan",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", true, 0f, 0f);									
										_cplayers[0].ShieldFire();
										break;
								}
							} else if (player._itemSlot4.textureRect.Contains(posLocalVector2Four)) {
								switch (player._itemSlot4.element.name) {
									case "weapon-slot-nuke-1":
										_ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, player._itemSlot4.x, player._itemSlot4.y, new CColor("green",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", true, 0f, 0f);									
										_cplayers[0].NukeFire();
										break;
									case "weapon-slot-bomb-1":
										_ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, player._itemSlot4.x, player._itemSlot4.y, new CColor("red",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", true, 0f, 0f);									
										_cplayers[0].BombFire();
										break;
									case "weapon-slot-shield-1":
										_ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, player._itemSlot4.x, player._itemSlot4.y, new CColor("cyan",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", true, 0f, 0f);									
										_cplayers[0].ShieldFire();
										break;
								}
							} else if (player._itemSlot5.textureRect.Contains(posLocalVector2Five)) {
								switch (player._itemSlot5.element.name) {
									case "weapon-slot-nuke-1":
										_ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, player._itemSlot5.x, player._itemSlot5.y, new CColor("green",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", true, 0f, 0f);									
										_cplayers[0].NukeFire();
										break;
									case "weapon-slot-bomb-1":
										_ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, player._itemSlot5.x, player._itemSlot5.y, new CColor("red",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", true, 0f, 0f);									
										_cplayers[0].BombFire();
										break;
									case "weapon-slot-shield-1":
										_ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, player._itemSlot5.x, player._itemSlot5.y, new CColor("cyan",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", true, 0f, 0f);									
										_cplayers[0].ShieldFire();
										break;
								}
							} else if (player._itemSlot6.textureRect.Contains(posLocalVector2Six)) {
								switch (player._itemSlot6.element.name) {
									case "weapon-slot-nuke-1":
										_ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, player._itemSlot6.x, player._itemSlot6.y, new CColor("green",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", true, 0f, 0f);									
										_cplayers[0].NukeFire();
										break;
									case "weapon-slot-bomb-1":
										_ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, player._itemSlot6.x, player._itemSlot6.y, new CColor("red",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", true, 0f, 0f);									
										_cplayers[0].BombFire();
										break;
									case "weapon-slot-shield-1":
										_ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, player._itemSlot6.x, player._itemSlot6.y, new CColor("cyan",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", true, 0f, 0f);									
										_cplayers[0].ShieldFire();
										break;
								}
							} else if (player._specialSlot.textureRect.Contains(posLocalVector2Special)) {
									// The special ability fires only when it is not already active
									// and its timer has reached zero or below; otherwise the tap
									// is used up with no effect. After firing, the slot shrinks to
									// scale 0 over 0.25 s and is then hidden by setting alpha to
									// 0.
									if (_cplayers[0]._cvehicle._ability == false && _cplayers[0]._cvehicle._abilityTimer <= 0){
										_cplayers[0].AbilityFire();
										_ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, player._specialSlot.x, player._specialSlot.y, new CColor("purple-special",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", true, 0f, 0f);
										Go.to(player._specialSlot, 0.25f, new TweenConfig().floatProp("scale", 0, false).setEaseType(EaseType.BackInOut).onComplete(t => {
											player._specialSlot.alpha = 0;
										}));
									}	
							}
						}
					}
	
					// Check powerups
					for (int j = _cpowerups.Count-1; j >= 0; j--) {
						// The list is walked from its last entry down, so the last listed powerup
						// under the finger wins, and the break activates at most one powerup per
						// touch. Powerups whose _crate is set cannot be tapped.
						CPowerup u = _cpowerups[j];					
						if (u._crate == null) {
							Vector2 posLocalVector2 = u.GlobalToLocal(fTouch.position);
							if (u.textureRect.Contains(posLocalVector2)) {
								_allowRotation = false;
								_cplayers[0].CPowerup_Activate(u); break;
							}
						}
					}
					
					// Do god mode
					if (_cplayers[0]._powerupGodEnabled == true) {
					
						// Effects
						_ceffectsController.Effect_New("bullet", 4, "weapon-godhand", false, false, 0.05f, fTouch.position.x, fTouch.position.y, new CColor("white",1f).color, false, 0f, 0f, false, 0f, "top", UnityEngine.Random.value > 0.5 ? true : false, 1f, "bottom", false, 0f, 0f);										
						// God mode acts on every began touch, even one that also hit a slot or a
						// powerup. The hand and explosion sprites are drawn at the raw touch
						// position, then an explosion carrying _powerupGodDamage is created there,
						// the camera shakes and the sound plays.
						_ceffectsController.Effect_New("bullet", 8, "enemy-explosion", false, false, 0.05f, fTouch.position.x, fTouch.position.y, new CColor("purple-pink",1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", false, 0f, 0f);							
									
						// Create explosion
						_ceffectsController.CExplosion_Create(_cplayers[0],_powerupGodDamage, 256f, fTouch.position.x, fTouch.position.y, false, "godhand", false);
						_fcam.shake(20f, 0.5f);
						
						// Do sound
						CSoundPlayer.PlayGodhandShot();
						
						// Stop rotation
						_allowRotation = false;
						}
				}
	
				// Phase - began, moved, or stationary
				if (fTouch.phase == TouchPhase.Began || fTouch.phase == TouchPhase.Stationary || fTouch.phase == TouchPhase.Moved) {
					// Do rotation pad
					if (_allowRotation == true && PlayerPrefs.GetInt("optionsControlsMobile") == 0) {
						// In pad mode (preference 0) the compass shows while a finger is down. On
						// Began it moves under the finger and the gunner snaps back to its last
						// saved rotation, so a fresh press does not jump the aim.
						_rotateCompass.alpha = 1f;
						if (fTouch.phase == TouchPhase.Began) {						
							_rotateCompass.SetPosition(fTouch.position);
							_cplayers[0]._cplayerGunner.rotation = _cplayers[0]._cplayerLastRotation;
						} else if (fTouch.phase == TouchPhase.Moved && fTouch.position != _rotateCompass.GetPosition()) {
							// 57.29578 converts radians to degrees, and negating the angle and
							// adding 90 makes straight up 0. For example, a touch directly above
							// the compass gives atan2 = 90°, so -90 + 90 = 0, and a touch directly
							// to the right gives 0°, so 90. A move onto the compass centre is
							// skipped because it has no direction from the centre.
							_cplayers[0]._cplayerGunner.rotation =  -(57.29578f * Mathf.Atan2(fTouch.position.y - _rotateCompass.y, fTouch.position.x - _rotateCompass.x)) + 90f;
							_cplayers[0]._cplayerLastRotation = _cplayers[0]._cplayerGunner.rotation;
						}
					}
					// Do swipe control
					if (_allowRotation == true && PlayerPrefs.GetInt("optionsControlsMobile") == 1) {
						// In swipe mode (preference 1), Began records the starting x. Rotation is
						// then computed from that start and the rotation saved at the last
						// release, not added up move by move.
						if (fTouch.phase == TouchPhase.Began) {										
							_cplayers[0]._cplayerLastTouch = fTouch.position.x;
						} else if (fTouch.phase == TouchPhase.Moved) {										
							// Horizontal travel is scaled so that a drag of one half gutter width
							// turns the gunner 200 degrees. For example, with _gutterHalfWidth at
							// 480, dragging 120 to the right adds 50 degrees.
							_cplayers[0]._cplayerGunner.rotation = _cplayers[0]._cplayerLastRotation + ((fTouch.position.x - _cplayers[0]._cplayerLastTouch) / Main._gutterHalfWidth * 200);
						}
					}
				} 
				
				// Phase - ended or canceled 
				if (fTouch.phase == TouchPhase.Ended || fTouch.phase == TouchPhase.Canceled) {
					// Any lift or cancel turns steering back on and restarts _allowRotationTimer
					// from _allowRotationTime. In pad mode the compass fades out over 0.25 s; in
					// swipe mode the current aim becomes the base for the next swipe.
					_allowRotation = true;
					_allowRotationTimer = _allowRotationTime;
					if (PlayerPrefs.GetInt("optionsControlsMobile") == 0) {
						Go.to(_rotateCompass,0.25f,new TweenConfig().floatProp("alpha",0f));
					} else if (PlayerPrefs.GetInt("optionsControlsMobile") == 1) {										
						_cplayers[0]._cplayerLastRotation = _cplayers[0]._cplayerGunner.rotation;
					}
				}
			}
		}
	}
}
