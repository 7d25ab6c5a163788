/*
 * Models one projectile as a container holding an invisible collision sprite and a visible bullet
 * sprite, with per-type stats set in Reset. Reset must run after _type changes: it reloads damage,
 * speed, radius, timers, colour and particle name, then passes the type to both children and
 * resets them. It also clears _player, so a caller that needs an owner must set it afterwards.
 * Each Redraw, while the game is unpaused and _active is true, picks a movement mode by type:
 * straight flight along _radians, homing with LerpStraight, or circling the player with LerpOrbit.
 */
using System;
using System.Linq;
using UnityEngine;

public class CBullet : FContainer
{
    public float _radians { get; set; }
    public bool _canCollide { get; set; }
    public string _type { get; set; }
    public float _damage { get; set; }
    public float _radius { get; set; }
    public float _speed { get; set; }
    public float _trailGap { get; set; }
    public float _trailTimer { get; set; }
    public bool _active { get; set; }
    public float _id { get; set; }
    public float _lifeTimer { get; set; }
    public float _moveTimer { get; set; }
    public CBulletSprite _sprite { get; set; }
    public CBulletCollider _collider { get; set; }
    public Color _colorEffect { get; set; }
    public string _particleType { get; set; }
    public CPlayer _player { get; set; }
    public CMonster _monster { get; set; }
    public bool _deflected { get; set; }

    public CBullet(float radians = 0, string type = "normal")
    {
        _sprite = new CBulletSprite(type);
        _collider = new CBulletCollider(type);
        // The collider is added before the sprite, so the sprite sits later in the child list.
        AddChild(_collider);
        AddChild(_sprite);
        _canCollide = false;
        _type = type;
        _radius = 0.0f;
        // Reset, called below, overwrites these defaults; it sets _trailGap to 0 unless the type
        // supplies one.
        _trailGap = 0.02f;
        _trailTimer = 0.0f;
        _active = false;
        _id = 0.0f;
        _particleType = string.Empty;
        _player = null;
        _lifeTimer = 0.0f;
        _moveTimer = 0.0f;
        _monster = null;
        _deflected = false;
        Reset();
        // _radians is assigned after Reset, which neither reads nor changes it.
        _radians = radians;
    }

    public void Reset()
    {
        // These fields are cleared first because only some types set them. A type not listed below
        // keeps its previous damage, speed, colour and particle name.
        _radius = 0.0f;
        _trailGap = 0.0f;
        _lifeTimer = 0.0f;
        _moveTimer = 0.0f;
        _monster = null;
        _deflected = false;

        if (_type == "normal")
        {
            _damage = 0.65f;
            _speed = 700.0f;
            _colorEffect = new CColor("pink-light", 1.0f).color;
            _particleType = "pink";
        }
        else if (_type == "4stars")
        {
            _damage = 0.975f;
            _speed = 700.0f;
            _colorEffect = new CColor("green", 1.0f).color;
            _particleType = "green";
        }
        else if (_type == "5stars")
        {
            _damage = 0.65f * 2.0f;
            _speed = 700.0f;
            _colorEffect = new CColor("cyan", 1.0f).color;
            _particleType = "cyan";
        }
        else if (_type == "6stars")
        {
            _damage = 1.625f;
            _speed = 700.0f;
            _colorEffect = new CColor("yellow", 1.0f).color;
            _particleType = "yellow";
        }
        else if (_type == "7stars")
        {
            _damage = 1.95f;
            _speed = 700.0f;
            _colorEffect = new CColor("purple-pink", 1.0f).color;
            _particleType = "purple";
        }
        else if (_type == "spread")
        {
            _damage = 1.0f;
            _speed = 500.0f;
            _colorEffect = new CColor("orange", 1.0f).color;
            _particleType = "orange";
        }
        else if (_type == "minigun")
        {
            _damage = 1.0f;
            _speed = 1500.0f;
            _colorEffect = new CColor("green", 1.0f).color;
            _particleType = "green";
        }
        else if (_type == "plasma")
        {
            _damage = 3.0f;
            _speed = 600.0f;
            _colorEffect = new CColor("blue-light", 1.0f).color;
            _particleType = "cyan";
        }
        else if (_type == "missile")
        {
            _damage = 3.0f;
            _radius = 200.0f;
            _speed = 800.0f;
            _trailGap = 0.01f;
            _colorEffect = new CColor("yellow", 1.0f).color;
            _particleType = "yellow";
        }
        else if (_type == "laser")
        {
            _damage = 3.0f;
            _speed = 6000.0f;
            _colorEffect = new CColor("purple", 1.0f).color;
            _particleType = "purpledark";
        }
        else if (_type == "nuke")
        {
            _damage = 50.0f;
            _radius = 350.0f;
            _speed = 800.0f;
            _trailGap = 0.02f;
            _colorEffect = new CColor("lime", 1.0f).color;
            _particleType = "lime";
        }
        else if (_type == "burst")
        {
            _damage = 0.75f;
            _speed = 1250.0f;
            _colorEffect = new CColor("orange", 1.0f).color;
            _particleType = "orange";
        }
        else if (_type == "prox")
        {
            _damage = 10.0f;
            _radius = 150f;
            _speed = 500.0f;
            _lifeTimer = 10.0f;
            // Prox bullets travel for a random 0.25 to 0.75 seconds and then stay put, since
            // Redraw moves them only while _moveTimer is positive.
            _moveTimer = UnityEngine.Random.Range(0.25f, 0.75f);
            _colorEffect = new CColor("pink", 1.0f).color;
            _particleType = "pink";
        }
        else if (_type == "swarmer")
        {
            _damage = 10.0f;
            _radius = 150f;
            _speed = 550.0f;
            // Swarmers fly straight for this half second, then home on a monster chosen in Redraw.
            _lifeTimer = 0.5f;
            _trailGap = 0.02f;
            _colorEffect = new CColor("magenta", 1.0f).color;
            _particleType = "pink";
        }
        else if (_type == "sentry")
        {
            _damage = 0.65f;
            _speed = 1250.0f;
            _colorEffect = new CColor("blue", 1.0f).color;
            _particleType = "bluelight";
        }
        else if (_type == "polaris")
        {
            _damage = 10.0f;
            _radius = 150f;
            _speed = 550.0f;
            _lifeTimer = 0.5f;
            _trailGap = 0.02f;
            _colorEffect = new CColor("cyan", 1.0f).color;
            _particleType = "bluelight";
        }
        else if (_type == "orbital")
        {
            _damage = 10.0f;
            // For orbital, _radius is the orbit distance from the player car used by LerpOrbit. It
            // is also the range at which the bullet stops flying outward.
            _radius = 150f;
            _speed = 300.0f;
            _lifeTimer = 10.0f;
            // Orbital bullets fly outward for up to a quarter second, then switch to orbiting.
            _moveTimer = 0.25f;
            _colorEffect = new CColor("cyan", 1.0f).color;
            _particleType = "bluelight";
        }

        _collider._type = _type;
        _collider.Reset();
        _sprite._type = _type;
        _sprite.Reset();
        _player = null;
    }

    private void LerpStraight()
    {
        // Aims at the monster position plus its collider offset.
        Vector2 target = new Vector2(_monster.GetPosition().x + _monster._collider.x, _monster.GetPosition().y + _monster._collider.y);
        float distance = Vector2.Distance(GetPosition(), target);
        float distCovered = ((Time.deltaTime) * _speed);
        // This is the step as a share of the remaining distance: distance 100, speed 550 and
        // deltaTime 0.02 give a step of 11 units, a fraction of 0.11. Vector2.Lerp clamps the
        // fraction at 1, so a step longer than the gap lands exactly on the target.
        float fracjourney = distCovered / distance;
        Vector2 _point = Vector2.Lerp(new Vector2(x, y), target, fracjourney);
        // The x difference is negated to match straight flight in Redraw, where x moves by
        // -cos(_radians). This keeps the heading if homing stops.
        _radians = Mathf.Atan2(_point.y - y, x - _point.x);
        SetPosition(_point);
    }

    private void LerpOrbit(float shrink = 0.0f, float flipX = 1.0f, float flipY = 1.0f, bool followPlayer = true, Vector2 followCenter = default(Vector2), float speedAdjust = 1.0f)
    {
        if (followPlayer)
        {
            followCenter.x = _player._cplayerCarContainer.x;
            followCenter.y = _player._cplayerCarContainer.y;
        }
        // _speed acts as degrees per second here: the angle is converted to degrees, wrapped with
        // % 360, advanced, and converted back. At 300 with deltaTime 0.02 it gains 6 degrees per
        // call.
        _radians = (_speed * speedAdjust * Time.deltaTime + (_radians) * Mathf.Rad2Deg % 360) * Mathf.Deg2Rad;
        x = followCenter.x + _radius * flipX * (float)Math.Cos(_radians);
        y = followCenter.y + _radius * flipY * (float)Math.Sin(_radians);
    }

    public override void Redraw(bool shouldForceDirty, bool shouldUpdateDepth)
    {
        // Redraw requires the current page to be a CPage_Game, as it casts the page to one.
        if (((CPage_Game)Main.instance.Current_Page())._isPaused == false && _active)
        {
            if (_type == "prox" || _type == "swarmer")
            {
                if (_lifeTimer > 0.0f)
                {
                    _lifeTimer -= Time.deltaTime;
                }
                if (_moveTimer > 0.0f)
                {
                    _moveTimer -= Time.deltaTime;
                }
            }
            else if (_type == "orbital")
            {
                if (_lifeTimer > 0.0f)
                {
                    _lifeTimer -= Time.deltaTime;
                }
                // Once the orbital is farther from the player car than _radius, its outward flight
                // ends even if _moveTimer had time left.
                if (Vector2.Distance(GetPosition(), _player._cplayerCarContainer.GetPosition()) > _radius)
                {
                    _moveTimer = 0.0f;
                }
            }
            if (_type == "swarmer" && _lifeTimer <= 0.0f)
            {
                // A swarmer whose target is missing or dead picks a random monster. Integer
                // Random.Range excludes its upper bound, so any index from 0 to Count-1 can be
                // chosen.
                if (_monster == null || _monster._isDead)
                {
                    if (((CPage_Game)Main.instance.Current_Page())._cmonsters.Count > 0)
                    {
                        _monster = ((CPage_Game)Main.instance.Current_Page())._cmonsters[UnityEngine.Random.Range(0, ((CPage_Game)Main.instance.Current_Page())._cmonsters.Count)];
                    }
                }
            }
            if (_type == "swarmer" || _type == "polaris")
            {
                // Swarmers and polaris spin at three times their speed value per second.
                rotation += (_speed * 3 * Time.deltaTime);
            }
            // Homing also needs the target to be active and alive; otherwise the swarmer falls
            // through to straight flight below.
            if (_type == "swarmer" && _lifeTimer <= 0.0f && _monster != null && _monster._active && !_monster._isDead)
            {
                LerpStraight();
            }
            else if (_type == "orbital")
            {
                if (_moveTimer > 0.0f)
                {
                    x += _speed * Time.deltaTime * -(float)Math.Cos(_radians);
                    y += _speed * Time.deltaTime * (float)Math.Sin(_radians);
                }
                else
                {
                    LerpOrbit(0.0f, 1.0f, 1.0f, true, default(Vector2), 1.0f);
                }
            }
            else if (_type != "prox" || _moveTimer > 0.0f)
            {
                // All other types fly straight; prox moves only while its _moveTimer is positive.
                x += _speed * Time.deltaTime * -(float)Math.Cos(_radians);
                y += _speed * Time.deltaTime * (float)Math.Sin(_radians);
            }
        }
        base.Redraw(shouldForceDirty, shouldUpdateDepth);
    }
}
