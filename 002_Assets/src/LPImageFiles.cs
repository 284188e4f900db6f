/*
 * Keeps a set of inspector-assigned textures alive across scene loads and finds one by its texture
 * name. GetID reads the string _id as an unsigned number.
 */
using System;
using UnityEngine;

public class LPImageFiles : MonoBehaviour
{
    public string _id = string.Empty;

    public Texture2D[] _images;
    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// 获取图片
    /// </summary>
    public Texture2D GetImageData(string name)
    {
        if (_images != null && _images.Length > 0)
        {
            foreach (Texture2D ta in _images)
            {
                // The first texture whose name matches wins; when none matches, a message is
                // logged and null is returned.
                if (ta != null && ta.name == name)
                    return ta;
            }
        }
        Logger.Log("_images is null");
        return null;
    }

    public uint GetID()
    {
        // Convert.ToUInt32 throws when _id is not a whole number within the uint range.
        return Convert.ToUInt32(_id);
    }
}
