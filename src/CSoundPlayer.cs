/*
 * Wraps FSoundManager in static methods, one per game sound, so each clip path and volume is fixed
 * in one place and callers only name the event. One-shot effects go through PlaySound. Weapons
 * that fire continuously use PlayLoop with a player index and a numbered slot, and a matching End
 * method plays a separate tail clip. PlayMusic maps a track number to a music file and skips the
 * request when the saved current track already matches.
 */
using System;

public class CSoundPlayer
{

    /// <summary>
    /// Every member is static, so instances hold no state.
    /// </summary>
    public CSoundPlayer() { }

    /// <summary>
    /// Volume shared by the looping minigun, burst, sentry and shield sounds.
    /// </summary>
    static private float _baseVolume = 0.8f;

    /// <summary>
    /// Calls that pass no volume use FSoundManager's default.
    /// </summary>
    public static void PlayItemPickup() { FSoundManager.PlaySound("FX/item-pickup", 0.7f); }
    public static void PlayItemCoin() { FSoundManager.PlaySound("FX/item-coin", 0.6f); }
    public static void PlayItemHealth() { FSoundManager.PlaySound("FX/item-health", 0.6f); }

    // PLAYER WEAPONS
    public static void PlayWeaponNormalShot() { FSoundManager.PlaySound("FX/weapon-normal-shot"); }
    public static void PlayWeaponSpreadShot() { FSoundManager.PlaySound("FX/weapon-spread-shot"); }
    /// <summary>
    /// Each weapon loop first stops the same player's loop in the same slot, so a repeated call
    /// starts from a stopped slot. Minigun and laser share slot 1; burst and sentry share slot 4.
    /// </summary>
    public static void PlayWeaponMinigunShot(int player) { FSoundManager.StopLoop(player, 1); FSoundManager.PlayLoop(player, "FX/weapon-minigun-shot", _baseVolume, 1); }
    public static void PlayWeaponMinigunEnd() { FSoundManager.PlaySound("FX/weapon-minigun-end"); }
    public static void PlayWeaponBurstShot(int player) { FSoundManager.StopLoop(player, 4); FSoundManager.PlayLoop(player, "FX/weapon-burst-shot", _baseVolume, 4); }
    public static void PlayWeaponBurstEnd() { FSoundManager.PlaySound("FX/weapon-burst-end"); }
    /// <summary>
    /// Sentry fire reuses the burst clips and slot 4, so starting either one stops the other for
    /// that player.
    /// </summary>
    public static void PlayWeaponSentryShot(int player) { FSoundManager.StopLoop(player, 4); FSoundManager.PlayLoop(player, "FX/weapon-burst-shot", _baseVolume, 4); }
    public static void PlayWeaponSentryEnd() { FSoundManager.PlaySound("FX/weapon-burst-end"); }
    public static void PlayWeaponMissileShot() { FSoundManager.PlaySound("FX/weapon-missile-shot", 0.5f); }
    public static void PlayWeaponMissile() { FSoundManager.PlaySound("FX/weapon-missile-explode"); }
    public static void PlayWeaponPlasmaShot() { FSoundManager.PlaySound("FX/weapon-plasma-shot"); }
    /// <summary>
    /// The laser loop plays at full volume instead of _baseVolume.
    /// </summary>
    public static void PlayWeaponLaserShot(int player) { FSoundManager.StopLoop(player, 1); FSoundManager.PlayLoop(player, "FX/weapon-laser-shot", 1.0f, 1); }
    public static void PlayWeaponLaserEnd() { FSoundManager.PlaySound("FX/weapon-laser-end", 1.0f); }
    public static void PlayWeaponNukeShot() { FSoundManager.PlaySound("FX/weapon-nuke-shot"); }
    public static void PlayWeaponBomb() { FSoundManager.PlaySound("FX/weapon-bomb", 1.0f); }
    public static void PlayWeaponNuke() { FSoundManager.PlaySound("FX/weapon-nuke-explode", 1.0f); }
    /// <summary>
    /// Swarmer shots reuse the normal shot clip at full volume.
    /// </summary>
    public static void PlayWeaponSwarmerShot() { FSoundManager.PlaySound("FX/weapon-normal-shot", 1.0f); }

    // SOUND FX
    public static void PlayShotHit() { FSoundManager.PlaySound("FX/shot-hit"); }
    /// <summary>
    /// Integer Random.Range excludes its upper bound, so this picks shot-deflect-1 to -3. The calls
    /// below using Range(1, 3) pick variant 1 or 2.
    /// </summary>
    public static void PlayShotDeflect() { int rand = UnityEngine.Random.Range(1, 4); FSoundManager.PlaySound("FX/shot-deflect-" + rand, 0.5f); }
    public static void PlayGodhandStart() { FSoundManager.PlaySound("FX/godhand-start"); }
    public static void PlayGodhandShot() { int rand = UnityEngine.Random.Range(1, 4); FSoundManager.PlaySound("FX/godhand-shot-" + rand); }
    public static void PlayWeaponShield(int player) { FSoundManager.StopLoop(player, 2); FSoundManager.PlayLoop(player, "FX/weapon-shield-loop", _baseVolume, 2); }
    public static void PlayWeaponShieldEnd() { FSoundManager.PlaySound("FX/weapon-shield-end"); }
    public static void PlayMonsterDeath() { FSoundManager.PlaySound("FX/monster-death", 1.0f); }
    public static void PlayMonsterExplode() { FSoundManager.PlaySound("FX/monster-explode"); }
    public static void PlayMonsterShock() { int rand = UnityEngine.Random.Range(1, 3); FSoundManager.PlaySound("FX/monster-shock-" + rand); }
    public static void PlayBossTransform() { FSoundManager.PlaySound("FX/boss-transform"); }
    public static void PlayBossFadeIn() { FSoundManager.PlaySound("FX/boss-fadein"); }
    public static void PlayPlayerHit() { int rand = UnityEngine.Random.Range(1, 3); FSoundManager.PlaySound("FX/player-hit-" + rand); }
    public static void PlayPlayerShock() { FSoundManager.PlaySound("FX/player-shock"); }
    public static void PlayPlayerDeath() { FSoundManager.PlaySound("FX/player-death", 1.0f); }
    /// <summary>
    /// Grind starts its loop in slot 3 without stopping that slot first, unlike the weapon loops.
    /// </summary>
    public static void PlayPlayerGrind(int player) { FSoundManager.PlayLoop(player, "FX/player-grind", 0.75f, 3); }
    public static void PlayPlayerMultiplier() { FSoundManager.PlaySound("FX/player-multiplier", 0.5f); }
    public static void PlayPlayerMultiplierLost() { FSoundManager.PlaySound("FX/player-multiplier-lost"); }
    /// <summary>
    /// Nitro reuses the nuke launch clip at a lower volume.
    /// </summary>
    public static void PlayPlayerNitro() { FSoundManager.PlaySound("FX/weapon-nuke-shot", 0.6f); }
    public static void PlayPlayerHorn() { FSoundManager.PlaySound("FX/horn-1", 0.5f); }
    public static void PlayPlayerSpecialActivate() { FSoundManager.PlaySound("FX/player-special-activate"); }
    public static void PlayPlayerSpecialDeactivate() { FSoundManager.PlaySound("FX/player-special-deactivate"); }
    public static void PlayPlayerSpecialReady() { FSoundManager.PlaySound("FX/player-special-ready"); }
    public static void PlayFail() { FSoundManager.PlaySound("FX/fail"); }
    public static void PlayKiss() { FSoundManager.PlaySound("FX/kiss"); }
    public static void PlayBeer() { FSoundManager.PlaySound("FX/beer"); }
    public static void PlayGroan() { FSoundManager.PlaySound("FX/groan"); }
    public static void PlayHmm() { FSoundManager.PlaySound("FX/hmm"); }
    public static void PlayTrophy() { FSoundManager.PlaySound("FX/trophy"); }
    public static void PlayUIForward() { FSoundManager.PlaySound("UI/swoosh-next"); }
    public static void PlayUIBack() { FSoundManager.PlaySound("UI/swoosh-back"); }
    /// <summary>
    /// Only the click sound takes its volume from the caller, defaulting to 0.8.
    /// </summary>
    public static void PlayUIClick(float volume = 0.8f) { FSoundManager.PlaySound("UI/toggle-click", volume); }
    public static void PlayUIEngine() { FSoundManager.PlaySound("UI/engine-rev"); }
    public static void PlayUIPause() { FSoundManager.PlaySound("UI/pause", 0.5f); }
    public static void PlayUIUnpause() { FSoundManager.PlaySound("UI/unpause", 0.4f); }
    public static void PlayUIExit() { FSoundManager.PlaySound("UI/exit"); }
    /// <summary>
    /// Voice lines all play at full volume.
    /// </summary>
    public static void PlayVoiceBomb() { FSoundManager.PlaySound("Voice/voice-bomb", 1.0f); }
    public static void PlayVoiceBossAttack() { FSoundManager.PlaySound("Voice/voice-bossattack", 1.0f); }
    public static void PlayVoiceBossDeath() { FSoundManager.PlaySound("Voice/voice-bossdeath", 1.0f); }
    public static void PlayVoiceBossDeath2() { FSoundManager.PlaySound("Voice/voice-bossdeath2", 1.0f); }
    public static void PlayVoiceBossLaugh() { FSoundManager.PlaySound("Voice/voice-bosslaugh", 1.0f); }
    public static void PlayVoiceBossTransform() { FSoundManager.PlaySound("Voice/voice-bosstransform", 1.0f); }
    public static void PlayVoiceContinue() { FSoundManager.PlaySound("Voice/voice-continue", 1.0f); }
    public static void PlayVoiceGameOver() { FSoundManager.PlaySound("Voice/voice-gameover", 1.0f); }
    public static void PlayVoiceGodHand() { FSoundManager.PlaySound("Voice/voice-godhand", 1.0f); }
    public static void PlayVoiceLaser() { FSoundManager.PlaySound("Voice/voice-laser", 1.0f); }
    public static void PlayVoiceMinigun() { FSoundManager.PlaySound("Voice/voice-minigun", 1.0f); }
    public static void PlayVoiceMissile() { FSoundManager.PlaySound("Voice/voice-missile", 1.0f); }
    public static void PlayVoiceNuke() { FSoundManager.PlaySound("Voice/voice-nuke", 1.0f); }
    public static void PlayVoicePlasma() { FSoundManager.PlaySound("Voice/voice-plasma", 1.0f); }
    public static void PlayVoiceShield() { FSoundManager.PlaySound("Voice/voice-shield", 1.0f); }
    public static void PlayVoiceSpread() { FSoundManager.PlaySound("Voice/voice-spread", 1.0f); }

    // MUSIC
    public static void PlayMusic(int track = 0, bool force = false)
    {
        // The track number saved under playerCurrentMusic stops a request for the same track from
        // restarting it: if the saved value is 2 and track 2 is requested, nothing plays unless
        // force is true. This method only reads the key.
        if (UnityEngine.PlayerPrefs.GetInt("playerCurrentMusic") != track || force == true)
        {
            float volume = 1.0f;
            string baseFilename = "Music/";
            // Track -1 is the final boss theme, 0 is the boss battle, and 1 to 5 are the level
            // themes in order. Any other number plays nothing.
            switch (track)
            {
                case -1: FSoundManager.PlayMusic(baseFilename + "Drive to Hell - Boss - Final", volume); break;
                case 0: FSoundManager.PlayMusic(baseFilename + "Drive to Hell - Boss - Battle", volume); break;
                case 1: FSoundManager.PlayMusic(baseFilename + "Drive to Hell - Level 1 - Outskirts", volume); break;
                case 2: FSoundManager.PlayMusic(baseFilename + "Drive to Hell - Level 2 - City", volume); break;
                case 3: FSoundManager.PlayMusic(baseFilename + "Drive to Hell - Level 3 - Underworld", volume); break;
                case 4: FSoundManager.PlayMusic(baseFilename + "Drive to Hell - Level 4 - Inferno", volume); break;
                case 5: FSoundManager.PlayMusic(baseFilename + "Drive to Hell - Level 5 - Palace", volume); break;
            }
        }
    }
}
