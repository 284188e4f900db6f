/*
 * Plays heart fly-to-target effects over the lobby. PlayShowBag moves a single heart to a target.
 * Its start callback highlights and shows the left-bottom panel for the flight time, then closes
 * the popup, and its finish callback resets the heart and shows the bottle of an open
 * LevelStartPopup. PlayWithCount launches hearts along curved paths, 0.1 s apart, while
 * ShowCountTopPanel highlights the top UI long enough for every slot and then closes the popup.
 */
using UnityEngine;
using System.Collections;

public class HeartCollectCartoonPopup : LPCommonPopup 
{	
	[SerializeField] private GameObject[] _heart;
	[SerializeField] private GameObject _itemHeart;

	private float _flyTime = 0.4f;

	public override void ShowPopup(System.Action completed = null, float completedDelay = 0f, bool needDayRefresh = false, bool ignoreAnim = false)
	{
		// Every heart starts hidden each time the popup is shown.
		base.ShowPopup(completed, completedDelay, needDayRefresh, ignoreAnim);
		for( int i=0;i<_heart.Length;i++)
		{
			_heart[i].SetActive(false);
		}
		_itemHeart.SetActive(false);
	}

	public void PlayShowBag(Vector3 startGlobalPos, Vector3 targetGlobalPos)
	{
		_itemHeart.transform.position = startGlobalPos;

		float delay = 0;
		_itemHeart.SetActive(true);
		delay = 0.1f;
		
		iTween.MoveTo(_itemHeart, iTween.Hash("position", targetGlobalPos, "time", _flyTime, "delay", delay, "onstart", "OnPlayStart", "onstarttarget", gameObject, "oncomplete", "OnPlayFinish", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeOutQuint));
	}
	
	public void PlayWithCount(int playCount, Vector3 startGlPos, Vector3 tartGLPos)
	{
		float delay = 0f;
		
		// Restarting by name means a repeated call restarts the highlight timer instead of running
		// two.
		StopCoroutine("ShowCountTopPanel");
		StartCoroutine("ShowCountTopPanel");

		// playCount must not exceed _heart.Length, since each launch uses _heart[i].
		for(int i=0;i<playCount; i++)
		{
			_heart[i].transform.position = startGlPos;
			_heart[i].SetActive(true);

			Vector3 vectolCenter = tartGLPos - _heart[i].transform.position; 
			
			float vectorSqrMagnitude = vectolCenter.sqrMagnitude;
			
			// The middle path point is the direction scaled by half the squared distance, plus a
			// sideways push of 0.04 times that squared distance. It is used as a world position,
			// not as an offset from the start: for a gap of (2, 0, 0) it comes out at (2, 0.16,
			// 0).
			Vector3 vector = vectolCenter.normalized * vectorSqrMagnitude * 0.5f;
			
			float rotAngle = 90f;
			Vector3 rotVector = Quaternion.AngleAxis(rotAngle, Vector3.forward) * vectolCenter.normalized;
			vector += rotVector * vectorSqrMagnitude * 0.04f;
			
			Vector3[] path = new Vector3[]{_heart[i].transform.position, vector, tartGLPos};
			
			// Each heart's index is passed as the start and complete parameter, so
			// OnPlayCountFinish clears and hides the right object.
			iTween.MoveTo(_heart[i], iTween.Hash("path", path, "movetopath", true, "time", _flyTime, "delay", delay, "onstart", "OnPlayCountStart", "onstarttarget", gameObject, "onstartparams", i, "oncomplete", "OnPlayCountFinish", "oncompletetarget", gameObject,"oncompleteparams", i, "easetype", iTween.EaseType.linear));
			
			delay += 0.1f;
		}
	}
	
	void OnPlayStart()
	{
		StopCoroutine("ShowBag");
		StartCoroutine("ShowBag");
	}
	
	void OnPlayFinish()
	{
		_itemHeart.GetComponent<ParticleEmitter>().ClearParticles();
		_itemHeart.transform.localPosition = Vector3.zero;
		_itemHeart.SetActive(false);
		
		//only for level start popup show bottle after animation complete.
		if(PopupManager.instance.IsPopupShown<LevelStartPopup>())
		{
			PopupManager.instance.GetPopup<LevelStartPopup>().ShowBottle();
		}
	}
	
	void OnPlayCountStart(int idx)
	{
	}
	
	void OnPlayCountFinish(int idx)
	{
		GameObject obj = _heart[idx];
		obj.GetComponent<ParticleEmitter>().ClearParticles();
		obj.SetActive(false);
	}
	
	IEnumerator ShowCountTopPanel()
	{
		LobbyUIControl.instance._topUI.SetHighLight(true, true);
		// Waits the flight time plus 0.1 s per heart slot, however many were launched; for
		// example, 0.4 + 0.1 × 5 = 0.9 s with five slots.
		float delay = _flyTime + 0.1f * _heart.Length;
		yield return new WaitForSeconds(delay);
		LobbyUIControl.instance._topUI.SetHighLight(false, true);
		OnClosePopupButtonClicked();
	}
	
	IEnumerator ShowBag()
	{
		NewLeftBottomPanel.instance.SetHighLight(true);
		NewLeftBottomPanel.instance.Show(true);
		
		yield return new WaitForSeconds(_flyTime);
		NewLeftBottomPanel.instance.SetHighLight(false);
		OnClosePopupButtonClicked();
	}
}
