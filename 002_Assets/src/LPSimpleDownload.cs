/*
 * Downloads a priority-sorted list of bundle items a few at a time, driven by a once-per-second
 * poll. StartDownload moves every item at or below a priority cutoff from totalItems into the
 * pending queue _jobs and starts CheckDownload repeating. Each tick moves at most one job into
 * _downloadingJobs while fewer than UDownload._count are running, returns failed or stalled jobs
 * to the queue for retry, and finishes successful ones by extracting the bundle and recording the
 * item in UDownloadList._history. When nothing is left running, polling stops and, on local area
 * network reachability, the next priority band is started. Losing the network or pausing the app
 * suspends work without dropping jobs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class LPSimpleDownload : MonoBehaviour
{
	public static LPSimpleDownload instance { get; private set; }

	public List<UDownloadList.Item> totalItems;

	/// <summary>
	/// Priority of the last item moved into _jobs; the next band ends at this value plus 4.
	/// </summary>
	private int _minPriprity;

	private List<SimpleJob> _jobs = new List<SimpleJob>();
	private List<SimpleJob> _downloadingJobs = new List<SimpleJob>();

	public class SimpleJob
	{
		private string _url;
		private UDownloadList.Item _item;

		private float _time;
		private int _retries;

		/// <summary>
		/// The URL is _baseUrl plus the file name of _cachePath plus ".bytes.unity3d"; a cache path
		/// "a/b/c" contributes "c".
		/// </summary>
		public SimpleJob(UDownloadList.Item item)
		{
			this._item = item;
			this._url = item._baseUrl + Path.GetFileName(item._cachePath) + ".bytes.unity3d";
			state = UDownload.State.Ready;
			priority = item._priority;
		}

		public WWW www
		{
			get;
			private set;
		}

		public UDownload.State state
		{
			get;
			private set;
		}

		public float progress
		{
			get;
			private set;
		}

		public int priority
		{
			get;
			private set;
		}

		public void Start()
		{
			www = new WWW(_url);

			state = UDownload.State.Progress;

			_time = Time.realtimeSinceStartup;
		}

		/// <summary>
		/// Returns true while the job is in progress. Each change in progress resets the stall
		/// timer. Once some progress has arrived, an unchanged value for UDownload._timeOut seconds
		/// returns false so the caller requeues the job. A job at zero progress never times out
		/// here.
		/// </summary>
		public bool Process()
		{
			if (state == UDownload.State.Progress)
			{
				if (progress != www.progress)
				{
					progress = www.progress;

					_time = Time.realtimeSinceStartup;
				}
				else if (progress > 0 && Time.realtimeSinceStartup - _time >= UDownload._timeOut)
				{
					return false;
				}

				return true;
			}

			return false;
		}

		public bool isDone()
		{
			return www != null && www.isDone;
		}

		public bool isError()
		{
			return !string.IsNullOrEmpty(www.error);
		}

		public void Stop()
		{
			if (www != null)
			{
				www.Dispose();
				www = null;
			}

			state = UDownload.State.Ready;
		}

		public void Done()
		{
			TextAsset textAsset = (TextAsset)www.assetBundle.mainAsset;

			if (textAsset != null)
			{
				UDownload.ExtraZipFileToLocal(textAsset, _item, null);
			}

			// Adds the item or replaces the existing entry for the same _path.
			if (!UDownloadList._history.ContainsKey(_item._path))
			{
				UDownloadList._history.Add(_item._path, _item);
			}
			else
			{
				UDownloadList._history[_item._path] = _item;
			}

			// Unloading with false frees the bundle but keeps the assets already extracted from
			// it.
			www.assetBundle.Unload(false);
			www.Dispose();
		}
	}

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// For example, priorities 1, 2, 5, 9 with minPriority 2 queue 1 and 2, leave 5 and 9 in
	/// totalItems, and set _minPriprity to 2.
	/// </summary>
	public void StartDownload(int minPriority = int.MaxValue)
	{
		totalItems.Sort(_ItemSorter);
		int jobCount = totalItems.Count;
		int count = 0;

		for (int i = 0; i < jobCount; i++)
		{
			UDownloadList.Item item = totalItems[i];

			if (item._priority <= minPriority)
			{
				_minPriprity = item._priority;

				_jobs.Add(new SimpleJob(item));
			}
			else
			{
				// totalItems is sorted ascending, so the first item over the cutoff ends the band.
				break;
			}

			count++;
		}

		totalItems.RemoveRange(0, count);

		_jobs.Sort(_JobSorter);
		_downloadingJobs.Clear();

		InvokeRepeating("CheckDownload", 0, 1);
	}

	private int _ItemSorter(UDownloadList.Item a, UDownloadList.Item b)
	{
		return a._priority.CompareTo(b._priority);
	}
	private int _JobSorter(SimpleJob a, SimpleJob b)
	{
		return a.priority.CompareTo(b.priority);
	}

	private void CheckDownload()
	{
		int downloadingCount = _downloadingJobs.Count;

		// Running jobs are stopped and put back in the queue, and the poll keeps repeating so work
		// resumes when the network returns.
		if (!NetworkProxy.isNetWorkReachable())
		{
			if ( downloadingCount > 0)
			{
				for (int i = 0; i < downloadingCount; i++)
				{
					SimpleJob item = _downloadingJobs[i];

					item.Stop();

					_jobs.Add(item);
				}

				_jobs.Sort(_JobSorter);

				_downloadingJobs.Clear();

				downloadingCount = 0;
			}

			return;
		}

		int count = _jobs.Count;

		if (downloadingCount < UDownload._count && count > 0)
		{
			SimpleJob job = _jobs[0];

			_downloadingJobs.Add(job);
			// Kept sorted so IsPriprityAllLoaded can check only the head.
			_downloadingJobs.Sort(_JobSorter);
			_jobs.RemoveAt(0);

			job.Start();

			downloadingCount++;
		}

		// 진행중인 다운로드 검사.
		if (downloadingCount > 0)
		{
			for (int i = 0; i < downloadingCount; i++)
			{
				SimpleJob item = _downloadingJobs[i];

				if (item.isDone())
				{
					if (item.isError())
					{
						item.Stop();

						_downloadingJobs.Remove(item);
						_jobs.Add(item);

						_jobs.Sort(_JobSorter);

						// Stepping back keeps the loop on the element that shifted into this slot
						// after the removal.
						i--;
						downloadingCount--;
					}
					else
					{
						item.Done();

						_downloadingJobs.Remove(item);

						i--;
						downloadingCount--;
					}
				}
				else
				{
					if (!item.Process())
					{
						item.Stop();

						_downloadingJobs.Remove(item);
						_jobs.Add(item);

						_jobs.Sort(_JobSorter);

						i--;
						downloadingCount--;
					}
				}
			}
		}
		else
		{
			// With nothing running, the queue is also empty, since a job would have started
			// earlier in this tick.
			CancelInvoke("CheckDownload");

			CheckLocalAreaNetworkDownload();
		}
	}

	private void CheckLocalAreaNetworkDownload()
	{
		if (NetworkProxy.isNetWorkReachable() && Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork && totalItems.Count > 0)
		{
			// Widens the cutoff by 4 from the last band; with _minPriprity 2, items up to priority
			// 6 are queued.
			StartDownload(_minPriprity + 4);
		}
	}

	/// <summary>
	/// Checks only the first element of each list, relying on each list being sorted ascending by
	/// priority.
	/// </summary>
	public bool IsPriprityAllLoaded(int minPriority)
	{
		if (totalItems.Count > 0 && totalItems[0]._priority <= minPriority)
		{
			return false;
		}

		if (_jobs.Count > 0 && _jobs[0].priority <= minPriority)
		{
			return false;
		}

		if (_downloadingJobs.Count > 0 && _downloadingJobs[0].priority <= minPriority)
		{
			return false;
		}

		return true;
	}

	void OnApplicationPause(bool pauseStatus)
	{
		int downloadingCount = _downloadingJobs.Count;
		int normalCount = _jobs.Count;

		// Only pending or running work restarts the poll on resume.
		if (downloadingCount > 0 || normalCount > 0)
		{
			if (pauseStatus)
			{
				CancelInvoke("CheckDownload");
			}
			else
			{
				InvokeRepeating("CheckDownload", 0, 1);
			}
		}
	}
}
