/*
 * Wraps up a boss kill: for each player it stops shooting, shows a "killed" bubble, resets the
 * weapon, checks the near-death trophy and adds 3 health, then awards level trophies, counts the
 * boss, shakes the camera and flags monsters as cleared.
 */
using UnityEngine;

/*
 * class CPage_Game : CPage
 * - The Game Screen
 */
public partial class CPage_Game : CPage, FMultiTouchableInterface {
    private void Boss_End() {
        // Increment and Check for Trophies ...
        for(int i=0; i<_numPlayers; i++) {
            _cplayers[i]._cplayerGunner._isShooting = false;
            _cspeechbubblesController.CSpeechBubble_Create(_cplayers[i], "killed", 1.0f);
            _cplayers[i].CPowerup_ResetWeapon(true, true);

            bool trophyGold = false;
            // Health as a percent of max, e.g. 2 of 10 gives 20, which is under 25, so it
            // qualifies for gold.
            float healthPercent = ((float)_cplayers[i]._healthCount / (float)_cplayers[i]._healthCountMax) * 100.0f;
            // Exactly 1 health also qualifies, but the dead check below overrides either case.
            if(_cplayers[i]._healthCount == 1 || healthPercent < 25.0f)
                trophyGold= true;

            /* Dead - No Trophy :-(
             */
            if(_cplayers[i]._healthCount <= 0 || _cplayers[i]._cplayerDead)
                trophyGold = false;

            // Trophies count only below level 5 or in the boss's second phase.
            if(_currentLevel < 5 || _bossPhase2) { 
                if(trophyGold)
                    _ctrophiesController.IncrementTrophy(37); // Unlock Trophy: Player Almost Died
            }

            // Fill
            _cplayers[i].HealthAdd( 3 );
        }

        // Granted only while the "trophyMarathon" pref reads 0.
        if(_currentLevel == 5 && _bossPhase2 && CryptoPlayerPrefs.GetInt("trophyMarathon") == 0) {
            _ctrophiesController.IncrementTrophy(10); // Unlock Trophy: Last Level
        }

        if(!_bossPlayerDamage) {
            if(_currentLevel < 5 || _bossPhase2)
                _ctrophiesController.IncrementTrophy(39); // Unlock Trophy: No Player Damage
        }

        CMonster_CountUp(_bossMonster._type);

        if(_currentLevel == 5) {
            // Level 5 passes 10 as the second argument instead of 7.5.
            _fcam.shake(15.0f, 10.0f);
        }
        else {
            _fcam.shake(15.0f, 7.5f);
        }
        
        _cmonstersClear = true;    
    }
}
