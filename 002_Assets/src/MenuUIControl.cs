/*
 * Unity calls Start once on this MonoBehaviour, then Update every frame.
 */
using UnityEngine;

public class MenuUIControl : MonoBehaviour
{
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
}
