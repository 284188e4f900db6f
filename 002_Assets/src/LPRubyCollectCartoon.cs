/*
 * Flies ruby objects from a fixed pool along a curved three-point path to a target with iTween,
 * with at most five in flight. Start hides every ruby, sizes the busy flags to the pool and
 * deactivates the root until Play is called. Play activates the root and launches idle rubies 0.1
 * seconds apart. iTween calls OnPlayFinish for each ruby, which resets it and hides the root once
 * none are busy.
 */
using UnityEngine;

public class LPRubyCollectCartoon : MonoBehaviour
{
	private void Awake()
	{
		LPRubyCollectCartoon.instance = this;
	}

	private void Start()
	{
		int count = this.rubys.Length;
		for (int i = 0; i < count; i++)
		{
			this.rubys[i].SetActive(false);
		}
		this.mBusyIdxArr = new int[count];
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Any coin value above zero launches rubies; the value is not used as a count. Returns how
	/// many are busy.
	/// </summary>
	public int Play(int coin, Vector3 targetGlobalPos)
	{
		float delay = 0f;
		int count = this.rubys.Length;
		if (coin > 0)
		{
			base.gameObject.SetActive(true);
			for (int i = 0; i < count; i++)
			{
				if (this.mBusyIdxArr[i] == 0)
				{
					GameObject ruby = this.rubys[i];
					ruby.SetActive(true);
					Vector3 toTarget = targetGlobalPos - ruby.transform.position;
					float sqrMagnitude = toTarget.sqrMagnitude;
					// The middle point uses the squared distance: toTarget (2,0,0) gives 4, so
					// (1,0,0)*4*0.5 = (2,0,0), plus the 90° side vector (0,1,0)*4*0.04, giving
					// (2,0.16,0).
					Vector3 midPoint = toTarget.normalized * sqrMagnitude * 0.5f;
					float angle = 90f;
					Vector3 side = Quaternion.AngleAxis(angle, Vector3.forward) * toTarget.normalized;
					midPoint += side * sqrMagnitude * 0.04f;
					Vector3[] path = new Vector3[]
					{
						ruby.transform.position,
						midPoint,
						targetGlobalPos
					};
					iTween.MoveTo(this.rubys[i], iTween.Hash(new object[]
					{
						"path",
						path,
						"movetopath",
						true,
						"time",
						0.4f,
						"delay",
						delay,
						"onstart",
						"OnPlayStart",
						"onstarttarget",
						base.gameObject,
						"onstartparams",
						i,
						"oncomplete",
						"OnPlayFinish",
						"oncompletetarget",
						base.gameObject,
						"oncompleteparams",
						i,
						"easetype",
						iTween.EaseType.linear
					}));
					this.mBusyIdxArr[i] = 1;
					delay += 0.1f;
					this.mBusyCount++;
					// Stops launching once exactly five are busy in total, counting rubies still
					// flying from earlier calls.
					if (this.mBusyCount == 5)
					{
						break;
					}
				}
			}
		}
		return this.mBusyCount;
	}

	private void OnPlayStart(int idx)
	{
	}

	/// <summary>
	/// Clears particles and returns the ruby to its local origin so it can be reused.
	/// </summary>
	private void OnPlayFinish(int idx)
	{
		GameObject ruby = this.rubys[idx];
		ruby.GetComponent<ParticleEmitter>().ClearParticles();
		ruby.transform.localPosition = Vector3.zero;
		ruby.SetActive(false);
		this.mBusyIdxArr[idx] = 0;
		this.mBusyCount--;
		if (this.mBusyCount <= 0)
		{
			base.gameObject.SetActive(false);
		}
	}

	private void Update()
	{
	}

	public static LPRubyCollectCartoon instance;

	public GameObject[] rubys;

	private int[] mBusyIdxArr;

	private int mBusyCount;
}
