/*
 * Holds one map's file name, checksum, version, index, nickname and its data dictionary, and keeps
 * an isChanged flag. The flag is set when mapIndex takes a new value or SetMapData receives
 * different content. Nothing here ever clears the flag; callers reset it through the public
 * setter. The dictionary is stored and returned by reference, not copied.
 */
using System.Collections.Generic;
using MiniJSON;

public class GameMapInfo
{
    string _fileName;
    string _checksum;
    int _version;
    bool _isChanged;
    Dictionary<string, object> _mapData;
    /// <summary>
    /// -1 is the starting "no index" value, so assigning any real index the first time marks the
    /// map changed.
    /// </summary>
    int _mapIndex = -1;
    string _inputNickName = string.Empty;

    public int mapIndex
    {
        get { return _mapIndex; }
        set
        {
            // Assigning the current value again returns early, so it does not set isChanged.
            if (_mapIndex == value)
            {
                return;
            }

            isChanged = true;
            _mapIndex = value;
        }
    }

    public string nickName
    {
        get { return _inputNickName; }
        set
        {
            _inputNickName = value;
        }
    }

    public string fileName
    {
        get { return _fileName; }
        set { _fileName = value; }
    }

    public string checksum
    {
        get { return _checksum; }
        set { _checksum = value; }
    }

    public int version
    {
        get { return _version; }
        set { _version = value; }
    }

    public bool isChanged
    {
        get { return _isChanged; }
        set { _isChanged = value; }
    }

    /// <summary>
    /// Compares old and new data by their JSON text, so an equal dictionary in a different object
    /// leaves isChanged alone. The first call, when nothing is stored yet, always marks the map
    /// changed.
    /// </summary>
    public void SetMapData(Dictionary<string, object> mapData)
    {
        if (_mapData != null)
        {
            string json_new = Json.Serialize(mapData);
            string json_old = Json.Serialize(_mapData);
            if (json_old == json_new)
                return;
        }

        isChanged = true;
        _mapData = mapData;
    }

    public Dictionary<string, object> GetMapData()
    {
        return _mapData;
    }

    /// <summary>
    /// Clear empties the stored dictionary object itself, so a caller still holding the reference
    /// it passed in or got from GetMapData sees it empty. Removing the data does not set isChanged.
    /// </summary>
    public void RemoveMapData()
    {
        if (_mapData != null)
        {
            _mapData.Clear();
        }

        _mapData = null;
    }
}
