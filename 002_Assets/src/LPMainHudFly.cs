using UnityEngine;
 

/// <summary>
/// Flies this object from star's position to a target along a three-point iTween path while
/// shrinking it to scale 0.3 over the same time, then runs a callback once. PlayAnim stores the end
/// points and callback and starts Fly; isFlying stays true until iTween calls AnimationEnd by name
/// when the move finishes.
/// </summary>
public class LPMainHudFly : MonoBehaviour
{
    public Transform star;
    public bool isFlying { get; private set; }

    private Vector3 _from;
    private Vector3 _mid;
    private Vector3 _to;
 
    private float _time;

    private System.Action _onResult;

    void OnDestry()
    {
        _onResult = null;
    }

    public void PlayAnim(Vector3 to, float time, System.Action onResult)
    {
        _from = star.transform.position;
        _to = to;
        _time = time;
        _onResult = onResult;

        this.Fly();
        isFlying = true;
    }

    public void Fly()
    {
        // The midpoint's x and y are set to zero and its z to _from.z before normalizing, so it
        // becomes (0, 0, 1) when _from.z is 5, (0, 0, -1) when it is negative, and stays at zero
        // when it is 0.
        _mid = (_from + _to) * 0.5f;
        _mid.x = 0;
        _mid.y = 0;
        _mid.z = _from.z;
        _mid.Normalize();

        Vector3[] path = {
			_from,
			_mid,
			_to
		};

        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0.3f, 0.3f, 0.3f), "time", _time, "easetype", iTween.EaseType.linear));

        // Completion is sent by the method name "AnimationEnd" to this object, so renaming that
        // method stops the callback.
        iTween.MoveTo(this.gameObject, iTween.Hash("path", path, "orienttopath", false, "time", _time, "easetype", iTween.EaseType.linear, "oncomplete", "AnimationEnd", "oncompletetarget", this.gameObject));
    }

    void AnimationEnd()
    {
        isFlying = false;
        if (_onResult != null)
        {
            _onResult();
        }

        // Cleared after use so the callback runs only once per PlayAnim.
        _onResult = null;
    }

    void OnUpdateTween()
    {

    }
}
