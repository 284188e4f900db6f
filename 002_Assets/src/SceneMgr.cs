/// <summary>
/// The scenes of the game, by the name LPCommon.ChangeScene loads.
/// </summary>
public class SceneMgr
{
    public enum Scene_Type
    {
        /// <summary>
        /// The only value, so a Scene_Type can name no scene but Stage.
        /// </summary>
        Stage,
    }
}
