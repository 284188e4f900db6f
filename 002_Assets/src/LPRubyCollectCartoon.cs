using UnityEngine;

public class LPRubyCollectCartoon : MonoBehaviour
{
	private void Awake()
	{
		LPRubyCollectCartoon.instance = this;
	}

	private void Start()
	{
		int num = this.rubys.Length;
		for (int i = 0; i < num; i++)
		{
			this.rubys[i].SetActive(false);
		}
		this.mBusyIdxArr = new int[num];
		base.gameObject.SetActive(false);
	}

	public int Play(int coin, Vector3 targetGlobalPos)
	{
		float num = 0f;
		int num2 = this.rubys.Length;
		if (coin > 0)
		{
			base.gameObject.SetActive(true);
			for (int i = 0; i < num2; i++)
			{
				if (this.mBusyIdxArr[i] == 0)
				{
					GameObject gameObject = this.rubys[i];
					gameObject.SetActive(true);
					Vector3 lhs = targetGlobalPos - gameObject.transform.position;
					float sqrMagnitude = lhs.sqrMagnitude;
					Vector3 vector = lhs.normalized * sqrMagnitude * 0.5f;
					float angle = 90f;
					Vector3 b = Quaternion.AngleAxis(angle, Vector3.forward) * lhs.normalized;
					vector += b * sqrMagnitude * 0.04f;
					Vector3[] path = new Vector3[]
					{
						gameObject.transform.position,
						vector,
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
						num,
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
					num += 0.1f;
					this.mBusyCount++;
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

	private void OnPlayFinish(int idx)
	{
		GameObject gameObject = this.rubys[idx];
		gameObject.GetComponent<ParticleEmitter>().ClearParticles();
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.SetActive(false);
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
