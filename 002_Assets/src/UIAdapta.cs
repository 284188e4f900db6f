/*
 * Scales this object uniformly in Start by the factor MyUICamera.AdjustViewPort last computed.
 */
using UnityEngine;

public class UIAdapta : MonoBehaviour {
    void Awake()
    {

    }
    // Use this for initialization
    void Start () {
        gameObject.transform.localScale = new Vector3(MyUICamera.GetScaleValue(), MyUICamera.GetScaleValue(), MyUICamera.GetScaleValue());
    }
}
