/*
 * Gives each bullet type an invisible collision shape by choosing an atlas element and vertical
 * offset for the current _type. CBullet reruns this choice through Reset whenever it changes the
 * type.
 */
using UnityEngine;

public class CBulletCollider : FSprite
{
    public string _type { get; set; }

    public CBulletCollider(string type = "normal")
        : base("blank")
    {
        _type = type;
        Reset();
    }

    public void Reset()
    {
        FAtlasManager atlasManager = Futile.atlasManager;
        // The normal and star-ranked types share one shape and offset.
        if (_type == "normal" || _type == "4stars" || _type == "5stars" || _type == "6stars" || _type == "7stars")
        {
            element = atlasManager.GetElementWithName("collision-normal-1");
            y = 15f;
        }
        else if (_type == "spread")
        {
            element = atlasManager.GetElementWithName("collision-spread-1");
        }
        else if (_type == "minigun")
        {
            element = atlasManager.GetElementWithName("collision-minigun-1");
            y = 15f;
        }
        else if (_type == "plasma")
        {
            element = atlasManager.GetElementWithName("collision-plasma-1");
        }
        else if (_type == "missile")
        {
            element = atlasManager.GetElementWithName("collision-missile-1");
            y = 12f;
        }
        else if (_type == "laser")
        {
            // do nothing
        }
        else if (_type == "nuke")
        {
            element = atlasManager.GetElementWithName("collision-nuke-1");
            y = 2f;
        }
        else if (_type == "burst")
        {
            // Burst and sentry reuse the minigun shape and offset.
            element = atlasManager.GetElementWithName("collision-minigun-1");
            y = 15f;
        }
        else if (_type == "prox")
        {
            element = atlasManager.GetElementWithName("collision-prox-1");
        }
        else if (_type == "swarmer")
        {
            element = atlasManager.GetElementWithName("collision-swarmer-1");
        }
        else if (_type == "sentry")
        {
            element = atlasManager.GetElementWithName("collision-minigun-1");
            y = 15f;
        }
        else if (_type == "polaris")
        {
            element = atlasManager.GetElementWithName("collision-swarmer-1");
        }
        else if (_type == "orbital")
        {
            element = atlasManager.GetElementWithName("collision-prox-1");
        }
        // Alpha is forced to zero, so the shape is never seen. Laser, and any unlisted type, keeps
        // its current element, which is "blank" on a fresh collider. Types that set no y keep the
        // offset they already had.
        alpha = 0.0f;
    }
}
