/*
 * A list entry that holds a background file name: setting fileName also updates its label, and the
 * click handler passes that name to MapInfoTool.SelectBackground.
 */
using UnityEngine;

public class BackgroundListItem : MonoBehaviour
{
    public UILabel _fileNameLabel;

    [HideInInspector]
    string _fileName = string.Empty;

    public string fileName
    {
        get { return _fileName; }
        set
        {
            _fileName = value;
            _fileNameLabel.text = _fileName;
        }
    }

    void OnSelectBackgroundButtonClicked()
    {
        MapInfoTool.instance.SelectBackground(_fileName);
    }
}
