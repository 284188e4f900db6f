using UnityEngine;
using UnityEngine.UI;

public class MenuUIControl : MonoBehaviour
{
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
}
