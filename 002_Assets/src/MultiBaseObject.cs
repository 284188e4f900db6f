/*
 * A board piece that covers several cells. On Init it fills its progress bar from GetAchivedRatio
 * and registers itself as the damage point of each map hold named in damagePoints, swapping east
 * and west when the piece is placed bisymmetric. Hits are recorded in three fields:
 * TakeSingleDamage keeps the largest single hit, TakeMultiDamage adds up all hits, and TakeDamage
 * resets all three. The piece counts as cleared when the progress value is exactly zero.
 * Subclasses supply the ratio and the animations.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiBaseObject : MainBody
{
    [SerializeField]
    protected EZUIProgressBar progressBar;
    [SerializeField]
    protected LPDirection[] damagePoints;

    /// <summary>
    /// Set by either damage method and cleared only by TakeDamage.
    /// </summary>
    protected bool _damaged;
    protected int _maxDamage;
    protected int _accumulatedDamage;

    /// <summary>
    /// Reads and writes straight through to the bar, so progressBar must be assigned before
    /// anything reads progress.
    /// </summary>
    public virtual float progress { get { return progressBar.Value; } set { progressBar.Value = value; } }

    public override void OnDestroy()
    {
        progressBar = null;
        damagePoints = null;
        base.OnDestroy();
    }

    public override void Init(Stage s, BaseHold b, bool isBisym)
    {
        base.Init(s, b, isBisym);
        UpdateProgressBar();
        // The bar is filled first, then every map hold around the piece is told about it.
        SetDamagePoint();
    }

    public void SetDamagePoint()
    {
        if (damagePoints != null)
        {
            // GetAllBases already drops null and non-map holds; the checks below repeat them for
            // overrides that might not.
            List<BaseHold> result = GetAllBases();
            foreach (BaseHold b in result)
            {
                if (b != null)
                {
                    if (b.isMap)
                    {
                        b.EquipDamagePoint(this);
                    }
                }
            }
            // The list is a fresh temporary from GetAllBases, so clearing it affects nothing else.
            result.Clear();
        }
    }

    public virtual List<BaseHold> GetAllBases()
    {
        List<BaseHold> result = new List<BaseHold>();
        foreach (LPDirection dir in damagePoints)
        {
            BaseHold basehold = null;
            if (isBisymmetry)
            {
                // Mirroring example: damagePoints {NorthEast, South} on a bisymmetric piece looks
                // up NorthWest and South.
                switch (dir)
                {
                    case LPDirection.NorthEast: basehold = _basehold.GetDirection(LPDirection.NorthWest); break;
                    case LPDirection.NorthWest: basehold = _basehold.GetDirection(LPDirection.NorthEast); break;
                    case LPDirection.SouthEast: basehold = _basehold.GetDirection(LPDirection.SouthWest); break;
                    case LPDirection.SouthWest: basehold = _basehold.GetDirection(LPDirection.SouthEast); break;
                    default: basehold = _basehold.GetDirection(dir); break;
                }
            }
            else
            {
                basehold = _basehold.GetDirection(dir);
            }
            // Directions that give no hold, or a hold that is not part of the map, are left out of
            // the result.
            if (basehold != null)
            {
                if (basehold.isMap)
                {
                    result.Add(basehold);
                }
            }
        }
        return result;
    }

    public virtual float GetAchivedRatio()
    {
        // With this base value, a plain MultiBaseObject sets progress to 0 in Init, so CheckClear
        // reports it cleared at once.
        return 0f;
    }

    public virtual float UpdateProgressBar()
    {
        // The value of the assignment is the ratio that was assigned, not a value read back from
        // the bar.
        return progress = GetAchivedRatio();
    }

    public virtual void TakeDamage()
    {
        // The base version only resets the damage fields, so an override that uses them must read
        // them before it calls base.
        _damaged = false;
        _accumulatedDamage = 0;
        _maxDamage = 0;
    }

    public virtual void TakeSingleDamage(int damage)
    {
        Logger.Log("TakeSingleDamage = " + damage);
        _damaged = true;
        // Hits of 2, 5 and 3 leave _maxDamage at 5.
        _maxDamage = Mathf.Max(_maxDamage, damage);
    }

    public virtual void TakeMultiDamage(int damage)
    {
        _damaged = true;
        // Hits of 2, 5 and 3 leave _accumulatedDamage at 10.
        _accumulatedDamage += damage;
    }

    public virtual void AnimClear()
    {

    }

    public override bool CheckClear()
    {
        // This is an exact float compare, so a ratio of 0.001 does not count as cleared.
        if (progress == 0f)
        {
            return true;
        }
        return false;
    }

    public override void Highlight(bool bShow)
    {
        // Unity's object truth test skips the call when there is no hold or the hold has been
        // destroyed.
        if (basehold)
        {
            basehold.highlighted = bShow;
        }
    }
}
