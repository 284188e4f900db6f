/*
 * Saves the local position in Awake; animFinished moves the object back there and deactivates it.
 */
using UnityEngine;

public class animactive : MonoBehaviour
{
    void Awake()
    {
        pos = transform.localPosition;
    }

    public void animFinished()
    {
        transform.localPosition = pos;
        gameObject.SetActive(false);
    }


    private Vector3 pos;
}
