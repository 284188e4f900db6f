/*
 * Keeps one persistent audio manager with a music source and an effect source, both added at
 * runtime. Awake binds clips from the serialized _audioClips list to SoundTags, and every later
 * call looks clips up by tag. One-shot effects are not played immediately: Play and PlayDelay
 * queue tags, and LateUpdate plays the queued tags through the effect source, then clears the
 * queue each frame. Music and looping effects instead set the sources' main clip directly. Awake
 * must have run before any instance member touches the sources.
 */
using UnityEngine;
using System.Collections.Generic;

public class Speaker : MonoBehaviour
{
	/// <summary>
	/// Set by the first Speaker to wake. The instance getter creates one from a prefab while this
	/// is still null.
	/// </summary>
	static Speaker _instance = null;
	public static float DEFAULT_VOLUME = 0.5f;
	/// <summary>
	/// These only hold the last value assigned through musicVolume or effectVolume. The setters
	/// also push that value to the live source when an instance exists.
	/// </summary>
	static float _musicVolume = DEFAULT_VOLUME;
	static float _effectVolume = DEFAULT_VOLUME;
	#region private
	/// <summary>
	/// Becomes true at the end of Start, after the sources have their settings and saved volumes.
	/// </summary>
	bool _started;
	AudioSource	_music;
	AudioSource _effect;

	bool _mute = false;

	// drop delay seconds . accumulate until reaching DELAY_TIME then stop accumulation
	const float DROP_DELAY_TIME = 0.1f;
	/// <summary>
	/// Holds the Time.time at which PlayDelay last accepted a tag. LateUpdate reopens the gate once
	/// more than DROP_DELAY_TIME has passed since then.
	/// </summary>
	float _accumulated = 0f;

	/// <summary>
	/// SortedList.Add throws on a duplicate tag, and AddClip catches and logs that, so the first
	/// binding of a tag wins.
	/// </summary>
	SortedList<SoundTags, AudioClip> _clips = new SortedList<SoundTags, AudioClip>();
	[SerializeField]
	List<AudioClip> _audioClips = new List<AudioClip>();
	/// <summary>
	/// A set, so a tag queued several times in one frame plays only once.
	/// </summary>
	HashSet<SoundTags> _reservations = new HashSet<SoundTags>();
	#endregion

	#region Property
	public bool started{ get{ return _started; } }

    public static float musicVolume
    {
        get
        {
            return _musicVolume;
        }
        set
        {
            _musicVolume = value;

            // Before any Speaker exists, the value is only stored.
            if (_instance == null)
            {
                return;
            }

			_instance._music.volume = value;
        }
    }

    public static float effectVolume
    {
        set
        {
            _effectVolume = value;

            if (_instance == null)
            {
                return;
            }

			_instance._effect.volume = value;
        }
    }

    /// <summary>
    /// Both sources must exist, so this needs Awake to have run. Each set also logs a warning.
    /// </summary>
    public bool Mute
    {
        get
        {
            return _mute;
        }
        set
        {
			Logger.LogWarning (string.Format("mute = {0}" , value)); 
            _mute = value;
            _effect.mute = value;
            _music.mute = value;
        }
    }

	/// <summary>
	/// Instantiate runs the new object's Awake, which assigns _instance, so the same call can
	/// return it.
	/// </summary>
	public static Speaker instance
	{
		get
		{
			if(_instance == null)
			{
				GameObject speaker = Resources.Load("Prefabs/Stage/Speaker") as GameObject;
				speaker = Instantiate(speaker) as GameObject;
				speaker.name = "Speaker";
			}
			return _instance;
		}
	}
	#endregion

	#region MonoFunc
	/// <summary>
	/// There are three cases. The first instance builds its sources and survives scene loads. Any
	/// other Speaker destroys its own GameObject. A repeat Awake on the current instance only logs.
	/// </summary>
	public void Awake()
	{
		Logger.Log("Awake().");
		if(_instance == null)
		{
			Logger.Log("_instance == null");
			TagClips();

			_music = gameObject.AddComponent<AudioSource>();
			_effect = gameObject.AddComponent<AudioSource>();
			// The new sources start enabled only if this component is enabled.
			_effect.enabled = _music.enabled = enabled;

			_instance = this;
			DontDestroyOnLoad(gameObject);

		}
		else if (_instance != this) 
		{
			Destroy(gameObject);
			Logger.LogWarning("speaker object already exist.");
		}
		else
		{
			Logger.Log ("already asigned same object instance."); 
		}
    }

	/// <summary>
	/// A name that is not found logs an error and leaves the tag unbound, so GetClip later returns
	/// null for that tag.
	/// </summary>
	void TagClips()
	{
		// Clip의 이름이 오타가 나기 쉬우므로 주의해야한다.
		AddClip(SoundTags.LobbyMusic			, "linepop_2_bgm_lobby");
		AddClip(SoundTags.GameMusic				, "LinePOP2_BGM01");
		AddClip(SoundTags.MissSwap				, "Pop2_fx_blockreturn");
		AddClip(SoundTags.BlockDown				, "Pop2_fx_blockdrop");
		AddClip(SoundTags.InGameGetStar			, "Pop2_fx_star");

		AddClip(SoundTags.LB_FX_SELECTBUILD				,"Pop2_fx_selectbuild");
		AddClip(SoundTags.LB_FX_SELECTDOOR				,"Pop2_fx_selectlevel");
		AddClip(SoundTags.LB_FX_OPEN_LEVELPOPUP			,"Pop2_fx_startpopup");
		AddClip(SoundTags.LB_FX_PLAYBUTTON				,"Pop2_fx_play");
		AddClip(SoundTags.LB_FX_COMMON_OK				,"Pop2_fx_button1");
		AddClip(SoundTags.LB_FX_COMMON_CLOSE			,"Pop2_fx_button2");
		AddClip(SoundTags.LB_FX_COMMON_FUNC				,"Pop2_fx_button3");
		AddClip(SoundTags.LB_FX_BROWN_WORKING			,"Pop2_fx_avatamove");
		AddClip(SoundTags.LB_FX_ITEM_EQUIP				,"Pop2_fx_itemselect");
		AddClip(SoundTags.LB_FX_ITEM_UNEQUIP			,"Pop2_fx_itemcancel");
		AddClip(SoundTags.LB_FX_OPEN_LADDER				,"Pop2_fx_openladder");
		AddClip(SoundTags.LB_FX_MISSION_FAIL_POPUP		,"Pop2_fx_fail");
		AddClip(SoundTags.LB_FX_MISSION_CLEAR_POPUP		,"Pop2_fx_levelclear");
		AddClip(SoundTags.LB_FX_MISSION_CONTINUE_POPUP	,"Pang_fx_popup");

		AddClip(SoundTags.IG_FX_PARTY_AUTO_BREAK			,"Pop2_fx_blockparty");
		AddClip(SoundTags.IG_FX_HYPER_GEN_SPRITE			,"Pop2_fx_c_stripe");
		AddClip(SoundTags.IG_FX_HYPER_GEN_FLOWER			,"Pop2_fx_c_tfs");
		AddClip(SoundTags.IG_FX_HYPER_GEN_RAINBOW			,"Pop2_fx_c_rainbow");
		AddClip(SoundTags.IG_FX_HYPER_BREAK_SPRITE			,"Pop2_fx_stripe");
		AddClip(SoundTags.IG_FX_HYPER_BREAK_TRIANGLE		,"Pop2_fx_triangle");
		AddClip(SoundTags.IG_FX_HYPER_BREAK_FLOWER			,"Pop2_fx_flower");
		AddClip(SoundTags.IG_FX_HYPER_BREAK_SNOWFLOWER		,"Pop2_fx_snowflake");
		AddClip(SoundTags.IG_FX_HYPER_BREAK_SPECIAL1_COMPLETE	,"Pop2_fx_specialblock1");
		AddClip(SoundTags.IG_FX_HYPER_BREAK_SPECIAL2_COMPLETE	,"Pop2_fx_specialblock2");
		AddClip(SoundTags.IG_FX_HYPER_BREAK_RAINBOW			,"Pop2_fx_rainbow");
		AddClip(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_COMPLETE,"Pop2_fx_rainbowblock1");
		AddClip(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_STRIPE	,"Pop2_fx_stripe2");
		AddClip(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_FLOWER	,"Pop2_fx_flower2");
		AddClip(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_STAR	,"Pop2_fx_snowflake2");
		AddClip(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_TRIANGLE,"Pop2_fx_triangle2");
		AddClip(SoundTags.IG_FX_HYPER_COMBI_RAINBOW_STFS		,"Pop2_fx_rainbow_stfs");
		AddClip(SoundTags.IG_FX_HYPER_COMBI_RAINBOW_COMPLETE	,"Pop2_fx_rainbowblock2");
		AddClip(SoundTags.IG_FX_HYPER_COMBI_RAINBOW_RAINBOW_COMPLETE,"Pop2_fx_rainbowblock3");
		AddClip(SoundTags.IG_FX_HYPER_COMBI_RAINBOW_RAINBOW	,"Pop2_fx_rainbow_rainbow");
		AddClip(SoundTags.IG_FX_HYPER_COMBI_SPRITE_SPRITE	,"Pop2_fx_stripe_stripe");
		AddClip(SoundTags.IG_FX_HYPER_COMBI_SPRITE_FLOWER	,"Pop2_fx_stripe_tfs");
		AddClip(SoundTags.IG_FX_HYPER_COMBI_FLOWER_FLOWER	,"Pop2_fx_triangle_tfs");
		AddClip(SoundTags.IG_FX_HYPER_COMBI_BREAK_COMPLETE		,"Pop2_fx_specialblock3");
		AddClip(SoundTags.IG_FX_CHAIN_BREAK					,"Pop2_fx_bar");
		AddClip(SoundTags.IG_FX_BOMB_WARNING				,"Pop2_fx_bomb_alert");
		AddClip(SoundTags.IG_FX_BOMB_EXPLOSION				,"Pop2_fx_bomb");
		AddClip(SoundTags.IG_FX_STONE_BREAK_A		,"Pop2_fx_wafer1_re");
		AddClip(SoundTags.IG_FX_STONE_BREAK_B		,"Pop2_fx_wafer3_re");
		AddClip(SoundTags.IG_FX_STONE_BREAK_C		,"Pop2_fx_wafer5_re");
		AddClip(SoundTags.IG_FX_FOTURN_BREAK				,"Pop2_fx_fortune");
		AddClip(SoundTags.IG_FX_HONEY_INCREASE			,"Pop2_fx_honey");
		AddClip(SoundTags.IG_FX_HONEY_BREAK				,"Pop2_fx_honeyfill");
		AddClip(SoundTags.IG_FX_JELLY_BREAK				,"Pop2_fx_ice");
		AddClip(SoundTags.IG_FX_PAK_BREAK				,"Pop2_fx_jelly");
		AddClip(SoundTags.IG_FX_PIN_WHEEL_BREAK			,"Pop2_fx_pinwheel_re");
		AddClip(SoundTags.IG_FX_EGG_BREAK_A			,"Pop2_fx_egg1");
		AddClip(SoundTags.IG_FX_EGG_BREAK_B			,"Pop2_fx_egg2");
		AddClip(SoundTags.IG_FX_EGG_BREAK_C			,"Pop2_fx_egg3");
		AddClip(SoundTags.IG_FX_EGG_RELEASE				,"Pop2_fx_egg4");
		AddClip(SoundTags.IG_FX_CUPCAKE_COLLECT			,"Pop2_fx_cake");
		AddClip(SoundTags.IG_FX_HONEYPOT				,"Pop2_fx_jar");
		AddClip(SoundTags.IG_FX_HINT					,"Pang_fx_hint");

		AddClip(SoundTags.IG_FX_COMBOSOUND_3COMBO	,"Pop2_vo_nice3_g");
		AddClip(SoundTags.IG_FX_COMBOSOUND_4COMBO	,"Pop2_vo_good4_b");
		AddClip(SoundTags.IG_FX_COMBOSOUND_5COMBO	,"Pop2_vo_great3_g");
		AddClip(SoundTags.IG_FX_COMBOSOUND_6COMBO	,"Pop2_vo_excellent2_b");
		AddClip(SoundTags.IG_FX_COMBOSOUND_7COMBO	,"Pop2_vo_awesome3_g");
		AddClip(SoundTags.IG_FX_PARTYTIME			,"Pop2_vo_partytime");
		AddClip(SoundTags.IG_FX_LEVEL_CLEAR			,"Pop2_fx_in_levelclear");
		AddClip(SoundTags.IG_FX_LEVEL_FAIL			,"Pop2_fx_in_fail");
		AddClip(SoundTags.IG_FX_REFRESH				,"Pop2_fx_refresh");
		AddClip(SoundTags.IG_FX_MOVE_ALERT			,"Pop2_fx_movealert_re");
		AddClip(SoundTags.IG_FX_ITEM_HAMMER			,"Pop2_fx_hammer");
		AddClip(SoundTags.IG_FX_ITEM_MAGICSTICK		,"Pop2_fx_magicstick");
		AddClip(SoundTags.IG_FX_ITEM_MOVEPLUS		,"Pop2_fx_item_move");
		AddClip(SoundTags.IG_FX_SHOW_MISSION_POPUP	,"Pop2_fx_mission");
		AddClip(SoundTags.IG_FX_SHOW_FREE_EQUIP_POPUP ,"Pop2_fx_friends_appear");

		AddClip(SoundTags.Combo1,"Pop2_fx_combo1");
		AddClip(SoundTags.Combo2,"Pop2_fx_combo2");
		AddClip(SoundTags.Combo3,"Pop2_fx_combo3");
		AddClip(SoundTags.Combo4,"Pop2_fx_combo4");
		AddClip(SoundTags.Combo5,"Pop2_fx_combo5");
		AddClip(SoundTags.Combo6,"Pop2_fx_combo6");
		AddClip(SoundTags.Combo7,"Pop2_fx_combo7");
		AddClip(SoundTags.Combo8,"Pop2_fx_combo8");
		AddClip(SoundTags.Combo9,"Pop2_fx_combo9");
		AddClip(SoundTags.Combo10,"Pop2_fx_combo10");
		AddClip(SoundTags.Combo11,"Pop2_fx_combo11");

		AddClip(SoundTags.IG_FX_LEVEL_CLICK,"Pop2_fx_selectlevel");
		AddClip(SoundTags.IG_FX_RANKUP,"Pop2_fx_result_rank");
		AddClip(SoundTags.IG_FX_LEVELOVER,"Pop2_fx_levelover");
		AddClip(SoundTags.IG_FX_RIFFLE,"Pop2_fx_riffle");
		AddClip(SoundTags.IG_FX_MEDAL,"Pop2_fx_lvcmedal");
		AddClip(SoundTags.IG_FX_OVEN,"Pop2_fx_oven");
		AddClip(SoundTags.IG_FX_OVENOPEN,"Pop2_fx_ovenopen");
		AddClip(SoundTags.IG_FX_WIN_GIFT,"Pop2_fx_presentwin");
		AddClip(SoundTags.IG_FX_OPEN_GATE,"Pop2_fx_openbuild");
		AddClip(SoundTags.IG_FX_OPEN_PHOTO,"Pang_fx_btn");
		AddClip(SoundTags.IG_FX_BONUS_MEDAL			,"Pop2_fx_bonusmedal");
		AddClip(SoundTags.IG_FX_BONUS_OPEN			,"Pop2_fx_bonusopen");
		AddClip(SoundTags.IG_FX_BOUNS_FIFTEEN			,"Pop2_fx_bonusstage2");
		AddClip(SoundTags.IG_FX_BOUNS_TWENTY			,"Pop2_fx_bonusstage1");
		AddClip(SoundTags.IG_FX_HEARTCHARGE			,"Pop2_fx_heartcharge");
		AddClip(SoundTags.IG_FX_CART			,"Pop2_fx_cart");
		AddClip(SoundTags.IG_FX_CHAMELEON			,"Pop2_fx_chameleon");
		AddClip(SoundTags.IG_FX_BIGCHAIN_BREAK			,"Pop2_fx_chain1");
		AddClip(SoundTags.IG_FX_CHAINLOCK_BREAK			,"Pop2_fx_chain2");
		AddClip(SoundTags.IG_FX_BOMBTRIGGER_A			,"Pop2_fx_bombswitch1");
		AddClip(SoundTags.IG_FX_BOMBTRIGGER_B			,"Pop2_fx_bombswitch2");
		AddClip(SoundTags.IG_FX_BOMBTRIGGER_C			,"Pop2_fx_bombswitch3");
		AddClip(SoundTags.IG_FX_BUJANG_A			,"Pop2_fx_chief1");
		AddClip(SoundTags.IG_FX_BUJANG_B			,"Pop2_fx_chief2");
		AddClip(SoundTags.IG_FX_ICEFLAKE_BREAK_A			,"Pop2_fx_iceflower1");
		AddClip(SoundTags.IG_FX_ICEFLAKE_BREAK_B			,"Pop2_fx_iceflower2");
		AddClip(SoundTags.IG_FX_ICEFLAKE_BREAK_C			,"Pop2_fx_iceflower3");
		AddClip(SoundTags.IG_FX_BIGHAMMER1			,"Pop2_fx_hammer_1");
		AddClip(SoundTags.IG_FX_BIGHAMMER2			,"Pop2_fx_hammer_2");
		AddClip(SoundTags.IG_FX_BIGHAMMER3			,"Pop2_fx_hammer_3_v2");
		AddClip(SoundTags.IG_FX_BIGHAMMER4			,"Pop2_fx_hammer_4");
		AddClip(SoundTags.IG_FX_CLOUD			,"Pop2_fx_cloud");
		AddClip(SoundTags.IG_FX_RAIN			,"Pop2_fx_rain");
		AddClip(SoundTags.IG_FX_LIGHTNING			,"Pop2_fx_lightning");
		AddClip(SoundTags.IG_FX_SUN_A			,"Pop2_fx_sun1");
		AddClip(SoundTags.IG_FX_SUN_B			,"Pop2_fx_sun2");

        AddClip(SoundTags.PARK_MUSIC, "Pop2_bg_park");
		AddClip(SoundTags.U_PARK_LASTREWARD,"Pop2_vo_park_lastreward");
		AddClip(SoundTags.U_PARK_LEVELREWARD,"Pop2_vo_park_levelreward");
		AddClip(SoundTags.U_SIGN_REWARD,"Pop2_vo_sign_reward");
		AddClip(SoundTags.U_UNLOCKAREA,"Pop2_vo_unlockarea");
		AddClip(SoundTags.U_MYSTERYAWARD,"Pop2_vo_mysteryaward");
    }

	/// <summary>
	/// Searches the pool by name and takes the first match, removing it so later searches are
	/// shorter.
	/// </summary>
	void AddClip(SoundTags tag, string name)
	{
		try
		{
			AudioClip clip = null;
			for(int i = 0; i < _audioClips.Count; ++i)
			{
				if(_audioClips[i].name == name)
				{
					clip = _audioClips[i];
					_audioClips.RemoveAt(i);
					break;
				}
			}
			if(clip != null)
			{
				// Throws on a tag that is already bound. The catch below logs the exception, tag
				// and clip name instead of stopping TagClips.
				_clips.Add(tag, clip);
			}
			else
			{
				Logger.LogError("unable to find the audio clip. : " + tag );
			}
		}
		catch(System.Exception e)
		{
			Logger.LogWarning(e);
			Logger.LogWarning("tag : " + tag + ", clip : " + name);
		}
	}

	void Start()
	{
		// The lobby track is loaded but not played until PlayMusic or ResumeMusic is called.
		_music.clip = GetClip(SoundTags.LobbyMusic);
		_music.loop = true;
		_music.playOnAwake = false;

		// PlayOneShot ignores loop, so this setting matters only for clips started by PlayLoop.
		_effect.loop = true;
		_effect.playOnAwake = false;

		// A saved value of 1 (also the default when missing) means volume 0.5, and any other value
		// sets 0. These calls go through the instance properties, so the static volume fields are
		// not updated.
		int soundSet = PlayerPrefs.GetInt("soundEff", 1);
		EffectVolume = (soundSet == 1) ? DEFAULT_VOLUME : 0.0f;

		soundSet = PlayerPrefs.GetInt("soundBGM", 1);
		MusicVolume = (soundSet == 1) ? DEFAULT_VOLUME : 0.0f;
		_started = true;
	}

	/// <summary>
	/// Returns null and logs an error for an unbound tag.
	/// </summary>
	AudioClip GetClip(SoundTags tag)
	{
		AudioClip clip;
		if(_clips.TryGetValue(tag, out clip))
		{
			return clip;
		}
		Logger.LogError("unable to find sound : " + tag ); 
		return null;
	}

	/// <summary>
	/// Unlike the static effectVolume, this reads and writes the live source directly.
	/// </summary>
	public float EffectVolume
	{
		get{ return _effect.volume;		}
		set{ _effect.volume = value;	}
	}

	public float MusicVolume
	{
		get{ return _music.volume;		}
		set{ _music.volume = value;		}
	}

	/// <summary>
	/// While true, Play and PlayDelay drop requests. Music and looping effects are not affected.
	/// </summary>
	public bool StopAdd
	{
		set;
		get;
	}

	public void PlayMusic(SoundTags tag)
	{
		// Does nothing while this component is disabled.
		if(!enabled)
		{
			return;
		}

		if(_music.isPlaying)
		{
			_music.Stop();
		}

		_music.clip = GetClip(tag);
		_music.Play();
	}

	public void StopMusic()
	{
		_music.Stop();
	}

	public void PauseMusic()
	{
		if(_music.isPlaying)
		{
			_music.Pause();
		}
	}

	public void ResumeMusic()
	{
		// Calls Play whenever the source is not playing, whether it was paused or stopped.
		if(!_music.isPlaying )
		{
			_music.Play();
		}
	}

	public void StopEffect()
	{
		_effect.Stop();
	}

	public void Stop()
	{
		_effect.Stop();
		_music.Stop();
	}

	/// <summary>
	/// Only queues the tag. LateUpdate plays it at the end of the frame.
	/// </summary>
	public void Play(SoundTags tag)
	{
		if(StopAdd)
		{
			return;
		}
		_reservations.Add(tag);
	}

	HashSet<SoundTags> _dropDelay = new HashSet<SoundTags>();
	/// <summary>
	/// Gate for PlayDelay. It closes after a tag is accepted and stays closed until LateUpdate sees
	/// that the delay has passed.
	/// </summary>
	bool _canDelaySound = true;
	/// <summary>
	/// Lets one tag through per delay window. For example, if a tag is accepted at t=1.00, calls at
	/// 1.05 are dropped, and the first LateUpdate after 1.10 reopens the gate.
	/// </summary>
	public void PlayDelay(SoundTags tag)
	{
		if(StopAdd)
		{
			return;
		}

		if(_canDelaySound)
		{
			_reservations.Add(tag);
			_canDelaySound = false;
			_accumulated = Time.time;
		}
	}

	/// <summary>
	/// Running in LateUpdate lets tags queued during this frame's Update calls play within the same
	/// frame.
	/// </summary>
	public void LateUpdate()
	{
		// drop delay sounds.
		if(!_canDelaySound && (Time.time - _accumulated) > DROP_DELAY_TIME)
		{
			_canDelaySound = true;
		}
		foreach(SoundTags tag in _reservations)
		{
			AudioClip clip = GetClip(tag);
			if(clip == null)
			{
				Logger.LogError("unable to find audio clip : " + tag.ToString());
				// The loop ends at the first unbound tag, and the Clear below then discards the
				// rest of this frame's queue. HashSet order is unspecified, so which tags are
				// discarded is not fixed.
				break;
			}
			// PlayOneShot overlays the clip without replacing the source's main clip, so a loop
			// started by PlayLoop keeps playing.
			_effect.PlayOneShot(clip);
		}
		_reservations.Clear();
	}

	/// <summary>
	/// True only when the effect source is playing and its main clip is the one bound to tag.
	/// One-shots do not count.
	/// </summary>
	public bool IsLooping(SoundTags tag)
	{
		AudioClip clip = GetClip(tag);
		return _effect.isPlaying && _effect.clip == clip;
	}

	/// <summary>
	/// Uses the effect source's main clip, so only one looping effect plays at a time. A different
	/// clip that is playing is stopped first.
	/// </summary>
	public void PlayLoop(SoundTags tag)
	{
		if(!enabled)
		{
			return;
		}

		AudioClip clip = GetClip(tag);

		if(_effect.isPlaying && _effect.clip != clip)
		{
			_effect.Stop();
		}

		_effect.clip = clip;
		_effect.loop = true;
		_effect.Play();
	}

	/// <summary>
	/// Same test as IsLooping, but it checks isPlaying first and skips the lookup when nothing is
	/// playing.
	/// </summary>
	public bool isPlaying(SoundTags tag)
	{
		if(!_effect.isPlaying)
		{
			return false;
		}

		AudioClip clip = GetClip(tag);
		return _effect.clip == clip;
	}

	/// <summary>
	/// SoundTags.MAX, the default, stops whatever the effect source is playing. Any other tag stops
	/// it only when that tag's bound clip is the current one. Returns whether the source was
	/// stopped.
	/// </summary>
	public bool StopLoop(SoundTags tag = SoundTags.MAX)
	{
		if(!_effect.isPlaying)
		{
			return false;
		}

		if(tag == SoundTags.MAX)
		{
			bool stopped = _effect.isPlaying;
			if(stopped)
			{
				_effect.Stop();
			}
			return stopped;
		}

		var clip = GetClip(tag);

		if(_effect.clip != clip)
		{
			Logger.LogWarning("playing different audio clip. : " + (_effect.clip != null ? _effect.clip.name : "none"));
			return false;
		}

		_effect.Stop();
		return true;
	}

	/// <summary>
	/// Removes the two AudioSources that Awake added.
	/// </summary>
	void OnDestroy()
	{
		Destroy(_effect);
		Destroy(_music);
	}
	#endregion
}
