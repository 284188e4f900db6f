using System.Collections;
using UnityEngine;

/// <summary>
///     A boss standing on the board (Ninja, Roboot, Oni, Web ...): the boss mission of its category.
///     The hits of a turn (on its damage points, or on itself by hypers) take away its durability
///     and count down the mission; the progress bar shows what is left.
/// </summary>
public class Boss : MultiBaseObject
{
    [SerializeField]
    private BossCategory _category = BossCategory.Ninja;
    [SerializeField]
    protected Animation aie;
    [SerializeField]
    private GameObject _weakPoint;

    public BossCategory category
    {
        get { return _category; }
        set { _category = value; }
    }

    public override void OnDestroy()
    {
        aie = null;
        _weakPoint = null;
        base.OnDestroy();
    }

    public override void Init(Stage s, BaseHold b, bool isBisym = false)
    {
        base.Init(s, b, isBisym);
        ShowWeakPoint(false);
    }

    public void ShowWeakPoint(bool show)
    {
        if (_weakPoint != null)
        {
            _weakPoint.SetActive(show);
        }
        if (show)
        {
            PlayShowWeakPoint();
        }
    }

    public virtual void PlayShowWeakPoint()
    {
        if (_weakPoint != null)
        {
            Animation anim = _weakPoint.GetComponent<Animation>();
            if (anim != null)
            {
                anim.Play();
            }
        }
    }

    public virtual void AnimTakeDamage(bool isWeakPoint)
    {
        if (aie != null)
        {
            aie.Play();
        }
    }

    // What is left of the boss mission (1 untouched, 0 beaten).
    public override float GetAchivedRatio()
    {
        // With no scoreboard, or outside a BossClear mission, the ratio is 0.
        if (Scoreboard.instance == null || Scoreboard.instance.missionType != MissionType.BossClear)
        {
            return 0f;
        }
        return Scoreboard.instance.GetAchivedRatio((int)_category);
    }

    // The turn's hits: the strongest single hit and all the hyper hits together. A boss guarded
    // by shields or armour takes no damage.
    public override void TakeDamage()
    {
        if (_damaged && stage != null && !stage.hasShild && !stage.hasArmor)
        {
            // The turn's strongest hit plus all hyper damage; for example, 3 + 4 takes 7.
            int damage = _maxDamage + _accumulatedDamage;
            durability -= damage;

            // Capture runs only when Achieve accepts the damage for this category.
            if (Scoreboard.instance != null && Scoreboard.instance.Achieve((int)_category, damage))
            {
                Scoreboard.instance.Capture(basehold, (int)_category, damage);
            }

            // Treated as a weak-point hit whenever any hyper damage was accumulated.
            AnimTakeDamage(_accumulatedDamage > 0);
            UpdateProgressBar();
        }
        // base.TakeDamage runs whether or not any damage was dealt.
        base.TakeDamage();
    }

    // Beaten: the stage waits (readyCount) while the boss leaves, then removes it.
    public override void AnimClear()
    {
        ShowWeakPoint(false);
        StartCoroutine(_animClear());
    }

    IEnumerator _animClear()
    {
        // Every increment needs its decrement. If this coroutine is stopped before the wait ends,
        // readyCount stays raised.
        Jewel.readyCount++;
        if (aie != null)
        {
            aie.Play();
        }
        yield return new WaitForSeconds(1f);
        Jewel.readyCount--;
    }
}
