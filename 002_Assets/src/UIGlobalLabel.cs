/*
 * Sets the sibling UILabel's text from Localization for key at Start in play mode, logging the
 * error instead of throwing when that fails.
 */
using UnityEngine;

public class UIGlobalLabel : UILocalize
{
	void Start()
	{
		if (Application.isPlaying == true)
			SetLanguage ();
	}

	public void SetLanguage()
	{
		try{
			gameObject.GetComponent<UILabel>().text = Localization.Get(key);
		}catch(System.Exception e){
			Logger.LogWarning("(" + gameObject.name + ")" + e.Message);
			Logger.LogError(e.StackTrace);
		}
	}


}
