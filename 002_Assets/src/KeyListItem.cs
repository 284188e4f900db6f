/*
 * A list entry that shows a key and, when pushed, asks its TextTool to show the contents for that
 * key. SetItem must run first, or the push does nothing.
 */
using UnityEngine;


public class KeyListItem : LPUIListItem
{
    public TextTool _tool;


    public UILabel _key;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnDestroy()
    {
        _tool = null;

        _key = null;
    }

    public void SetItem( TextTool tool, string key ) 
    {
        _tool = tool;
        _key.text = key;
    }

    public void OnButtonPush() 
    {
        if( _tool != null ) 
        {
            _tool.UpdateContents(_key.text);
        }
    }
}
