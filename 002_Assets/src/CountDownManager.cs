/*
 * Runs countdowns, one per CountDownType, and calls their callbacks each time a whole second has
 * passed. The singleton is created on first use and survives scene loads. The first Reg with
 * seconds starts a once-per-second InvokeRepeating; each tick measures the real time elapsed
 * through TimeManager and passes it to every entry. An entry left with zero seconds and no
 * callbacks is removed on the next tick. The timer stops when no entries remain and starts again
 * on the next Reg.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CountDownManager : MonoBehaviour
{
	public class Elem
	{
		public Elem()
		{
			mDelta = 0;
			mCallbacks = new List<Action<float>>();
			mCallbacksCount = 0;
		}

		public float seconds
		{
			get
			{
				return mSeconds;
			}
		}

		public bool isEmpty
		{
			get
			{
				return mCallbacksCount <= 0;
			}
		}

		/// <summary>
		/// Registering with seconds resets the countdown shared by all callbacks on this entry.
		/// </summary>
		public void Reg( float seconds, Action<float> callback )
		{
			mSeconds = seconds;

			Reg( callback );
		}

		public void Reg( Action<float> callback )
		{
			// A delegate that is already registered is not added a second time.
			int idx = mCallbacks.IndexOf( callback );

			if ( idx == -1 )
			{
				mCallbacks.Add( callback );

				mCallbacksCount++;
			}
		}
		
		public void UnReg( Action<float> callback )
		{
			int idx = mCallbacks.IndexOf( callback );

			if ( idx >= 0 )
			{
				mCallbacks.RemoveAt( idx );

				mCallbacksCount--;
			}
		}

		public void Clear()
		{
			mCallbacks.Clear();
			mCallbacksCount = 0;
			mDelta = 0;
			mSeconds = 0;
		}

		public void OnRepeating( float delta )
		{
			if ( mSeconds > 0 )
			{
				mDelta += delta;

				// Fractions build up until a whole second has passed. With seconds 3 and ticks of
				// 0.6, the first tick only stores 0.6; the second reaches 1.2, takes one second
				// off (2 left), keeps 0.2 and calls back with 2.
				if ( mDelta >= 1 || mSeconds <= mDelta )
				{
					int nDelta = (int)mDelta;

					mSeconds -= nDelta;
					mDelta -= nDelta;

					// Clamped so callbacks receive 0 rather than a negative value; for example,
					// 0.5 left with 1.2 gathered would otherwise give -0.5.
					if ( mSeconds <= 0 )
					{
						mSeconds = 0;
						mDelta = 0;
					}

					if ( mCallbacksCount > 0 )
					{
						for ( int i = 0; i < mCallbacksCount; i++ )
						{
							// Null callbacks are removed during the loop, and the index and count
							// are adjusted so no entry is skipped.
							if ( mCallbacks[i] == null )
							{
								mCallbacks.RemoveAt( i );
								i--;
								mCallbacksCount--;
							}
							else
							{
								mCallbacks[i].Invoke(mSeconds);
							}
						}
					}
				}
			}
		}


		private float				mDelta;
		private float				mSeconds;
		
		private List<Action<float>>		mCallbacks;
		private int							mCallbacksCount;

	}

	private long								mLastRepeatTime;

	private Dictionary<CountDownType, Elem>		mDic = new Dictionary<CountDownType, Elem>();

	public static CountDownManager instance
	{
		get
		{
			if ( _mIns == null )
			{
				GameObject go = GameObject.Find( "CountDownManager" );

				if ( go == null )
				{
					go = new GameObject( "CountDownManager" );
				}
				
				_mIns = go.GetComponent<CountDownManager>();

				if ( _mIns == null )
				{
					_mIns = go.AddComponent<CountDownManager>();
				}
			}
			
			return _mIns;
		}
	}

	
	void Awake()
	{
		DontDestroyOnLoad( gameObject );
	}


	public bool Contains( CountDownType type )
	{
		return mDic.ContainsKey( type );
	}

	public float GetSeconds( CountDownType type )
	{
		Elem elem;

		mDic.TryGetValue( type, out elem );

		if ( elem != null )
		{
			return elem.seconds;
		}

		return 0;
	}


	public void Reg( CountDownType type, float seconds, Action<float> callback )
	{
		// The timer runs only while entries exist. Resetting the reference time here keeps the
		// first delta from counting the idle time.
		if ( mDic.Count == 0 )
		{
			mLastRepeatTime = TimeManager.instance.getLocalTime();


			InvokeRepeating( "OnRepeating", 1, 1 );
		}

		Elem elem;

		mDic.TryGetValue( type, out elem );

		if ( elem == null )
		{
			elem = new Elem();
			mDic.Add( type, elem );
		}

		elem.Reg( seconds, callback );
	}

	/// <summary>
	/// Adds a listener only to a countdown that already exists; for an unknown type it does
	/// nothing.
	/// </summary>
	public void Reg( CountDownType type, Action<float> callback )
	{
		Elem elem;

		mDic.TryGetValue( type, out elem );

		if ( elem != null )
		{
			elem.Reg( callback );
		}
	}

	public void UnReg( CountDownType type, Action<float> callback )
	{
		Elem elem;

		mDic.TryGetValue( type, out elem );

		if ( elem != null )
		{
			elem.UnReg( callback );
		}
	}

	/// <summary>
	/// Clears the entry but leaves it in the dictionary; the next tick removes it.
	/// </summary>
	public void UnReg( CountDownType type )
	{
		Elem elem;

		mDic.TryGetValue( type, out elem );

		if ( elem != null )
		{
			elem.Clear();
		}
	}

	/// <summary>
	/// 모두 리셋
	/// </summary>
	public void Clear()
	{
        foreach( KeyValuePair<CountDownType, Elem> item in mDic )
		{
			item.Value.Clear();
		}
	}


	private List<CountDownType>	_emptyElems = new List<CountDownType>();
	public void OnRepeating()
	{
		long time = TimeManager.instance.getLocalTime();
		// Converts milliseconds to seconds, so 1020 ms gives 1.02.
		float delta = ( time - mLastRepeatTime ) / 1000.0f;
		mLastRepeatTime = time;

        foreach( KeyValuePair<CountDownType, Elem> item in mDic )
		{
			Elem elem = item.Value;

			if ( elem.seconds == 0 && elem.isEmpty )
			{
				_emptyElems.Add( item.Key );
			}
			else
			{
				elem.OnRepeating( delta );
			}
		}
		
		// Entries are removed after the loop, because changing the dictionary inside the foreach
		// would throw.
		foreach( CountDownType item in _emptyElems )
		{
			mDic.Remove( item );
		}
		_emptyElems.Clear();


		if ( mDic.Count == 0 )
		{
			CancelInvoke( "OnRepeating" );
		}
	}



	private static CountDownManager		_mIns = null;

}
