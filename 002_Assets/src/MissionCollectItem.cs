/*
 * One collection target icon that shows a count, a sprite chosen by category, an "open" Animator
 * state replayed on each collect, and a particle burst. Its final state swaps the animated parts
 * for collectFinishAnim. isCollectAnimPlaying is true while a timed Invoke of CollectAnimFinished
 * is pending.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionCollectItem : MonoBehaviour
{
	public CollectCategory category;

	public UISprite sprite;

	public PackedSprite packedSprite;

	public Animator collectAnim;

	public GameObject collectFinishAnim;

	public int _category;

	[SerializeField]
	private SpriteText count;

	[SerializeField]
	private ParticleSystem _baodianglow1;

	private bool isCollectAnimPlaying;

	private int _test = 1;

	private void Start()
	{
		Init();
	}

	public void Init()
	{
		if (collectAnim != null)
		{
			collectAnim.gameObject.SetActive(true);
		}
		if (packedSprite != null)
		{
			packedSprite.gameObject.SetActive(true);
		}
		if ((bool)collectFinishAnim)
		{
			collectFinishAnim.SetActive(false);
		}
	}

	/// <summary>
	/// forceSpriteName takes priority and leaves category unchanged. Otherwise Pingzi maps to
	/// "Event05_Block00" and any other category to an empty sprite name. The count text always
	/// comes from countForDisplay.
	/// </summary>
	public void UpdateItem(Mission.Objective item, string forceSpriteName = null)
	{
		if (sprite != null)
		{
			if (forceSpriteName != null)
			{
				sprite.spriteName = forceSpriteName;
			}
			else if (sprite != null)
			{
				category = (CollectCategory)item.category;
				switch (category)
				{
				case CollectCategory.Pingzi:
					sprite.spriteName = "Event05_Block00";
					break;
				default:
					sprite.spriteName = string.Empty;
					break;
				}
			}
		}
		if (count != null)
		{
			count.Text = item.countForDisplay.ToString();
		}
	}

	/// <summary>
	/// The first play starts at normalized time 0 and stays flagged for 3 seconds. A repeat inside
	/// that window restarts from 0.2 and resets the window to 2.8 seconds from the repeat. Invoke
	/// is called by method name, so renaming CollectAnimFinished breaks this without a compile
	/// error.
	/// </summary>
	public void PlayCollectAnim()
	{
		if (collectAnim != null)
		{
			if (isCollectAnimPlaying)
			{
				collectAnim.Play("open", 0, 0.2f);
				CancelInvoke("CollectAnimFinished");
				Invoke("CollectAnimFinished", 2.8f);
			}
			else
			{
				collectAnim.enabled = true;
				isCollectAnimPlaying = true;
				collectAnim.Play("open", 0, 0f);
				base.Invoke("CollectAnimFinished", 3f);
			}
		}
	}

	/// <summary>
	/// Stopping before playing makes a rapid second call restart the burst rather than leave it
	/// running.
	/// </summary>
	public void PlayBaodianEfeect()
	{
		if ((bool)_baodianglow1)
		{
			if (_baodianglow1.isPlaying)
			{
				_baodianglow1.Stop(true);
			}
			_baodianglow1.Play(true);
		}
	}

	private void CollectAnimFinished()
	{
		isCollectAnimPlaying = false;
	}

	/// <summary>
	/// Cancels a pending reset and disables the Animator before hiding it, then shows only the
	/// finish object.
	/// </summary>
	public void PlayCollectFinishAnim()
	{
		if (collectAnim != null)
		{
			if (isCollectAnimPlaying)
			{
				CancelInvoke("CollectAnimFinished");
				collectAnim.enabled = false;
			}
			collectAnim.gameObject.SetActive(false);
		}
		if (packedSprite != null)
		{
			packedSprite.gameObject.SetActive(false);
		}
		collectFinishAnim.SetActive(true);
	}
}
