/*
 * Pools prefab instances, keyed by each template's index in _templates (the "sort"). Start or
 * Prepare must run first, because each creates the idle list that Acquire needs for a sort.
 * Prepare also pre-creates hidden, inactive copies across several frames. Acquire takes an idle
 * copy or instantiates one, records it as busy and activates it. Release finds the template by the
 * object's name and moves the object from busy back to idle, destroying it once the idle list is
 * over capacity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Flyweights : MonoBehaviour
{
	[Serializable]
	public class Template
	{
		public GameObject prefab;

		/// <summary>
		/// How many copies _Prepare creates up front; a list already holding that many gets no
		/// more.
		/// </summary>
		public int initialSize = 1;

		/// <summary>
		/// Idle-list limit checked on release. When a sort has no busy list yet and this is zero or
		/// less, an acquired object is not tracked as busy, so its Release returns false.
		/// </summary>
		public int capacity = 7;
	}

	private const int INITIAL_SIZE = 1;

	private const int DEFAULT_CAPA = 7;

	private bool _started;

	/// <summary>
	/// Starts as an empty delegate so _Prepare can call it without a null check.
	/// </summary>
	private Action _completed = delegate
	{
	};

	public int _ctorPerFrame = 1;

	[SerializeField]
	private List<Template> _templates;

	private SortedList<int, List<Fly>> _idleEffects = new SortedList<int, List<Fly>>();

	/// <summary>
	/// Keys stay after their lists empty; only ReleaseAll removes them.
	/// </summary>
	private SortedList<int, List<Fly>> _busyEffects = new SortedList<int, List<Fly>>();

	public bool started
	{
		get
		{
			return _started;
		}
	}

	public Action completed
	{
		set
		{
			_completed = value;
		}
	}

	private void OnDestroy()
	{
		foreach (Template template in _templates)
		{
			template.prefab = null;
		}
		foreach (int key in _idleEffects.Keys)
		{
			foreach (Fly item in _idleEffects[key])
			{
				item.Destroy();
			}
			_idleEffects[key].Clear();
		}
		foreach (int key2 in _busyEffects.Keys)
		{
			foreach (Fly item2 in _busyEffects[key2])
			{
				item2.Destroy();
			}
			_busyEffects[key2].Clear();
		}
		_templates.Clear();
		_idleEffects.Clear();
		_busyEffects.Clear();
	}

	/// <summary>
	/// Counts sort keys, not objects, so it stays true after each busy object has been released one
	/// by one, until ReleaseAll clears the keys.
	/// </summary>
	public bool HasBusy()
	{
		if (_busyEffects != null)
		{
			return _busyEffects.Count > 0;
		}
		return false;
	}

	/// <summary>
	/// Returns an empty Fly with a null go, after logging, when no idle list exists for sort.
	/// </summary>
	public Fly Acquire(int sort)
	{
		List<Fly> value;
		if (_idleEffects.TryGetValue(sort, out value))
		{
			Fly fly;
			// Pool is empty: a new copy is named after the prefab so that Release can later match
			// it by name, and it is parented under the pool.
			if (value.Count == 0)
			{
				fly = new Fly();
				fly.go = (GameObject)UnityEngine.Object.Instantiate(_templates[sort].prefab);
				fly.go.name = _templates[sort].prefab.name;
				fly.go.transform.parent = base.transform;
			}
			else
			{
				fly = value[0];
				value.RemoveAt(0);
			}
			_AddToBusyList(sort, fly);
			// Activated only after it is recorded as busy.
			fly.go.SetActive(true);
			return fly;
		}
		Logger.LogError("sort does not exist. : " + sort + ", count : " + _idleEffects.Count);
		return default(Fly);
	}

	private void _AddToBusyList(int sort, Fly fly)
	{
		List<Fly> value;
		if (_busyEffects.TryGetValue(sort, out value))
		{
			if (value == null)
			{
				value = new List<Fly>();
				_busyEffects[sort] = value;
			}
			value.Add(fly);
		}
		else if (_templates[sort].capacity > 0)
		{
			value = new List<Fly>();
			value.Add(fly);
			_busyEffects.Add(sort, value);
		}
	}

	/// <summary>
	/// Always drains the first key and then removes that key, so the outer loop ends when no keys
	/// remain.
	/// </summary>
	public void ReleaseAll()
	{
		while (_busyEffects.Count > 0)
		{
			int key = _busyEffects.Keys[0];
			List<Fly> value;
			_busyEffects.TryGetValue(key, out value);
			while (value != null && value.Count > 0)
			{
				// A failed release drops the entry here, so every failing object still shortens
				// the list.
				if (!Release(value[0]))
				{
					value.RemoveAt(0);
				}
			}
			_busyEffects.Remove(key);
		}
	}

	public bool Release(Component co)
	{
		if (co == null)
		{
			return false;
		}
		return Release(co.gameObject);
	}

	/// <summary>
	/// Takes the first template whose prefab name equals the object's name. The name must still
	/// match the prefab, as Acquire and _Prepare leave it, and go must not be null.
	/// </summary>
	public bool Release(GameObject go)
	{
		string text = go.name;
		for (int i = 0; i < _templates.Count; i++)
		{
			if (!(_templates[i].prefab == null) && !(_templates[i].prefab.name != text))
			{
				return _TransitIdleState(i, new Fly(go));
			}
		}
		return false;
	}

	private bool _TransitIdleState(int sort, Fly fly)
	{
		List<Fly> value;
		if (!_busyEffects.TryGetValue(sort, out value))
		{
			Logger.LogError("unable to find in busy effects : " + sort);
			return false;
		}
		if (value == null)
		{
			Logger.LogError("busyobjects == null");
			value = new List<Fly>();
			_busyEffects[sort] = value;
		}
		bool found = false;
		for (int i = 0; i < value.Count; i++)
		{
			Fly fly2 = value[i];
			// The bool cast skips entries whose objects were already destroyed.
			if ((bool)fly2.go && fly2.go.Equals(fly.go))
			{
				value.RemoveAt(i);
				found = true;
				break;
			}
		}
		// An object missing from the busy list is rejected only while it still exists.
		if (!found && (bool)fly.go)
		{
			Logger.Log("unable to find in busy objects : " + fly.go.name);
			return false;
		}
		List<Fly> value2;
		if (!_idleEffects.TryGetValue(sort, out value2))
		{
			Logger.LogError("unable to find in idle effects : " + sort);
			return false;
		}
		// With capacity 7, an idle list holding 8 destroys the object, while one holding 7 accepts
		// it, so the list can reach capacity + 1.
		if (value2.Count > _templates[sort].capacity)
		{
			UnityEngine.Object.Destroy(fly.go);
		}
		else
		{
			fly.go.transform.parent = base.transform;
			fly.go.SetActive(false);
			value2.Add(fly);
		}
		return true;
	}

	/// <summary>
	/// started turns true only when the coroutine finishes.
	/// </summary>
	public void Prepare()
	{
		StartCoroutine(_Prepare());
	}

	/// <summary>
	/// Null templates still use up an index, so keys stay equal to list positions. Setting started
	/// here makes it true even before Prepare has created anything.
	/// </summary>
	public virtual void Start()
	{
		int num = 0;
		foreach (Template template in _templates)
		{
			if (template == null)
			{
				num++;
			}
			else
			{
				List<Fly> value;
				if (!_idleEffects.TryGetValue(num, out value))
				{
					value = new List<Fly>();
					_idleEffects.Add(num, value);
				}
				num++;
			}
		}
		_started = true;
	}

	/// <summary>
	/// Counts idle copies only; an unknown sort gives 0.
	/// </summary>
	public int CountOf(int sort)
	{
		List<Fly> value;
		if (_idleEffects.TryGetValue(sort, out value))
		{
			return value.Count;
		}
		return 0;
	}

	private IEnumerator _Prepare()
	{
		float time = Time.time;
		int sort = 0;
		foreach (Template template in _templates)
		{
			if (template == null)
			{
				sort++;
				continue;
			}
			List<Fly> list;
			if (!_idleEffects.TryGetValue(sort, out list))
			{
				list = new List<Fly>();
				_idleEffects.Add(sort, list);
			}
			// Zero or negative when the list already has initialSize or more, and then the loop
			// below creates nothing.
			int num = template.initialSize - list.Count;
			// Ignores its argument and always instantiates template.prefab.
			Func<GameObject, GameObject> createFly = delegate
			{
				return (GameObject)UnityEngine.Object.Instantiate(template.prefab);
			};
			Vector3 hidden = new Vector3(1000f, 0f, 0f);
			for (int i = 0; i < num; i++)
			{
				GameObject gameObject = createFly(template.prefab);
				if (gameObject == null)
				{
					Logger.LogError("go == null : " + template.prefab.name);
					continue;
				}
				// Added before and after reparenting. Because setting parent keeps world position,
				// the copy ends 2000 units along x from where it was instantiated.
				gameObject.transform.position += hidden;
				// Strips the "(Clone)" suffix so the name equals the prefab's and Release can
				// match it.
				gameObject.name = gameObject.name.Substring(0, gameObject.name.LastIndexOf("(Clone)"));
				gameObject.transform.parent = base.transform;
				gameObject.transform.position += hidden;
				list.Add(new Fly(gameObject));
			}
			if (list == null)
			{
				Logger.LogError("gameobject : " + base.gameObject.name);
			}
			// Deactivates every idle entry, including any that existed before this call.
			foreach (Fly item in list)
			{
				item.go.SetActive(false);
			}
			sort++;
			// Yields one frame after each tenth index, null entries included; 25 templates yield
			// after indices 10 and 20.
			if (sort % 10 == 0)
			{
				yield return null;
			}
		}
		// completed runs before started is set.
		_completed();
		_started = true;
		Logger.Log("***Flyweighte Prepare Time:" + (Time.time - time));
	}
}
