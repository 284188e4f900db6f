/// <summary>
/// 资源路劲 常量
/// </summary>
public class LPGamePath {

    public const string MapDataPath = "MapData/mapdata";
    public const string BackgroundPath = "Prefabs/Background/Bg_2";

    /// <summary>
    /// Full project path, unlike the two paths above, which leave out the Assets/Resources prefix.
    /// </summary>
    public const string BackGroundFolderPath = "Assets/Resources/Prefabs/Background/";


 



}
