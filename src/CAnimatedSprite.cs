/*
 * Plays a numbered atlas animation on a sprite, with an optional start delay, fade-out,
 * self-removal, drift and spin. Reset turns the frame names into _frameElements. Redraw, gated by
 * the page state, first waits out the delay, then applies fading or end-of-run removal, advances
 * frames on _frameTimer, and finally moves and rotates the sprite. Removal only sets _remove and
 * zero alpha; detaching the sprite is left to whoever reads that flag.
 */
using System;
using System.Linq;
using UnityEngine;

public class CAnimatedSprite : FSprite
{
    int _numFramesTotal;
    int _frameIndex;
    FAtlasElement[] _frameElements;
    float _frameTimer;
    public bool _reverse;
    float _delay;
    bool _delayOn;
    public float _speedX;
    public float _speedY;
    float _spin;

    public int _numFrames { get; set; }
    public string _spriteName { get; set; }
    public bool _animationLoop { get; set; }
    public bool _animationPingPong { get; set; }
    public float _frameSpeed { get; set; }
    public bool _fadeOut { get; set; }
    public float _fadeSpeed { get; set; }
    public float _fadeAmount { get; set; }
    public bool _permanent { get; set; }
    public int _startFrame { get; set; }
    public bool _active { get; set; }
    public bool _playPaused;
    public float _scale { get; set; }
    public bool _freeze { get; set; }
    public bool _setSize;
    public bool _remove;

    public CAnimatedSprite(int numFrames, string spriteName, bool animationLoop, bool animationPingPong, float frameSpeed, Color tint, bool fadeOut = false, float fadeSpeed = 0.0f, float fadeAmount = 0.0f, float scale = 1.0f, bool reverse = false, bool permanent = false, float delay = 0.0f, int startFrame = 0, float speedX = 0.0f, float speedY = 0.0f, bool playPaused = false, float spin = 0.0f)
        : base("blank")
    {
        _numFramesTotal = 0;
        _frameIndex = 0;
        _frameElements = null;
        _numFrames = numFrames;
        _spriteName = spriteName;
        _animationLoop = animationLoop;
        _animationPingPong = animationPingPong;
        _frameSpeed = frameSpeed;
        _frameTimer = 0.0f;
        _remove = false;
        _fadeOut = fadeOut;
        _fadeSpeed = fadeSpeed;
        _fadeAmount = fadeAmount;
        _scale = scale;
        _reverse = reverse;
        _permanent = permanent;
        color = tint;
        _freeze = false;
        _delay = delay;
        // A delay of zero, the default, still turns the delay phase on, so the first Redraw shows
        // frame 0 and only clears the flag. A negative delay skips the phase.
        if (_delay >= 0.0f)
        {
            _delayOn = true;
        }
        _startFrame = startFrame;
        _playPaused = playPaused;
        _active = true;
        _speedX = speedX;
        _speedY = speedY;
        _spin = spin;
        Reset();
    }

    public void Reset()
    {
        FAtlasManager atlasManager = Futile.atlasManager;
        int arrayIndex = 0;
        _numFramesTotal = 0;
        _frameIndex = 0;
        _frameElements = null;
        _frameTimer = 0.0f;
        _remove = false;
        _freeze = false;
        rotation = 0.0f;
        alpha = 1.0f;
        // _startFrame counts from 1: both 0 and 1 start at "-1", and _startFrame 3 with four
        // frames gives names -3 to -6.
        int startFrame = _startFrame;
        if (startFrame > 0)
        {
            startFrame--;
        }
        if (_animationPingPong)
        {
            // With four frames starting at -3, ping-pong plays -3,-4,-5,-6,-5,-4.
            _numFramesTotal = _numFrames + (_numFrames - 2);
            _frameElements = new FAtlasElement[_numFramesTotal];
            for (int i = 0; i < _numFrames; i++)
            {
                _frameElements[arrayIndex] = atlasManager.GetElementWithName(_spriteName + "-" + (i + startFrame + 1));
                arrayIndex++;
            }
            for (int i = _numFrames - 1; i > 1; i--)
            {
                _frameElements[arrayIndex] = atlasManager.GetElementWithName(_spriteName + "-" + (i + startFrame));
                arrayIndex++;
            }
        }
        else
        {
            _numFramesTotal = _numFrames;
            _frameElements = new FAtlasElement[_numFrames];
            for (int i = 0; i < _numFrames; i++)
            {
                _frameElements[arrayIndex] = atlasManager.GetElementWithName(_spriteName + "-" + (i + startFrame + 1));
                arrayIndex++;
            }
        }
        // The first frame is shown before the array is reversed. A reversed animation therefore
        // starts on the unreversed first frame until it advances or ResetIndex runs.
        element = _frameElements[0];
        // A single-frame sprite is scaled here and its timer primed, because Redraw updates the
        // scale only when a frame advances.
        if (_numFrames == 1)
        {
            scale = (_scale * Futile.resourceScale);
            _frameTimer = _frameSpeed;
        }
        if (_reverse)
        {
            Array.Reverse(_frameElements);
        }
    }

    public void ResetIndex()
    {
        _frameIndex = 0;
        element = _frameElements[_frameIndex];
    }

    public override void Redraw(bool shouldForceDirty, bool shouldUpdateDepth)
    {
        // Because && binds tighter than ||, this reads: title page, or unpaused game page, or
        // _playPaused. With _playPaused set, the sprite animates on any page, including while the
        // game is paused.
        if (Main.instance.Current_PageType() == PageType.CPage_Title || (Main.instance.Current_PageType() == PageType.CPage_Game && ((CPage_Game)Main.instance.Current_Page())._isPaused == false || _playPaused == true))
        {
            if (_active)
            {
                if (_delayOn)
                {
                    // While delayed, the sprite holds frame 0, and the call that ends the delay
                    // still skips fading and frame advance. Drift and spin below run during the
                    // delay too.
                    _delay -= Time.deltaTime;
                    if (_delay <= 0.0f)
                    {
                        _delayOn = false;
                    }
                    element = _frameElements[0];
                }
                else
                {
                    if (_fadeOut)
                    {
                        // _fadeSpeed is spent as a countdown before fading begins. After that,
                        // alpha drops by _fadeAmount on every Redraw rather than per second, so a
                        // value of 0.1 empties it in ten calls.
                        _fadeSpeed -= Time.deltaTime;
                        if (_fadeSpeed <= 0.0f)
                        {
                            alpha -= _fadeAmount;
                        }
                        if (alpha <= 0.0f)
                        {
                            alpha = 0.0f;
                            _remove = true;
                        }
                    }
                    else if (_animationLoop == false && _animationPingPong == false && _frameIndex + 1 == _numFramesTotal && _permanent == false)
                    {
                        // A one-shot animation is hidden and flagged on the first Redraw that
                        // finds it on its last frame. Looping and ping-pong sprites never end this
                        // way.
                        alpha = 0.0f;
                        _remove = true;
                    }
                    if (_freeze == false)
                    {
                        // Permanent sprites stop advancing once they reach the last frame and stay
                        // on it.
                        if (_permanent == false || (_permanent == true && _frameIndex + 1 < _numFramesTotal))
                        {
                            _frameTimer -= Time.deltaTime;
                            if (_frameTimer <= 0.0f)
                            {
                                _frameIndex = (_frameIndex + 1) % _numFramesTotal;
                                element = _frameElements[_frameIndex];
                                if (_setSize)
                                {
                                    height = _scale;
                                }
                                else
                                {
                                    scaleY = (_scale * Futile.resourceScale);
                                    // scaleX takes the size of scaleY but keeps its own sign, so a
                                    // mirrored sprite stays mirrored: scaleX -1, _scale 2 and
                                    // resourceScale 0.5 give scaleY 1 and scaleX -1.
                                    scaleX = scaleX < 0 ? -scaleY : scaleY;
                                }
                                _frameTimer = _frameSpeed;
                            }
                        }
                    }
                }
                if (_speedX != 0.0f)
                {
                    x += (_speedX * Time.deltaTime);
                }
                if (_speedY != 0.0f)
                {
                    y += (_speedY * Time.deltaTime);
                }
                if (_spin != 0.0f)
                {
                    rotation += (_spin * Time.deltaTime);
                }
            }
        }
        base.Redraw(shouldForceDirty, shouldUpdateDepth);
    }
}
