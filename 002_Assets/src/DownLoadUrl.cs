using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Downloads head photos from their URL into UITextures. A photo is kept under temporaryCachePath by
/// its key (the user's number) with the URL it came from, and read from there while the URL is the same.
/// </summary>
public class DownLoadUrl : MonoBehaviour
{
	/** singleton **/
	private static DownLoadUrl _instance = null;
	/// <summary>
	/// Created on first use and kept across scene loads.
	/// </summary>
	public static DownLoadUrl instance
	{
		get
		{
			if (_instance == null)
			{
				var obj = new GameObject("DownLoadUrl");
				DontDestroyOnLoad(obj);
				_instance = obj.AddComponent<DownLoadUrl>();
			}
			return _instance;
		}
	}

	private class Job
	{
		public string url;
		public Coroutine routine;
	}

	// the download running for each texture
	private Dictionary<UITexture, Job> _jobs = new Dictionary<UITexture, Job>();

	// the textures made here from downloaded photos
	private HashSet<Texture> _created = new HashSet<Texture>();

	public string path
	{
		get { return Application.temporaryCachePath + "/HeadPhoto/"; }
	}

	private void OnDestroy()
	{
		_jobs.Clear();
		if (_instance == this)
			_instance = null;
	}

	/// <summary>Puts the photo at url into texture once it is loaded; key names the cached copy.</summary>
	public void Download(UITexture texture, string url, string key)
	{
		if (texture == null || string.IsNullOrEmpty(url))
			return;
		Job job;
		// One job per texture. A new download stops the old one, so an older photo cannot land
		// over a newer one.
		if (_jobs.TryGetValue(texture, out job))
			StopCoroutine(job.routine);
		job = new Job();
		job.url = url;
		_jobs[texture] = job;
		job.routine = StartCoroutine(Downloading(texture, url, key));
	}

	/// <summary>Stops the download of url into texture, if it is still running: the texture is left as it is.</summary>
	public void CancelDownload(string url, UITexture texture)
	{
		Job job;
		// Only a matching url cancels, so cancelling an old url leaves a newer download into the
		// same texture running.
		if (texture != null && _jobs.TryGetValue(texture, out job) && job.url == url)
		{
			StopCoroutine(job.routine);
			_jobs.Remove(texture);
		}
	}

	private IEnumerator Downloading(UITexture texture, string url, string key)
	{
		// Without a key nothing is cached or read from disk.
		string file = string.IsNullOrEmpty(key) ? null : path + key;
		byte[] bytes = null;
		// The cached copy is used only if its .url file holds this same url. A changed URL
		// downloads again.
		if (file != null && File.Exists(file) && File.Exists(file + ".url") && File.ReadAllText(file + ".url") == url)
		{
			bytes = File.ReadAllBytes(file);
		}
		else
		{
			WWW www = new WWW(url);
			yield return www;
			if (string.IsNullOrEmpty(www.error))
			{
				bytes = www.bytes;
				if (file != null)
				{
					Directory.CreateDirectory(path);
					File.WriteAllBytes(file, bytes);
					File.WriteAllText(file + ".url", url);
				}
			}
			else
			{
				Logger.Log("DownLoadUrl failed : " + url + " " + www.error);
			}
			www.Dispose();
		}
		_jobs.Remove(texture);

		// A texture destroyed meanwhile compares equal to null.
		if (bytes == null || texture == null)
			yield break;
		// LoadImage resizes this 1x1 texture to the image.
		Texture2D tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		if (tex.LoadImage(bytes))
		{
			Texture old = texture.mainTexture;
			texture.mainTexture = tex;
			_created.Add(tex);
			// Only textures made here are destroyed, never ones assigned elsewhere.
			if (old != null && _created.Remove(old))
				Destroy(old);
		}
		else
		{
			Destroy(tex);
		}
	}
}
