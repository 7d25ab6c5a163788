/*
 * Builds a button whose face cycles through numbered atlas frames, with an optional second frame
 * set used while _alt is true. The constructor looks up every frame name once and stores the
 * results in arrays. On each Redraw, _frameTimer counts down; when it runs out, the button steps
 * to the next frame and copies it into the sprite and into both the up and down elements, so
 * pressing does not change the picture. Both sequences share one timer, so toggling _alt keeps the
 * time left on the current frame.
 */
using UnityEngine;

public class CAnimatedButton : FButton
{
    /// <summary>
    /// Length of _frameElements. For ping-pong it includes the return leg, which leaves out the
    /// first and last frames.
    /// </summary>
    int _numFramesTotal;
    int _frameIndex;
    FAtlasElement[] _frameElements;

    int _numFramesTotalAlt;
    int _frameIndexAlt;
    FAtlasElement[] _frameElementsAlt;

    public int _numFrames;
    public string _spriteUpName;
    public bool _animationLoop;
    public bool _animationPingPong;
    public float _frameSpeed;
    public float _frameTimer;
    public int _altNumFrames;
    public string _altSpriteName;
    public bool _alt { get; set; }

    public CAnimatedButton(int numFrames, string spriteUpName, bool animationLoop, bool animationPingPong, float frameSpeed, int altNumFrames = 0, string altSpriteName = "")
        : base("blank")
    {
        _numFrames = numFrames;
        _spriteUpName = spriteUpName;
        _animationLoop = animationLoop;
        _animationPingPong = animationPingPong;
        _frameSpeed = frameSpeed;
        _alt = false;
        _altNumFrames = altNumFrames;
        _altSpriteName = altSpriteName;

        FAtlasManager atlasManager = Futile.atlasManager;
        int arrayIndex = 0;
        // A single frame takes precedence over ping-pong, so numFrames 1 always gives a
        // one-element array holding spriteUpName + "-1".
        if (_numFrames == 1)
        {
            _numFramesTotal = _numFrames;
            _frameElements = new FAtlasElement[_numFramesTotal];
            _frameElements[0] = atlasManager.GetElementWithName(_spriteUpName + "-1");
        }
        else if (_animationPingPong)
        {
            // Ping-pong plays forward then back without repeating the ends: numFrames 4 gives 4 +
            // 2 = 6 entries, frames 1,2,3,4,3,2, and the wrap returns to 1.
            _numFramesTotal = _numFrames + (_numFrames - 2);
            _frameElements = new FAtlasElement[_numFramesTotal];
            for (int i = 0; i < _numFrames; i++)
            {
                _frameElements[arrayIndex] = atlasManager.GetElementWithName(_spriteUpName + "-" + (i + 1));
                arrayIndex++;
            }
            for (int i = _numFrames - 1; i > 1; i--)
            {
                _frameElements[arrayIndex] = atlasManager.GetElementWithName(_spriteUpName + "-" + (i));
                arrayIndex++;
            }
        }
        else
        {
            _numFramesTotal = _numFrames;
            _frameElements = new FAtlasElement[_numFrames];
            for (int i = 0; i < _numFrames; i++)
            {
                _frameElements[arrayIndex] = atlasManager.GetElementWithName(_spriteUpName + "-" + (i + 1));
                arrayIndex++;
            }
        }

        // Alternate frames are built only when altNumFrames is above zero. They follow the same
        // ping-pong setting as the main set but have no single-frame branch.
        if (_altNumFrames > 0)
        {
            arrayIndex = 0;
            if (_animationPingPong)
            {
                _numFramesTotalAlt = _altNumFrames + (_altNumFrames - 2);
                _frameElementsAlt = new FAtlasElement[_numFramesTotalAlt];
                for (int i = 0; i < _altNumFrames; i++)
                {
                    _frameElementsAlt[arrayIndex] = atlasManager.GetElementWithName(_altSpriteName + "-" + (i + 1));
                    arrayIndex++;
                }
                for (int i = _altNumFrames - 1; i > 1; i--)
                {
                    _frameElementsAlt[arrayIndex] = atlasManager.GetElementWithName(_altSpriteName + "-" + (i));
                    arrayIndex++;
                }
            }
            else
            {
                _numFramesTotalAlt = _altNumFrames;
                _frameElementsAlt = new FAtlasElement[_altNumFrames];
                for (int i = 0; i < _altNumFrames; i++)
                {
                    _frameElementsAlt[arrayIndex] = atlasManager.GetElementWithName(_altSpriteName + "-" + (i + 1));
                    arrayIndex++;
                }
            }
        }
    }

    public override void Redraw(bool shouldForceDirty, bool shouldUpdateDepth)
    {
        if (!_alt)
        {
            if (_numFramesTotal == 1)
            {
                sprite.element = _frameElements[0];
            }
            else
            {
                // _frameTimer starts at zero, so the first Redraw already advances to index 1.
                // Index 0 is shown again only after a wrap.
                _frameTimer -= Time.deltaTime;
                if (_frameTimer <= 0.0f)
                {
                    _frameIndex = (_frameIndex + 1) % _numFramesTotal;
                    sprite.element = _frameElements[_frameIndex];
                    _upElement = _frameElements[_frameIndex];
                    _downElement = _frameElements[_frameIndex];
                    _frameTimer = _frameSpeed;
                }
            }
        }
        else
        {
            // This branch indexes _frameElementsAlt and takes the modulo by _numFramesTotalAlt,
            // both of which the constructor sets only when altNumFrames was above zero.
            _frameTimer -= Time.deltaTime;
            if (_frameTimer <= 0.0f)
            {
                _frameIndexAlt = (_frameIndexAlt + 1) % _numFramesTotalAlt;
                sprite.element = _frameElementsAlt[_frameIndexAlt];
                _upElement = _frameElementsAlt[_frameIndexAlt];
                _downElement = _frameElementsAlt[_frameIndexAlt];
                _frameTimer = _frameSpeed;
            }
        }
        base.Redraw(shouldForceDirty, shouldUpdateDepth);
    }
}
