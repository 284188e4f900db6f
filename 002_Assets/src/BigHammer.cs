using UnityEngine;

/// <summary>
///     A big hammer beside the board: hits on its damage points charge it; when charged
///     (progress 0) it strikes the whole board and goes away.
/// </summary>
public class BigHammer : MultiBaseObject
{
    [SerializeField]
    protected int _maxDurability = 10;

    public override void Init(Stage s, BaseHold b, bool isBisym)
    {
        // Every Init refills the charge to the serialized maximum.
        durability = _maxDurability;
        base.Init(s, b, isBisym);
    }

    // What is left to charge (1 untouched, 0 charged).
    public override float GetAchivedRatio()
    {
        // A zero maximum reads as fully charged.
        return _maxDurability > 0 ? (float)durability / _maxDurability : 0f;
    }

    public override void TakeDamage()
    {
        if (_damaged)
        {
            // Charge drops by the turn's strongest hit plus all accumulated hits; for example, 3 +
            // 2 takes 10 down to 5. The second sound plays once durability reaches 0 or below.
            durability -= _maxDamage + _accumulatedDamage;
            Speaker.instance.Play(durability > 0 ? SoundTags.IG_FX_BIGHAMMER1 : SoundTags.IG_FX_BIGHAMMER2);
            UpdateProgressBar();
        }
        base.TakeDamage();
    }
}
