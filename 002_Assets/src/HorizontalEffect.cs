/*
 * A decoration that spawns an effect prefab, loaded from Resources by the name saved in
 * EffectData, under the rotate transform. Init matches the effect's layer and sorting layer to the
 * object, and in the level tool it adds a trigger collider. GetData saves the name, and
 * clearEffect destroys the spawned instance.
 */
using UnityEngine;

public class HorizontalEffect : HorizontalDeco
{
    [SerializeField]
    GameObject _effect;
    public GameObject effect
    {
        get
        {
            return _effect;
        }
    }

    public string _effectName;
    public override void Init(LobbyData data, Transform anchor, HorizontalStage control = null)
    {
        base.Init(data, anchor);
        EffectData temp = data as EffectData;
        _effectName = temp._effectName;

        // The prefab path is "Prefabs/Effect/" followed by the saved name, and a new instance is
        // made on each Init.
        _effect = Instantiate(Resources.Load("Prefabs/Effect/" + _effectName)) as GameObject;

        _effect.transform.SetParent(this._rotate);
        _effect.SetActive(true);

        _effect.layer = this._rotate.gameObject.layer;
        // This runs after SetParent, so the new effect's transforms are among the children that
        // take _rotate's layer.
        setLayer();


        // SetParent keeps the world transform by default, so local position and scale are reset to
        // sit exactly on the rotate transform.
        _effect.transform.localPosition = Vector3.zero;
        _effect.transform.localScale = Vector3.one;

        // Without an LPRenderGroup, every renderer, inactive ones included, is moved to the
        // LobbyMapDeco sorting layer.
        if (_effect.GetComponent<LPRenderGroup>() == null)
        {
            var renders = _effect.GetComponentsInChildren<Renderer>(true);
            if (renders != null)
                for (int i2 = 0, imax2 = renders.Length; i2 < imax2; i2++)
                    renders[i2].sortingLayerName = "LobbyMapDeco";
        }

        if (NewStageLevelTool.instance != null)
        {
            var trigger = GetComponent<BoxCollider>();
            if (trigger == null)
            {
                trigger = gameObject.AddComponent<BoxCollider>();
                // A fixed 150 by 150 by 5 trigger box is added; an existing collider is left
                // unchanged.
                trigger.size = new Vector3(150f , 150f , 5f);
                trigger.isTrigger = true;
            }
            

            var scrView = GetComponent<UIDragScrollView>();
            if (scrView != null)
            {
                scrView.enabled = false;
            }
        }
    }

    void setLayer()
    {
        var layer = this._rotate.gameObject.layer;

        var _childTransforms = this.GetComponentsInChildren<Transform>();
        foreach (Transform child in _childTransforms)
        {
            child.gameObject.layer = layer;
        }
    }

    public override LobbyData MakeNewData()
    {
        var newData = new EffectData();
        return newData;
    }

    public override LobbyData GetData()
    {
        var newData = base.GetData() as EffectData;
        newData._effectName = _effectName;

        return newData;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void clearEffect()
    {
        if (effect != null)
        {
            Destroy(effect);
        }

    }
}
