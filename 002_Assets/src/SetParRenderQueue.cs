/*
 * Applies one render queue value to the shared materials of every child renderer, in edit mode as
 * well as play mode. Update polls mRendererQueue and reapplies only when it differs from the last
 * applied value.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetParRenderQueue : MonoBehaviour {

    Renderer[] mRd;
    int preMrendererQueue;
    public int mRendererQueue = 3000;
    void Start () {
        
        preMrendererQueue = mRendererQueue;
        mRd = GetComponentsInChildren<Renderer>(); ;
        updateQueue();
        
    }
    void Update() {
        if (preMrendererQueue !=mRendererQueue)
        {
            preMrendererQueue = mRendererQueue;
            updateQueue();
        }
    }

    private void updateQueue()
    {
        // While a NewStageLevelTool instance exists, the value is forced to 3012. Because
        // preMrendererQueue was set before this, the next Update sees a change and reapplies.
        // Since the materials are shared, other objects using them change too.
        if (NewStageLevelTool.instance != null)
        {
            mRendererQueue = 3012;
        }
        if (mRd != null && mRd.Length > 0)
        {
            foreach (Renderer R in mRd)
            {
                if (R != null && R.sharedMaterials !=null&& R.sharedMaterials.Length>0)
                {
                    foreach (Material material in R.sharedMaterials)
                    {
                        if (material != null)
                        {
                            material.renderQueue = mRendererQueue;
                        }
                    }
                    
                }
            }
        }
    }
}
