/*
 * Drives one enemy or enemy projectile as a Futile display container. The constructor builds its
 * sprite, collider and, for non-projectiles, a champion badge, then Reset loads per-type stats so
 * the same instance can be set up again with another difficulty or champion setting. Redraw runs
 * every frame: it moves the monster by one straight-line, heading, orbit or patrol rule picked
 * from _type and the stage flags, then runs per-type timers that raise or clear _stage1 to
 * _stage4, and finally plays a boss hit-flash. Targets and anchors live in shared fields such as
 * _posX/_posY and _initX/_initY; Reset zeroes them and Redraw rewrites them. Redraw does nothing
 * of its own while the game page is paused or _active is false, and _player must be set before an
 * active monster chases or dashes at the player.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Color = UnityEngine.Color;
using Mathf = UnityEngine.Mathf;
using Application = UnityEngine.Application;
using Input = UnityEngine.Input;
using KeyCode = UnityEngine.KeyCode;
using Screen = UnityEngine.Screen;
using PlayerPrefs = UnityEngine.PlayerPrefs;
using Random = UnityEngine.Random;
using Time = UnityEngine.Time;

/// <summary>
/// Extends FContainer, so the sprite, colliders, badge and pinned sprite added as children follow
/// the monster's own x, y, scale, rotation and alpha.
/// </summary>
public class CMonster : FContainer {
    public float     _radians                { get; set; }
    public bool     _canCollideBullet       { get; set; }
    public bool     _canCollidePlayer       { get; set; }
    public bool     _deflected              { get; set; }
    /// <summary>
    /// A plain field, unlike its neighbours. It is set by the constructor flag or by a projectile
    /// type in Reset, and Reset only ever sets it to true. It decides whether the champion badge
    /// exists and whether Redraw spins the monster.
    /// </summary>
    public bool     _projectile;
    public bool     _isDead                 { get; set; }
    /// <summary>
    /// Matched by exact string in every per-type branch of Reset and Redraw, so a misspelt type
    /// gets none of those rules.
    /// </summary>
    public string   _type                   { get; set; }
    public float    _health                 { get; set; }
    public float    _healthMax              { get; set; }
    public float    _healthAlt              { get; set; }
    public float    _healthAltMax           { get; set; }
    public int      _damage                 { get; set; }
    public int      _points                 { get; set; }
    public float    _moveSpeed              { get; set; }
    public int      _multiplier             { get; set; }
    public bool     _boss                   { get; set; }
    /// <summary>
    /// Starts equal to _type on every Reset. Only boss4clone overrides it, reporting "boss4".
    /// </summary>
    public string   _killType               { get; set; }
    public float    _explodeDamage          { get; set; }
    public float    _explodeRadius          { get; set; }
    public float    _moveTime               { get; set; }
    public float    _moveTimer              { get; set; }
    public float    _radius                 { get; set; }
    public bool     _flash                  { get; set; }
    public int      _flashCount             { get; set; }
    public float    _flashSpeed             { get; set; }
    public float    _flashTimer             { get; set; }
    public Color    _flashColor             { get; set; }
    public float    _lifeTimer              { get; set; }
    public float    _effectSpeed            { get; set; }
    public float    _effectTimer            { get; set; }
    public float    _trailGap               { get; set; }
    public float    _trailTimer             { get; set; }
    public float    _shotSpeed              { get; set; }
    public float    _shotTimer              { get; set; }
    public bool     _movingRight            { get; set; }
    public bool     _movingDown             { get; set; }
    public bool     _vert                   { get; set; }
    public bool     _horiz                  { get; set; }
    /// <summary>
    /// Reset starts every monster with only _stage1 set. Redraw and ResetChildren move a monster
    /// through the later flags, and several movement rules test _stage2 and _stage4 together.
    /// </summary>
    public bool     _stage1                 { get; set; }
    public bool     _stage2                 { get; set; }
    public bool     _stage3                 { get; set; }
    public bool     _stage4                 { get; set; }
    public List<float> _bullets             { get; set; }
    public string   _parentType             { get; set; }
    /// <summary>
    /// Parent link used by buzz and flybabby orbit rules. It is kept in step with the parent's
    /// _children list by ResetParent and ResetChildren.
    /// </summary>
    public CMonster _parent;
    public List<CMonster> _children         { get; set; }
    public CMonsterSprite _sprite           { get; set; }
    public CMonsterCollider _collider       { get; set; }
    public CMonsterCollider _colliderAlt    { get; set; }
    /// <summary>
    /// Target point for LerpStraight, or orbit centre when LerpOrbit is called with followPlayer
    /// true.
    /// </summary>
    public float    _posX;
    public float    _posY;
    /// <summary>
    /// Anchor point: the jitter centre for soulcages in _stage2, and the start height of a non-PC
    /// lizard's vertical leg.
    /// </summary>
    public float    _initX;
    public float    _initY;
    public FSprite  _pinnedSprite           { get; set; }
    public Color    _colorEffect            { get; set; }
    public string   _particleType           { get; set; }
    public CPlayer  _player                 { get; set; }
    public bool     _active                 { get; set; }
    public bool     _champion               { get; set; }
    public FSprite  _championSprite;
    /// <summary>
    /// Horizontal half-width used on PC to keep slimebabby, lizard and salamander in bounds. The
    /// exact value Main._gutterHalfWidth + 10 turns that retargeting off.
    /// </summary>
    public float    _movementRange          { get; set; }

    /// <summary>
    /// Builds the children once; Reset later reconfigures them for the type without recreating the
    /// sprite or collider.
    /// </summary>
    public CMonster(float radians = 0, string type = "", bool projectile = false) {
        _sprite = new CMonsterSprite(type);
        _collider = new CMonsterCollider(type);
        _champion = false;
        // The collider goes in first, then the badge, then the sprite. Futile draws later children
        // over earlier ones, so the sprite draws above the badge.
        AddChild(_collider);
        if(projectile) {
            _projectile = true;
        }
        else {
            // Projectiles get no badge. Reset checks _projectile before touching _championSprite,
            // because it stays null for them.
            _championSprite = new FSprite("enemy-champion");
            _championSprite.alpha = 0f;
            _championSprite.scale = 0f;
            _championSprite.color = new CColor("cyan", 1f).color;
            AddChild(_championSprite);
        }
        AddChild(_sprite);
        _type = type;
        _radians = radians;
        // Both lists must exist before the Reset call below, since Reset clears _bullets and
        // ResetChildren walks _children.
        _bullets = new List<float>();
        _children = new List<CMonster>();
        // Defaults are one player, difficulty 1 and no champion. Difficulty 1 matches no case in
        // the difficulty switches, so it leaves the speed and health factors at 1.
        Reset(1, 1, false, Main._gutterHalfWidth);
    }

    /// <summary>
    /// Puts the monster back in the state a fresh one of its _type would have. It releases
    /// relatives, zeroes timers and flags, loads the per-type stats, rebuilds colliders and the
    /// sprite, and then scales speed and health for platform, difficulty and champion status. Those
    /// factors are applied once per call to freshly loaded stats, so calling Reset again does not
    /// compound them.
    /// </summary>
    public void Reset(int numPlayers, int difficulty, bool champion, float movementRange) {
        // Children are released while _player still holds the previous player, because
        // ResetChildren aims flybabby children relative to _player's car. _player is only nulled
        // further down.
        ResetChildren();
        ResetParent();
        _canCollideBullet = false;
        _canCollidePlayer = false;
        _deflected = false;
        _isDead = false;
        _flash = false;
        _flashCount = 0;
        _flashSpeed = 0.05f;
        _flashTimer = 0f;
        _flashColor = new CColor("white", 1f).color;
        _explodeDamage = 0f;
        _explodeRadius = 0f;
        _vert = false;
        _horiz = false;
        _bullets.Clear();
        _moveTime = 0f;
        _moveTimer = 0f;
        _lifeTimer = 0f;
        _effectSpeed = 0f;
        _effectTimer = 0f;
        _trailGap = 0.02f;
        _trailTimer = 0f;
        _shotSpeed = 0f;
        _shotTimer = 0f;
        _stage1 = true;
        _stage2 = false;
        _stage3 = false;
        _stage4 = false;
        _boss = false;
        _colorEffect = new CColor("white", 1f).color;
        _particleType = string.Empty;
        _children.Clear();
        _healthAlt = 0f;
        // Set before the type switch so that only boss4clone needs to override it.
        _killType = _type;
        _posX = 0f;
        _posY = 0f;
        _initX = 0f;
        _initY = 0f;
        _radius = 0f;
        _movingRight = false;
        _movingDown = false;
        // Uniform scale is reset after the axis scales. The slimebabby case below then shrinks it
        // to 0.5 × Futile.resourceScale.
        scaleX = 1f;
        scaleY = 1f;
        scale = 1f;
        rotation = 0f;
        alpha = 1f;
        _movementRange = movementRange;
        _champion = champion;
        // Shows or hides the badge by alpha and scale rather than removing it, since the badge is
        // a child only for non-projectiles.
        if(!_projectile) {
            if(_champion) {
                _championSprite.alpha = 1f;
                _championSprite.scale = 1f;
            }
            else {
                _championSprite.alpha = 0f;
                _championSprite.scale = 0f;
            }
        }
        // Any pinned sprite from the previous use is detached here. The shock and boss projectile
        // cases create a new one, which is added after the sprite further down.
        if(_pinnedSprite != null) {
            RemoveChild(_pinnedSprite);
        }
        _pinnedSprite = null;
        // Parks the monster at (gutterWidth, gutterHeight) until it is placed. _active also stays
        // false, so Redraw leaves it still.
        x = Main._gutterWidth;
        y = Main._gutterHeight;
        _player = null;
        _active = false;
        // Loads per-type stats. A type missing from this switch keeps the _health, _damage,
        // _points, _moveSpeed and _multiplier of its previous use, because none of these are
        // cleared above.
        switch(_type) {
            case "slime":
                _health = 2f;
                _damage = 1;
                _points = 25;
                _moveSpeed = 100f;
                _trailGap = 0.1f;
                _multiplier = 3;
                break;
            case "slimebabby":
                _health = 0.25f;
                _damage = 1;
                _points = 10;
                _moveSpeed = 115f;
                _trailGap = 0.1f;
                _multiplier = 1;
                // Float Random.Range, so each slimebabby gets its own timer between 1 and 2.5.
                _lifeTimer = Random.Range(1f, 2.5f);
                scale = 0.5f * Futile.resourceScale;
                break;
            case "medipus":
                _health = 5f;
                _damage = 0;
                _points = 15;
                _moveSpeed = 150f;
                _multiplier = 3;
                break;
            case "buzz":
                _health = 3f;
                _damage = 1;
                _points = 50;
                _moveSpeed = 100f;
                _multiplier = 5;
                _lifeTimer = Random.Range(6f, 11f);
                _moveTime = 0.5f;
                _moveTimer = 0.5f;
                break;
            case "flydaddy":
                _health = 4f;
                _damage = 1;
                _points = 75;
                _moveSpeed = 100f;
                _multiplier = 10;
                _lifeTimer = 10f;
                _moveTime = 0.5f;
                _moveTimer = 0.5f;
                break;
            case "flybabby":
                _health = 1f;
                _damage = 1;
                _points = 5;
                _moveSpeed = 100f;
                _multiplier = 1;
                _lifeTimer = 10f;
                _moveTime = 0.5f;
                _moveTimer = 0.5f;
                break;
            case "swarmlord":
                _health = 10f;
                _damage = 1;
                _points = 150;
                _moveSpeed = 100f;
                _multiplier = 10;
                _moveTime = 1.5f;
                _moveTimer = 4f;
                break;
            case "gasbag":
                _health = 5f;
                _damage = 1;
                _points = 50;
                _moveSpeed = 75f;
                _explodeDamage = 5f;
                _explodeRadius = 250f;
                _multiplier = 5;
                break;
            case "gasbaron":
                _health = 10f;
                _damage = 1;
                _points = 75;
                _moveSpeed = 50f;
                _explodeDamage = 10f;
                _explodeRadius = 250f;
                _multiplier = 5;
                break;
            case "shockjockey":
                _health = 10f;
                _damage = 0;
                _points = 100;
                _moveSpeed = 125f;
                _moveTime = 0.5f;
                _moveTimer = 0.5f;
                _trailGap = 0.05f;
                _shotSpeed = 2f;
                _multiplier = 5;
                // PC overrides inside the switch run before the general PC speed factor below. A
                // PC shockjockey therefore moves at 125 × 1.5 = 187.5 before any difficulty bonus.
                if(Main._platformPC) {
                    _health = 6f;
                    _damage = 1;
                }
                break;
            case "stormrider":
                _health = 15f;
                _damage = 0;
                _points = 150;
                _moveSpeed = 125f;
                _moveTime = 0.5f;
                _moveTimer = 0.5f;
                _trailGap = 0.05f;
                _shotSpeed = 2f;
                _multiplier = 5;
                if(Main._platformPC) {
                    _health = 8f;
                    _damage = 1;
                    _moveSpeed = 200f;
                    _shotSpeed = 1.5f;
                }
                break;
            case "projectile-fireball1":
            case "projectile-fireball2":
            case "projectile-fireball3":
            case "projectile-fireball4":
                _health = 0f;
                _damage = 1;
                _points = 0;
                _moveSpeed = 150f;
                _multiplier = 0;
                _projectile = true;
                break;
            case "projectile-shock":
                _health = 0f;
                _damage = 1;
                _points = 0;
                _moveSpeed = 175f;
                _multiplier = 0;
                _projectile = true;
                _colorEffect = new CColor("blue-light", 1f).color;
                _pinnedSprite = new FSprite("enemy-projectile-shock-top-1");
                break;
            case "lizard":
                _health = 5f;
                _damage = 1;
                _points = 75;
                _moveSpeed = 150f;
                _multiplier = 5;
                _moveTime = 0.5f;
                _moveTimer = 0.5f;
                _trailGap = 0.1f;
                break;
            case "salamander":
                _health = 10f;
                _damage = 1;
                _points = 125;
                _moveSpeed = 150f;
                _multiplier = 5;
                _moveTime = 0.5f;
                _moveTimer = 0.5f;
                _trailGap = 0.1f;
                break;
            case "soulcagesilver":
                _health = 3f;
                _damage = 1;
                _points = 50;
                _moveSpeed = 250f;
                _moveTime = 3f;
                _lifeTimer = 2f;
                _effectSpeed = 0.65f;
                _effectTimer = 1f;
                _multiplier = 5;
                if(Main._platformPC) {
                    _lifeTimer = 1f;
                    _health = 6f;
                }
                // Copied after the PC branch, which changes only _lifeTimer and _health. Both
                // platforms therefore start with a 3-second _moveTimer, which counts down during
                // _stage2 in Redraw.
                _moveTimer = _moveTime;
                break;
            case "soulcagegold":
                _health = 5f;
                _damage = 1;
                _points = 75;
                _moveSpeed = 250f;
                _moveTime = 3f;
                _lifeTimer = 2f;
                _effectSpeed = 0.65f;
                _effectTimer = 1f;
                _multiplier = 5;
                if(Main._platformPC) {
                    _lifeTimer = 1f;
                    _health = 10f;
                }
                _moveTimer = _moveTime;
                break;
            case "novawasp":
                _health = 0.6f;
                _damage = 1;
                _points = 15;
                _moveSpeed = 225f;
                // The int overload of Random.Range excludes its upper bound, so _moveTime is 1, 2
                // or 3 seconds.
                _moveTime = Random.Range(1, 4);
                _moveTimer = _moveTime;
                _multiplier = 2;
                if(Main._platformPC) {
                    _moveSpeed = 150f;
                    // On PC the timer starts at 0. Redraw only ever adds to it and wraps it back
                    // to 0, so it stays at or above 0 and keeps the straight-line movement branch
                    // active.
                    _moveTimer = 0f;
                }
                break;
            case "novabeetle":
                _health = 1.2f;
                _damage = 1;
                _points = 15;
                _moveSpeed = 225f;
                _moveTime = Random.Range(1, 4);
                _moveTimer = _moveTime;
                _multiplier = 2;
                if(Main._platformPC) {
                    _moveSpeed = 200f;
                    _moveTimer = 0f;
                }
                break;
            case "boss1":
                _health = 300f;
                _damage = 100;
                _points = 1000;
                _moveSpeed = 0f;
                _multiplier = 25;
                _boss = true;
                _colorEffect = new CColor("lime", 1f).color;
                _flashColor = new CColor("lime", 1f).color;
                _particleType = "green";
                break;
            case "boss2":
                _health = 300f;
                _damage = 100;
                _points = 1000;
                _moveSpeed = 50f;
                _multiplier = 25;
                _boss = true;
                _colorEffect = new CColor("pink-light", 1f).color;
                _flashColor = new CColor("pink-light", 1f).color;
                _particleType = "pink";
                break;
            case "boss3":
                _health = 300f;
                _healthAlt = 25f;
                _damage = 100;
                _points = 1000;
                _moveSpeed = 30f;
                _multiplier = 25;
                _boss = true;
                _colorEffect = new CColor("yellow", 1f).color;
                _flashColor = new CColor("yellow", 1f).color;
                _particleType = "yellow";
                break;
            case "boss4":
                _health = 600f;
                _points = 1000;
                _multiplier = 25;
                _boss = true;
                _damage = 100;
                _moveSpeed = 30f;
                _colorEffect = new CColor("cyan", 1f).color;
                _flashColor = new CColor("magenta", 1f).color;
                _particleType = "cyan";
                _moveTime = 5f;
                _moveTimer = 5f;
                break;
            case "boss4clone":
                _health = 300f;
                _points = 250;
                _multiplier = 10;
                _damage = 1;
                _moveSpeed = 30f;
                _colorEffect = new CColor("cyan", 1f).color;
                _flashColor = new CColor("cyan", 1f).color;
                _particleType = "cyan";
                _moveTime = 5f;
                _moveTimer = 5f;
                _killType = "boss4";
                break;
            case "boss5":
                _health = 300f;
                _damage = 1;
                _points = 1000;
                _moveSpeed = 20f;
                _multiplier = 25;
                _boss = true;
                _colorEffect = new CColor("aqua", 1f).color;
                _flashColor = new CColor("aqua", 1f).color;
                _particleType = "bluelight";
                break;
            case "boss5-2":
                _health = 300f;
                _damage = 100;
                _points = 1000;
                _moveSpeed = 100f;
                // Only difficulties 2 to 4 change the base speed. On PC the boss factor and the
                // difficulty bonus below still apply: at difficulty 4, 200 × 1.15 × 1.3 = 299.
                switch(difficulty) {
                    case 2:
                        _moveSpeed = 120f;
                        break;
                    case 3:
                        _moveSpeed = 160f;
                        break;
                    case 4:
                        _moveSpeed = 200f;
                        break;
                }
                _multiplier = 25;
                _boss = true;
                _colorEffect = new CColor("aqua", 1f).color;
                _flashColor = new CColor("aqua", 1f).color;
                _particleType = "bluelight";
                break;
            case "projectile-boss1":
                _health = 0f;
                _damage = 1;
                _points = 0;
                _moveSpeed = 175f;
                _multiplier = 0;
                _projectile = true;
                _colorEffect = new CColor("lime", 1f).color;
                _pinnedSprite = new FSprite("enemy-projectile-shock-top-1");
                break;
            case "projectile-boss2":
                _health = 0f;
                _damage = 1;
                _points = 0;
                _moveSpeed = 175f;
                _multiplier = 0;
                _projectile = true;
                _colorEffect = new CColor("pink-light", 1f).color;
                _pinnedSprite = new FSprite("enemy-projectile-shock-top-1");
                break;
            case "projectile-boss3":
                _health = 0f;
                _damage = 1;
                _points = 0;
                _moveSpeed = 175f;
                _multiplier = 0;
                _projectile = true;
                _colorEffect = new CColor("yellow", 1f).color;
                _pinnedSprite = new FSprite("enemy-projectile-shock-top-1");
                break;
            case "projectile-boss4":
                _health = 0f;
                _damage = 1;
                _points = 0;
                _moveSpeed = 175f;
                _multiplier = 0;
                _projectile = true;
                _colorEffect = new CColor("cyan", 1f).color;
                _pinnedSprite = new FSprite("enemy-projectile-shock-top-1");
                break;
            case "projectile-boss5":
                _health = 0f;
                _damage = 1;
                _points = 0;
                _moveSpeed = 175f;
                _multiplier = 0;
                _projectile = true;
                _colorEffect = new CColor("aqua", 1f).color;
                _pinnedSprite = new FSprite("enemy-projectile-shock-top-1");
                break;
        }
        // The collider takes the new type before its own Reset, so its shape follows the current
        // _type.
        _collider._type = _type;
        _collider.Reset();
        switch(_type) {
            case "boss1":
            case "boss2":
            case "boss3":
            case "boss4":
            case "boss4clone":
            case "boss5":
            case "boss5-2":
                // Each Reset of a boss type creates and adds a fresh alternate collider named with
                // the type plus "Alt".
                _colliderAlt = new CMonsterCollider(_type + "Alt");
                _colliderAlt.Reset();
                AddChild(_colliderAlt);
                break;
        }
        _sprite._type = _type;
        // The sprite is reset after the stats are loaded and is told the platform and champion
        // flag.
        _sprite.Reset(Main._platformPC, champion);
        if(_pinnedSprite != null) {
            AddChild(_pinnedSprite);
        }
        // Factors for speed and health. They start at 1 and are applied once, after the platform
        // and difficulty rules below.
        float move = 1f;
        float health = 1f;
        if(Main._platformPC) {
            // Base PC speed boost. Bosses, the fly family, swarmlord and any type containing
            // "projectile" get ×1.15. Every other type except medipus gets ×1.5, and medipus keeps
            // its speed.
            if(_boss ||
                _type == "buzz" ||
                _type == "flydaddy" ||
                _type == "flybabby" ||
                _type == "swarmlord" ||
                _type.Contains("projectile")) {
                _moveSpeed *= 1.15f;
            }
            else if(_type != "medipus") {
                _moveSpeed *= 1.5f;
            }
            // Difficulty bonuses differ by group. Nova insects gain speed only, projectiles gain a
            // larger speed step, and everything else gains both speed and health. Any difficulty
            // outside 2 to 4 adds nothing.
            if(_type == "novawasp" ||
                _type == "novabeetle") {
                switch(difficulty) {
                    case 2:
                        move += 0.25f;
                        break;
                    case 3:
                        move += 0.5f;
                        break;
                    case 4:
                        move += 0.75f;
                        break;
                }
            }
            else if(_projectile) {
                switch(difficulty) {
                    case 2:
                        move += 0.5f;
                        break;
                    case 3:
                        move += 1f;
                        break;
                    case 4:
                        move += 1.5f;
                        break;
                }
            }
            else {
                switch(difficulty) {
                    case 2:
                        move += 0.1f;
                        health += 0.1f;
                        break;
                    case 3:
                        move += 0.2f;
                        health += 0.2f;
                        break;
                    case 4:
                        move += 0.3f;
                        health += 0.2f;
                        break;
                }
            }
        }
        // Champions add to the health factor (+1 on PC, +0.5 elsewhere) and double points and
        // multiplier. For example, a PC champion slime at difficulty 3 gets health 2 × (1 + 0.2 +
        // 1) = 4.4, points 50 and multiplier 6.
        if(_champion) {
            if(Main._platformPC) {
                health += 1f;
            }
            else {
                health += 0.5f;
            }
            _points *= 2;
            _multiplier *= 2;
        }
        // The same PC slime at difficulty 3 moves at 100 × 1.5 × 1.2 = 180.
        _moveSpeed *= move;
        _health *= health;
        // The maxima are taken after scaling. Boss5's speed tiers in Redraw compare _health
        // against this scaled _healthMax.
        _healthMax = _health;
        _healthAltMax = _healthAlt;
    }

    /// <summary>
    /// Detaches this monster from its parent, removing it from the parent's _children only if it is
    /// listed there.
    /// </summary>
    public void ResetParent() {
        if(_parent != null && _parent._children.Contains(this)) {
            _parent._children.Remove(this);
        }
        _parent = null;
        _parentType = string.Empty;
    }

    /// <summary>
    /// Releases every child and empties the list. Buzz and flybabby children not yet in _stage2 are
    /// first sent off on a straight dash at double speed.
    /// </summary>
    public void ResetChildren() {
        for(int i = 0; i < _children.Count; i++) {
            CMonster currChild = _children[i];
            if(currChild._type == "buzz" ||
                currChild._type == "flybabby") {
                // Children already in _stage2 are dashing and keep their course.
                if(!currChild._stage2) {
                    float posX = 0f;
                    float posY = 0f;
                    if(currChild._type == "flybabby") {
                        // Heading from the child toward the player's car in degrees. Adding the
                        // int Random.Range(140, 220), which gives 140 to 219, turns the heading to
                        // roughly away from the player.
                        float degrees = Mathf.Atan2(_player._cplayerCarContainer.y - currChild.y, 
                            _player._cplayerCarContainer.x - currChild.x) * 180 / Mathf.PI;
                        degrees += Random.Range(140, 220);
                        currChild._radians = degrees * Mathf.Deg2Rad;
                        // Clearing _stage4 together with setting _stage2 below puts the flybabby
                        // into Redraw's straight-line branch.
                        currChild._stage4 = false;
                    }
                    else if(currChild._type == "buzz") {
                        // Buzz children instead head toward a random point inside the gutter
                        // half-bounds.
                        posX = Random.Range(-Main._gutterHalfWidth, Main._gutterHalfWidth);
                        posY = Random.Range(-Main._gutterHalfHeight, Main._gutterHalfHeight);
                        // Converting to degrees and then back with Deg2Rad leaves plain radians,
                        // the same as Atan2's own result.
                        currChild._radians = Mathf.Atan2(posY - currChild.y, posX - currChild.x) * 180 / Mathf.PI * Mathf.Deg2Rad;
                    }
                    // The target lies 2 × gutterHeight along the heading, far enough that the
                    // child keeps flying in that direction.
                    currChild._posX = currChild.x + (Main._gutterHeight * 2) * Mathf.Cos(currChild._radians);
                    currChild._posY = currChild.y + (Main._gutterHeight * 2) * Mathf.Sin(currChild._radians);
                    currChild._moveSpeed *= 2f;
                    currChild._stage2 = true;
                    // The sprite's own _stage2 flag is raised as well, so the sprite and the
                    // monster stay in the same stage.
                    currChild._sprite._stage2 = true;
                }
            }
            // Links are cleared directly here. Calling the child's ResetParent would remove it
            // from _children while this loop is walking that list.
            currChild._parent = null;
            currChild._parentType = string.Empty;
        }
        _children.Clear();
    }

    /// <summary>
    /// Moves a fixed distance per frame toward endPos. The Lerp fraction is the frame step divided
    /// by the remaining distance. For example, speed 150 at deltaTime 0.02 gives a 3-unit step, and
    /// at 30 units away t = 0.1 moves exactly 3 units. Vector2.Lerp clamps t to 1, so a step longer
    /// than the remaining distance lands on endPos.
    /// </summary>
    void LerpStraight(Vector2 endPos) {
        float maxDistance = Vector2.Distance(GetPosition(), endPos);
        float distanceOnFrame = Time.deltaTime * _moveSpeed;
        float lerpCoeff = distanceOnFrame / maxDistance;
        SetPosition(Vector2.Lerp(new Vector2(x, y), endPos, lerpCoeff));
    }

    /// <summary>
    /// Orbits a centre at the current _radius, and only once _canCollidePlayer is true. With
    /// followPlayer the centre is (_posX, _posY); otherwise it is followCenter, which defaults to
    /// the origin. shrink is subtracted from _radius on every call and kept, so a positive shrink
    /// spirals inward. A flip of -1 mirrors that axis.
    /// </summary>
    void LerpOrbit(float shrink = 0f, float flipX = 1f, float flipY = 1f, bool followPlayer = true, Vector2 followCenter = new Vector2(), float speedAdjust = 1f) {
        if(_canCollidePlayer) {
            if(followPlayer) {
                followCenter.x = _posX;
                followCenter.y = _posY;
            }
            float rad = _radius;
            rad -= shrink;
            _radius = rad;
            // _moveSpeed × speedAdjust is read as degrees per second. The previous angle is
            // brought to degrees modulo 360, advanced, and converted back. For example, speed 100
            // at deltaTime 0.02 advances 2 degrees per frame.
            _radians = (_moveSpeed * speedAdjust * Time.deltaTime + _radians * Mathf.Rad2Deg % 360) * Mathf.Deg2Rad;
            x = followCenter.x + rad * flipX * Mathf.Cos(_radians);
            y = followCenter.y + rad * flipY * Mathf.Sin(_radians);
        }
    }

    /// <summary>
    /// Per-frame update: movement, then per-type state timers, then the boss flash. The casts
    /// assume the current page is a CPage_Game.
    /// </summary>
    public override void Redraw(bool shouldForceDirty, bool shouldUpdateDepth) {
        // While paused or inactive, all of this is skipped, including timers and flashing, but
        // base.Redraw below still runs.
        if(!((CPage_Game)Main.instance.Current_Page())._isPaused && _active) {
            // Movement needs the monster alive and the player alive. The state timers further down
            // need only the monster alive.
            if(!_isDead && !((CPage_Game)Main.instance.Current_Page()).CPlayer_IsDead()) {
                // The first matching branch of this chain decides the frame's movement, so a type
                // that meets two conditions gets only the earlier one.
                if(_type == "slime" ||
                    _type == "gasbag" ||
                    _type == "gasbaron") {
                    // Slimes and gasbags chase the player's car position as it is on each frame.
                    LerpStraight(_player._cplayerCarContainer.GetPosition());
                }
                else if(_type == "medipus" ||
                    _type == "slimebabby" ||
                    _type == "shockjockey" ||
                    _type == "stormrider" ||
                    _type == "lizard" ||
                    _type == "salamander" ||
                    _type == "projectile-fireball1" ||
                    _type == "projectile-fireball2" ||
                    _type == "projectile-fireball3" ||
                    _type == "projectile-fireball4" ||
                    _type == "projectile-shock" ||
                    (_type == "buzz" && _stage2 && !_stage4) ||
                    (_type == "flydaddy" && _stage2 && !_stage4) ||
                    (_type == "flybabby" && _stage2 && !_stage4) ||
                    ((_type == "novawasp" || _type == "novabeetle") && _moveTimer >= 0f) ||
                    (Main._platformPC && (
                    _type == "lizard" || 
                    _type == "salamander")) ||
                    ((_type == "soulcagesilver" || _type == "soulcagegold") && _lifeTimer > 0f)) {
                    // These types fly straight at the stored target. Nova insects do so only while
                    // _moveTimer ≥ 0, and soulcages only while they still have hops left in
                    // _lifeTimer.
                    LerpStraight(new Vector2(_posX, _posY));
                }
                else if(_type == "projectile-boss1" ||
                    _type == "projectile-boss2" ||
                    _type == "projectile-boss3" ||
                    _type == "projectile-boss4" ||
                    _type == "projectile-boss5") {
                    // Boss projectiles keep a fixed heading _radians and travel _moveSpeed units
                    // per second along it.
                    x += _moveSpeed * Time.deltaTime * Mathf.Cos(_radians);
                    y += _moveSpeed * Time.deltaTime * Mathf.Sin(_radians);
                }
                else if((_type == "buzz" && _parent != null) ||
                    (_type == "flybabby" && _parent != null && _parent._parent != null && _parent._parent._type == "boss2")) {
                    // A buzz with a parent, or a flybabby whose grandparent is boss2, circles its
                    // parent's current position at a fixed radius.
                    LerpOrbit(0f, 1f, 1f, false, _parent.GetPosition(), 1f);
                }
                else if((_type == "flydaddy" && !_stage4) ||
                    _type == "swarmlord" ||
                    (_type == "buzz" && !_stage2 && !_stage4) ||
                    (_type == "flybabby" && !_stage2 && !_stage4)) {
                    // Free flyers spiral in toward (_posX, _posY), losing _moveSpeed / 2 radius
                    // per second. At speed 100 that is 50 units per second.
                    LerpOrbit(_moveSpeed / 2f * Time.deltaTime, 1f, 1f, true, new Vector2(), 1f);
                }
                else if(_type == "boss2") {
                    // Boss2 circles the origin with y mirrored, so it turns the opposite way to an
                    // unmirrored orbit.
                    LerpOrbit(0f, 1f, -1f, false, new Vector2(), 1f);
                }
                else if(_type == "boss3") {
                    // Mirroring both axes gives (-r cos a, -r sin a), which is the same turning
                    // direction as an unmirrored orbit but half a turn ahead.
                    LerpOrbit(0f, -1f, -1f, false, new Vector2(), 1f);
                }
                else if(_type == "boss5" && _stage2) {
                    // Boss5 speeds up as its health falls. For example, with _healthMax 300 and
                    // _health 100 (at most 150 but above 75), the factor is 2.5 on PC and 2
                    // elsewhere. _vert picks the turning direction.
                    float speed = 1f;
                    if(_health <= _healthMax * 0.25f) {
                        if(Main._platformPC) {
                            speed = 3f;
                        }
                        else {
                            speed = 2.5f;
                        }
                    }
                    else if(_health <= _healthMax * 0.5f) {
                        if(Main._platformPC) {
                            speed = 2.5f;
                        }
                        else {
                            speed = 2f;
                        }
                    }
                    else if(_health <= _healthMax * 0.75f) {
                        if(Main._platformPC) {
                            speed = 2f;
                        }
                        else {
                            speed = 1.5f;
                        }
                    }
                    LerpOrbit(0f, 1f, _vert ? 1f : -1f, false, new Vector2(), speed);
                }
                else if(_type == "boss4" ||
                    _type == "boss4clone") {
                    float radMoveSpeed = _moveSpeed;
                    if(_stage4) {
                        radMoveSpeed = _moveSpeed * 1.25f;
                    }
                    _moveTimer -= Time.deltaTime;
                    // The timer runs from _moveTime down to -_moveTime before the direction is
                    // re-rolled at random. With _moveTime 5 that happens every 10 seconds.
                    if(_moveTimer <= -_moveTime) {
                        if(Random.value > 0.5f) {
                            _vert = true;
                        }
                        else {
                            _vert = false;
                        }
                        _moveTimer = _moveTime;
                    }
                    // The radius is taken from the current distance to the origin, so this rule
                    // keeps the boss on whatever circle it already sits on.
                    float radius = (float)Math.Sqrt(Math.Pow(x, 2) + Math.Pow(y, 2));
                    if(_vert) {
                        _radians = (radMoveSpeed * Time.deltaTime + _radians * Mathf.Rad2Deg % 360) * Mathf.Deg2Rad;
                    }
                    else {
                        _radians = (-radMoveSpeed * Time.deltaTime + _radians * Mathf.Rad2Deg % 360) * Mathf.Deg2Rad;
                    }
                    x = radius * (float)Math.Cos(_radians);
                    // The negated sine makes a rising angle turn the other way from LerpOrbit.
                    // radMoveSpeed is again in degrees per second, 25% higher in _stage4.
                    y = radius * -(float)Math.Sin(_radians);
                }
                else if(_type == "boss5-2") {
                    // Boss5-2 patrols horizontally, with _vert meaning "moving left". It turns 100
                    // units short of each gutter half-width.
                    if(_vert) {
                        x -= _moveSpeed * Time.deltaTime;
                        if(x <= (-Main._gutterHalfWidth + 100)) {
                            _vert = false;
                        }
                    }
                    else {
                        x += _moveSpeed * Time.deltaTime;
                        if(x >= (Main._gutterHalfWidth - 100)) {
                            _vert = true;
                        }
                    }
                }
            }
            if(!_isDead) {
                if(!_projectile && _champion) {
                    // The badge spins at 100 degrees per second, decreasing rotation.
                    _championSprite.rotation -= 100f * Time.deltaTime;
                }
                if(Main._platformPC &&
                    _type == "slimebabby") {
                    // On PC, a slimebabby that leaves ±_movementRange gets a new target x at least
                    // 10 units inside the range.
                    if(x <= -_movementRange ||
                        x >= _movementRange) {
                        if(_movementRange != Main._gutterHalfWidth + 10f) {
                            _posX = Random.Range(-_movementRange + 10f, _movementRange - 10f);
                        }
                    }
                }
                // On PC, a parentless buzz or flydaddy, or a flybabby whose parent is not a buzz,
                // orbits until _lifeTimer runs out. It then waits in _stage4 for _moveTimer (0.5
                // from Reset) and dashes.
                if(Main._platformPC &&
                    ((_type == "buzz" && _parent == null) ||
                    (_type == "flydaddy" && _parent == null) ||
                    (_type == "flybabby" && _parent != null && _parent._type != "buzz"))) {
                    if(_stage4) {
                        _moveTimer -= Time.deltaTime;
                        if(_moveTimer <= 0f) {
                            float endX = _player._cplayerCarContainer.x;
                            float endY = _player._cplayerCarContainer.y;
                            float degrees = Mathf.Atan2(endY - this.y, endX - this.x) * 180 / Mathf.PI;
                            float radians = degrees * Mathf.Deg2Rad;
                            // The dash target is 2 × gutterHeight along the line to the player's
                            // car, taken at this moment. Speed goes ×5, and _stage2 moves the
                            // flyer into the straight-line branch.
                            _posX = x + (Main._gutterHeight * 2) * Mathf.Cos(radians);
                            _posY = y + (Main._gutterHeight * 2) * Mathf.Sin(radians);
                            _moveSpeed *= 5f;
                            _stage2 = true;
                            _stage4 = false;
                        }
                    }
                    else if(!_stage2) {
                        _lifeTimer -= Time.deltaTime;
                        if(_lifeTimer <= 0f) {
                            // _stage4 stops the orbit branches, which require it clear, so the
                            // flyer pauses until the dash starts.
                            _stage4 = true;
                        }
                    }
                }
                // On PC, swarmlord raises _stage3 every _moveTime seconds. The first time is after
                // 4 seconds, because Reset starts _moveTimer at 4. Nothing in this class clears
                // the flag.
                if(Main._platformPC &&
                    _type == "swarmlord") {
                    _moveTimer -= Time.deltaTime;
                    if(_moveTimer <= 0f) {
                        _stage3 = true;
                        _moveTimer = _moveTime;
                    }
                }
                // Projectiles spin at 4 × _moveSpeed degrees per second, with _horiz choosing the
                // direction.
                if(_projectile) {
                    if(_horiz) {
                        rotation += _moveSpeed * 4f * Time.deltaTime;
                    }
                    else {
                        rotation -= _moveSpeed * 4f * Time.deltaTime;
                    }
                }
                if(_type == "soulcagesilver" ||
                    _type == "soulcagegold") {
                    // Soulcages hop while hops remain in _lifeTimer (2, or 1 on PC). On arriving
                    // within 5 units of the target, the next target is on the opposite side of x =
                    // 0 and the same side of y = 0, and one hop is used up.
                    if(_lifeTimer > 0f && !_stage2 && Vector2.Distance(GetPosition(), new Vector2(_posX, _posY)) < 5f) {
                        float newPosX = 0f;
                        float newPosY = 0f;
                        if(x < 0f) {
                            newPosX = Random.Range(0, Main._gutterHalfWidth);
                        }
                        else {
                            newPosX = Random.Range(0, -Main._gutterHalfWidth);
                        }
                        if(y < 0f) {
                            newPosY = Random.Range(0, -Main._gutterHalfHeight);
                        }
                        else {
                            newPosY = Random.Range(0, Main._gutterHalfHeight);
                        }
                        _posX = newPosX;
                        _posY = newPosY;
                        _lifeTimer--;
                    }
                    else if(!_stage2 && _lifeTimer <= 0) {
                        _sprite._frameSpeed = _sprite._frameSpeed / 3f;
                        _initX = x;
                        _initY = y;
                        _stage2 = true;
                        _sprite._stage2 = true;
                    }
                    else if(_stage2) {
                        // In _stage2 it shakes around the anchor by an int offset of -2 to 1 on
                        // each axis. When _moveTimer (3 seconds from Reset) runs out, it raises
                        // _stage3 on itself and its sprite.
                        x = _initX + Random.Range(-2, 2);
                        y = _initY + Random.Range(-2, 2);
                        _moveTimer -= Time.deltaTime;
                        if(_moveTimer <= 0) {
                            _stage3 = true;
                            _sprite._stage3 = true;
                        }
                    }
                    // On non-PC this extra shake applies on the frame the last hop brings
                    // _lifeTimer to exactly 0, before _stage2 begins.
                    if(!_stage2 && _lifeTimer == 0f && !Main._platformPC) {
                        x = x + Random.Range(-2, 2);
                        y = y + Random.Range(-2, 2);
                    }
                }
                if(_type == "lizard" ||
                    _type == "salamander") {
                    if(Main._platformPC) {
                        // On PC a salamander that has entered _stage3 waits out _moveTimer and
                        // then lunges. The target is 2 × gutterHeight toward the player's car, its
                        // speed drops to 75%, and it moves to _stage4, so this happens once.
                        if(_stage3 && _type == "salamander") {
                            _moveTimer -= Time.deltaTime;
                            if(_moveTimer <= 0f) {
                                float endX = _player._cplayerCarContainer.x;
                                float endY = _player._cplayerCarContainer.y;
                                float degrees = Mathf.Atan2(endY - this.y, endX - this.x) * 180 / Mathf.PI;
                                float radians = degrees * Mathf.Deg2Rad;
                                _posX = x + (Main._gutterHeight * 2) * Mathf.Cos(radians);
                                _posY = y + (Main._gutterHeight * 2) * Mathf.Sin(radians);
                                if(_posX > x) {
                                    scaleX = 1f * Futile.resourceScale;
                                }
                                else {
                                    scaleX = -1f * Futile.resourceScale;
                                }
                                _moveSpeed = _moveSpeed * 0.75f;
                                _moveTimer = _moveTime;
                                _stage3 = false;
                                _stage4 = true;
                            }
                        }
                        else if(_type == "salamander" && !_stage4 && y < -Main._gutterHalfHeight + 50f) {
                            _stage3 = true;
                        }
                        // Leaving ±_movementRange retargets x to the player's car. Lizard and
                        // salamander use opposite scaleX signs for the same direction of travel.
                        if(x <= -_movementRange ||
                            x >= _movementRange) {
                            if(_movementRange != Main._gutterHalfWidth + 10f) {
                                _posX = _player._cplayerCarContainer.x;
                                if(_type == "salamander") {
                                    if(_posX > x) {
                                        scaleX = 1f * Futile.resourceScale;
                                    }
                                    else {
                                        scaleX = -1f * Futile.resourceScale;
                                    }
                                }
                                else {
                                    if(_posX > x) {
                                        scaleX = -1f * Futile.resourceScale;
                                    }
                                    else {
                                        scaleX = 1f * Futile.resourceScale;
                                    }
                                }
                            }
                        }
                    }
                    else {
                        // Non-PC lizards zigzag. A vertical leg ends after 100 units of travel
                        // from _initY, and a horizontal run is then aimed 2 × gutterWidth off to
                        // the side at the current height.
                        if(_vert) {
                            bool changed = false;
                            if((!_movingDown && y > _initY + 100) ||
                                (_movingDown && y < _initY - 100)) {
                                _vert = false;
                                changed = true;
                            }
                            if(changed) {
                                if(_movingRight) {
                                    _posX = Main._gutterWidth * 2;
                                }
                                else {
                                    _posX = -Main._gutterWidth * 2;
                                }
                                _posY = y;
                            }
                        }
                        else {
                            // A horizontal run ends at the gutter half-width. The direction flips
                            // on both the monster and its sprite, and the vertical leg is aimed 2
                            // × gutterHeight up or down per _movingDown, starting from the current
                            // y.
                            bool changed = false;
                            if((_movingRight && x >= Main._gutterHalfWidth) ||
                            (!_movingRight && x <= -Main._gutterHalfWidth)) {
                                if(_movingRight) {
                                    _movingRight = false;
                                    _sprite._movingRight = false;
                                }
                                else {
                                    _movingRight = true;
                                    _sprite._movingRight = true;
                                }
                                _vert = true;
                                changed = true;
                            }
                            if(changed) {
                                if(_movingDown) {
                                    _posY = -Main._gutterHeight * 2;
                                }
                                else {
                                    _posY = Main._gutterHeight * 2;
                                }
                                _posX = x;
                                _initY = y;
                            }
                        }
                    }
                }
                // Shock riders cycle through their stages. _stage1 loads _shotTimer and enters
                // _stage2. _stage2 counts the shot timer down and raises _stage3 on reaching
                // within 5 units of the target. _stage3 waits _moveTimer, then picks a new target
                // and clears _stage3, which returns it to _stage2.
                if(_type == "shockjockey" ||
                    _type == "stormrider") {
                    if(_stage3) {
                        _moveTimer -= Time.deltaTime;
                        if(_moveTimer <= 0f) {
                            // The new target lies in the opposite x half, at least 100 from
                            // centre. It also lies in the opposite y half, at least 100 from
                            // centre and 50 inside the gutter edge.
                            float newPosX = _posX < 0f ? Random.Range(-Main._gutterHalfWidth, -100) : Random.Range(100, Main._gutterHalfWidth);
                            float newPosY = _posY < 0f ? Random.Range(100, Main._gutterHalfHeight - 50) : Random.Range(-Main._gutterHalfHeight + 50, -100);
                            _posX = newPosX;
                            _posY = newPosY;
                            _moveTimer = _moveTime;
                            _stage3 = false;
                        }
                    }
                    else if(_stage2) {
                        _shotTimer -= Time.deltaTime;
                        if(Vector2.Distance(GetPosition(), new Vector2(_posX, _posY)) < 5f) {
                            _stage3 = true;
                        }
                    }
                    else if(_stage1) {
                        _shotTimer = _shotSpeed;
                        _stage2 = true;
                        _sprite._stage2 = true;
                    }
                }
                if(_type == "novawasp" ||
                    _type == "novabeetle") {
                    // Non-PC nova insects fly for _moveTime seconds while the timer is at or above
                    // 0, then pause as it runs down to -_moveTime. After that they retarget to the
                    // opposite x half and same y half and turn the sprite to face the target.
                    if(!Main._platformPC) {
                        _moveTimer -= Time.deltaTime;
                        if(_moveTimer <= -_moveTime) {
                            _posX = x < 0f ? Random.Range(0, Main._gutterHalfWidth) : Random.Range(0, -Main._gutterHalfWidth);
                            _posY = y < 0f ? Random.Range(0, -Main._gutterHalfHeight) : Random.Range(0, Main._gutterHalfHeight);
                            _moveTimer = _moveTime;
                            if(_posX > x && _sprite.scaleX == 1f * Futile.resourceScale) {
                                _sprite.scaleX = -1f * Futile.resourceScale;
                            }
                            else if(_posX < x && _sprite.scaleX == -1f * Futile.resourceScale) {
                                _sprite.scaleX = 1f * Futile.resourceScale;
                            }
                        }
                    }
                    else {
                        // On PC the timer instead counts distance. The insect sweeps sideways at a
                        // quarter of _moveSpeed and reverses after 45 units. At speed 225 that is
                        // 56.25 units per second, reversing about every 0.8 seconds.
                        float speed = Time.deltaTime * _moveSpeed / 4f;
                        if(_horiz) {
                            x += speed;
                            if(_sprite.scaleX == 1f * Futile.resourceScale) {
                                _sprite.scaleX = -1f * Futile.resourceScale;
                            }
                        }
                        else {
                            x -= speed;
                            if(_sprite.scaleX == -1f * Futile.resourceScale) {
                                _sprite.scaleX = 1f * Futile.resourceScale;
                            }
                        }
                        _moveTimer += speed;
                        if(_moveTimer >= 45f) {
                            if(_horiz) {
                                _horiz = false;
                            }
                            else {
                                _horiz = true;
                            }
                            _moveTimer = 0f;
                        }
                    }
                    // On both platforms it also bobs vertically at a quarter of _moveSpeed,
                    // reversing after 30 units, with _effectTimer as the distance counter.
                    float speed2 = Time.deltaTime * _moveSpeed / 4f;
                    if(_vert) {
                        y += speed2;
                    }
                    else {
                        y -= speed2;
                    }
                    _effectTimer += speed2;
                    if(_effectTimer >= 30f) {
                        if(_vert) {
                            _vert = false;
                        }
                        else {
                            _vert = true;
                        }
                        _effectTimer = 0f;
                    }
                }
                // Hit-flash for bosses and boss4clone. Setting _flash while _flashCount is 0
                // starts the sequence: the sprite is tinted, then it alternates with white every
                // _flashSpeed (0.05 s). Each return to the flash colour uses one of 3 counts, and
                // after the last one the sprite settles back to white, or cyan for the clone.
                if(_boss ||
                    _type == "boss4clone") {
                    Color flashColor = _flashColor;
                    // Boss3 flashes cyan until it reaches _stage2 or _stage3.
                    if(_type == "boss3" && !_stage2 && !_stage3) {
                        flashColor = new CColor("cyan", 1f).color;
                    }
                    if(_flash && _flashCount <= 0) {
                        _flash = false;
                        _flashCount = 3;
                        // Only children whose runtime type name is exactly CMonsterSprite or
                        // FSprite are tinted. That includes the badge and the pinned sprite, but
                        // not the colliders.
                        for(int i = GetChildCount() - 1; i >= 0; i--) {
                            if(GetChildAt(i).GetType().ToString() == "CMonsterSprite" ||
                                GetChildAt(i).GetType().ToString() == "FSprite") {
                                ((FSprite)GetChildAt(i)).color = flashColor;
                            }
                        }
                        _flashTimer = _flashSpeed;
                    }
                    if(_flashTimer > 0f) {
                        _flashTimer -= Time.deltaTime;
                        // Each expiry with counts left toggles the colour. The timer is then
                        // reloaded so the next toggle follows after another _flashSpeed.
                        if(_flashTimer <= 0f && _flashCount > 0) {
                            if(_flash) {
                                for(int i = GetChildCount() - 1; i >= 0; i--) {
                                    if(GetChildAt(i).GetType().ToString() == "CMonsterSprite" ||
                                        GetChildAt(i).GetType().ToString() == "FSprite") {
                                        ((FSprite)GetChildAt(i)).color = flashColor;
                                    }
                                }
                                _flash = false;
                                _flashCount--;
                            }
                            else {
                                for(int i = GetChildCount() - 1; i >= 0; i--) {
                                    if(GetChildAt(i).GetType().ToString() == "CMonsterSprite" ||
                                        GetChildAt(i).GetType().ToString() == "FSprite")
                                        ((FSprite)GetChildAt(i)).color = new CColor("white", 1f).color;
                                }
                                _flash = true;
                            }
                            _flashTimer = _flashSpeed;
                        }
                    }
                    else if(_type == "boss4clone") {
                        for(int i = GetChildCount() - 1; i >= 0; i--) {
                            if(GetChildAt(i).GetType().ToString() == "CMonsterSprite") {
                                ((FSprite)GetChildAt(i)).color = new CColor("cyan", 1f).color;
                            }
                        }
                    }
                    else {
                        for(int i = GetChildCount() - 1; i >= 0; i--) {
                            if(GetChildAt(i).GetType().ToString() == "CMonsterSprite" ||
                                GetChildAt(i).GetType().ToString() == "FSprite") {
                                ((FSprite)GetChildAt(i)).color = new CColor("white", 1f).color;
                            }
                        }
                    }
                }
            }
        }
        // Always called, even while paused or inactive, so Futile still redraws the container and
        // its children.
        base.Redraw(shouldForceDirty, shouldUpdateDepth);
    }
}
