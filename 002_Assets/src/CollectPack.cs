/*
 * Singleton panel for a collection mission that drives only the first MissionCollectItem. Awake
 * registers the instance and records the starting local position, and Initialize restores that
 * position and the item's start state. PlayCollectFinishAnim shows the background, moves the item
 * with iTween, and on completion calls the item's finish animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectPack : MonoBehaviour
{
	public static CollectPack instance { get; private set; }

	public MissionCollectItem[] items;

	public GameObject bg;

	private Vector3 mStartPos;

	public GameObject count;

	/// <summary>
	/// Each Awake overwrites instance, so the most recently awakened panel is the one reachable
	/// through it.
	/// </summary>
	private void Awake()
	{
		instance = this;
		mStartPos = base.transform.localPosition;
	}

	public void Initialize()
	{
		bg.SetActive(false);
		count.SetActive(true);
		items[0].Init();
		items[0].transform.localPosition = new Vector3(-38f, 9f, 0f);
		base.transform.localPosition = mStartPos;
	}

	/// <summary>
	/// Only the first objective is used. Pingzi forces the sprite name "pingzi", and other
	/// categories let the item pick a sprite from its category.
	/// </summary>
	public void SetMissionCollect(List<Mission.Objective> list)
	{
		if (list != null && list.Count != 0)
		{
			Mission.Objective objective = list[0];
			switch ((CollectCategory)objective.category)
			{
			case CollectCategory.Pingzi:
				items[0].UpdateItem(objective, "pingzi");
				break;
			default:
				items[0].UpdateItem(objective);
				break;
			}
		}
	}

	public void PlayCollectAnim()
	{
		items[0].PlayCollectAnim();
	}

	public void PlayBaodianEffect()
	{
		items[0].PlayBaodianEfeect();
	}

	public void PlayCollectFinishAnim()
	{
		items[0].transform.localPosition = new Vector3(-38f, 9f, -300f);
		bg.SetActive(true);
		count.SetActive(false);
		// oncompletetarget names this object, so iTween can find the private
		// OnCollectFinishAnimComplete by its message name.
		iTween.MoveTo(items[0].gameObject, iTween.Hash("position", new Vector3(320f, 0f, -300f), "time", 1f, "oncomplete", "OnCollectFinishAnimComplete", "oncompletetarget", base.gameObject));
	}

	private void OnCollectFinishAnimComplete()
	{
		items[0].PlayCollectFinishAnim();
	}

	public Vector3 GetGlobalPosition()
	{
		return items[0].transform.position;
	}
}
