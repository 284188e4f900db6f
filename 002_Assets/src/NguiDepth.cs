/*
 * Applies a fixed sorting order once at Start, either to a UI panel or to every renderer under
 * this object.
 */
using UnityEngine;

public class NguiDepth : MonoBehaviour
{
    public int order;
    public bool isUI = true;

    void Start()
    {
        if (isUI)
        {
            UIPanel panel = GetComponent<UIPanel>();
            if (panel == null)
            {
                // A panel is added when none exists, so the order always has a target.
                panel = gameObject.AddComponent<UIPanel>();
            }

            panel.sortingOrder = order;
        }
        else
        {
            Renderer[] renders = GetComponentsInChildren<Renderer>();
            foreach (Renderer render in renders)
            {
                render.sortingOrder = order;
            }
        }
    }
}
