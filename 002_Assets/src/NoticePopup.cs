/*
 * Shows a queue of lobby notice images one at a time and remembers which ones the player should
 * not see again. SetInfo stores the notice list in _info and calls PopNotice, which skips the
 * first notice if it was already seen, or else shows the popup through ShowNextPopup and
 * ShowPopup. Once the appear action finishes, PutImage loads the notice image from a per-notice
 * cache file or downloads it. Closing drops the head notice and pops the next one, or hides the
 * popup and calls RequestDailyEvent. Seen and opted-out notices are kept as PlayerPrefs records
 * keyed by notice sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NoticePopup : LPCommonPopup
{
	public UIToggle _exposeCheck;

	public UIScrollView _scroll;

	public UITexture _noticImg;

	public BoxCollider _imgCol;

	public GameObject _loaing;

	public GameObject _detailButton;

	/// <summary>
	/// Pending notices for the current batch; the first node is the one on screen, and null means
	/// no batch is running.
	/// </summary>
	private RES_NoticeList _info;

	private const string ExpiredNotice = "ExpiredNotice";

	private const string OneTimeNotice = "OneTimeNotice";

	private const string NOTICE_IMG_PATH = "notice_imgs";

	/// <summary>
	/// True when the popup was opened through ShowPopupImage, so closing takes the base popup path
	/// instead of advancing the notice queue.
	/// </summary>
	private bool _eventNoticePopup;

	/// <summary>
	/// Set to a non-empty URL only by ShowPopupImageLink; when set, it wins over the notice's own
	/// content in OnDetailButtonClicked.
	/// </summary>
	private string _linkUrl = string.Empty;

	/// <summary>
	/// Handle to the running image download so closing can stop it before the next notice starts
	/// its own.
	/// </summary>
	private Coroutine _downloadRoutine;

	public override void OnDestroy()
	{
		base.OnDestroy();
		_exposeCheck = null;
		_scroll = null;
		_noticImg = null;
		_loaing = null;
		_detailButton = null;
		_imgCol = null;
		_linkUrl = string.Empty;
	}

	public void SetInfo(RES_NoticeList msg)
	{
		Logger.Log("RES_NoticeList count = " + msg.noticeList.Count);
		// A list that arrives while a batch is still queued is dropped; ResetPopup or the end of
		// the queue has to clear _info first.
		if (_info != null)
		{
			return;
		}
		_linkUrl = string.Empty;
		ResetPopup();
		_info = msg;
		PopNotice();
	}

	private bool hasMoreNotices
	{
		get
		{
			if (_info != null)
			{
				Logger.Log("hasMoreNotices = " + _info.noticeList.Count);
			}
			return _info != null && _info.noticeList.Count > 0;
		}
	}

	public void ResetPopup()
	{
		_info = null;
		_loaing.SetActive(false);
		_linkUrl = string.Empty;
	}

	/// <summary>
	/// Records that a non-always notice has been shown. Stamps older than 30 days are pruned before
	/// saving, so a notice becomes eligible again after a month. The sequence must be absent,
	/// because SortedList.Add throws on a duplicate key; PopNotice guarantees this by checking
	/// IsOneTimeNotice first.
	/// </summary>
	private void SetOneTimeNotice(long sequence, bool toggled)
	{
		Dictionary dic = LoadNoticeSequences(NoticePopup.OneTimeNotice);
		if (dic.Count > 0)
		{
			// Stamps and comparisons use UTC shifted by TimeUtils.gzHour hours, so all stored
			// dates share that clock.
			DateTime now = DateTime.UtcNow.AddHours((double)TimeUtils.gzHour);
			dic.RemoveIf((KeyValuePair<long, DateTime> kv) => (now - kv.Value).TotalDays > 30.0);
		}
		if (toggled)
		{
			dic.Add(sequence, DateTime.UtcNow.AddHours((double)TimeUtils.gzHour));
		}
		else
		{
			dic.Remove(sequence);
		}
		string text = Formatter.Serialize(dic);
		PlayerPrefs.SetString(NoticePopup.OneTimeNotice, text);
	}

	/// <summary>
	/// Adds or removes the current always-shown notice in the per-day opt-out record, following the
	/// toggle state, then saves the whole set back to PlayerPrefs.
	/// </summary>
	private void SetExpiredSequence(long sequence, bool toggled)
	{
		Logger.Log("SetExpiredSequence toggled = " + toggled + " sequence = " + sequence);
		Dictionary dictionary = this.LoadNoticeSequences("ExpiredNotice");
		Logger.Log("records count = " + dictionary.Count);
		if (dictionary.Count > 0)
		{
			DateTime now = DateTime.UtcNow.AddHours((double)TimeUtils.gzHour);
			dictionary.RemoveIf((KeyValuePair<long, DateTime> kv) => now.Date.DayOfYear != kv.Value.Date.DayOfYear && now.Date.Hour > 6);
		}
		if (toggled)
		{
			Logger.Log("sequence Add >> " + sequence);
			dictionary.Add(sequence, DateTime.UtcNow.AddHours((double)TimeUtils.gzHour));
		}
		else
		{
			Logger.Log("sequence Remove >> " + sequence);
			dictionary.Remove(sequence);
		}
		string value = Formatter.Serialize(dictionary);
		PlayerPrefs.SetString("ExpiredNotice", value);
	}

	/// <summary>
	/// Returns an empty set when nothing is stored or deserialization yields null, so callers never
	/// handle null.
	/// </summary>
	private Dictionary LoadNoticeSequences(string tag)
	{
		string @string = PlayerPrefs.GetString(tag, string.Empty);
		Dictionary dictionary = null;
		if (string.IsNullOrEmpty(@string))
		{
			return new Dictionary();
		}
		dictionary = Formatter.Deserialize<Dictionary>(@string);
		if (dictionary == null)
		{
			dictionary = new Dictionary();
		}
		return dictionary;
	}

	/// <summary>
	/// Prunes in memory only, without saving. For example, a notice stamped 31 days ago is dropped
	/// here, the method returns false, and the notice is shown again.
	/// </summary>
	public bool IsOneTimeNotice(long sequence)
	{
		Dictionary dic = LoadNoticeSequences(NoticePopup.OneTimeNotice);
		if (dic.Count > 0)
		{
			DateTime now = DateTime.UtcNow.AddHours((double)TimeUtils.gzHour);
			dic.RemoveIf((KeyValuePair<long, DateTime> kv) => (now - kv.Value).TotalDays > 30.0);
		}
		return dic.ContainsKey(sequence);
	}

	/// <summary>
	/// Opt-outs last only for the current day: any entry whose day-of-year differs from today's is
	/// removed. The pruned set is written back only when the count changed. For example, an entry
	/// saved yesterday is removed, and the notice shows again.
	/// </summary>
	public bool IsExpiredNotice(long sequence)
	{
		Dictionary dictionary = this.LoadNoticeSequences("ExpiredNotice");
		Logger.Log("records count = " + dictionary.Count);
		if (dictionary.Count > 0)
		{
			int count = dictionary.Count;
			DateTime now = DateTime.UtcNow.AddHours((double)TimeUtils.gzHour);
			dictionary.RemoveIf((KeyValuePair<long, DateTime> kv) => now.Date.DayOfYear != kv.Value.Date.DayOfYear);
			if (count != dictionary.Count)
			{
				string value = Formatter.Serialize(dictionary);
				PlayerPrefs.SetString("ExpiredNotice", value);
			}
		}
		return dictionary.ContainsKey(sequence);
	}

	/// <summary>
	/// Loads the image from localPath when the file exists; otherwise it downloads from url with
	/// time-limited retries and passes a finished WWW to completed.
	/// </summary>
	private IEnumerator _DownloadNoticeImg(string url, long llNoticeSeq, string localPath, Action<WWW> completed)
	{
		try
		{
			// A cache hit is handled completely here and never reaches the network code. If the
			// file fails to decode, it is deleted so the next PutImage call downloads it again.
			if (File.Exists(localPath))
			{
				byte[] bytes = File.ReadAllBytes(localPath);
				Texture2D texture2D = new Texture2D(1, 1, TextureFormat.RGB565, false);
				if (texture2D.LoadImage(bytes))
				{
					_loaing.SetActive(false);
					_noticImg.material.mainTexture = texture2D;
					_noticImg.mainTexture = texture2D;
					_noticImg.MakePixelPerfect();
					_noticImg.gameObject.SetActive(true);
					// The collider spans the panel width and the image height, and is centred half
					// the image height down. For example, an 800-pixel-tall image gives centre y =
					// -400 and size (panel width, 800).
					_imgCol.center = new Vector2(0f, 0f - (float)_noticImg.height / 2f);
					_imgCol.size = new Vector2(_scroll.panel.width, _noticImg.height);
				}
				else
				{
					Destroy(texture2D);
					File.Delete(localPath);
				}
				// Scrolling is enabled only when the image is at least as tall as the clipping
				// panel, and the view is reset to its top position.
				_scroll.enabled = (float)_noticImg.height >= _scroll.panel.height;
				_scroll.DisableSpring();
				_scroll.transform.localPosition = new Vector3(0f, 53f, 0f);
				_scroll.panel.clipOffset = new Vector2(0f, 0f);
				yield break;
			}
		}
		catch (Exception ex)
		{
			Logger.LogWarning(ex.Message);
			Logger.LogError(ex.StackTrace);
			yield break;
		}
		// Limits in seconds, summed from Time.deltaTime: a stalled request gets uploadTimeout
		// seconds, and a progressing one gets 15.
		int downloadTimeout = 15;
		int uploadTimeout = 2;
		WWW www = null;
		// Each pass creates a new request. A timeout disposes it and sets www to null, which
		// repeats the loop. A completed or errored request leaves www set and ends the loop. The
		// loop also stops when the popup object is destroyed or deactivated.
		while (www == null && (bool)base.gameObject && base.gameObject.activeSelf)
		{
			Logger.Log("NoticePopup www retry");
			www = new WWW(url);
			float uploadsum = 0f;
			float downloadSum = 0f;
			Logger.Log("NoticePopup uploadProgress = " + www.uploadProgress);
			while (!www.isDone && string.IsNullOrEmpty(www.error))
			{
				if (www.uploadProgress == 0f)
				{
					if (uploadsum < (float)uploadTimeout)
					{
						uploadsum += Time.deltaTime;
						yield return 0;
					}
					else
					{
						Logger.Log("NoticePopup www.progress = 0 break;");
						www.Dispose();
						www = null;
						break;
					}
				}
				else if (downloadSum < (float)downloadTimeout)
				{
					downloadSum += Time.deltaTime;
					yield return 0;
				}
				else
				{
					Logger.Log("NoticePopup www.progress = 1 break;");
					www.Dispose();
					www = null;
					break;
				}
			}
			// The stall limit cycles through 2, 3 and 4 seconds on successive attempts, then wraps
			// back to 2.
			uploadTimeout++;
			if (uploadTimeout == 5)
			{
				uploadTimeout = 2;
			}
		}
		// When the loop ended because the popup went inactive, www is null and the coroutine ends
		// without calling completed.
		yield return www;
		if (www != null)
		{
			Logger.Log("NoticePopup www != null www.error = " + www.error + " www.progress = " + www.progress);
			// An errored or incomplete result starts the whole load again through PutImage, which
			// tries the cache first.
			if ((www.error == null || www.error == string.Empty) && www.progress == 1f)
			{
				completed(www);
			}
			else
			{
				www.Dispose();
				www = null;
				StopCoroutine("_DownloadNoticeImg");
				PutImage(url, llNoticeSeq);
			}
		}
	}

	/// <summary>
	/// Prepares the head notice and schedules its display after delay seconds. A notice that was
	/// already seen or opted out is skipped through CheckNextPopup.
	/// </summary>
	public void PopNotice(float delay = 0f)
	{
		_eventNoticePopup = false;
		Logger.Log("PopNotice");
		_linkUrl = string.Empty;
		if (!hasMoreNotices)
		{
			Logger.Log("empty notice");
			_info = null;
			return;
		}
		// Only textures with an empty name are destroyed, as runtime-built ones from new Texture2D
		// are; named asset textures are left alone.
		Texture mainTexture = _noticImg.mainTexture;
		if (mainTexture && mainTexture.name.Length == 0)
		{
			Destroy(mainTexture);
		}
		_noticImg.gameObject.SetActive(false);
		LOBBY_NOTICEINFO value = this._info.noticeList.First.Value;
		Logger.Log("notice.isAlways = " + value.isAlways);
		// Non-always notices are marked as seen at display time and get no opt-out toggle.
		// Always-shown notices offer the toggle, starting unchecked, for skipping them for the
		// rest of the day.
		if (!value.isAlways)
		{
			if (this.IsOneTimeNotice(value.llNoticeSeq))
			{
				this.CheckNextPopup();
				return;
			}
			this.SetOneTimeNotice(value.llNoticeSeq, true);
			this._exposeCheck.gameObject.SetActive(false);
		}
		else
		{
			if (this.IsExpiredNotice(value.llNoticeSeq))
			{
				this.CheckNextPopup();
				return;
			}
			this._exposeCheck.gameObject.SetActive(true);
			this._exposeCheck.value = false;
		}
		// Lobby input stays disabled until the show action's callback in ShowNextPopup turns it
		// back on.
		LobbyUIControl.instance.SetInputEnabled(false, true);
		// Runs on PopupManager because this object may still be inactive here, and Unity cannot
		// start a coroutine on an inactive object.
		PopupManager.instance.StartCoroutine(this.ShowNextPopup(delay));
	}

	/// <summary>
	/// Requires a non-empty _info, since the detail button is shown only when the head notice has
	/// content.
	/// </summary>
	public override void ShowPopup(Action completed = null, float completedDelay = 0f, bool needDayRefresh = false, bool ignoreAnim = false)
	{
		PopupManager.instance.AddEnablePopup(this);
		_popupTrans.parent = LobbyUIControl.instance._anchor;
		_popupTrans.localPosition = Vector3.zero;
		panel.depth = 50;
		_scroll.panel.depth = panel.depth + 1;
		base.gameObject.SetActive(true);
		_loaing.SetActive(true);
		_popup.SetActive(true);
		close = false;
		this.needDayRefresh = needDayRefresh;
		LOBBY_NOTICEINFO value = _info.noticeList.First.Value;
		_detailButton.SetActive(!string.IsNullOrEmpty(value.strContent));
		if ((bool)_popupAni)
		{
			AnimationClip clip = _popupAni.GetClip("popup_appear");
			if ((bool)clip)
			{
				_popupAni.Play(clip.name);
			}
			else
			{
				_popupAni.Play();
			}
		}
		StartCoroutine(ShowAction(completed, completedDelay));
	}

	/// <summary>
	/// The image is cached under temporaryCachePath/notice_imgs/&lt;sequence&gt;/&lt;last URL
	/// segment&gt;. For example, url ".../img/a.png" with sequence 42 maps to notice_imgs/42/a.png.
	/// A failure to create the folder is only logged.
	/// </summary>
	public void PutImage(string url, long llNoticeSeq)
	{
		Logger.Log("PutImage url =" + url + ", llNoticeSeq = " + llNoticeSeq);
		if (url == null)
		{
			Logger.Log("NoticePopup.PutImage : Image URL is null.");
			return;
		}
		string fileName = url.Substring(url.LastIndexOf("/") + 1);
		Logger.Log("fileName =  " + fileName);
		string folderPath = Application.temporaryCachePath + "/notice_imgs/" + llNoticeSeq;
		DirectoryInfo directoryInfo = new DirectoryInfo(folderPath);
		string localPath = folderPath + "/" + fileName;
		Logger.Log("localPath =  " + localPath);
		try
		{
			if (!directoryInfo.Exists)
			{
				directoryInfo.Create();
			}
		}
		catch (Exception ex)
		{
			Logger.LogWarning(ex.Message);
			Logger.LogError(ex.StackTrace);
		}
		_downloadRoutine = StartCoroutine(_DownloadNoticeImg(url, llNoticeSeq, localPath, delegate(WWW www)
		{
			Logger.Log("PutImage www.progress = " + www.progress + " www.error = " + www.error);
			if ((www.error == null || www.error == string.Empty) && www.progress == 1f)
			{
				try
				{
					Texture2D texture2D = new Texture2D(1, 1, TextureFormat.RGB565, false);
					if (texture2D.LoadImage(www.bytes))
					{
						Logger.Log("PutImage LoadImage tex.width = " + texture2D.width + " tex.height = " + texture2D.height);
						// A decoded 8x8 image is discarded without caching, and the loading
						// indicator stays visible.
						if (texture2D.width == 8 && texture2D.height == 8)
						{
							Destroy(texture2D);
							return;
						}
						_loaing.SetActive(false);
						_noticImg.material.mainTexture = texture2D;
						_noticImg.mainTexture = texture2D;
						_noticImg.MakePixelPerfect();
						_noticImg.gameObject.SetActive(true);
						_imgCol.center = new Vector2(0f, 0f - (float)_noticImg.height / 2f);
						_imgCol.size = new Vector2(_scroll.panel.width, _noticImg.height);
						// The bytes are cached only after they have decoded successfully, so a bad
						// download never becomes a cache hit.
						File.WriteAllBytes(localPath, www.bytes);
					}
				}
				catch (Exception ex2)
				{
					Logger.LogWarning(ex2.Message);
					Logger.LogError(ex2.StackTrace);
				}
			}
			// The scroll reset also runs when the download failed, using whatever height the image
			// widget still has.
			_scroll.enabled = (float)_noticImg.height >= _scroll.panel.height;
			_scroll.DisableSpring();
			_scroll.transform.localPosition = new Vector3(0f, 53f, 0f);
			_scroll.panel.clipOffset = new Vector2(0f, 0f);
		}));
	}

	/// <summary>
	/// Shows a single image outside the notice queue, without a detail link.
	/// </summary>
	public void ShowPopupImage(string imageUrl, long llNoticeSeq)
	{
		_linkUrl = string.Empty;
		Texture mainTexture = _noticImg.mainTexture;
		if (mainTexture && mainTexture.name.Length == 0)
		{
			Destroy(mainTexture);
		}
		_noticImg.gameObject.SetActive(false);
		_exposeCheck.gameObject.SetActive(false);
		LobbyUIControl.instance.SetInputEnabled(false, true);
		ShowPopupImage(delegate
		{
			LobbyUIControl.instance.SetInputEnabled(true, true);
			PutImage(imageUrl, llNoticeSeq);
		});
	}

	public void ShowPopupImageLink(string imageUrl, string linkUrl, long llNoticeSeq)
	{
		_linkUrl = linkUrl;
		Texture mainTexture = _noticImg.mainTexture;
		if (mainTexture && mainTexture.name.Length == 0)
		{
			Destroy(mainTexture);
		}
		_noticImg.gameObject.SetActive(false);
		_exposeCheck.gameObject.SetActive(false);
		LobbyUIControl.instance.SetInputEnabled(false, true);
		ShowPopupImage(delegate
		{
			LobbyUIControl.instance.SetInputEnabled(true, true);
			PutImage(imageUrl, llNoticeSeq);
		}, true);
	}

	/// <summary>
	/// Shared show path for the image-only popups; linkUrl decides whether the detail button
	/// appears.
	/// </summary>
	public void ShowPopupImage(Action completed = null, bool linkUrl = false)
	{
		_eventNoticePopup = true;
		PopupManager.instance.AddEnablePopup(this);
		_popupTrans.parent = LobbyUIControl.instance._anchor;
		_popupTrans.localPosition = Vector3.zero;
		panel.depth = 50;
		_scroll.panel.depth = panel.depth + 1;
		close = false;
		base.gameObject.SetActive(true);
		_loaing.SetActive(true);
		_popup.SetActive(true);
		_detailButton.SetActive(linkUrl);
		if ((bool)_popupAni)
		{
			AnimationClip clip = _popupAni.GetClip("popup_appear");
			if ((bool)clip)
			{
				_popupAni.Play(clip.name);
			}
			else
			{
				_popupAni.Play();
			}
		}
		StartCoroutine(ShowAction(completed, 0f));
	}

	/// <summary>
	/// Event image popups close through the base class. Queued notices remove the head, then either
	/// pop the next notice after 0.3 seconds or park the popup off-screen at y = 1200. The daily
	/// event is requested once the queue is empty.
	/// </summary>
	public override void OnClosePopupButtonClicked()
	{
		Logger.Log("OnClosePopupButtonClicked");
		if (_eventNoticePopup)
		{
			base.OnClosePopupButtonClicked();
			if (!hasMoreNotices)
			{
				LPPopupController.instance.RequestDailyEvent();
			}
		}
		else
		{
			// Reached when CheckNextPopup has skipped every notice without showing the popup; the
			// only step left is the daily event request.
			if (!base.gameObject.activeSelf)
			{
				if (!hasMoreNotices)
				{
					LPPopupController.instance.RequestDailyEvent();
				}
				return;
			}
			if (_downloadRoutine != null)
			{
				StopCoroutine(_downloadRoutine);
				_downloadRoutine = null;
			}
			Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
			_popup.SetActive(false);
			if (_info != null)
			{
				_info.noticeList.RemoveFirst();
			}
			PopupManager.instance.RemoveEnablePopup(this);
			if (hasMoreNotices)
			{
				PopNotice(0.3f);
				return;
			}
			close = false;
			gameObject.SetActive(false);
			_popupTrans.parent = PopupManager.instance.popupTrs;
			gameObject.transform.localPosition = new Vector3(0f, 1200f, 0f);
			_info = null;
			LPPopupController.instance.RequestDailyEvent();
		}
	}

	/// <summary>
	/// Waits delay seconds, then shows the popup and starts loading the head notice's image once
	/// the appear action completes.
	/// </summary>
	private IEnumerator ShowNextPopup(float delay)
	{
		yield return new WaitForSeconds(delay);
		Logger.Log("ShowNextPopup");
		LOBBY_NOTICEINFO notice = _info.noticeList.First.Value;
		ShowPopup(delegate
		{
			LobbyUIControl.instance.SetInputEnabled(true, true);
			PutImage(notice.strUrl, notice.llNoticeSeq);
		}, 0.1f);
	}

	/// <summary>
	/// Discards a skipped head notice. If it was the last one, clearing _info first makes the close
	/// path see an empty queue and request the daily event.
	/// </summary>
	private void CheckNextPopup()
	{
		Logger.Log("CheckNextPopup");
		_info.noticeList.RemoveFirst();
		if (hasMoreNotices)
		{
			PopNotice();
		}
		else
		{
			_info = null;
			OnClosePopupButtonClicked();
		}
	}

	/// <summary>
	/// Acts only while a notice is queued and UIToggle.current is set, as it is inside a toggle's
	/// change callback. It then saves or clears today's opt-out from the toggle value.
	/// </summary>
	public void SelectExposeButton()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if (!hasMoreNotices)
		{
			_info = null;
		}
		else if ((bool)UIToggle.current)
		{
			LOBBY_NOTICEINFO value = _info.noticeList.First.Value;
			SetExpiredSequence(value.llNoticeSeq, _exposeCheck.value);
		}
	}

	/// <summary>
	/// Opens the link URL of an image-link popup if one is set; otherwise it opens the head
	/// notice's strContent, if that is not empty.
	/// </summary>
	public void OnDetailButtonClicked()
	{
		Logger.Log("OnDetailButtonClicked");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if (base.gameObject.activeSelf)
		{
			if (_linkUrl != string.Empty)
			{
				Application.OpenURL(_linkUrl);
				return;
			}
			LOBBY_NOTICEINFO value = _info.noticeList.First.Value;
			if (value.strContent != string.Empty)
			{
				Application.OpenURL(value.strContent);
			}
		}
	}

	/// <summary>
	/// Maps notice sequence to stamp time, serialized as an Int32 count followed by one Int64 key
	/// and one Int64 DateTime.ToBinary value per entry.
	/// </summary>
	public class Dictionary : SortedList<long, DateTime>, Formatter.ISerializable
	{
		public void Write(BinaryWriter stream)
		{
			stream.Write(base.Count);
			using (IEnumerator<KeyValuePair<long, DateTime>> enumerator = GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<long, DateTime> current = enumerator.Current;
					stream.Write(current.Key);
					stream.Write(current.Value.ToBinary());
				}
			}
		}

		/// <summary>
		/// Entries are added one by one, so a stream holding a repeated key makes SortedList.Add
		/// throw.
		/// </summary>
		public void Read(BinaryReader stream)
		{
			int num = stream.ReadInt32();
			for (int i = 0; i < num; i++)
			{
				long key = stream.ReadInt64();
				DateTime value = DateTime.FromBinary(stream.ReadInt64());
				Add(key, value);
			}
		}
	}
}
