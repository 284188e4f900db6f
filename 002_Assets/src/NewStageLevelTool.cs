/*
 * Drives the stage editor UI by relaying panel input and buttons to a HorizontalStageController
 * and mirroring the selected stage's data back into the input fields. It publishes itself as a
 * static instance that Ingredient reads for the view mode and balloon key. Palette buttons open
 * the image box and fill it with Ingredient items of one kind, and clicking an item then edits the
 * stage. Submitting an input field writes that value into the current stage data and triggers a
 * controller refresh. Whenever the controller raises `_updateAction`, the info panel is redrawn.
 */
using UnityEngine;

public class NewStageLevelTool : MonoBehaviour
{
	public HorizontalStageController _stageController;     //스테이지 controller
	public GameObject _imageBox;                        //이미지 선택 상자
	/// <summary>
	/// Only toggled here, by OnButtonClickedShowRoad.
	/// </summary>
	public bool isRoadSown = false;                           //문제 확인 후 길 지우기

	[SerializeField]
	private UILabel _stageCnt, _levelCnt, _history;

	public UIInput _chapter;        //챕터 명 입력창
	public UIInput _title;
	public UIInput _titleR, _titleG, _titleB, _titleSR, _titleSG, _titleSB;
	public UIInput _start;          //스테이지 시작 레벨
	public UIInput _end;            //스테이지 종료 레벨
	public UIInput _goto;
	/// <summary>
	/// Read by Ingredient as the text for new balloons.
	/// </summary>
	public UIInput _key;            //풍선 타이틀 사용 key

	[SerializeField]
	private Texture2D[] _textureLevelList;
	[SerializeField]
	private Texture2D[] _textureDecoList;
	[SerializeField]
	private Texture2D[] _textureBGList;
	[SerializeField]
	private Texture2D[] _textureRoadList;
	[SerializeField]
	private Texture2D[] _textureIntroList;
	[SerializeField]
	private Texture2D[] _textureAniList;
	[SerializeField]
	private Texture2D[] _textureSpriteList;
	[SerializeField]
	private Texture2D[] _textureBalloonList;
	[SerializeField]
	private Texture2D[] _textureGateList;
	[SerializeField]
	private Texture2D[] _textureBonusList;
	[SerializeField]
	private UIDraggablePanel2 _panelImageBox;

	public GameObject[] _mapList;               //사용 가능 맵 리스트
	[SerializeField]
	private GameObject[] _effectList;

	/// <summary>
	/// Starts true, but Start switches it to false through the property, so the editor opens in
	/// intro view.
	/// </summary>
	bool _isLevelView = true;

	static public NewStageLevelTool instance { get; private set; }

	public int stageCnt
	{
		get
		{
			// Parses the label's whole text. The setter writes a prefixed string into the same
			// label.
			return System.Convert.ToInt32(_stageCnt.text);
		}

		set
		{
			_stageCnt.text = "Total Chapter : " + value;
		}
	}

	public int levelCnt
	{
		set
		{
			_levelCnt.text = "Total Level : " + value;
		}
	}

	public string history			//Plan Txt History 표시 
	{
		set
		{
			_history.text = "History : " + value;
		}
	}

	public Color32 titleColor
	{
		get
		{
			// Each channel is parsed and clamped to 0–255, so "300" becomes 255 and "-5" becomes
			// 0. Alpha is always 255.
			return new Color32((byte)Mathf.Clamp(System.Convert.ToInt32(_titleR.value), 0, 255),
					(byte)Mathf.Clamp(System.Convert.ToInt32(_titleG.value), 0, 255),
					(byte)Mathf.Clamp(System.Convert.ToInt32(_titleB.value), 0, 255),
					(byte)255);
		}

		// Only r, g and b are written back. Alpha is dropped.
		set
		{
			_titleR.value = value.r.ToString();
			_titleG.value = value.g.ToString();
			_titleB.value = value.b.ToString();
		}
	}

	public Color32 titleShadow
	{
		get
		{
			return new Color32((byte)Mathf.Clamp(System.Convert.ToInt32(_titleSR.value), 0, 255),
					(byte)Mathf.Clamp(System.Convert.ToInt32(_titleSG.value), 0, 255),
					(byte)Mathf.Clamp(System.Convert.ToInt32(_titleSB.value), 0, 255),
					(byte)255);
		}

		set
		{
			_titleSR.value = value.r.ToString();
			_titleSG.value = value.g.ToString();
			_titleSB.value = value.b.ToString();
		}
	}

	public int start
	{
		get
		{
			// Convert.ToInt32 throws a FormatException for text that is not a number. The same
			// applies to `end`.
			return System.Convert.ToInt32(_start.value);
		}

		set
		{
			_start.value = value.ToString();
		}
	}

	public int end
	{
		get
		{
			return System.Convert.ToInt32(_end.value);
		}

		set
		{
			_end.value = value.ToString();
		}
	}

	public bool isLevelView
	{
		get
		{
			return _isLevelView;
		}

		// Every assignment also tells the controller to switch views, even when the value is
		// unchanged.
		set
		{
			_isLevelView = value;

			_stageController.SelectView(_isLevelView);
		}
	}

	private void Awake()
	{
		// Set in Awake so Ingredient and other scripts can reach the tool before any Start runs.
		instance = this;
	}

	// Use this for initialization
	private void Start()
	{
		// EventDelegate.Set replaces any handlers already on each onSubmit, so each field triggers
		// only the method bound here.
		EventDelegate.Set(_chapter.onSubmit, OnSubmitChapter);
		EventDelegate.Set(_title.onSubmit, OnSubmitTitle);
		EventDelegate.Set(_titleR.onSubmit, OnSubmitTitleColor);
		EventDelegate.Set(_titleG.onSubmit, OnSubmitTitleColor);
		EventDelegate.Set(_titleB.onSubmit, OnSubmitTitleColor);
		EventDelegate.Set(_titleSR.onSubmit, OnSubmitTitleShadow);
		EventDelegate.Set(_titleSG.onSubmit, OnSubmitTitleShadow);
		EventDelegate.Set(_titleSB.onSubmit, OnSubmitTitleShadow);
		EventDelegate.Set(_start.onSubmit, OnSubmitStartLevel);
		EventDelegate.Set(_end.onSubmit, OnSubmitEndLevel);
		EventDelegate.Set(_goto.onSubmit, OnSubmitGoto);

		// The subscription is made before InitStageList, so a load performed there can already
		// refresh this panel.
		_stageController._updateAction += UpdateStageLevelToolInfo;
		_stageController.InitStageList();
		isLevelView = false;
	}

	/// <summary>
	/// 컴포넌트별 리스트 초기화
	/// </summary>
	/// <param name="type"></param>
	private void InitImageBox(IngredientState type)
	{
		// Nothing is built if the level texture array is unassigned, even for other kinds.
		if (_textureLevelList == null)
			return;

		//리스트 상단으로 이동
		_panelImageBox.transform.localPosition = Vector3.zero;
		_panelImageBox.panel.clipOffset = Vector2.zero;
		UIDraggablePanel2 panel = _panelImageBox.GetComponent<UIDraggablePanel2>();
        // Five items per line by default. The Effect branch changes this to one, since its entries
        // are text labels.
        panel.LineCount = 5;

        switch (type)
		{
			case IngredientState.BG:
				// Init receives the item count and a callback that fills each created item by
				// index. The callback checks the index against the array, points the item's
				// texture at that entry, and stamps the kind that Ingredient switches on.
				_panelImageBox.Init(_textureBGList.Length, (item, index) =>
				{
					if (index >= 0 && index < _textureBGList.Length)
					{
						var ingredient = (Ingredient)item;
						ingredient._texture.mainTexture = _textureBGList[index];
						ingredient._state = type;
					}
				}, null);

				break;
			case IngredientState.Level:
				_panelImageBox.Init(_textureLevelList.Length, (item, index) =>
				{
					if (index >= 0 && index < _textureLevelList.Length)
					{
						var ingredient = (Ingredient)item;
						ingredient._texture.mainTexture = _textureLevelList[index];
						ingredient._state = type;
					}
				}, null);

				break;
			case IngredientState.LevelNum:
				// LevelNum draws from the same textures as Level. Only the stamped kind differs.
				_panelImageBox.Init(_textureLevelList.Length, (item, index) =>
				{
					if (index >= 0 && index < _textureLevelList.Length)
					{
						var ingredient = (Ingredient)item;
						ingredient._texture.mainTexture = _textureLevelList[index];
						ingredient._state = type;
					}
				}, null);

				break;
			case IngredientState.Gate:
				_panelImageBox.Init(_textureGateList.Length, (item, index) =>
				{
					if (index >= 0 && index < _textureGateList.Length)
					{
						var ingredient = (Ingredient)item;
						ingredient._texture.mainTexture = _textureGateList[index];
						ingredient._state = type;
					}
				}, null);
				break;
			case IngredientState.Bonus:
				_panelImageBox.Init(_textureBonusList.Length, (item, index) =>
				{
					if (index >= 0 && index < _textureBonusList.Length)
					{
						var ingredient = (Ingredient)item;
						ingredient._texture.mainTexture = _textureBonusList[index];
						ingredient._state = type;
					}
				}, null);

				break;
			case IngredientState.Deco:
				_panelImageBox.Init(_textureDecoList.Length, (item, index) =>
				{
					if (index >= 0 && index < _textureDecoList.Length)
					{
						var ingredient = (Ingredient)item;
						ingredient._texture.mainTexture = _textureDecoList[index];
						ingredient._state = type;
					}
				}, null);

				break;

			case IngredientState.Road:
				_panelImageBox.Init(_textureRoadList.Length, (item, index) =>
				{
					if (index >= 0 && index < _textureRoadList.Length)
					{
						var ingredient = (Ingredient)item;
						ingredient._texture.mainTexture = _textureRoadList[index];
						ingredient._state = type;
					}
				}, null);
				break;
			case IngredientState.Ani:
				_panelImageBox.Init(_textureAniList.Length, (item, index) =>
				{
					if (index >= 0 && index < _textureAniList.Length)
					{
						var ingredient = (Ingredient)item;
						ingredient._texture.mainTexture = _textureAniList[index];
						ingredient._state = type;
					}
				}, null);
				break;
			case IngredientState.Sprite:
				_panelImageBox.Init(_textureSpriteList.Length, (item, index) =>
				{
					if (index >= 0 && index < _textureSpriteList.Length)
					{
						var ingredient = (Ingredient)item;
						ingredient._texture.mainTexture = _textureSpriteList[index];
						ingredient._state = type;
					}
				}, null);

				break;
			case IngredientState.Balloon:
				_panelImageBox.Init(_textureBalloonList.Length, (item, index) =>
				{
					if (index >= 0 && index < _textureBalloonList.Length)
					{
						var ingredient = (Ingredient)item;
						ingredient._texture.mainTexture = _textureBalloonList[index];
						ingredient._state = type;
					}
				}, null);
				break;
			case IngredientState.Intro:
				_panelImageBox.Init(_textureIntroList.Length, (item, index) =>
				{
					if (index >= 0 && index < _textureIntroList.Length)
					{
						var ingredient = (Ingredient)item;
						ingredient._texture.mainTexture = _textureIntroList[index];
						ingredient._state = type;
					}
				}, null);

				break;
			case IngredientState.Map:
				_panelImageBox.Init(_mapList.Length, (item, index) =>
				{
					if (index >= 0 && index < _mapList.Length)
					{
						var ingredient = (Ingredient)item;
						// A map prefab is shown by the first UITexture among its children,
						// inactive ones included. Its name becomes the value that Ingredient
						// stores as the map's sprite name.
						var texList = _mapList[index].GetComponentsInChildren<UITexture>(true);
						if (texList.Length > 0)
						{
							ingredient._texture.mainTexture = texList[0].mainTexture;
						}

						ingredient.mapName = _mapList[index].name;
						ingredient._state = type;
					}
				}, null);

				break;
            case IngredientState.Effect:
				panel.LineCount = 1;
				_panelImageBox.Init(_effectList.Length, (item, index) =>
				{
					if (index >= 0 && index < _effectList.Length)
					{
						var ingredient = (Ingredient)item;
						// Each effect entry gets a wider collider (size 300, centre x 100) to
						// match a text row. The thumbnail is hidden and the label shows the
						// effect's name.
						BoxCollider setBox = ingredient.GetComponent<BoxCollider>();
						setBox.center = new Vector3(100f, setBox.center.y, setBox.center.z);
						setBox.size = new Vector3(300f, setBox.size.y, setBox.size.z);
						ingredient._effectObj = _effectList[index];
						ingredient.effectName = _effectList[index].name;
						ingredient._texture.gameObject.SetActive(false);
						ingredient._text.gameObject.SetActive(true);
						ingredient._text.text = _effectList[index].name;
						ingredient._state = type;

					}
				}, null);

				
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Linear search by texture name. It returns null when no intro texture matches.
	/// </summary>
	public Texture2D GetIntroTexture(string spriteName)
	{
		foreach (var i in _textureIntroList)
		{
			if (i.name == spriteName)
				return i;
		}

		return null;
	}

	public void UpdateStageLevelToolInfo()
	{
		// Refreshes the totals, then loads the selected stage's fields. With no selection the
		// fields are emptied and both colors are set to black.
		stageCnt = _stageController.GetStageCount();
		levelCnt = _stageController.GetLevelCount();

		var stageData = _stageController.GetCurrentStageData();

		if (stageData != null)
		{
			_chapter.value = stageData.chapter;
			_title.value = stageData.title;
			_start.value = stageData.startLevel.ToString();
			_end.value = stageData.endLevel.ToString();

			titleColor = stageData.titleColor;
			titleShadow = stageData.titleShadow;
		}
		else
		{
			_chapter.value = _title.value = _start.value = _end.value = string.Empty;
			titleColor = titleShadow = Color.black;
		}
	}

	public void OnButtonClickedAddStage()
	{
		// The first stage is added directly. Later ones are inserted before the closing "coming
		// soon" entry. Stage indices are renumbered afterwards.
		if (_stageController.GetCount() == 0)
			_stageController.AddStage();
		else
			_stageController.InsertStageBeforeComingSoon();

		_stageController.UpdateStageIndex();
	}

	public void OnButtonClickedDeleteStage()
	{
		var index = _stageController.GetCurrentIndex();

		// An index of -1 means no stage is selected, so nothing is removed. The move handlers use
		// the same check.
		if (index == -1)
			return;

		_stageController.RemoveStage(index);
		_stageController.UpdateStageIndex();
	}

	public void OnButtonClickedMoveLeft()
	{
		var index = _stageController.GetCurrentIndex();

		if (index == -1)
			return;

		_stageController.MoveStageLeft(index);
		_stageController.UpdateStageIndex();
	}

	public void OnButtonClickedMoveRight()
	{
		var index = _stageController.GetCurrentIndex();

		if (index == -1)
			return;

		_stageController.MoveStageRight(index);
		_stageController.UpdateStageIndex();
	}

	public void OnSubmitChapter()
	{
		var stageData = _stageController.GetCurrentStageData();

		if (stageData != null)
		{
			stageData.chapter = _chapter.value;
			// Each submit handler writes its field into the current stage, asks the controller to
			// redraw it, and then deselects the input.
			_stageController.UpdateStage();
		}

		_chapter.isSelected = false;
	}

	public void OnSubmitTitle()
	{
		var stageData = _stageController.GetCurrentStageData();

		if (stageData != null)
		{
			stageData.title = _title.value;
			_stageController.UpdateStage();
		}

		_title.isSelected = false;
	}

	public void OnSubmitTitleColor()
	{
		var stageData = _stageController.GetCurrentStageData();

		if (stageData != null)
		{
			stageData.titleColor = titleColor;
			_stageController.UpdateStage();
		}

		_titleR.isSelected = _titleG.isSelected = _titleB.isSelected = false;
	}

	public void OnSubmitTitleShadow()
	{
		var stageData = _stageController.GetCurrentStageData();

		if (stageData != null)
		{
			stageData.titleShadow = titleShadow;
			_stageController.UpdateStage();
		}

		_titleSR.isSelected = _titleSG.isSelected = _titleSB.isSelected = false;
	}

	public void OnSubmitStartLevel()
	{
		Logger.Log("OnSubmitStartLevel()");
		var stageData = _stageController.GetCurrentStageData();

		if (stageData != null)
		{
			stageData.startLevel = start;
			Logger.Log("startLevel = " + stageData.startLevel);
			_stageController.UpdateStage();
			// The level range affects layout, so the stage positions are recomputed as well.
			_stageController.UpdateStagePosition();
		}

		_start.isSelected = false;
	}

	public void OnSubmitEndLevel()
	{
		Logger.Log("OnSubmitEndLevel()");
		var stageData = _stageController.GetCurrentStageData();

		if (stageData != null)
		{
			stageData.endLevel = end;
			Logger.Log("endLevel = " + stageData.endLevel);
			_stageController.UpdateStage();
			_stageController.UpdateStagePosition();
		}

		_end.isSelected = false;
	}

	public void OnSubmitGoto()
	{
		Logger.Log("OnSubmitGoto()");
		// The field takes a 1-based number, which is converted to a 0-based index. 10.0f is passed
		// as the second argument.
		_stageController.GoToPosition(System.Convert.ToInt32(_goto.value) - 1, 10.0f);
	}

	public void OnButtonClickedLoad()
	{
		// Load and Save both refresh the panel afterwards, since the controller's data may have
		// changed.
		_stageController.Read();
		UpdateStageLevelToolInfo();
	}

	public void OnButtonClickedSave()
	{
		_stageController.Write();
		UpdateStageLevelToolInfo();
	}

	public void OnButtonClickedSwap()
	{
		// Goes through the property, so the controller switches views too.
		isLevelView = !isLevelView;
	}

	public void OnButtonClickedShowRoad()
	{
		isRoadSown = !isRoadSown;
	}

	public void OnButtonClickedClose()
	{
		_imageBox.SetActive(false);
		// Hides the box and removes all of its items. Reopening it builds them again through
		// InitImageBox.
		_panelImageBox.RemoveAll();
	}

	public void OnButtonClickedBG()
	{
		// Each palette button follows the same order: show the box, then fill it with one kind.
		// The box is activated before the panel is reset and filled.
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.BG);
	}

	public void OnButtonClickedBonus()
	{
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Bonus);
	}

	public void OnButtonClickedDeco()
	{
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Deco);

	}

	public void OnButtonClickedGate()
	{
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Gate);
	}

	public void OnButtonClickedLevel()
	{
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Level);
	}

	public void OnButtonClickedLevelNum()
	{
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.LevelNum);
	}

	public void OnButtonClickedRoad()
	{
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Road);
	}

	public void OnButtonClickedSprite()
	{
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Sprite);
	}

	public void OnButtonClickedAni()
	{
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Ani);
	}

	public void OnButtonClickedBalloon()
	{
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Balloon);
	}

	public void OnButtonClickedIntro()
	{
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Intro);
	}

	public void OnButtonClockedAdjustRoad()
	{
		// Passes straight through to the controller's road offset adjustment.
		_stageController.AdjustRoadOffset();
	}

	public void ClearScroll()
	{
	}

	public void OnButtonClickedMap()            //맵 에디터 버튼 클릭시
	{
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Map);
	}

	public void OnButtonClickedEffect()
	{
		_imageBox.SetActive(true);
		InitImageBox(IngredientState.Effect);
	}
}
