/*
 * Shows an image on a UITexture from a local cache or a download, through one persistent instance.
 * SetAsyncImage looks for a file named by url under Application.temporaryCachePath. If there is
 * none, DownloadImage fetches cdnUrl + url with WWW, saves it as PNG and displays it; otherwise
 * LoadLocalTexture decodes the cached bytes. On success either coroutine calls success. On failure
 * it raises the shared index and calls SetAsyncImage again with the most recently stored _success.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;

/**
 * 이미지 다운로드
 * **/
public class AsyncImageDownload : MonoBehaviour 
{
	/** singleton **/
	private static AsyncImageDownload _instance = null;
	/// <summary>
	/// Created on first access, on a new GameObject that survives scene loads.
	/// </summary>
	public static AsyncImageDownload Instance    
	{
		get
		{
			if (_instance == null)
			{
				var obj = new GameObject("AsyncImageDownload");
				DontDestroyOnLoad(obj);
				_instance = obj.AddComponent<AsyncImageDownload>();
			}
			return _instance;
		}
	}

	private int index;
	private string cdnUrl;
	System.Action _success;
	
	public string path
	{
		get { return Application.temporaryCachePath + "/"; }
	}
	
	private void OnDestory()
	{
		cdnUrl = null;
		index = 0;
	}
	
	public void SetAsyncImage(string url, UITexture image,Action success)
	{	
		_success = success;
		// Calls made with index 0 through 20 run, so at most 21 attempts in a row. The call that
		// sees 21 resets the count and returns without calling success.
		if (index > 20)
		{
			index = 0;
			return;
		}
		
		cdnUrl = "/AssetBundles/share/"; 
        if (File.Exists(path + url) == false)
		{
			StartCoroutine(DownloadImage(url, image, success));
		}
		else
		{
			StartCoroutine(LoadLocalTexture(url, image, success));
		}
	}

	private IEnumerator DownloadImage(String url, UITexture image, Action success)
	{
		WWW www = new WWW(cdnUrl + url);
		yield return www;
    
		if (string.IsNullOrEmpty(www.error))
		{
			Texture2D texture = www.texture;
			
			byte[] bytes = texture.EncodeToPNG();
			// Saved under the same url name, so the next request for it takes the LoadLocalTexture
			// branch.
			File.WriteAllBytes(path + url, bytes);
			image.mainTexture = texture;
			image.MakePixelPerfect();
			
			www.Dispose();

			index = 0;
			success();
			success = null;
		}
		else
		{
			index++;
			SetAsyncImage(url, image, _success);
		}
	}

	private IEnumerator LoadLocalTexture(string url, UITexture image, Action success)
	{
		yield return null;
		
		string filePath = path + url;
		byte[] thebytes = File.ReadAllBytes(filePath);

		Texture2D tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		
		if(tex.LoadImage(thebytes))
		{
			image.mainTexture = tex;
			image.MakePixelPerfect();
			index = 0;
			success();
			success = null;
		}
		else
		{
			// Removing the undecodable file makes the retry take the DownloadImage branch.
			File.Delete(filePath);
			index++;
			SetAsyncImage(url, image, _success);
		}
	}
}
