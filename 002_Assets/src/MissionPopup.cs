/*
 * Shows the stage's mission goal in a popup, then flies the goal icons from the popup onto the
 * matching spots of the in-game mission bar before play begins. SetMissionItem must run first: it
 * picks which goal panel is shown and fills _lstMission with spawned MissionItem objects.
 * InitPopup arms a 1.5 s auto-close, and OnCloseMissionPopup starts startAnimation, which branches
 * on whichever panel is active. Each branch pops the icons, moves them with createAnimation
 * (resetItem later puts them back) and bounces them with createAnimation1. OnAnimationFinish then
 * closes the popup and hands control to the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionPopup : LPCommonPopup
{
	public GameObject _missionItem;
	public GameObject _missionBlock;
	public GameObject _missionChoco;
	public GameObject _missionScore;
	public GameObject _missionCupCake;
	public GameObject _missionEgg;
    public GameObject _missionThief;
    public GameObject _missionBoss;
	public GameObject _missionCollect;
    public GameObject _missionPanel; 
    public UILabel _labelScore;
	public UILabel _labelBoss;
	public UILabel _labelBlock;
	public UILabel _labelThief;
	public UILabel _labelCollect;
	public UISprite _xuanwoBG;

	/// <summary>
	/// Set by InitPopup and cleared on the first OnCloseMissionPopup, so a manual close and the 1.5
	/// s timer cannot both start the animation.
	/// </summary>
	private bool _bIsStart = false;
	/// <summary>
	/// Spawned goal icons, at most four, built by SetMissionItem; the block, cupcake, egg, collect
	/// and boss animations read from it, and RemoveMissionItem destroys them.
	/// </summary>
	private List<MissionItem> _lstMission = new List<MissionItem>();

	// Animation Argument
	private float __moveTime = 0.7f;	
	/// <summary>
	/// Timings in seconds shared by the animation steps; the waits in startAnimation and resetItem
	/// are sums of these, so changing one shifts the whole sequence.
	/// </summary>
	public float _scaleTime_1 = 0.12f;
	public float _scaleTime_2 = 0.01f;
	public float _startScaleTime1 = 0.4f;
	public float _startScaleTime2 = 0.4f;
	public float _startScaleTime = 0.15f;
	public float _ScalePara = 1.3f;
	public float _ScalePara1 = 1.3f;
	public float _FadeChangeTime = 1.0f;
	public float _moveAfterTime = 0.15f;
	public float _resetOffsetTime = 0.15f;
	public float _ParticleTime = 0.0f;

	public void InitPopup()
	{
		ignoreEscape = true;
		StageControl.instance._stage.firstload = false;
		// Auto-closes after 1.5 s; an earlier OnCloseMissionPopup cancels this timer.
		Invoke("OnCloseMissionPopup",1.5f);
		_bIsStart = true;
		// Keeps the bar's effect hidden until a branch of startAnimation calls startParticle.
		stopParticle();
	}

	public void OnCloseMissionPopup()
	{
		if(_bIsStart == false)
			return;		

		_bIsStart = false;

		CancelInvoke("OnCloseMissionPopup");
		_scaleEff = false;
		StartCoroutine("startAnimation");
	}

	/// <summary>
	/// Duration of the fly-to-target tween in createAnimation, also counted in the waits that
	/// follow it and in resetItem's delay.
	/// </summary>
	public float _moveTime
	{
		get { return __moveTime; }
		set { __moveTime = value; }
	}

	/// <summary>
	/// Checks the goal panels in the order score, choco, block, cupcake, egg, collect, boss, thief
	/// and animates only the first active one.
	/// </summary>
	IEnumerator startAnimation()
	{
		if(_missionScore.gameObject.activeSelf == true)
		{
			// The score branch flies the popup's target label onto the bar's Dest Score text, then
			// fades both bar texts in.
			UILabel pScore = _missionScore.transform.Find("Label For Dest").GetComponent<UILabel>();
			SpriteText target = GameObject.Find("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/Mission Score/Dest Score").GetComponent<SpriteText>();
			SpriteText target2 = GameObject.Find("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/Mission Score/Score").GetComponent<SpriteText>();

			// Makes sure the mission bar anchor is shown before the score texts fade in on it.
			if(GameObject.Find("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission").gameObject.activeSelf == false)
			{
				GameObject.Find("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission").gameObject.SetActive(true);
			}

			// The two bar text colours made fully opaque, used as the fade-in end values.
			Color targetColor = new Color(target.Color.r,target.Color.g,target.Color.b,1f);
			Color targetColor2 = new Color(target2.Color.r,target2.Color.g,target2.Color.b,1f);

			StartCoroutine(createAnimation3(pScore.gameObject,0));
			// With defaults this waits 0.4 + 0.4 = 0.8 s for the pop started above.
			yield return new WaitForSeconds(_startScaleTime1+_startScaleTime2);
			// The target point is shifted right by half of (TotalWidth minus the width pScore's
			// text takes in target) and 3 units down. X scale matches that text width to the
			// label's pixel width, Y is fixed at 0.8, and _FadeChangeTime is passed so resetItem
			// restores the label later by that much.
			createAnimation(pScore.gameObject,target.transform.position + new Vector3(0.5f * (target.TotalWidth - target.GetWidth(pScore.text)),-3.0f,0),target.GetWidth(pScore.text)/(float)pScore.width,0.8f,_FadeChangeTime);
			yield return new WaitForSeconds(_moveTime+0.1f);
			FadeTextAlpha.Do(target, EZAnimation.ANIM_MODE.To, new Color(target.Color.r,target.Color.g,target.Color.b,0.0f), targetColor,EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), _FadeChangeTime, 0f, null, null);
			FadeTextAlpha.Do(target2, EZAnimation.ANIM_MODE.To, new Color(target.Color.r,target.Color.g,target.Color.b,0.0f), targetColor2,EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), _FadeChangeTime, 0f, null, null);

			// Starts the label's own TweenAlpha; the wait below lets it and the bar fades run
			// their _FadeChangeTime before closing.
			TweenAlpha pScoreAnimation = pScore.GetComponent<TweenAlpha>();
			pScoreAnimation.PlayForward();
			yield return new WaitForSeconds(_FadeChangeTime);
			OnAnimationFinish();
			yield return null;
		}
		else if(_missionChoco.gameObject.activeSelf == true)
		{	
			// Jelly goals use the popup's single choco image, since a null objective list spawns
			// no MissionItem.
			UISprite pChoco = _missionChoco.transform.Find("Image For Choco").GetComponent<UISprite>();
			PackedSprite target = GameObject.Find("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/Mission Choco/Block/Image").GetComponent<PackedSprite>();

			StartCoroutine(createAnimation3(pChoco.gameObject,0));
			yield return new WaitForSeconds(_startScaleTime1+_startScaleTime2);
			// Scale is target sprite size over popup sprite size, times the target's local scale,
			// so the icon ends at the bar's size.
			createAnimation(pChoco.gameObject,target.transform.position,(target.width/pChoco.width)*target.transform.localScale.x,(target.height/pChoco.height)*target.transform.localScale.y);
			// With defaults 0.7 + 0.15 = 0.85 s covers the move plus a short pause before the
			// bounce.
			yield return new WaitForSeconds(_moveTime+_moveAfterTime);
			createAnimation1(pChoco.gameObject);
			// With defaults 0.12 + 0.01 × 0.8 = 0.128 s of the bounce pass before the particles
			// start.
			yield return new WaitForSeconds(_scaleTime_1+_scaleTime_2*0.8f);
			// 별 파티클 생성
			startParticle();
			// Turns the effect off again after 2 s.
			Invoke("stopParticle",2.0f);
			OnAnimationFinish();
			yield return null;
		}
		else if(_missionBlock.gameObject.activeSelf == true)
		{
			if(_lstMission != null)
			{
				for(int i = 0; i < _lstMission.Count; i++)
				{
					// Each item's pop is delayed by its index; see createAnimation3.
					StartCoroutine(createAnimation3(_lstMission[i].gameObject,i));
				}
				// Waits for the staggered pops: with 3 items and defaults, 2 × 0.15 + 0.8 = 1.1 s.
				yield return new WaitForSeconds((_lstMission.Count-1)*_startScaleTime+(_startScaleTime1+_startScaleTime2));

				// Move Animation 
				MissionBlock targets = GameObject.Find("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/Mission Block").GetComponent<MissionBlock>();
				// Each icon flies to the first bar block with the same _type and _category; an
				// icon with no matching block is not moved.
				foreach(MissionItem mission in _lstMission)
				{
					foreach(BlockItem block in targets._block)
					{
						if(mission._type == block._type && mission._category == block._category)
						{
							// Scale ratios are bar block sprite size over icon sprite size, e.g.
							// 60 / 120 gives 0.5.
							createAnimation(mission.gameObject,block.transform.position,(float)block._spriteSingle.width/(float)mission._spriteSingle.width,(float)block._spriteSingle.height/(float)mission._spriteSingle.height);
							break;
						}
					}
				}
				yield return new WaitForSeconds(_moveTime+_moveAfterTime);

				foreach(MissionItem mission in _lstMission)
				{
					createAnimation1(mission.gameObject);
				}
				
				yield return new WaitForSeconds(_scaleTime_1+_scaleTime_2*0.8f);
				// 별 파티클 생성
				startParticle();
				Invoke("stopParticle",2.0f);
				OnAnimationFinish();

				// After the particles start, each bar block is set again with its own current type
				// and category.
				foreach(BlockItem item in targets._block)
				{
					item.SetBlockItem(item._type,item._category);
				}
				yield return null;
			}
		}
		else if(_missionCupCake.gameObject.activeSelf == true)
		{
			// Cupcake goals follow the block sequence, using the same Mission Block targets on the
			// bar.
			if(_lstMission != null)
			{
				for(int i = 0; i < _lstMission.Count; i++)
				{
					StartCoroutine(createAnimation3(_lstMission[i].gameObject,i));
				}
				yield return new WaitForSeconds((_lstMission.Count-1)*_startScaleTime+(_startScaleTime1+_startScaleTime2));

				// Move Animation 
				GameObject tmp1 = GameObject.Find("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/Mission Block");
				MissionBlock targets = GameObject.Find("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/Mission Block").GetComponent<MissionBlock>();
				targets = tmp1.GetComponent<MissionBlock>();

				foreach(MissionItem mission in _lstMission)
				{
					foreach(BlockItem block in targets._block)
					{
						if(mission._type == block._type && mission._category == block._category)
						{
							createAnimation(mission.gameObject,block.transform.position,(float)block._spriteSingle.width/(float)mission._spriteSingle.width,(float)block._spriteSingle.height/(float)mission._spriteSingle.height);
							break;
						}
					}
				}
				yield return new WaitForSeconds(_moveTime+_moveAfterTime);

				foreach(MissionItem mission in _lstMission)
				{
					createAnimation1(mission.gameObject);
				}
				yield return new WaitForSeconds(_scaleTime_1+_scaleTime_2*0.8f);				
				// 별 파티클 생성
				startParticle();
				Invoke("stopParticle",2.0f);
				OnAnimationFinish();

				foreach(BlockItem item in targets._block)
				{
					item.SetBlockItem(item._type,item._category);
				}
				yield return null;
			}
		}
		else if(_missionEgg.gameObject.activeSelf == true)
		{
			if(_lstMission != null)
			{
				for(int i = 0; i < _lstMission.Count; i++)
				{
					StartCoroutine(createAnimation3(_lstMission[i].gameObject,i));
				}
				// Egg goals use the block sequence too, with 0.1 s added to this wait.
				yield return new WaitForSeconds((_lstMission.Count-1)*_startScaleTime+(_startScaleTime1+_startScaleTime2)+0.1f);
				
				// Move Animation 
				MissionBlock targets = GameObject.Find("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/Mission Block").GetComponent<MissionBlock>();
				foreach(MissionItem mission in _lstMission)
				{
					foreach(BlockItem block in targets._block)
					{
						if(mission._type == block._type && mission._category == block._category)
						{
							createAnimation(mission.gameObject,block.transform.position,(float)block._spriteSingle.width/(float)mission._spriteSingle.width,(float)block._spriteSingle.height/(float)mission._spriteSingle.height);
							break;
						}
					}
				}
				yield return new WaitForSeconds(_moveTime+_moveAfterTime);
				
				foreach(MissionItem mission in _lstMission)
				{
					createAnimation1(mission.gameObject);
				}
				yield return new WaitForSeconds(_scaleTime_1+_scaleTime_2*0.8f);
				// 별 파티클 생성
				startParticle();
				Invoke("stopParticle",2.0f);
				OnAnimationFinish();
				
				foreach(BlockItem item in targets._block)
				{
					item.SetBlockItem(item._type,item._category);
				}
				yield return null;
			}
		}
		else if(_missionCollect.gameObject.activeSelf == true)
		{
			// Collect and boss goals animate only the first spawned item, so SetMissionItem must
			// have added at least one.
			MissionItem pItem = _lstMission[0];
			MissionCollectItem pCollect = GameObject.Find("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/MIssion Collect/CollectItem").GetComponent<MissionCollectItem>();

			StartCoroutine(createAnimation3(pItem.gameObject,0));
			yield return new WaitForSeconds(_startScaleTime1+_startScaleTime2);
			// Destination is the collect sprite on the bar, with the icon scaled to that sprite's
			// size.
			createAnimation(pItem.gameObject,pCollect.sprite.transform.position,pCollect.sprite.width/(float)pItem._spriteSingle.width,pCollect.sprite.height/(float)pItem._spriteSingle.height);
			yield return new WaitForSeconds(_moveTime+_moveAfterTime);
			createAnimation1(pItem.gameObject);
			yield return new WaitForSeconds(_scaleTime_1+_scaleTime_2*0.8f);
			// 별 파티클 생성
			startParticle();
			Invoke("stopParticle",2.0f);
			OnAnimationFinish();

			yield return null;
		}
		else if(_missionBoss.gameObject.activeSelf == true)
		{
			MissionItem pItem = _lstMission[0];
			PackedSprite target = GameObject.Find("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/Mission Boss/Boss/Sun").GetComponent<PackedSprite>();

			StartCoroutine(createAnimation3(pItem.gameObject,0));
			yield return new WaitForSeconds(_startScaleTime1+_startScaleTime2);
			// The trailing 0.5 adds to resetItem's delay, turning 1.13 s into 1.63 s with
			// defaults.
			createAnimation(pItem.gameObject,target.transform.position,target.width/(float)pItem._spriteSingle.width,target.height/(float)pItem._spriteSingle.height,0.5f);
			// The remaining-count label is hidden during the flight and shown again after the
			// swirl.
			_lstMission[0].transform.Find("Label to Show Remain").gameObject.SetActive(false);
			yield return new WaitForSeconds(_moveTime+_moveAfterTime);
			float tmpTime = 0.30f;
			// Grows the icon 1.2× over 0.3 s, then shrinks it to zero over 1.2 s while spinning
			// three full turns in 1.5 s (iTween RotateBy takes revolutions).
			iTween.ScaleBy(pItem.gameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "time", tmpTime, "easetype", iTween.EaseType.linear));
			iTween.ScaleBy(pItem.gameObject, iTween.Hash("x", 0.0f, "y", 0.0f, "time", 1.2f, "delay", tmpTime ,"easetype", iTween.EaseType.linear));
			iTween.RotateBy(pItem.gameObject, iTween.Hash("z", 3, "time", 1.5f, "delay", tmpTime ,"easetype", iTween.EaseType.linear));
			
			yield return new WaitForSeconds(tmpTime);
			
			// Once the grow step ends, _xuanwoBG is placed at the icon's local position and its
			// alpha, rotation and scale tweens play together.
			_xuanwoBG.gameObject.SetActive(true);
			_xuanwoBG.transform.localPosition = pItem.transform.localPosition;
			
			TweenAlpha xuanwoAlpha = _xuanwoBG.GetComponent<TweenAlpha>();
			TweenRotation xuanwoRotation = _xuanwoBG.GetComponent<TweenRotation>();
			TweenScale xuanwoScale = _xuanwoBG.GetComponent<TweenScale>();
			
			xuanwoAlpha.PlayForward();
			xuanwoRotation.PlayForward();
			xuanwoScale.PlayForward();

			yield return new WaitForSeconds(1.1f);
			
			_lstMission[0].transform.Find("Label to Show Remain").gameObject.SetActive(true);
			
			// Particle 
			startParticle();
			Invoke("stopParticle",2.0f);
			
			OnAnimationFinish();
			
			yield return null;

		}
		else if(_missionThief.gameObject.activeSelf == true)
		{
			// ThiefClear spawns no MissionItem, so the popup's thief image is looked up by its
			// full scene path.
			UISprite pItem =  GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor/MissionPopup/Popup/MissionPanel/Mission Thief/Image For Thief").GetComponent<UISprite>();
			PackedSprite target =  GameObject.Find("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/Mission Thief/Thief/image").GetComponent<PackedSprite>();

			StartCoroutine(createAnimation3(pItem.gameObject,0));
			yield return new WaitForSeconds(_startScaleTime1+_startScaleTime2);
			createAnimation(pItem.gameObject,target.transform.position,target.width/(float)pItem.width,target.height/(float)pItem.height);
			yield return new WaitForSeconds(_moveTime+_moveAfterTime);
			createAnimation1(pItem.gameObject);
			yield return new WaitForSeconds(_scaleTime_1+_scaleTime_2*0.8f);
			startParticle();
			Invoke("stopParticle",2.0f);
			OnAnimationFinish();
			
			yield return null;
		}
		// If no panel is active nothing is animated and OnAnimationFinish is not reached.
		yield return null;
	}

	/// <summary>
	/// Pops one icon. It waits _startScaleTime + _startScaleTime1 × index × 0.5 (0.15, 0.35, 0.55 s
	/// for indices 0 to 2 with defaults), scales to _ScalePara1 over _startScaleTime1, then after
	/// 70% of that time scales back to 1 over _startScaleTime2.
	/// </summary>
	IEnumerator createAnimation3(GameObject src,int index)
	{
		yield return new WaitForSeconds(_startScaleTime+_startScaleTime1*index*0.5f);
		iTween.ScaleTo(src, iTween.Hash("x", _ScalePara1, "y", _ScalePara1, "time", _startScaleTime1));
		yield return new WaitForSeconds(_startScaleTime1*0.7f);
		iTween.ScaleTo(src, iTween.Hash("x", 1.0f, "y", 1.0f, "time", _startScaleTime2));
		yield return null;
	}

	/// <summary>
	/// Shrinks _popup from its current scale to zero over 0.3 s; createAnimation calls this once
	/// per moved icon.
	/// </summary>
	void FadeOutPopup()
	{
		AnimateScale.Do(_popup, EZAnimation.ANIM_MODE.FromTo, _popup.transform.localScale, Vector3.zero, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuadraticIn), 0.3f, 0f, null, null);
	}

	/// <summary>
	/// Moves src from the popup to a point in the game view. The destination, raised 3 units, goes
	/// through the main camera to screen space and back through the UI camera. The icon is
	/// reparented to the popup and set to scale 1 first, so scaleX and scaleY are absolute end
	/// scales.
	/// </summary>
	public void createAnimation(GameObject src,Vector3 destPostion,float scaleX,float scaleY,float DailyRestTime = 0.0f)
	{
		Camera pMainCam = GameObject.Find ("Main Camera").GetComponent<Camera>();
		Camera pCam = GameObject.Find("UI_Popup/Camera_UI").GetComponent<Camera>();

		// Sets the curtain's alpha to 0 at once; sendPlayMsg later restores it to 0.6.
		TweenAlpha tweenalpha = TweenAlpha.Begin(LobbyUIControl.instance._bgCurtain.gameObject,0f,0f);

		FadeOutPopup();
		UIPanel pPanel = GameObject.Find("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/AnimationPanel").GetComponent<UIPanel>();
		// The bar's AnimationPanel is drawn one depth above this popup's panel.
		pPanel.depth = GetComponent<UIPanel>().depth + 1;
		// The original world position and parent are saved so resetItem can put the icon back.
		Vector3 realpos = src.transform.position;
		Transform realTransform = src.transform.parent;

		Vector3 newPos = pCam.ScreenToWorldPoint(pMainCam.WorldToScreenPoint(destPostion+new Vector3(0,3,0)));
		src.transform.parent = transform;
		src.transform.localScale = new Vector3(1,1,1);

		iTween.MoveTo(src, iTween.Hash("x", newPos.x, "y", newPos.y, "time", _moveTime, "easetype", iTween.EaseType.linear));
		iTween.ScaleTo(src, iTween.Hash("x", scaleX, "y", scaleY, "time", _moveTime));

		StartCoroutine(resetItem(src,realTransform,realpos,DailyRestTime));
	}

	/// <summary>
	/// Switches the mission bar's effect object on. stopParticle switches it off and is called from
	/// InitPopup and, through Invoke, 2 s after each branch starts it.
	/// </summary>
	public void startParticle()
	{
		GameObject pParticle = GameObject.Find("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/mubiao_effect");
		pParticle.SetActive(true);
	}

	public void stopParticle()
	{
		GameObject pParticle = GameObject.Find("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/mubiao_effect");
		pParticle.SetActive(false);
	}

	/// <summary>
	/// Returns src to its original parent, position and unit scale after 0.7 + 0.15 + 0.12 + 0.01 +
	/// 0.15 = 1.13 s with defaults, plus DailyRestTime.
	/// </summary>
	IEnumerator resetItem(GameObject src,Transform from,Vector3 pos, float DailyRestTime = 0.0f)
	{
		yield return new WaitForSeconds(_moveTime+DailyRestTime+_moveAfterTime+_scaleTime_1+_scaleTime_2+_resetOffsetTime);
		src.transform.parent = from;
		src.transform.position = pos;
		src.transform.localScale = new Vector3(1,1,1);
		yield return null;
	}

	void createChildFadeOut(GameObject val,int Alpha)
	{
		if(val.transform.childCount > 1)
		{
			for(int i = 0; i < val.transform.childCount; i++)
			{
				createChildFadeOut(val.transform.GetChild(i).gameObject,Alpha);
			}
		}
		else
		{
			ChangeFade(val,Alpha);
		}
	}

	void ChangeFade(GameObject val, int Alpha)
	{
		iTween.FadeTo(val, iTween.Hash("alpha", Alpha, "time", _FadeChangeTime));
	}

	/// <summary>
	/// Bounce: ScaleBy multiplies the current scale by _ScalePara over _scaleTime_1, then by 0.8 /
	/// _ScalePara after that delay. The icon ends at 0.8× its start (1 → 1.3 → 0.8 with defaults).
	/// </summary>
	public void createAnimation1(GameObject src)
	{
		iTween.ScaleBy(src,iTween.Hash("x",_ScalePara,"y",_ScalePara,"time",_scaleTime_1,"easetype",iTween.EaseType.linear));
		iTween.ScaleBy(src,iTween.Hash("x",0.8f/_ScalePara,"y",0.8f/_ScalePara,"time",_scaleTime_2,"delay",_scaleTime_1,"easetype",iTween.EaseType.linear));
	}

	public void createAnimation2(GameObject src)
	{
	}

	public void createAnimationText(GameObject src,GameObject dst)
	{
	}

	/// <summary>
	/// Shows the mission bar anchor again if it was hidden, then hands over to play.
	/// </summary>
	public void OnAnimationFinish()
	{
		if(GameObject.Find("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission").gameObject.activeSelf == false)
		{
			GameObject.Find("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission").gameObject.SetActive(true);
		}

		sendPlayMsg();
	}

	public void sendPlayMsg()
	{
		// On playing level 9 the Outside_4 tutorial step is tried; if it does not start,
		// tutorialIndex is set to -1.
		if(LPCommon.instance.playingLevel == 9)
		{
			if(TutorialManager.instance.StartTutorial(TutorialManager.TutorialStep.Outside_4, false, TutorialControl.TutorialType.OutSide) == false)
			{
				StageControl.instance.tutorialIndex = -1;
			}
		}

		GameUIControl.instance.background.SetAvatorState(AvatorState.Idle);

		// Closes this popup through the base class before the bar's target sprite starts.
		OnClosePopupButtonClicked();

		GameUIControl.instance.background.StartTargetSprite();

		// Restores the curtain colour that createAnimation zeroed: black at 60% alpha.
		LobbyUIControl.instance._bgCurtain.color = new Color(0f,0f,0f,0.6f);		
	}

	/// <summary>
	/// Destroys the spawned icons and drops the inspector references.
	/// </summary>
	public override void OnDestroy ()
	{
		base.OnDestroy ();
		RemoveMissionItem();
		_missionItem = null;
		_missionBlock = null;
		_missionChoco = null;
		_missionScore = null;
		_missionCupCake = null;
		_missionEgg = null;
		_missionBoss = null;
		_missionCollect = null;
		_labelScore = null;
		_labelBoss = null;
		_labelBlock = null;
		_labelThief = null;
		_missionPanel = null;
		_labelCollect = null;
	}

	/// <summary>
	/// Entries already destroyed compare equal to null and are skipped; the list is then emptied so
	/// it can be filled again.
	/// </summary>
	public void RemoveMissionItem()
	{
		if(_lstMission == null)
			return;

		foreach(MissionItem item in _lstMission)
		{
			if(item != null)
			    GameObject.Destroy(item.gameObject);
		}
		_lstMission.Clear();
	}
	
	/// <summary>
	/// Chooses the goal panel and its label from the mission type. For objective-based types other
	/// than ThiefClear, it then spawns one MissionItem per objective, at most four, in a row. With
	/// a null list only Standard (score) and JellyClear (choco) change the panels; other types
	/// leave them as they were.
	/// </summary>
	public void SetMissionItem(MissionType type,List<Mission.Objective> list)
	{
		// Clears icons from any earlier call so they do not pile up.
		RemoveMissionItem();

        _missionPanel.SetActive(true); 
		
		if(list != null)
		{
			if(type == MissionType.ThiefClear)
			{
				_missionChoco.SetActive(false);
				_missionScore.SetActive(false);
				_missionBlock.SetActive(false);
				_missionCupCake.SetActive(false);
				_missionEgg.SetActive(false);
				_missionBoss.SetActive(false);
				_missionThief.SetActive(true);
				_missionCollect.SetActive(false);

				int tmpCount = 0;
				int tmpInitCount = 0;
				
				foreach(Mission.Objective item in list)
				{
					tmpCount += item.count;
					tmpInitCount += item.initCount;
				}
				// Shows cleared/total summed over the objectives: counts 2 and 1 with initial
				// counts 5 and 3 give 5/8.
				_labelThief.text = (tmpInitCount - tmpCount)+"/"+tmpInitCount;
			}
			else
			{
				if(type == MissionType.CakeMove)
				{
					_missionBlock.SetActive(false);
					_missionCupCake.SetActive(true);
					_missionEgg.SetActive(false);
					_missionBoss.SetActive(false);
					_missionThief.SetActive(false);
					_missionCollect.SetActive(false);
				}
				else if(type == MissionType.EggClear)
				{
					_missionBlock.SetActive(false);
					_missionCupCake.SetActive(false);
					_missionEgg.SetActive(true);
					_missionBoss.SetActive(false);
					_missionThief.SetActive(false);
					_missionCollect.SetActive(false);
				}
				else if(type == MissionType.BossClear)
				{
					// Uses the first objective's category, or Sally if the list is empty.
					BossCategory tmpBossCategory = (BossCategory)BossCategory.Sally;
					foreach(Mission.Objective item in list)
					{
						tmpBossCategory = (BossCategory)item.category;
						break;
					}

					// Star reuses the Sally text, and Ninja and Roboot share one key; any other
					// category leaves _labelBoss unchanged.
					switch(tmpBossCategory)
					{	
					case BossCategory.Sally:
						_labelBoss.text = Localization.Get("game_pop_mission_event1");
						break;
					case BossCategory.Brown:
						_labelBoss.text = Localization.Get("game_pop_mission_event5");
						break;
					case BossCategory.Edward:
						_labelBoss.text = Localization.Get("game_pop_mission_event2");
						break;
					case BossCategory.Moon:
						_labelBoss.text = Localization.Get("game_pop_mission_event3");
						break;
					case BossCategory.Cony:
						_labelBoss.text = Localization.Get("game_pop_mission_event4");
						break;
					case BossCategory.Star:
						_labelBoss.text = Localization.Get("game_pop_mission_event1");               
						break;
					case BossCategory.Ninja:
					case BossCategory.Roboot:
						_labelBoss.text = Localization.Get("lobby_mission_event_boss");
						break;
					default:
						break;
					}

					_missionBlock.SetActive(false);
					_missionCupCake.SetActive(false);
					_missionEgg.SetActive(false);
					_missionBoss.SetActive(true);
					_missionThief.SetActive(false);
					_missionCollect.SetActive(false);
				}
				else if(type == MissionType.HyperClear)
				{
					int tmpHyperCount = 0;
					int tmpExtraCount = 0;
					foreach(Mission.Objective item in list)
					{
						// Objectives with the 0x2000 bit set count as hyper, others as extra.
						// Categories 0x2001 and 0x0001 give one of each and select
						// lobby_mission_two; an empty list selects lobby_mission_clear_block.
						if((item.category & 0x2000) != 0x2000) //Extra
						{
							tmpExtraCount++;
						}
						else
						{
							tmpHyperCount++;
						}
					}

					if(tmpHyperCount > 0 && tmpExtraCount > 0)
					{
						_labelBlock.text = Localization.Get("lobby_mission_two");
					}
					else if(tmpHyperCount > 0)
					{
						_labelBlock.text = Localization.Get("lobby_mission_cross");
					}
					else
					{
						_labelBlock.text = Localization.Get("lobby_mission_clear_block");
					}

					_missionBlock.SetActive(true);
					_missionCupCake.SetActive(false);
					_missionEgg.SetActive(false);
					_missionBoss.SetActive(false);
					_missionThief.SetActive(false);
					_missionCollect.SetActive(false);
				}
				else if(type == MissionType.Collect)
				{
					_missionBlock.SetActive(false);
					_missionCupCake.SetActive(false);
					_missionEgg.SetActive(false);
					_missionBoss.SetActive(false);
					_missionThief.SetActive(false);
					_missionCollect.SetActive(true);
					
					// Reads list[0], so Collect needs a non-empty list; category 3, for example,
					// loads the key game_pop_mission_collect_3.
					Mission.Objective pObject = list[0];
					int category = pObject.category;
		
					_labelCollect.text = Localization.Get("game_pop_mission_collect_"+category);
				}
				else
				{
					_labelBlock.text = Localization.Get("game_pop_mission_block");
					_missionBlock.SetActive(true);
					_missionCupCake.SetActive(false);
					_missionEgg.SetActive(false);
					_missionBoss.SetActive(false);
					_missionThief.SetActive(false);
					_missionCollect.SetActive(false);
				}
				// Every type in this branch hides the choco and score panels.
				_missionChoco.SetActive(false);
				_missionScore.SetActive(false);
				  

				int 	intervalX = 0;
				int 	positionX = 0;

				// Row start and spacing depend on the item count: with 3 items the x positions are
				// -20, 90 and 200. Counts over 4 leave both at 0.
				switch(list.Count)
				{
				case 1:
					positionX = 90;
					intervalX = 0;
					break;
				case 2:
					positionX = 30;
					intervalX = 120;
					break;
				case 3:
					positionX = -20;
					intervalX = 110;
					break;
				case 4:
					positionX = -45;
					intervalX = 90;
					break;
				default:
					break;
				}


				Vector3 cPos;

				// Boss icons sit 2 units higher than the others.
				if(type != MissionType.BossClear)
					cPos = new Vector3(positionX,-35f,0);
				else
					cPos = new Vector3(positionX,-33f,0);


				int tmpI = 0;
				foreach(Mission.Objective item in list)
				{
					// Each icon is a child of _missionPanel; _lstMission keeps it for
					// startAnimation and RemoveMissionItem.
					GameObject pItem = NGUITools.AddChild(_missionPanel.gameObject, _missionItem);
					pItem.transform.localPosition = cPos;
					cPos.x += intervalX;
					MissionItem pMissionItem = pItem.GetComponent<MissionItem>();
					pMissionItem.SetMissionInfo(type,item);
					pMissionItem._labelCount.gameObject.SetActive(false);
					pMissionItem._labelThreeCount.gameObject.SetActive(false);
					_lstMission.Add(pMissionItem);
					
					// Stops after the fourth objective, so at most four icons are made.
					if(tmpI == 3)
						break;
					tmpI++;
				}
			}
		}
		else
		{
			if(type == MissionType.Standard)
			{
				_missionBlock.SetActive(false);
				_missionCupCake.SetActive(false);
				_missionEgg.SetActive(false);
				_missionChoco.SetActive(false);
				_missionScore.SetActive(true);
				_missionBoss.SetActive(false);
				_missionThief.SetActive(false);
				_missionCollect.SetActive(false);
				
				// n0 adds group separators with no decimals, e.g. 12000 becomes 12,000 in an en-US
				// culture.
				_labelScore.text = string.Format("{0}",Scoreboard.instance.gradePointOne.ToString("n0"));
			}
			else if(type == MissionType.JellyClear)
			{
				_missionBlock.SetActive(false);
				_missionCupCake.SetActive(false);
				_missionEgg.SetActive(false);
				_missionChoco.SetActive(true);
				_missionScore.SetActive(false);
				_missionBoss.SetActive(false);
				_missionThief.SetActive(false);
				_missionCollect.SetActive(false);
			}
		}
	}
}
