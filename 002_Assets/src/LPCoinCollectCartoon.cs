/*
 * Animates a fixed pool of coin objects flying along a curved path to a target point. Play claims
 * idle coins through their slots in mBusyIdxArr, starts staggered iTween paths and counts them in
 * mBusyCount. iTween sends the OnPlayFinish callback for each coin, which resets that coin, frees
 * its slot and hides the whole effect once no coin is flying. Start must run before Play, because
 * Start creates the slot array.
 */
using UnityEngine;

public class LPCoinCollectCartoon : MonoBehaviour 
{
    public static LPCoinCollectCartoon instance;
    public GameObject[] coins;

    /// <summary>
    /// One slot per coin: 1 while that coin is flying, 0 when it is free.
    /// </summary>
    int[] mBusyIdxArr;
    int mBusyCount;

    void Awake()
    {
        instance = this;
    }

    void Start () 
    {
        var len = coins.Length;
        for (int i = 0; i < len; i++)
        {
            var coin = coins[i];
            coin.SetActive(false);
        }

        mBusyIdxArr = new int[len];

        gameObject.SetActive(false);
    }

    /**
     * @param coin                取得戒指數量
     * @param targetGlobalPos     到達座標
     * @return                    有多少戒指同時飛行中
     */
    public int Play(int coin, Vector3 targetGlobalPos)
    {
        float rotateAngle = -90f;
        float delayTime = 0f;
        int len = coins.Length;
        // The coin amount only decides whether the effect runs. How many coins fly depends on free
        // slots and the cap of five in flight, not on this value.
        if (coin > 0)
        {
            gameObject.SetActive(true);
            for (int i = 0; i < len; i++)
            {
                if (mBusyIdxArr[i] == 0)
                {
                    GameObject coinGo = coins[i];
                    coinGo.SetActive(true);
                    Vector3 newV = targetGlobalPos - coinGo.transform.position;
                    float squareMag = newV.sqrMagnitude;

                    // The middle path point is the direction scaled by half the squared distance,
                    // then pushed sideways by 0.04 of the squared distance along the direction
                    // turned -90° about z. For a coin at the origin and a target at (2,0,0): the
                    // squared distance is 4, and the middle point is (2,0,0) plus (0,-0.16,0),
                    // giving (2,-0.16,0).
                    Vector3 midPoint = (newV.normalized * squareMag) * 0.5f;

                    Vector3 unit = Quaternion.AngleAxis(rotateAngle, Vector3.forward) * (newV.normalized);
                    midPoint += (unit * squareMag) * 0.04f;

                    Vector3[] paths = { coinGo.transform.position, midPoint, targetGlobalPos };
                    iTween.MoveTo(coins[i],
                        iTween.Hash("path", paths,
                                    "movetopath", true,
                                    "time", 0.4f,
                                    "delay", delayTime,
                                    "onstart", "OnPlayStart",
                                    "onstarttarget", gameObject,
                                    "onstartparams", i,
                                    "oncomplete", "OnPlayFinish",
                                    "oncompletetarget", gameObject,
                                    "oncompleteparams", i,
                                    "easetype", iTween.EaseType.linear
                        ));

                    mBusyIdxArr[i] = 1;
                    // Each further coin starts 0.1 s later, so five coins leave at 0, 0.1, 0.2,
                    // 0.3 and 0.4 s.
                    delayTime += 0.1f;
                    mBusyCount++;
                    // Stops claiming coins once the total in flight, counting coins from earlier
                    // calls, reaches five.
                    if (mBusyCount == 5)
                    {
                        break;
                    }
                }
            }
        }
        return mBusyCount;
    }

    void OnPlayStart(int idx)
    {
    }

    /// <summary>
    /// iTween calls this through oncomplete with the slot index. It returns the coin to its local
    /// origin so the coin's next flight starts there.
    /// </summary>
    void OnPlayFinish(int idx)
    {
        var coinGo = coins[idx];
        coinGo.GetComponent<ParticleEmitter>().ClearParticles();
        coinGo.transform.localPosition = Vector3.zero;
        coinGo.SetActive(false);

        mBusyIdxArr[idx] = 0;
        mBusyCount--;
        if (mBusyCount <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
