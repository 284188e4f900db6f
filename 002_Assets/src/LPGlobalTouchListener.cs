/*
 * Base component whose touch callbacks are all empty virtual methods, so a subclass overrides only
 * the events it needs. Each event comes as a pair: the method ending in 1 receives the target
 * GameObject, and the one ending in 0 takes no argument. Nothing happens unless a subclass
 * overrides a handler.
 */
using UnityEngine;

public class LPGlobalTouchListener : MonoBehaviour
{
	/// <summary>
	/// Unlike the other target variants, this target is optional and defaults to null, so overrides
	/// must allow for a missing object.
	/// </summary>
	public virtual void OnUnPressed1(GameObject target = null) { }
	public virtual void OnUnPressed0() { }

	public virtual void OnPressed1(GameObject target) { }
	public virtual void OnPressed0() { }

	public virtual void OnDragStart1(GameObject target) { }
	public virtual void OnDragStart0() { }

	public virtual void OnDragOver1(GameObject target) { }
	public virtual void OnDragOver0() { }

	public virtual void OnDragOut1(GameObject target) { }
	public virtual void OnDragOut0() { }

	public virtual void OnDrag1(GameObject target) { }
	public virtual void OnDrag0() { }

	public virtual void OnDragEnd1(GameObject target) { }
	public virtual void OnDragEnd0() { }

	public virtual void OnHover1(GameObject target) { }
	public virtual void OnHover0() { }

	public virtual void OnSelect1(GameObject target) { }
	public virtual void OnSelect0() { }

	public virtual void OnClick1(GameObject target) { }
	public virtual void OnClick0() { }

	public virtual void OnDoubleClick1(GameObject target) { }
	public virtual void OnDoubleClick0() { }

	public virtual void OnDrop1(GameObject target) { }
	public virtual void OnDrop0() { }
}
