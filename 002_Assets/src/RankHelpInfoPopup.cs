/*
 * Help popup that shows one of four explanation objects. SetInfo hides all four, then activates
 * the one matching buttonType 1 to 4. Any other value leaves them all hidden.
 */
using UnityEngine;

public class RankHelpInfoPopup : LPCommonPopup
{
	[SerializeField]
	private GameObject _levelRank;
	[SerializeField]
	private GameObject _goldRank;
	[SerializeField]
	private GameObject _masterRank;
	[SerializeField]
	private GameObject _comumeRank;

	public override void OnDestroy ()
	{
		base.OnDestroy ();

		_levelRank = null;
		_goldRank = null;
		_masterRank = null;
		_comumeRank = null;
	}

	public void SetInfo(int buttonType)
	{
		_levelRank.SetActive(false);
		_goldRank.SetActive(false);
		_masterRank.SetActive(false);
		_comumeRank.SetActive(false);
		
		if(buttonType == 1)
		{
			_levelRank.SetActive(true);
		}
		else if(buttonType == 2)
		{
			_goldRank.SetActive(true);
		}
		else if(buttonType == 3)
		{
			_masterRank.SetActive(true);
		}
		else if(buttonType == 4)
		{
			_comumeRank.SetActive(true);
		}
	}
}
