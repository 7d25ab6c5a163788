/*
 * Runs one frame of monster logic for the game page. It first applies two pending bulk requests:
 * remove every monster with no reward, or drop a coin at each monster and then remove it. While
 * the player is alive, it walks the monster list from the end. For each monster it runs
 * type-specific effects and attacks, then contact with players, off-screen culling, explosion
 * damage and laser damage, gathering outcome flags that are handed to CMonster_Killed in one call.
 * Last, it clears every explosion's _statusMonster flag, even when the player is dead, so an
 * explosion can only hurt monsters in an update where that flag has been set again.
 */
using System;
using UnityEngine;

public partial class CPage_Game : CPage, FMultiTouchableInterface
{
    public void CMonster_Update()
    {
        // _cmonstersClear is a one-shot request. Every monster is passed to CMonster_Killed with a
        // null player and all flags false, so nobody is credited and no trophy, bubble, polarity
        // or punch flags are set.
        if (this._cmonstersClear)
        {
            // The list is walked from the end because CMonster_Killed is called inside the loop.
            // If that call removes the monster, the lower indices still to be visited stay valid.
            for (int i = this._cmonsters.Count - 1; i >= 0; i--)
            {
                this.CMonster_Killed(this._cmonsters[i], null, false, false, false, false, false);
            }
            // Resetting the flag keeps the bulk clear to a single update.
            this._cmonstersClear = false;
        }
        if (this._cmonstersCoin)
        {
            for (int i = this._cmonsters.Count - 1; i >= 0; i--)
            {
                // The coin is spawned before the kill call, so it uses the monster's position
                // while the monster is still in the list.
                this.CPowerup_Create("coin", this._cmonsters[i].x, this._cmonsters[i].y, string.Empty);
                this.CMonster_Killed(this._cmonsters[i], null, false, false, false, false, false);
            }
            this._cmonstersCoin = false;
        }
        // When the player is dead, the whole per-monster pass is skipped, but the explosion reset
        // at the end still runs.
        if (this.CPlayer_IsDead())
        {
        }
        else
        {
            // Set during the loop if any monster is a child of the level 2, wave 5 boss. It is
            // read after the loop to decide the boss sprite's stage.
            bool bossChildAlive = false;
            for (int i = this._cmonsters.Count - 1; i >= 0; i--)
            {
                CMonster cMonster = this._cmonsters[i];
                // Outcome flags for this monster. Once killed is true, later stages guard on
                // !killed so a dead monster is not hit again. awardKill starts true and is cleared
                // on every path that should give no reward.
                bool killed = false;
                bool awardKill = true;
                bool playerTrophyShieldHit = false;
                bool bubbleHit = false;
                bool punch = false;
                bool polarityHit = false;
                // Holds the player credited with the kill. It stays null for contact deaths other
                // than a polarity hit.
                CPlayer player = null;
                if (Main._platformPC)
                {
                    // On PC, a monster whose target is missing, dead or a ghost is retargeted. The
                    // loop has no break, so it ends up on the highest-index live, non-ghost
                    // player. If none is alive, _player is left unchanged.
                    if (cMonster._player == null || cMonster._player._cplayerDead || cMonster._player._ghost)
                    {
                        for (int j = 0; j < this._numPlayers; j++)
                        {
                            if (!this._cplayers[j]._cplayerDead && !this._cplayers[j]._ghost)
                            {
                                cMonster._player = this._cplayers[j];
                            }
                        }
                    }
                }
                if (cMonster._type == "shockjockey" || cMonster._type == "stormrider")
                {
                    // A stage-2 shooter fires only when its shot timer has run out and y is above
                    // -(_gutterHalfHeight + 100). For example, with a half height of 300 it needs
                    // y > -400. The timer is then refilled from _shotSpeed.
                    if (cMonster._stage2 && cMonster._shotTimer <= 0f && cMonster.y > -Main._gutterHalfHeight - 100f)
                    {
                        // The shock projectile spawns 5 units right of and 30 units above the
                        // monster's centre, and is given the monster's type as its owner type.
                        this.CMonster_Create("projectile-shock", cMonster.x + 5f, cMonster.y + 30f, cMonster._type, 0f, null, 0);
                        cMonster._shotTimer = cMonster._shotSpeed;
                    }
                    // The smoke trail runs only before stage 2 on other platforms, but always on
                    // PC. The timer counts down by frame time and reloads from _trailGap.
                    if (!cMonster._stage2 || Main._platformPC)
                    {
                        cMonster._trailTimer -= Time.deltaTime;
                        if (cMonster._trailTimer <= 0f)
                        {
                            // The y offset plus 18 minus half the sprite height places the smoke
                            // near the bottom edge of the sprite.
                            this._ceffectsController.Particles_Smoke("enemy-smoke-1", cMonster.x, cMonster.y + 18f - cMonster._sprite.height / 2f, true, 2.5f, 1f, 0f, string.Empty, string.Empty);
                            cMonster._trailTimer = cMonster._trailGap;
                        }
                    }
                }
                else if (cMonster._type == "slime" || cMonster._type == "slimebabby" || cMonster._type == "lizard" || cMonster._type == "salamander")
                {
                    // Ground-crawling types leave a ground effect that depends on which band of
                    // the track they are in.
                    bool inLiquid = false;
                    bool inDirt = false;
                    if (this._cvehicleLiquid)
                    {
                        // Liquid counts only strictly outside ±_cvehicleMovementOuter, and only
                        // when the track has liquid.
                        if (cMonster.x < -this._cvehicleMovementOuter || cMonster.x > this._cvehicleMovementOuter)
                        {
                            inLiquid = true;
                        }
                        else
                        {
                            inLiquid = false;
                        }
                    }
                    if (this._cvehicleDirt)
                    {
                        // Dirt uses an inclusive test against the inner bound, so a monster
                        // exactly at ±_cvehicleMovementInner counts as in dirt.
                        if (cMonster.x <= -this._cvehicleMovementInner || cMonster.x >= this._cvehicleMovementInner)
                        {
                            inDirt = true;
                        }
                        else
                        {
                            inDirt = false;
                        }
                    }
                    // These defaults apply to lizard and salamander. A slimebabby gets a smaller,
                    // fainter puff placed higher, and a slime gets a larger one.
                    float smokeOffsetY = 5f;
                    float smokeScale = 1.5f;
                    float alpha = 0.4f;
                    if (cMonster._type == "slimebabby")
                    {
                        smokeOffsetY = 20f;
                        smokeScale = 1f;
                        alpha = 0.25f;
                    }
                    else if (cMonster._type == "slime")
                    {
                        smokeScale = 2f;
                    }
                    // Liquid takes priority over dirt, and the "dirt" style is the fallback. Two
                    // puffs are placed at x ± 6 × scale, so a slime (scale 2) gets puffs 12 units
                    // either side of its centre.
                    if (inLiquid)
                    {
                        // Liquid splashes are tinted with the track's liquid colour. Dust and dirt
                        // pass an empty colour.
                        this._ceffectsController.Particles_Smoke("enemy-smoke-1", cMonster.x - 6f * smokeScale, cMonster.y + smokeOffsetY - cMonster._sprite.height / 2f, true, smokeScale, alpha, 0f, "splash", this._cvehicleLiquidColor);
                        this._ceffectsController.Particles_Smoke("enemy-smoke-1", cMonster.x + 6f * smokeScale, cMonster.y + smokeOffsetY - cMonster._sprite.height / 2f, true, smokeScale, alpha, 0f, "splash", this._cvehicleLiquidColor);
                    }
                    else if (inDirt)
                    {
                        this._ceffectsController.Particles_Smoke("enemy-smoke-1", cMonster.x - 6f * smokeScale, cMonster.y + smokeOffsetY - cMonster._sprite.height / 2f, true, smokeScale, alpha, 0f, "dust", string.Empty);
                        this._ceffectsController.Particles_Smoke("enemy-smoke-1", cMonster.x + 6f * smokeScale, cMonster.y + smokeOffsetY - cMonster._sprite.height / 2f, true, smokeScale, alpha, 0f, "dust", string.Empty);
                    }
                    else
                    {
                        this._ceffectsController.Particles_Smoke("enemy-smoke-1", cMonster.x - 6f * smokeScale, cMonster.y + smokeOffsetY - cMonster._sprite.height / 2f, true, smokeScale, alpha, 0f, "dirt", string.Empty);
                        this._ceffectsController.Particles_Smoke("enemy-smoke-1", cMonster.x + 6f * smokeScale, cMonster.y + smokeOffsetY - cMonster._sprite.height / 2f, true, smokeScale, alpha, 0f, "dirt", string.Empty);
                    }
                }
                // A PC swarmlord in stage 3 fires one fireball at its target player's car.
                // Clearing _stage3 straight after makes this a single shot each time the flag is
                // raised.
                if (Main._platformPC && cMonster._type == "swarmlord" && cMonster._stage3)
                {
                    this._ceffectsController.Particles_Blast("purple", cMonster.x, cMonster.y, "normal", 0f, 0f);
                    // Atan2 returns radians, which are turned into degrees. A target directly
                    // above the monster gives 90, and one directly to the right gives 0.
                    float angle = Mathf.Atan2(cMonster._player._cplayerCarContainer.y - cMonster.y, cMonster._player._cplayerCarContainer.x - cMonster.x) * 180f / 3.1415927f;
                    this.CMonster_Create("projectile-fireball3", cMonster.x, cMonster.y, cMonster._type, angle, null, 0);
                    cMonster._stage3 = false;
                }
                if (cMonster._type == "soulcagesilver" || cMonster._type == "soulcagegold")
                {
                    // Stage 3 of a soul cage is its detonation. It plays an explosion effect,
                    // creates a damaging explosion at its position, and on PC fires a ring of
                    // fireballs.
                    if (cMonster._stage3)
                    {
                        this._ceffectsController.Effect_New("monster", 8, "enemy-explosion", false, false, 0.05f, cMonster.x, cMonster.y, new CColor("yellow", 1f).color, false, 0f, 0f, false, 0f, string.Empty, false, 1f, "middle", false, 0f, 0f);
                        if (Main._platformPC)
                        {
                            // The two platforms differ only in the sixth argument to
                            // CExplosion_Create, which is false on PC and true elsewhere.
                            this._ceffectsController.CExplosion_Create(null, 10f, 250f, cMonster.x, cMonster.y, false, cMonster._type, false);
                        }
                        else
                        {
                            this._ceffectsController.CExplosion_Create(null, 10f, 250f, cMonster.x, cMonster.y, true, cMonster._type, false);
                        }
                        if (Main._platformPC)
                        {
                            // The ring starts at a random angle so successive cages do not line
                            // up.
                            float angleOffset = UnityEngine.Random.Range(0f, 360f);
                            int projectileCount = 7;
                            if (cMonster._type == "soulcagegold")
                            {
                                projectileCount = 10;
                            }
                            for (int k = 0; k < projectileCount; k++)
                            {
                                // 360f makes this a float division. A silver cage's 7 shots are
                                // about 51.43° apart and a gold cage's 10 are 36° apart. For
                                // example, gold shot k = 3 with a 20° offset goes at 128°.
                                float angleDegrees = 360f / projectileCount * k + angleOffset;
                                this.CMonster_Create("projectile-fireball3", cMonster.x, cMonster.y, cMonster._type, angleDegrees, null, 0);
                            }
                        }
                        // The detonation counts toward trophy 36 and removes the cage without a
                        // kill reward.
                        this._ctrophiesController.IncrementTrophy(36);
                        killed = true;
                        awardKill = false;
                    }
                    else if (cMonster._stage2)
                    {
                        // In stage 2 the cage pulses a particle blast each time _effectTimer runs
                        // out: orange for gold, bluelight for silver.
                        cMonster._effectTimer -= Time.deltaTime;
                        if (cMonster._effectTimer <= 0f)
                        {
                            if (cMonster._type == "soulcagegold")
                            {
                                this._ceffectsController.Particles_Blast("orange", cMonster.x, cMonster.y, "normal", 0f, 0f);
                            }
                            else
                            {
                                this._ceffectsController.Particles_Blast("bluelight", cMonster.x, cMonster.y, "normal", 0f, 0f);
                            }
                            cMonster._effectTimer = cMonster._effectSpeed;
                        }
                    }
                }
                // On other platforms, bosses never deal contact damage. On PC, they stop dealing
                // it once their health reaches zero.
                bool canHitPlayer = true;
                if (!Main._platformPC && cMonster._boss)
                {
                    canHitPlayer = false;
                }
                else if (Main._platformPC && cMonster._boss && cMonster._health <= 0f)
                {
                    canHitPlayer = false;
                }
                // Contact is only checked for live, active monsters that deal damage and whose
                // collision has been enabled (see the end of the loop).
                if (cMonster._canCollidePlayer && !killed && cMonster._active && cMonster._damage > 0 && canHitPlayer)
                {
                    // The monster's collider rect is moved into global space. A boss with an
                    // alternate collider uses that one instead.
                    Vector2 monsterPos = cMonster._collider.LocalToGlobal(new Vector2(0f, 0f));
                    Rect monsterRect = cMonster._collider.localRect.CloneAndOffset(monsterPos.x, monsterPos.y);
                    if (cMonster._boss && cMonster._colliderAlt != null)
                    {
                        monsterPos = cMonster._colliderAlt.LocalToGlobal(new Vector2(0f, 0f));
                        monsterRect = cMonster._colliderAlt.localRect.CloneAndOffset(monsterPos.x, monsterPos.y);
                    }
                    // Only width and height are multiplied by Futile.displayScale. The player rect
                    // gets the same treatment, so the two rects are compared on equal terms.
                    monsterRect.width *= Futile.displayScale;
                    monsterRect.height *= Futile.displayScale;
                    // Every live, non-ghost player is tested, and the loop does not stop when
                    // killed becomes true. One monster can therefore hit more than one overlapping
                    // player in the same update.
                    for (int l = 0; l < this._numPlayers; l++)
                    {
                        if (!this._cplayers[l]._ghost && !this._cplayers[l]._cplayerDead)
                        {
                            Vector2 playerPos = this._cplayers[l]._cvehicle._collision.LocalToGlobal(new Vector2(0f, 0f));
                            Rect playerRect = this._cplayers[l]._cvehicle._collision.localRect.CloneAndOffset(playerPos.x, playerPos.y);
                            playerRect.width *= Futile.displayScale;
                            playerRect.height *= Futile.displayScale;
                            if (monsterRect.CheckIntersect(playerRect))
                            {
                                bool inBubble = false;
                                // A player is protected if any player, including themselves, has
                                // an active bubble ability whose bubble is within 158 units of
                                // this player's car.
                                for (int m = 0; m < this._numPlayers; m++)
                                {
                                    if (this._cplayers[m]._cvehicle._ability && this._cplayers[m]._cvehicle._abilityType == "bubble" && Vector2.Distance(this._cplayers[l]._cplayerCarContainer.GetPosition(), this._cplayers[m]._bubble.GetPosition()) < 158f)
                                    {
                                        inBubble = true;
                                        break;
                                    }
                                }
                                // A Taurus deflects a projectile when Random.value <= 0.2, about
                                // one hit in five. punch is not reset per player, so it stays set
                                // for the rest of this monster's player loop.
                                if (this._cplayers[l]._cvehicle._type == "Taurus" && cMonster._projectile && UnityEngine.Random.value <= 0.2f)
                                {
                                    CSoundPlayer.PlayShotDeflect();
                                    this._ceffectsController.Particles_Blast("projectile", cMonster.x, cMonster.y, "deflect", this._cplayers[l]._cplayerCarContainer.x, this._cplayers[l]._cplayerCarContainer.y);
                                    punch = true;
                                }
                                // Damage applies when the player has no shield powerup, no bubble,
                                // no deflect and no active polarity ability. A boss ignores all of
                                // these protections, though invincibility still blocks it.
                                if ((!this._cplayers[l]._powerupShieldEnabled && !inBubble && !punch && (!this._cplayers[l]._cvehicle._ability || !(this._cplayers[l]._cvehicle._abilityType == "polarity"))) || cMonster._boss)
                                {
                                    if (!this._cplayers[l]._invincible)
                                    {
                                        CSoundPlayer.PlayPlayerHit();
                                        // Projectile types pick the colour of their impact
                                        // particles. Other monster types show none here.
                                        if (cMonster._type == "projectile-shock")
                                        {
                                            this._ceffectsController.Particles_Blast("cyan", cMonster.x, cMonster.y, "shock", 0f, 0f);
                                            this.Flash_Start("shock", this._cplayers[l]._cplayerCarContainer.x, this._cplayers[l]._cplayerCarContainer.y);
                                        }
                                        else if (cMonster._type == "projectile-fireball1")
                                        {
                                            this._ceffectsController.Particles_Blast("orange", cMonster.x, cMonster.y, "normal", 0f, 0f);
                                        }
                                        else if (cMonster._type == "projectile-fireball2")
                                        {
                                            this._ceffectsController.Particles_Blast("cyan", cMonster.x, cMonster.y, "normal", 0f, 0f);
                                        }
                                        else if (cMonster._type == "projectile-fireball3")
                                        {
                                            this._ceffectsController.Particles_Blast("purple", cMonster.x, cMonster.y, "normal", 0f, 0f);
                                        }
                                        else if (cMonster._type == "projectile-fireball4")
                                        {
                                            this._ceffectsController.Particles_Blast("yellow", cMonster.x, cMonster.y, "normal", 0f, 0f);
                                        }
                                        // The killing type is recorded before HealthDamage, so it
                                        // already holds this monster's type during that call. The
                                        // hit also resets that player's score multiplier.
                                        this._cplayerMonster = cMonster._killType;
                                        this._cplayers[l].HealthDamage(cMonster._damage);
                                        this._cscore.ScoreMultiplier_Reset(this._cplayers[l]);
                                        // A boss survives contact, and on level 5 during phase 1
                                        // it teleports away. Any other monster except boss4clone
                                        // is destroyed by the hit with no reward. A boss4clone
                                        // survives.
                                        if (cMonster._boss)
                                        {
                                            if (this._currentLevel == 5 && this._bossPhase1)
                                            {
                                                this.Boss5_Teleport();
                                            }
                                        }
                                        else if (cMonster._type != "boss4clone")
                                        {
                                            killed = true;
                                            awardKill = false;
                                        }
                                    }
                                }
                                else if (cMonster._type != "boss4clone")
                                {
                                    // A protected contact destroys the monster without reward. The
                                    // recorded protection is chosen in order: bubble, then
                                    // polarity (which credits that player), else shield. A Taurus
                                    // deflect without bubble or polarity also lands in the shield
                                    // branch and marks the player's _trophyShieldHit.
                                    killed = true;
                                    awardKill = false;
                                    if (inBubble)
                                    {
                                        bubbleHit = true;
                                    }
                                    else if (this._cplayers[l]._cvehicle._ability && this._cplayers[l]._cvehicle._abilityType == "polarity")
                                    {
                                        polarityHit = true;
                                        player = this._cplayers[l];
                                    }
                                    else
                                    {
                                        playerTrophyShieldHit = true;
                                        this._cplayers[l]._trophyShieldHit = true;
                                    }
                                }
                            }
                        }
                    }
                }
                // Marks that a child of the level 2, wave 5 boss is still present. It is tested on
                // every monster, whether or not it was killed this update.
                if (this._currentLevel == 2 && this._currentWave == 5 && this._bossMonster != null && cMonster._parent != null && cMonster._parent == this._bossMonster)
                {
                    bossChildAlive = true;
                }
                // Non-boss monsters that leave the play area are removed without reward.
                if (!killed && !cMonster._boss)
                {
                    // Flying types in the listed states get a wider margin of 1.5 × the gutter
                    // size. The buzz and flybabby types qualify before stage 2 or while they have
                    // a parent, flydaddy before stage 2, and swarmlord always.
                    if ((cMonster._type == "buzz" && (!cMonster._stage2 || cMonster._parent != null)) || (cMonster._type == "flydaddy" && !cMonster._stage2) || (cMonster._type == "flybabby" && (!cMonster._stage2 || cMonster._parent != null)) || cMonster._type == "swarmlord")
                    {
                        if (cMonster.x > Main._gutterWidth + Main._gutterHalfWidth || cMonster.x < -(Main._gutterWidth + Main._gutterHalfWidth) || cMonster.y > Main._gutterHeight + Main._gutterHalfHeight || cMonster.y < -(Main._gutterHeight + Main._gutterHalfHeight))
                        {
                            killed = true;
                            awardKill = false;
                        }
                    }
                    else if (cMonster.x > Main._gutterWidth + 150f || cMonster.x < -(Main._gutterWidth + 150f) || cMonster.y > Main._gutterHeight + 150f || cMonster.y < -(Main._gutterHeight + 150f))
                    {
                        // All other monsters are culled 150 units past the gutter. With a gutter
                        // width of 500, that means beyond x = ±650.
                        killed = true;
                        awardKill = false;
                    }
                }
                if (!killed)
                {
                    // Explosions are scanned from the end, and the scan stops as soon as the
                    // monster is killed.
                    for (int n = this._ceffectsController._cexplosions.Count - 1; n >= 0 && !killed; n--)
                    {
                        CExplosion cExplosion = this._ceffectsController._cexplosions[n];
                        // Only explosions whose _statusMonster flag is set in this update count.
                        // The flag is cleared for all of them at the end of this method.
                        if (cExplosion._statusMonster)
                        {
                            // Projectile monsters can only be destroyed by bomb, nuke and godhand
                            // explosions.
                            if (!cMonster._projectile || cExplosion._type == "bomb" || cExplosion._type == "nuke" || cExplosion._type == "godhand")
                            {
                                float distance = Vector2.Distance(cMonster.GetPosition(), new Vector2(cExplosion._posX, cExplosion._posY));
                                // To be damaged, the monster must be within the blast radius, no
                                // more than 25 units outside the half-gutter bounds, and have
                                // collision enabled.
                                if (cMonster._canCollidePlayer && distance <= cExplosion._radius && cMonster.x >= -Main._gutterHalfWidth - 25f && cMonster.x <= Main._gutterHalfWidth + 25f && cMonster.y >= -Main._gutterHalfHeight - 25f && cMonster.y <= Main._gutterHalfHeight + 25f)
                                {
                                    bool canDamage = true;
                                    // While boss3 is in its first (armoured) phase, only the
                                    // listed explosion types can hurt it.
                                    if (cMonster._type == "boss3" && !cMonster._stage2 && !cMonster._stage3)
                                    {
                                        canDamage = false;
                                        if (cExplosion._type == "gasbag" || cExplosion._type == "gasbaron" || cExplosion._type == "nuke" || cExplosion._type == "bomb" || cExplosion._type == "prox" || cExplosion._type == "polaris" || cExplosion._type == "sentry" || cExplosion._type == "swarmer" || cExplosion._type == "orbital")
                                        {
                                            canDamage = true;
                                        }
                                    }
                                    // Bosses take nothing from soul cage explosions.
                                    if (cMonster._boss && (cExplosion._type == "soulcagesilver" || cExplosion._type == "soulcagegold"))
                                    {
                                        canDamage = false;
                                    }
                                    if (canDamage)
                                    {
                                        // Armour damage comes off _healthAlt instead of _health. A
                                        // nuke always removes a quarter of the maximum, so four
                                        // nukes strip full armour. The armour sprite changes at
                                        // 66% and 33%: with a maximum of 300, it becomes armor-2
                                        // at 198 or less and armor-3 at 99 or less.
                                        if (cMonster._type == "boss3" && !cMonster._stage2 && !cMonster._stage3)
                                        {
                                            if (cExplosion._type == "nuke")
                                            {
                                                cMonster._healthAlt -= cMonster._healthAltMax / 4f;
                                            }
                                            else
                                            {
                                                cMonster._healthAlt -= cExplosion._damage;
                                            }
                                            this._cscore.Display_UpdateBossHealth(cMonster._healthAlt, cMonster._healthAltMax);
                                            if (cMonster._healthAlt <= cMonster._healthAltMax * 0.33f)
                                            {
                                                for (int child = cMonster.GetChildCount() - 1; child >= 0; child--)
                                                {
                                                    // The exact runtime type name is compared, so only
                                                    // plain FSprite children get the armour image.
                                                    // Instances of derived types are skipped.
                                                    if (cMonster.GetChildAt(child).GetType().ToString() == "FSprite")
                                                    {
                                                        ((FSprite)cMonster.GetChildAt(child)).element = Futile.atlasManager.GetElementWithName("enemy-boss3-armor-3");
                                                    }
                                                }
                                            }
                                            else if (cMonster._healthAlt <= cMonster._healthAltMax * 0.66f)
                                            {
                                                for (int child = cMonster.GetChildCount() - 1; child >= 0; child--)
                                                {
                                                    if (cMonster.GetChildAt(child).GetType().ToString() == "FSprite")
                                                    {
                                                        ((FSprite)cMonster.GetChildAt(child)).element = Futile.atlasManager.GetElementWithName("enemy-boss3-armor-2");
                                                    }
                                                }
                                            }
                                        }
                                        else if ((cExplosion._type == "soulcagesilver" || cExplosion._type == "soulcagegold") && (cMonster._type == "soulcagesilver" || cMonster._type == "soulcagegold"))
                                        {
                                            // A soul cage caught in another soul cage's blast
                                            // takes no damage. Its _moveTimer is set to 0.1
                                            // instead.
                                            cMonster._moveTimer = 0.1f;
                                        }
                                        else
                                        {
                                            // Normal damage comes off _health. Only a boss updates
                                            // the boss health bar, and only non-bosses show a hit
                                            // blast here.
                                            cMonster._health -= cExplosion._damage;
                                            if (cMonster._boss)
                                            {
                                                this._cscore.Display_UpdateBossHealth(cMonster._health, cMonster._healthMax);
                                            }
                                            if (!cMonster._boss)
                                            {
                                                this._ceffectsController.Particles_Blast(cExplosion._particleType, cMonster.x, cMonster.y, "normal", 0f, 0f);
                                            }
                                            if (cMonster._health <= 0f)
                                            {
                                                // A death by explosion is credited to the
                                                // explosion's owner. If there is no owner, no reward
                                                // is given. Nuke kills count toward trophy 17 and
                                                // prox kills toward trophy 34, and a boss death ends
                                                // the boss fight.
                                                killed = true;
                                                player = cExplosion._player;
                                                if (cExplosion._player == null)
                                                {
                                                    awardKill = false;
                                                }
                                                if (cExplosion._type == "nuke")
                                                {
                                                    this._ctrophiesController.IncrementTrophy(17);
                                                }
                                                if (cExplosion._type == "prox")
                                                {
                                                    this._ctrophiesController.IncrementTrophy(34);
                                                }
                                                if (cMonster._boss)
                                                {
                                                    this.Boss_End();
                                                }
                                            }
                                            // _hitMonster is set only on this ordinary damage
                                            // path. It is not set for armour hits or soul cage
                                            // interactions.
                                            cExplosion._hitMonster = true;
                                        }
                                        // Any damaging hit on a boss, armour hits included, shows
                                        // the boss's own particle and makes the boss flash.
                                        if (cMonster._boss)
                                        {
                                            this._ceffectsController.Particles_Blast(this._bossMonster._particleType, cMonster.x, cMonster.y, "boss", 0f, 0f);
                                            cMonster._flash = true;
                                        }
                                    }
                                }
                                // A player-owned explosion also costs 1 health to every unshielded
                                // player outside any bubble within its radius. This runs for any
                                // explosion that passes the projectile filter, even if the monster
                                // itself was out of range. Clearing _isPlayer stops later monsters
                                // from hurting players again with the same explosion.
                                if (cExplosion._isPlayer)
                                {
                                    for (int target = 0; target < this._numPlayers; target++)
                                    {
                                        bool targetInBubble = false;
                                        for (int owner = 0; owner < this._numPlayers; owner++)
                                        {
                                            if (this._cplayers[owner]._cvehicle._ability && this._cplayers[owner]._cvehicle._abilityType == "bubble" && Vector2.Distance(this._cplayers[target]._cplayerCarContainer.GetPosition(), this._cplayers[owner]._bubble.GetPosition()) < 158f)
                                            {
                                                targetInBubble = true;
                                                break;
                                            }
                                        }
                                        if (!this._cplayers[target]._powerupShieldEnabled && !targetInBubble)
                                        {
                                            // This reuses distance, overwriting the monster's
                                            // distance with the player's distance from the blast
                                            // centre.
                                            distance = Vector2.Distance(this._cplayers[target]._cplayerCarContainer.GetPosition(), new Vector2(cExplosion._posX, cExplosion._posY));
                                            if (distance <= cExplosion._radius)
                                            {
                                                this._cplayers[target].HealthDamage(1);
                                                this._cplayerMonster = cMonster._killType;
                                                cExplosion._isPlayer = false;
                                            }
                                        }
                                    }
                                }
                                // This runs for each explosion that passes the projectile filter,
                                // even if it did no damage. Any monster already at zero health or
                                // below is killed and credited to this explosion's owner, and
                                // awardKill is left as it stands. Gasbag and gasbaron explosions
                                // count toward trophy 30.
                                if (cMonster._health <= 0f)
                                {
                                    this._ceffectsController.Particles_Blast(cExplosion._particleType, cMonster.x, cMonster.y, "normal", 0f, 0f);
                                    player = cExplosion._player;
                                    killed = true;
                                    if (cExplosion._type == "gasbag" || cExplosion._type == "gasbaron")
                                    {
                                        this._ctrophiesController.IncrementTrophy(30);
                                    }
                                }
                            }
                        }
                    }
                    // Once its armour is gone, boss3 skips directly to stages 2 and 3. It swaps to
                    // the second collider, raised to y = 130. It drops its plain FSprite armour
                    // children, adds the lit animated sprite, and the boss bar switches to main
                    // health.
                    if (cMonster._type == "boss3" && !cMonster._stage2 && !cMonster._stage3 && cMonster._healthAlt <= 0f)
                    {
                        cMonster._stage2 = true;
                        cMonster._sprite._stage2 = true;
                        cMonster._stage3 = true;
                        cMonster._sprite._stage3 = true;
                        cMonster._collider.element = Futile.atlasManager.GetElementWithName("collision-boss3-2");
                        cMonster._collider.y = 130f;
                        for (int child = cMonster.GetChildCount() - 1; child >= 0; child--)
                        {
                            if (cMonster.GetChildAt(child).GetType().ToString() == "FSprite")
                            {
                                cMonster.RemoveChild(cMonster.GetChildAt(child));
                            }
                        }
                        cMonster.AddChild(new CAnimatedSprite(17, "enemy-boss3-lit", true, false, 0.05f, new CColor("white", 1f).color, false, 0f, 0f, 1f, false, false, 0f, 0, 0f, 0f, false, 0f));
                        this._cscore.Display_UpdateBossHealth(cMonster._health, cMonster._healthMax);
                    }
                }
                // Laser damage is checked only for monsters still alive after contact and
                // explosions.
                if (!killed)
                {
                    for (int shooter = 0; shooter < this._numPlayers; shooter++)
                    {
                        // A player's laser only does damage in updates where its shot timer has
                        // run out.
                        if (this._cplayers[shooter]._powerupLaserEnabled && this._cplayers[shooter]._powerupLaserShotTimer <= 0f)
                        {
                            for (int laser = 0; laser < this._cplayers[shooter]._laserColliders.Count; laser++)
                            {
                                // The monster rect is rebuilt for each laser collider and scaled
                                // the same way as in the contact check.
                                Vector2 laserMonsterPos = cMonster._collider.LocalToGlobal(new Vector2(0f, 0f));
                                Rect laserMonsterRect = cMonster._collider.localRect.CloneAndOffset(laserMonsterPos.x, laserMonsterPos.y);
                                laserMonsterRect.width *= Futile.displayScale;
                                laserMonsterRect.height *= Futile.displayScale;
                                // On PC, projectile monsters are not affected by lasers.
                                if (cMonster._canCollidePlayer && (!cMonster._projectile || !Main._platformPC))
                                {
                                    if (!killed && laserMonsterRect.CheckIntersect(this._cplayers[shooter]._laserColliders[laser].textureRect.CloneAndOffset(this._cplayers[shooter]._laserColliders[laser].x, this._cplayers[shooter]._laserColliders[laser].y)) && cMonster.x >= -Main._gutterHalfWidth - 25f && cMonster.x <= Main._gutterHalfWidth + 25f && cMonster.y >= -Main._gutterHalfHeight - 25f && cMonster.y <= Main._gutterHalfHeight + 25f)
                                    {
                                        // Each overlapping laser collider subtracts the shot
                                        // damage until the monster dies. Several colliders can
                                        // therefore hit in the same update.
                                        cMonster._health -= this._cplayers[shooter]._powerupLaserShotDamage;
                                        this._ceffectsController.Particles_Blast("purpledark", cMonster.x, cMonster.y, "normal", 0f, 0f);
                                        if (cMonster._boss)
                                        {
                                            this._cscore.Display_UpdateBossHealth(cMonster._health, cMonster._healthMax);
                                            this._ceffectsController.Particles_Blast(this._bossMonster._particleType, this._cplayers[shooter]._laserColliders[laser].x, this._cplayers[shooter]._laserColliders[laser].y, "normal", 0f, 0f);
                                            cMonster._flash = true;
                                        }
                                        if (cMonster._health <= 0f)
                                        {
                                            if (cMonster._boss)
                                            {
                                                this.Boss_End();
                                            }
                                            // The shooter is credited. awardKill is still true
                                            // here, because every path that clears it also sets
                                            // killed.
                                            player = this._cplayers[shooter];
                                            killed = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (killed)
                {
                    // All accumulated outcome flags go into a single CMonster_Killed call per
                    // monster.
                    this.CMonster_Killed(cMonster, player, awardKill, playerTrophyShieldHit, bubbleHit, polarityHit, punch);
                }
                if (!cMonster._canCollidePlayer)
                {
                    // Newly spawned monsters skip contact and explosion checks during their first
                    // pass. They are enabled here for every later update.
                    cMonster._canCollidePlayer = true;
                }
            }
            // On level 2, wave 5, when none of the boss's children remain, the boss sprite moves
            // to stage 2 from frame 0. The stage guards make this happen only once.
            if (this._currentLevel == 2 && this._currentWave == 5 && this._bossMonster != null && !bossChildAlive && !this._bossMonster._sprite._stage2 && !this._bossMonster._sprite._stage3)
            {
                this._bossMonster._sprite._stage2 = true;
                this._bossMonster._sprite._frameIndex = 0;
            }
        }
        // Clearing _statusMonster here limits an explosion to damaging monsters during updates
        // where something sets the flag again.
        for (int i = this._ceffectsController._cexplosions.Count - 1; i >= 0; i--)
        {
            this._ceffectsController._cexplosions[i]._statusMonster = false;
        }
    }
}
