using UnityEngine;
using RENVIVIA;

/// <summary>
/// List item with name and level labels. Its Start and Update do nothing.
/// </summary>
public class AwardRecodeItem : LPUIListItem
{
    #region UI Const
    
    [SerializeField]
    private UILabel _nameLabel;

    [SerializeField]
    private UILabel _levelLabel;

    #endregion

    // Use this for initialization
    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        
    }
}
