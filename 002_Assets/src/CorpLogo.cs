using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;


public class CorpLogo : MonoBehaviour
{
	public GameObject copyrightImage;
	bool skipSplash = true;

	void Awake()
	{
		Application.targetFrameRate = 60;
		skipSplash = true;

		copyrightImage.SetActive(true);
	}
	void Start ()
	{
		StartCoroutine( LoadLoginScene() );
	}

	public IEnumerator LoadLoginScene()
	{
		SceneManager.LoadScene("Intro", LoadSceneMode.Additive);
		// Additive LoadScene finishes on the next frame, so this wait lets Intro.instance exist
		// before it is used.
		yield return 0;

		copyrightImage.SetActive(false);

		if( skipSplash == true ){
			Destroy(this.gameObject);
			Intro.instance.InitLoginScene();
		}else{
			if(ScreenFade.CurrentColor != Color.black)
			{
				Logger.Log("ScreenFade.Fade >>> 1!!!");
				ScreenFade.Fade(Color.black, 0f, 1f, 0.5f, 0f, false, null);
				yield return new WaitForSeconds(0.6f);
			}
			
			Destroy(this.gameObject);
			ScreenFade.Fade(Color.black, 1f, 0f, 0.0f, 0f, false, new System.Action( () => {Intro.instance.InitLoginScene();}));
			Logger.Log("ScreenFade.Fade >>> 2!!!");
		}
	}
}
