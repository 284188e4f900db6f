/*
 * Loads prefabs from Resources by path and instantiates them, renaming each clone to the prefab's
 * name so no "(Clone)" suffix appears. A missing prefab, a prefab that is not a GameObject, or a
 * missing requested component is logged and returns null. The other helpers set a local z
 * position, change layers recursively, and assign a sorting layer to lists of panels or renderers.
 */
using UnityEngine;
using System.Collections.Generic;

public class LPUtilities
{
    public static GameObject Instantiate(string path)
    {
        Object prefab = Resources.Load(path);

        if (prefab == null)
        {
            Logger.Log("File is not found. : " + path);
            return null;
        }

        // The cast yields null when the loaded asset is not a GameObject.
        GameObject obj = Object.Instantiate(prefab) as GameObject;

        if(obj == null)
        {
            Logger.Log("Instantiating a prefab is failed. : " + prefab.name);

            prefab = null; 
            return null;
        }

        obj.name = prefab.name;
        prefab = null;

        return obj;
    }

    /// <summary>
    /// Same loading and naming as the non-generic overload, then returns the component of type T on
    /// the root object.
    /// </summary>
    public static T Instantiate<T>(string path) where T : Component
    {
        Object prefab = Resources.Load(path);

        if (prefab == null)
        {
            Logger.Log("File is not found. : " + path);
            return null;
        }

        GameObject obj = Object.Instantiate(prefab) as GameObject;

        if (obj == null)
        {
            Logger.Log("Instantiating a prefab is failed. : " + prefab.name);

            prefab = null;
            return null;
        }

        obj.name = prefab.name;
        prefab = null;

        T component = obj.GetComponent<T>();

        if (component == null)
        {
            Logger.Log("Finding " + typeof(T) + " Component is failed.");
            return null;

        }

        return component;
    }

    /// <summary>
    /// Like the generic Instantiate, but also puts the clone under anchor at local origin with unit
    /// scale and leaves it inactive, so the caller must activate it.
    /// </summary>
    public static T InstPrefab<T>(Transform anchor, string path) where T : Component
    {
        Object prefab = Resources.Load(path);

        if (prefab == null)
        {
            Logger.LogError("File is not found. : " + path);
            return null;
        }

        GameObject obj = Object.Instantiate(prefab) as GameObject;

        if (obj == null)
        {
            Logger.LogError("Instantiating a prefab is failed. : " + prefab.name);

            prefab = null;
            return null;
        }

        obj.name = prefab.name;
        prefab = null;

        T component = obj.GetComponent<T>();

        if (component == null)
        {
            Logger.Log("Finding " + typeof(T) + " Component is failed.");
            return null;

        }


        obj.transform.parent = anchor;       // 자식으로 설정하고
        // Assigning parent keeps the world position, so the local position and scale are reset
        // afterwards.
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.SetActive(false);                        // 비활성화 해두면 Start 메서드에서 UI 이벤트가 걸리지 전에 처리하므로...

        return component;
    }

    public static void SetLocalZPosition(GameObject gameObject, float z)
    {
        Vector3 pos = gameObject.transform.localPosition;
        pos.z = z;
        gameObject.transform.localPosition = pos;
    }
	public static void SetLocalZPosition(Transform trans, float z)
	{
		Vector3 pos = trans.localPosition;
		pos.z = z;
		trans.localPosition = pos;
	}
    /// <summary>
    /// Depth-first over the whole hierarchy; a null target does nothing.
    /// </summary>
    public static void ChangeLayer(GameObject target, int layer)
    {
        if (target == null) { return; }

        target.layer = layer;

        for (int i = 0; i < target.transform.childCount; i++)
        {
            GameObject child = target.transform.GetChild(i).gameObject;

            if (child != null) { ChangeLayer(child, layer); }
        }
    }
	/// <summary>
	/// A null list does nothing.
	/// </summary>
	public static void SetSortingLayerName(List<UIPanel> list, string value)
	{
		if(list != null)
		{
			int count = list.Count;
			for(int n=0;n<count;++n)
			{
				list[n].sortingLayerName = value;
			}
		}
	}
	public static void SetSortingLayerName(List<Renderer> list, string value)
	{
		if(list != null)
		{
			int count = list.Count;
			for(int n=0;n<count;++n)
			{
				list[n].sortingLayerName = value;
			}
		}
	}
}
