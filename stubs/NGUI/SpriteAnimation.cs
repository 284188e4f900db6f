// Stand-in for NGUI (Tasharen Entertainment), the game's modified UISpriteAnimation: shows the
// sprites of its atlas whose names start with namePrefix, one after another at framesPerSecond on
// the frame clock; it stops after one pass, or with loop after loopCount passes (0: never). With
// no frames (the art is blank) there is nothing to play and it is not playing.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] protected int mFPS = 30;
    [SerializeField] protected string mPrefix = string.Empty;
    [SerializeField] protected bool mLoop = true;
    [SerializeField] protected int mLoopCount;

    protected UISprite mSprite;
    protected float mDelta;
    protected int mIndex;
    protected bool mActive = true;
    protected List<string> mSpriteNames = new List<string>();

    int mLoops;

    public int framesPerSecond
    {
        get { return mFPS; }
        set { mFPS = value; }
    }

    public string namePrefix
    {
        get { return mPrefix; }
        set
        {
            if (mPrefix == value) return;
            mPrefix = value ?? string.Empty;
            RebuildSpriteList();
        }
    }

    public bool loop
    {
        get { return mLoop; }
        set { mLoop = value; }
    }

    /// <summary>The passes a looping animation makes before it stops; 0 for no end.</summary>
    public int loopCount
    {
        get { return mLoopCount; }
        set { mLoopCount = value; }
    }

    public bool isPlaying { get { return mActive; } }

    public virtual void Start()
    {
        RebuildSpriteList();
        if (mSpriteNames.Count == 0) mActive = false;
    }

    void Update()
    {
        if (!mActive || mSpriteNames.Count == 0 || mFPS <= 0) return;
        mDelta += Time.deltaTime;
        float rate = 1f / mFPS;
        while (mActive && mDelta >= rate)
        {
            mDelta -= rate;
            if (++mIndex >= mSpriteNames.Count)
            {
                mLoops++;
                if (!mLoop || (mLoopCount > 0 && mLoops >= mLoopCount))
                {
                    mIndex = mSpriteNames.Count - 1;
                    mActive = false;
                    break;
                }
                mIndex = 0;
            }
            if (mSprite != null) mSprite.spriteName = mSpriteNames[mIndex];
        }
    }

    /// <summary>The frames: the atlas sprites whose names start with the prefix.</summary>
    protected void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();
        if (mSprite != null && mSprite.atlas != null) mSpriteNames.AddRange(mSprite.atlas.GetListOfSprites(mPrefix));
    }

    /// <summary>Plays from the first frame.</summary>
    public void Reset()
    {
        mIndex = 0;
        mLoops = 0;
        mDelta = 0f;
        mActive = mSpriteNames.Count > 0;
        if (mSprite != null && mSpriteNames.Count > 0) mSprite.spriteName = mSpriteNames[0];
    }

    /// <summary>Stops at the frame shown.</summary>
    public void StopAnimation()
    {
        mActive = false;
    }
}
