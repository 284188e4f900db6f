/*
 * Builds a map background from MapData. Init clears the old background children, loads the named
 * prefab, sets texture depths, places the prefab under mapbg and records the map's height and
 * width back into the data. GetData later returns those sizes together with the prefab name.
 */
using UnityEngine;

public class HorizontalMap : HorizontalObject
{
    [SerializeField]
    private GameObject _mapbg;
    public GameObject mapbg
    {
        get { return _mapbg; }
    }

    string strPrefabName;

	int allHeight = 100;
	int allWidth = 100;

    public override void Init(LobbyData data, Transform anchor, HorizontalStage control = null)
    {
        base.Init(data, anchor);
        // Destroy is deferred to the end of the frame, so the old children still exist until then.
        foreach (Transform tr in mapbg.transform)
        {
            GameObject go = tr.gameObject;
            Destroy(go);
        }
        MapData md = (MapData)data;
        strPrefabName = md.spriteName;

        GameObject go2;

        // Outside the level tool, names containing out come from the download loader; all other
        // names are instantiated from Resources under Prefabs/Map.
        if (strPrefabName.Contains("out") == true && NewStageLevelTool.instance == null)
        {
            go2 = LPDownload.instance.Load(LPDownload.eResourceType.MAP, strPrefabName) as GameObject;
        }
        else
        {
            go2 = UnityEngine.Object.Instantiate(Resources.Load(string.Format("Prefabs/Map/{0}", strPrefabName))) as GameObject;
        }

        // If loading fails, the data's size fields are left untouched.
        if (go2 == null)
            return;

        if (NewStageLevelTool.instance != null)
        {
            UITexture[] arrayMapTexture = go2.GetComponentsInChildren<UITexture>();

            if (arrayMapTexture != null && arrayMapTexture.Length > 0)
            {
                // In the tool the size comes from the textures: heights are summed and the width
                // is taken from the last texture, e.g. two heights of 1136 give 2272.
                allHeight = 0;
                allWidth= 0;

                foreach (UITexture mapTexture in arrayMapTexture)
                {
                    allHeight += mapTexture.height;
                    allWidth = mapTexture.width;
                    mapTexture.depth = 0;
                }
            }
        }
        else
        {
            UITexture[] arrayMapTexture = go2.GetComponentsInChildren<UITexture>();

            if (arrayMapTexture != null && arrayMapTexture.Length > 0)
            {
                foreach (UITexture mapTexture in arrayMapTexture)
                {
                    // In play, textures whose object name contains Texture draw at depth 1 above
                    // the rest at depth 0, and the size comes from the data.
                    if (mapTexture.gameObject.name.Contains("Texture"))
                    {
                        mapTexture.depth = 1;
                    }
                    else
                    {
                        mapTexture.depth = 0;
                    }
                }
            }

            allHeight = md.allHeight;
            allWidth = md.allWidth;
        }

        go2.transform.SetParent(mapbg.transform);
        go2.transform.localScale = Vector3.one;
        go2.transform.localPosition = new Vector3(0, -568f, 0);

		md.allHeight = allHeight;
		md.allWidth = allWidth;
    }

    public override LobbyData MakeNewData()
    {
        MapData md = new MapData();
        return md;
    }

    public override LobbyData GetData()
    {
        MapData md = (MapData)base.GetData();
        md.spriteName = strPrefabName;
        md.allHeight = allHeight;
        md.allWidth = allWidth;
        return md;
    }
}
