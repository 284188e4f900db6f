/*
 * Drives a text preview tool: a scrolling list shows the localization keys, and submitting a key,
 * box size, font size or spacing updates a set of UILabels inside a resizable area. Only the label
 * for the current language gets text. Start wires the submit events, applies defaults, then starts
 * a coroutine that waits for the key list before filling the panel. Input that fails to parse as
 * an integer resets every field to defaults instead of being applied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextTool : MonoBehaviour
{
	public UIInput _key;
	public UIInput _width;
	public UIInput _height;
	public UIInput _fontSize;
	public UIInput _x;
	public UIInput _y;
	public UISprite _area;
	public UILabel[] _contents;
	public UIButton _AlignmentOn;
	public UIButton _AlignmentOff;
	public UIDraggablePanel2 _dragPanel;

	private List<string> _lstKey;
	private SystemLanguage _language = SystemLanguage.Korean;
	private string _prevKey = string.Empty;

	private void OnDestroy()
	{
		_key = null;
		_width = null;
		_height = null;
		_fontSize = null;
		_x = null;
		_y = null;
		_area = null;
		_contents = null;
		_dragPanel = null;
		_AlignmentOff = null;
		_AlignmentOn = null;
		if (_lstKey != null)
		{
			_lstKey.Clear();
			_lstKey = null;
		}
	}
	private void Start()
	{
		EventDelegate.Set(_key.onSubmit, OnSubmitKey);
		EventDelegate.Set(_width.onSubmit, OnSubmitSize);
		EventDelegate.Set(_height.onSubmit, OnSubmitSize);
		EventDelegate.Set(_fontSize.onSubmit, OnSubmitFontSize);
		EventDelegate.Set(_x.onSubmit, OnSubmitSpace);
		EventDelegate.Set(_y.onSubmit, OnSubmitSpace);

		_AlignmentOn.gameObject.SetActive(false);
		_AlignmentOff.gameObject.SetActive(true);
		
		OnPushDefault();
		StartCoroutine(SetKeyList());
	}

	public void SetListBox()
	{
		_dragPanel.panel.clipOffset = Vector2.zero;
		// The callback binds each list item to the key at its index; the bounds check skips
		// indexes beyond the current key count.
		_dragPanel.Init(_lstKey.Count, (item, index) =>
		{
			if (index >= 0 && _lstKey.Count > index)
			{
				KeyListItem listitem = item as KeyListItem;
				if (listitem != null)
				{
					listitem.SetItem(this, _lstKey[index]);
				}
			}
		});

		_dragPanel.ResetPosition();
	}

	private IEnumerator SetKeyList()
	{
		Logger.Log("test = " + Localization.Get("msg_btn_yes"));
		if( _lstKey != null)
		{
			_lstKey.Clear();
			_lstKey = null;
		}

		_lstKey = Localization.GetKeys();
		// GetKeys is polled once per frame until it returns non-null, so the list is built only
		// after keys are available.
		while( _lstKey == null)
		{
			yield return null;

			_lstKey = Localization.GetKeys();
		}

		SetListBox();
		yield return null;
	}

	public void OnSubmitSpace()
	{
		UpdateSpace();
	}
	private void UpdateSpace()
	{
		int x = 0;
		int y = 0;

		// With && the y field is parsed only if x parses; either failure resets all fields through
		// OnPushDefault, which calls back here with 0 and 0, so that pass parses and does not
		// loop.
		bool bl = int.TryParse(_x.value, out x) && int.TryParse(_y.value, out y);

		if (!bl)
		{
			OnPushDefault();
			return;
		}

		for (int i = 0; i < _contents.Length; ++i)
		{
			_contents[i].spacingX = x;
			_contents[i].spacingY = y;
		}
	}
    public void OnSubmitKey()
	{
		string key = _key.value;
		UpdateContents(key);
	}

    public void OnSubmitSize()
    {
        UpdateAreaSize();
    }
    private void UpdateAreaSize()
    {
        int w = 0;
        int h = 0;

        bool bl = int.TryParse(_width.value, out w) && int.TryParse(_height.value, out h);

        if (!bl)
        {
			OnPushDefault();
            return;
        }

        _area.width = w;
        _area.height = h;
    }

	public void OnSubmitFontSize()
	{
		UpdateFontSize();
    }
	private void UpdateFontSize()
	{
		int size = 0;
        Logger.Log("_fontSize.value = " + _fontSize.value);
		bool bl = int.TryParse(_fontSize.value, out size);

		if (!bl)
		{
			OnPushDefault();
			return;
		}

		for (int i = 0; i < _contents.Length; ++i)
		{
			_contents[i].fontSize = size;
		}
	}

	/// <summary>
	/// Passing null re-renders _prevKey; if no key was ever submitted the text is empty. Only the
	/// label for _language is written and activated, and the others keep their state until
	/// OnChangeLanguage clears them.
	/// </summary>
	public void UpdateContents(string key = null)
	{
		string text = string.Empty;

		if (key != null)
		{
			_prevKey = key;
			text = Localization.Get(key);
		}
        else if (!string.IsNullOrEmpty(_prevKey))
            text = Localization.Get(_prevKey);
			
        _key.value = _prevKey;

        // Label order is fixed: index 0 Korean, 1 Japanese, 2 English, 3 Chinese, 4 Thai, so
        // _contents needs at least five entries.
        switch (_language)
        {
			case SystemLanguage.Korean:
				_contents[0].text = text;	
				_contents[0].gameObject.SetActive(true);
				break;
            case SystemLanguage.Japanese:
                _contents[1].text = text;
                _contents[1].gameObject.SetActive(true);
                break;
			case SystemLanguage.English:
				_contents[2].text = text;
				_contents[2].gameObject.SetActive(true);
				break;
			case SystemLanguage.Chinese:
				_contents[3].text = text;
				_contents[3].gameObject.SetActive(true);
				break;
			case SystemLanguage.Thai:
				_contents[4].text = text;
				_contents[4].gameObject.SetActive(true);
				break;
        }
    }

    private string GetSeletedToggleName(int group)
    {
        UIToggle toggle = UIToggle.GetActiveToggle(group);

        if (toggle == null)
        {
            Logger.Log("MapToolInfo : Selected toggle is none.");
            return string.Empty;
        }

        string name = toggle.gameObject.name;
        // Skips the three letters of For plus one more character; ToggleFor_Korean gives IndexOf
        // 6, pos 10, and returns Korean.
        int pos = name.IndexOf("For") + 4;

        name = name.Substring(pos);

        return name;
    }

    public void OnChangeLanguage()
    {
        string name = GetSeletedToggleName(1);

        if (string.IsNullOrEmpty(name))
            return;

		for (int i = 0; i < _contents.Length; ++i)
		{
			_contents[i].text = string.Empty;
			_contents[i].gameObject.SetActive(false);
		}
        
        _language = (SystemLanguage)EnumHelper.Parse(typeof(SystemLanguage), name);

		// Other languages fall back to Korean in LPLocalization, but _language keeps the parsed
		// value, so UpdateContents matches no case and no label is shown.
		switch (_language)
		{
			case SystemLanguage.Japanese:
			case SystemLanguage.Korean:
			case SystemLanguage.Chinese:
			case SystemLanguage.English:
			case SystemLanguage.Thai:
				LPLocalization.LPLanguage = _language;
				break;
			default:
				LPLocalization.LPLanguage = SystemLanguage.Korean;
				break;
		}
		
		LPLocalization.UpdateTextAssetForTextTool();
        
		// Started by name, so renaming _updateContents breaks this call at run time; the coroutine
		// waits one frame before UpdateContents reads the text again.
		StartCoroutine("_updateContents");
    }

	private IEnumerator _updateContents()
	{
		yield return null;

		UpdateContents();
	}

	/// <summary>
	/// Defaults are a 518 by 314 area, font size 31 and zero spacing; the Update calls apply them,
	/// and UpdateContents re-renders the last key.
	/// </summary>
	public void OnPushDefault()
    {
        _width.value = "518";
        _height.value = "314";
        _fontSize.value = "31";
		_x.value = "0";
		_y.value = "0";

        UpdateAreaSize();
        UpdateFontSize();
        UpdateContents();
		UpdateSpace();
    }
    /// <summary>
    /// Only one of the On/Off objects is active at a time: On marks left alignment and Off marks
    /// center, the state Start sets.
    /// </summary>
    public void OnButtonLeftAlignment()
    {
		_AlignmentOn.gameObject.SetActive(true);
		_AlignmentOff.gameObject.SetActive(false);

        foreach (UILabel lbl in _contents)
        {
            lbl.alignment = NGUIText.Alignment.Left;
            lbl.transform.localPosition = Vector3.zero;
        }
    }
    public void OnButtonCenterAlignment()
    {
		_AlignmentOn.gameObject.SetActive(false);
		_AlignmentOff.gameObject.SetActive(true);

		foreach (UILabel lbl in _contents)
        {
            lbl.alignment = NGUIText.Alignment.Center;
            lbl.transform.localPosition = Vector3.zero;
        }
    }
	
}
