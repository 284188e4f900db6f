/*
 * Keeps inspector-assigned map TextAssets alive across scene loads and finds one by asset name.
 */
using UnityEngine;

public class LPMapFiles : MonoBehaviour
{
    public TextAsset[] _maps;
    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// 获取地图数据
    /// </summary>
    public TextAsset GetMapData(string name)
    {
        if (_maps != null && _maps.Length > 0)
        {
            foreach(TextAsset ta in _maps)
            {
                // The first matching name wins; when none matches, a message is logged and null is
                // returned.
                if (ta != null && ta.name == name)
                    return ta;
            }
        }
        Debug.Log("_maps is null");
        return null;
    }
}
