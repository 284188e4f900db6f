/*
 * Serializable sprite animation settings: frame name prefixes, frame rate and loop count.
 */
using System;
using UnityEngine;

[Serializable]
public class SpriteAniInfo
{
    public string[] _namePrefix;
    public int _frameRate;
    public int _loopCount;
}
