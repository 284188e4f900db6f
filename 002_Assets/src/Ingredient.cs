/*
 * Turns a click on one palette thumbnail into editing the stage currently selected in
 * HorizontalStageController. The `_state` value, set when NewStageLevelTool fills the image box,
 * picks the kind of element that is built. The current view mode (level or intro) decides whether
 * the element is built at all, and which list it goes into. Some kinds replace what the stage
 * already holds, while others are appended. After any change the stage controller and the tool's
 * info panel are refreshed.
 */
using UnityEngine;

public class Ingredient : LPUIListItem
{
	/// <summary>
	/// Set by NewStageLevelTool.InitImageBox for each item. It selects the switch branch in
	/// OnButtonClickedCreate.
	/// </summary>
	public IngredientState _state;
	public UITexture _texture;
	public GameObject _effectObj;       //Effect 버튼 클릭시 오브젝트 기억 할 변수
	public UILabel _text;
	/// <summary>
	/// Filled only for Map items. Effect items use effectName instead, and every other kind reads
	/// the name of `_texture`'s main texture.
	/// </summary>
	public string mapName;
	public string effectName;


	private void Start()
	{
	}


	public void OnButtonClickedCreate()         //가운데 이미지 클릭시
	{
		// Nothing happens when no stage is selected, because the whole switch is guarded by the
		// stageData null check.
		var isLevelView = NewStageLevelTool.instance.isLevelView;
		var stageData = HorizontalStageController.instance.GetCurrentStageData();

		if (stageData != null)
		{
			switch (_state)
			{
				case IngredientState.Gate:
					// A gate is placed only in level view and never on the first stage (index 0).
					// It replaces any existing gate.
					if (isLevelView && stageData.index != 0)
					{
						var data = new GateData();
						data.spriteName = _texture.mainTexture.name;
						data.depth = 11;
						// The gate sits at half the first level's position. For example, a first
						// level value of 0.6 gives 0.3. With no levels it falls back to 0.05.
						if (stageData.lstLevel != null && stageData.lstLevel.Count > 0)
						{
							var levelValue = stageData.lstLevel[0].value;
							data.value = levelValue * 0.5f;
						}
						else 
						{
							data.value = 0.05f;	
						}
						stageData.gate = data;
					}

					break;
				case IngredientState.Bonus:
					if (isLevelView)
					{
						BonusData data = new BonusData();
						data.spriteName = _texture.mainTexture.name;
						data.depth = 9;
						stageData.bonus = data;     
					}
					break;
				case IngredientState.Level:
					if (isLevelView)
					{
						// The level list is rebuilt from scratch over startLevel..endLevel, so
						// earlier level entries are discarded.
						stageData.lstLevel.Clear();

						// The first stage has no gate, so its levels spread from 0 instead of from
						// a gate position.
						if (stageData.index == 0)
						{
							stageData.gate = null;
						}

						float gateValue = stageData.gate != null ? stageData.gate.value : 0.0f;

						int start = stageData.startLevel;
						int endLevel = stageData.endLevel;
						int max = endLevel - start + 1;

						for (int i = 0; i < max; ++i)
						{
							LevelData data = new LevelData();
							data.level = i + start;

							data.spriteName = _texture.mainTexture.name;
							data.depth = 11;
							// Levels are spaced evenly between the gate and 1, leaving a gap at
							// both ends. For example, with gateValue 0.2 and levels 1..3 (max 3),
							// the values are 0.2+0.8×1/4=0.4, then 0.6, then 0.8.
							data.value = gateValue + (1.0f - gateValue) * ((float)(i + 1) / (max + 1));

							stageData.lstLevel.Add(data);
						}
					}
					break;
				case IngredientState.LevelNum:
					if (isLevelView)
					{
						// Level number markers follow the same range and spacing as the Level
						// branch, so each number lines up with its level. They use depth 10
						// instead of 11.
						stageData.lstLevelNum.Clear();

						if (stageData.index == 0)
						{
							stageData.gate = null;
						}

						float gateValue = (stageData.gate != null) ? stageData.gate.value : 0.0f;

						int start = stageData.startLevel;
						int endLevel = stageData.endLevel;
						int max = endLevel - start + 1;

						for (int i = 0; i < max; ++i)
						{
							LevelNumData data = new LevelNumData();
							data.level = i + start;

							data.spriteName = _texture.mainTexture.name;
							data.depth = 10;
							data.value = gateValue + (1.0f - gateValue) * ((float)(i + 1) / (max + 1));

							stageData.lstLevelNum.Add(data);
						}
					}
					break;
				case IngredientState.Road:
					if (isLevelView)
					{
						RoadData data = new RoadData();

						data.category = 1;
						data.pos = Vector3.zero;
						// The road width is taken from the texture's pixel height.
						data.width = _texture.mainTexture.height;
						data.prefix = _texture.mainTexture.name;

						// A stage keeps a single road, so the list is cleared before the new one
						// is added.
						stageData.lstRoad.Clear();
						stageData.lstRoad.Add(data);
					}
					break;
				case IngredientState.Intro:
				    // Applies in either view. The `as` cast yields null when the main texture is
				    // not a Texture2D.
				    stageData.introTexture = _texture.mainTexture as Texture2D;
					break;
				case IngredientState.Deco:
					{
						DecoData data = new DecoData();
						data.spriteName = _texture.mainTexture.name;
						data.depth = 11;
						data.pos = Vector3.zero;
						data.rotate = Vector3.zero;
						data.scale = Vector3.one;
						// Outside level view, decorations go to the intro lists. The same choice
						// is made for Ani and Sprite.
						if (!isLevelView)
							stageData.lstIntroDeco.Add(data);
						else
							stageData.lstDeco.Add(data);
					}
					break;
				case IngredientState.BG:
					{
						DecoData data = new DecoData();
						data.spriteName = _texture.mainTexture.name;
						data.depth = 1;
						data.pos = Vector3.zero;
						data.rotate = Vector3.zero;
						data.scale = Vector3.one;
						stageData.lstBG.Add(data);
					}
					break;
				case IngredientState.Ani:
					{
						AniData data = new AniData();
						data.spriteName = _texture.mainTexture.name;
						data.pos = Vector3.zero;
						data.depth = 11;
						data.rotate = Vector3.zero;
						data.scale = Vector3.one;
						data.pivot = UIWidget.Pivot.Center;
						data.speed = 1.0f;

						if (!isLevelView)
							stageData.lstIntroAni.Add(data);
						else
							stageData.lstAni.Add(data);
					}
					break;
				case IngredientState.Sprite:
					{
						SpriteData data = new SpriteData();
						data.spriteName = _texture.mainTexture.name;
						data.pos = Vector3.zero;
						data.depth = 11;
						data.rotate = Vector3.zero;
						data.scale = Vector3.one;
						data.fps = 10;

						if (!isLevelView)
							stageData.lstIntroSprite.Add(data);
						else
							stageData.lstSprite.Add(data);
					}
					break;
				case IngredientState.Balloon:
					{
						// Balloons exist only in intro view. Their text is the current value of
						// the tool's key input.
						if (!isLevelView)
						{
							BalloonData data = new BalloonData();
							data.spriteName = _texture.mainTexture.name;
							data.pos = Vector3.zero;
							data.depth = 11;
							data.rotate = Vector3.zero;
							data.scale = Vector3.one;
							data.width = 100;
							data.height = 100;
							data.text = NewStageLevelTool.instance._key.value;
							stageData.lstIntroBalloon.Add(data);
						}
					}
					break;
				case IngredientState.Map:
					{
						var data = new MapData();
						data.spriteName = mapName;
						data.depth = 1;
						data.pos = Vector3.zero;
						data.rotate = Vector3.zero;
						data.scale = Vector3.one;
						// A stage holds one map, so any previous map entry is replaced.
						stageData.lstMap.Clear();
						stageData.lstMap.Add(data);
					}
					break;
				case IngredientState.Effect:
					{
						var data = new EffectData();
						data._effectName = effectName;
						// Effects are placed 120 units above the origin and appended, so several
						// can coexist.
						data.pos = new Vector3(0f, 120.0f, 0f);
						data.rotate = Vector3.zero;
						data.scale = Vector3.one;
						stageData.lstEffect.Add(data);
					}
					break;
				default:
					break;
			}

			// This refresh runs after every branch, including ones that changed nothing because of
			// the view checks.
			HorizontalStageController.instance.UpdateStage();
			HorizontalStageController.instance.UpdateStagePosition();
			HorizontalStageController.instance.UpdateStageByIndex(stageData.index);

			NewStageLevelTool.instance.UpdateStageLevelToolInfo();
		}
	}
}
