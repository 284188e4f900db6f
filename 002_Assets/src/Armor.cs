using UnityEngine;

/// <summary>
///     The armour of a boss (OniHorn, Stake): while any stands, the boss takes no damage.
/// </summary>
public class Armor : MainBody
{
    public static int armorCount = 0;

    bool isActivated = false;

    /// <summary>
    /// isActivated makes each instance count once, so repeated Init or OnDestroy calls cannot skew
    /// armorCount.
    /// </summary>
    public override void OnDestroy()
    {
        if (isActivated)
        {
            isActivated = false;
            if (armorCount > 0)
            {
                armorCount--;
            }
        }
        base.OnDestroy();
    }

    public override void Init(Stage s, BaseHold b, bool isBisym = false)
    {
        base.Init(s, b, isBisym);
        if (!isActivated)
        {
            isActivated = true;
            armorCount++;
        }
    }
}
