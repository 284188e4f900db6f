/*
 * Lazily creates one T through Instance. Constructing a subclass runs this base constructor, which
 * calls Init and throws if Instance has already made one, so a direct new T() after that fails.
 */
using UnityEngine;

public abstract class Singleton<T> where T : class,new()
{
	#region Fields
	private static T _instance = null;
	#endregion

	#region Constructor
	protected Singleton()
	{
		if (_instance != null)
		{
			throw new System.Exception("this "+typeof(T).ToString()+" is Sinleton");
		}

		Init();
	}
	#endregion

	#region Properties
	public static T Instance {
		get
		{
			if(_instance == null)
			{
				_instance = new T();
			}

			return _instance;
		}
	}
	#endregion

	#region Mehtods

	public virtual void Init(){
		Debug.Log("Base Singleton init!!");
	}

	#endregion
}
