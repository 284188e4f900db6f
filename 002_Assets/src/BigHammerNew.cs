using UnityEngine;

/// <summary>
///     The big hammer that stays: charged by hits on its damage points, it strikes the whole
///     board and starts charging again.
/// </summary>
public class BigHammerNew : BigHammer
{
    /// <summary>
    /// Refills the charge and redraws the bar so charging starts over.
    /// </summary>
    public void reset()
    {
        durability = _maxDurability;
        UpdateProgressBar();
    }
}
