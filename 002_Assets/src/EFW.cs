/// <summary>
/// Indexes of the lobby's effect templates in NewLobbyControl.flyweights.
/// </summary>
public enum EFW
{
    /// <summary>
    /// This value is an index into flyweights; keep both in step.
    /// </summary>
    EFFECT_ROBI = 10,       // the sprite animation played when a level, a gate or a bonus opens
}
