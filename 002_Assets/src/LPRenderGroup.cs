/*
 * Keeps one sorting layer name for a popup and pushes it to every listed skeleton renderer,
 * particle renderer and UIPanel through LPUtilities.
 */
using UnityEngine;
using System.Collections.Generic;

public class LPRenderGroup : MonoBehaviour
{
    [HideInInspector]
    public List<Renderer> skeletonRenderers;

    [HideInInspector]
    public List<Renderer> particleRenderers;

    [HideInInspector]
    public List<UIPanel> uIPanels;

    [HideInInspector]
    [SerializeField]
    string _sortingLayerName = "Default";

    public string GetSortingLayerName()
    {
        return _sortingLayerName;
    }

    public void SetSortingLayerName(string value)
    {
        // Setting the same name again does nothing, so the lists are updated only on a change.
        if (_sortingLayerName != value)
        {
            _sortingLayerName = value;

            LPUtilities.SetSortingLayerName(skeletonRenderers, value);
            LPUtilities.SetSortingLayerName(particleRenderers, value);
            LPUtilities.SetSortingLayerName(uIPanels, value);
        }
    }
}
