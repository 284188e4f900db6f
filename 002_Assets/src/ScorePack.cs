/*
 * Drives the in-game score display. SetScore sets a target, and Update eases the shown number
 * toward it each frame while filling a bar split into bronze, silver and gold sections. SetGrade
 * must run first: it sets the thresholds and the marker positions, and UpdateProgress divides by
 * them. The first time a threshold is passed, its bar, light, star, sound and a 9-second repeating
 * highlight start. The grade GameObjects being active serves as the "already awarded" record.
 * SetBonusScore borrows a pooled bonus-score object, plays its clip and returns it to the pool.
 */
using UnityEngine;
using System.Collections;

public class ScorePack : MonoBehaviour {
	[SerializeField] public GameObject _gradeGold;
	[SerializeField] public GameObject _gradeSilver;
	[SerializeField] public GameObject _gradeBronze;

	[SerializeField] SpriteText _scoreText;
	[SerializeField] EZUIProgressBar _progress;
	[SerializeField] Animation _barGold;
	[SerializeField] Animation _barSilver;
	[SerializeField] Animation _barBronze;
	[SerializeField] Animation _lightGold;
	[SerializeField] Animation _lightSilver;
	[SerializeField] Animation _lightBronze;
	[SerializeField] PackedSprite _starGold;
	[SerializeField] PackedSprite _starSilver;
	[SerializeField] PackedSprite _starBronze;
	[SerializeField] Animation _specGold;
	[SerializeField] Animation _specSilver;
	[SerializeField] Animation _specBronze;
	[SerializeField] Animation _aniLight;
	[SerializeField] PackedSprite _goldHight;
	[SerializeField] PackedSprite _silverHight;
	[SerializeField] PackedSprite _bronzeHight;
	[SerializeField] Animation _aniScore;

	[SerializeField] Transform _bronze;
	[SerializeField] Transform _silver;
	[SerializeField] Transform _gold;
	BonusScore _bonusScore;

	/// <summary>
	/// Bar fractions where each grade marker sits. Gold stays fixed at 0.85 of the bar. SetGrade
	/// rescales bronze and silver against it.
	/// </summary>
	private float _bronzeValue = 0.15f;
	private float _silverValue = 0.5f;
	private float _goldValue = 0.85f;

	/// <summary>
	/// The bar's width in local units. Marker x = -86 + fraction × 171.
	/// </summary>
	private const float progressWidth = 171.0f;

	public int _goldScore = 0;
	public int _silverScore = 0;
	public int _bronzeScore = 0;

	/// <summary>
	/// _scoreDest is the target, _scoreCur is the shown value, and _scoreSum is the running total
	/// that easing multiplies by 0.1.
	/// </summary>
	private float _scoreDest = 0;
	private float _scoreCur = 0;
	private float _scoreSum = 0;

	public static ScorePack instance { get; private set; }
	
	void Awake()
	{
		// The most recently awakened ScorePack becomes the static instance.
		instance = this;
	}

	void Start()
	{
		Initialize();
	}

	void OnDestroy()
	{
		_gradeGold = null;
		_gradeSilver = null;
		_gradeBronze = null;

		_scoreText = null;
		_progress = null;

		_barGold = null;
		_barSilver = null;
		_barBronze = null;
		_lightGold = null;
		_lightSilver = null;
		_lightBronze = null;
		_starGold = null;
		_starSilver = null;
		_starBronze = null;
		_specGold = null;
		_specSilver = null;
		_specBronze = null;

		_aniLight = null;
		_aniScore = null;
		_bonusScore = null;

		_goldHight = null;
		_silverHight = null;
		_bronzeHight = null;
	}
	
	/// <summary>
	/// Hides every grade effect and resets the shown score and easing totals. _scoreDest keeps its
	/// value.
	/// </summary>
	public void Initialize()
	{
		_progress.Value = 0;
		
		_gradeGold.SetActive(false);
		_gradeSilver.SetActive(false);
		_gradeBronze.SetActive(false);
		_barGold.gameObject.SetActive(false);
		_barSilver.gameObject.SetActive(false);
		_barBronze.gameObject.SetActive(false);
		_lightGold.gameObject.SetActive(false);
		_lightSilver.gameObject.SetActive(false);
		_lightBronze.gameObject.SetActive(false);
		_starGold.gameObject.SetActive(false);
		_starSilver.gameObject.SetActive(false);
		_starBronze.gameObject.SetActive(false);
		_specGold.gameObject.SetActive(false);
		_specSilver.gameObject.SetActive(false);
		_specBronze.gameObject.SetActive(false);
		
		_scoreText.Text = "0";
		_scoreSum = 0;
		_scoreCur = 0;
	}
	
	public void SetScore(int score)
	{
		_scoreDest = score;
	}
	
	void Update() 
	{
		if (_scoreDest != _scoreCur) 
		{
            // Starting from 0 with a target of 100, _scoreSum goes 100, 190, 271 and the shown
            // score goes 10, 19, 27.1. Each frame covers about a tenth of the remaining gap.
            float delta = _scoreDest - _scoreCur;

            _scoreSum += delta;
            _scoreCur = _scoreSum * 0.1f;

            // A gap of 3 or less snaps to the target. A target lower than the current score gives
            // a negative delta, so it also snaps at once.
            if (delta <= 3)	_scoreCur = _scoreDest;

			UpdateProgress((int)_scoreCur);
			SetCurScore((int)_scoreCur);
		}
	}
	
	public void SetCurScore(int score)
	{
		_scoreText.Text = string.Format("{0}", score);
	}

	/// <summary>
	/// Arguments are bronze, silver, gold in that order. Example: 1000, 3000, 5000 gives bronze
	/// 0.17 and silver 0.51 of the bar, with gold at 0.85. The gold score must be nonzero.
	/// </summary>
	public void SetGrade(int gradeA, int gradeB, int gradeC)
	{
		Logger.Log(gradeA + ", " + gradeB + ", " + gradeC);
		_bronzeScore = gradeA;
		_silverScore = gradeB;
		_goldScore = gradeC;
		_bronzeValue = ((float)_bronzeScore/(float)_goldScore)*_goldValue;
		_silverValue = ((float)_silverScore/(float)_goldScore)*_goldValue;

		Vector3 tmpPos = _bronze.localPosition;
		// For bronze 0.17, x = -86 + 0.17 × 171 ≈ -56.9. Gold always lands at about 59.35.
		tmpPos.x = -86.0f + _bronzeValue * progressWidth;
		_bronze.localPosition = tmpPos;
		
		tmpPos = _silver.localPosition;
		tmpPos.x = -86.0f + _silverValue * progressWidth;
		_silver.localPosition = tmpPos;
		
		tmpPos = _gold.localPosition;
		tmpPos.x = -86.0f + _goldValue * progressWidth;
		_gold.localPosition = tmpPos;
	}

	/// <summary>
	/// Maps the score linearly within each section, so markers line up with thresholds. Past gold,
	/// one more fifth of the gold score fills the last 0.15. With gold 5000, a score of 6000 gives
	/// 0.85 + 0.15 × 1000 / 1000 = 1.0. Higher scores go above 1.
	/// </summary>
	public virtual void UpdateProgress(int score)
	{
		float value = 0.0f;

		// With bronze 1000 at 0.17, a score of 500 gives 0.085.
		if (score < _bronzeScore)
		{
			value = _bronzeValue * score / _bronzeScore;
		} 
		else if (score < _silverScore)
		{
			value = _bronzeValue + (_silverValue - _bronzeValue) * (float)(score-_bronzeScore) / (float)(_silverScore-_bronzeScore);
		}
		else if (score < _goldScore)
		{
			value = _silverValue + (_goldValue - _silverValue) * (float)(score - _silverScore) / (float)(_goldScore -_silverScore);
		}
		else
		{
			value = _goldValue + (1.0f - _goldValue) * ((float)score - _goldScore) / ((float)(_goldScore*0.2f));
		}

        // Because of the else-if chain, each call awards at most one grade, in bronze, silver,
        // gold order. A grade counts only once the score is strictly above its threshold.
        if (!_gradeBronze.activeSelf && score > _bronzeScore)
        {
            _barBronze.gameObject.SetActive(true);
            _lightBronze.gameObject.SetActive(true);
            _barBronze.Play();
            _lightBronze.Play();
            _aniLight.Play();
            _aniScore.Play();
            Invoke("PlayBronzeSpec", 1.0f);
            _gradeBronze.SetActive(true);
            PlaySprite(_starBronze);
            Speaker.instance.Play(SoundTags.InGameGetStar);

            // The highlight first fires after 0.5 s and then every 9 s. Nothing in this class
            // cancels it.
            InvokeRepeating("PlayBronzeHight", 0.5f, 9f);
        }
        else if (!_gradeSilver.activeSelf && score > _silverScore)
		{
			_barSilver.gameObject.SetActive(true);
			_lightSilver.gameObject.SetActive(true);
			_barSilver.Play();
			_lightSilver.Play();
			_aniLight.Play();
			_aniScore.Play();
			Invoke("PlaySilverSpec", 1.0f);
			_gradeSilver.SetActive(true);
			PlaySprite(_starSilver);
			Speaker.instance.Play(SoundTags.InGameGetStar);

            InvokeRepeating("PlaySilverHight", 0.5f, 9f);
		}
		else if(!_gradeGold.activeSelf && score > _goldScore)
		{
			_barGold.gameObject.SetActive(true);
			_lightGold.gameObject.SetActive(true);
			_barGold.Play();
			_lightGold.Play();
			_aniLight.Play();
			_aniScore.Play();
			Invoke("PlayGoldSpec", 1.0f);
			_gradeGold.SetActive(true);
			PlaySprite(_starGold);
			Speaker.instance.Play(SoundTags.InGameGetStar);

            InvokeRepeating("PlayGoldHight", 0.5f, 9f);
		}

        _progress.Value = value;
	}

	/// <summary>
	/// Skips the replay while the sprite is still animating, so repeats never restart it midway.
	/// </summary>
	void PlayGoldHight()
	{
		if(_goldHight && !_goldHight.IsAnimating())
		{
			_goldHight.PlayAnim();
		}
	}

	void PlaySilverHight()
	{
		if(_silverHight && !_silverHight.IsAnimating())
		{
			_silverHight.PlayAnim();
		}
	}

	/// <summary>
	/// Unlike gold and silver, the bronze highlight is shown only while it plays and is hidden
	/// again from the completion delegate.
	/// </summary>
	void PlayBronzeHight()
	{
		if(_bronzeHight && !_bronzeHight.IsAnimating())
		{
            _bronzeHight.gameObject.SetActive(true);
			_bronzeHight.PlayAnim();
			_bronzeHight.SetAnimCompleteDelegate((anim)=>
			                                     		                   	{
                _bronzeHight.gameObject.SetActive(false);
				             
			                                     		                   	});
		}
	}

	/// <summary>
	/// Invoked 1 second after the gold grade is reached: swaps the light effect for the spec
	/// animation.
	/// </summary>
	void PlayGoldSpec()
	{
		_lightGold.gameObject.SetActive(false);
		_specGold.gameObject.SetActive(true);
		_specGold.Play();
	}

	void PlaySilverSpec()
	{
		_lightSilver.gameObject.SetActive(false);
		_specSilver.gameObject.SetActive(true);
		_specSilver.Play();
	}

	void PlayBronzeSpec()
	{
		_lightBronze.gameObject.SetActive(false);
		_specBronze.gameObject.SetActive(true);
		_specBronze.Play();
	}

	/// <summary>
	/// Plays the sprite once. The completion delegate unregisters itself, then hides the object.
	/// </summary>
	public void PlaySprite(PackedSprite sprite)
	{
		sprite.gameObject.SetActive(true);
		sprite.PlayAnim();
		sprite.SetAnimCompleteDelegate((anim)=>
		                               	{
			sprite.SetAnimCompleteDelegate(null);
			sprite.gameObject.SetActive(false);
		                               	});
	}

	public void SetBonusScore(int bonus)
	{
		StartCoroutine(_animBonusScore(bonus));
	}

	/// <summary>
	/// Takes a bonus-score object from the stage's flyweight pool and parents it under this
	/// transform at a fixed offset. It plays the "bonus_score" clip, waits for the clip's length,
	/// then releases the object back to the pool. Both failure checks end the coroutine before
	/// anything is acquired into _bonusScore.
	/// </summary>
	IEnumerator _animBonusScore(int bonus)
	{
		GameObject go = (GameObject)StageControl.instance._stage.flyweights.Acquire((int)Fly.Indexer.BonusScore);

		if (go == null)
		{
			Logger.LogError("Can't find BonusScore");
			yield break;
		}

		_bonusScore = go.GetComponent<BonusScore>();

		if (_bonusScore == null)
		{
			Logger.LogError("Can't find Components : BonusScore");
			yield break;
		}

		_bonusScore.SetScore(bonus);
		_bonusScore.transform.parent = transform;
		_bonusScore.transform.localPosition = new Vector3(94.0f, 0.0f, -100.0f);

		if (_bonusScore != null)
		{
			_bonusScore._anim.Play("bonus_score");
			yield return new WaitForSeconds(_bonusScore._anim["bonus_score"].length);
		}

		// The object goes back to the pool only after the clip has finished playing.
		StageControl.instance._stage.flyweights.Release(go);
		_bonusScore = null;
	}
}
