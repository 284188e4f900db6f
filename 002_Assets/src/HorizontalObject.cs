/*
 * Base behaviour for objects placed on a stage. Init puts the object under an anchor and applies
 * the saved position, scale and rotation, and GetData reads them back into a LobbyData made by the
 * virtual MakeNewData, which subclasses override to add their own fields. Scale and rotation live
 * on two separate transforms. In the level tool, a right mouse press drags the object and a held
 * left press routes key presses to the virtual OnButton handlers; both paths call SaveStage on
 * HorizontalStageController when the button is released. Delete or a double click hands the object
 * back to NewLobbyControl's flyweights.
 */
using UnityEngine;
using System.Collections;

public class HorizontalObject : MonoBehaviour
{
    /// <summary>
    /// Set in Start from the nearest parent Camera; dragging relies on it, so Start must have run
    /// first.
    /// </summary>
    private Camera _camera;

    [SerializeField]
    private Transform _scale;
    [SerializeField]
    public Transform _rotate;

    /// <summary>
    /// Depth range enforced by HorizontalDeco's depth handlers.
    /// </summary>
    public const int MIN_LAYER = 4;
    public const int MAX_LAYER = 19;

    public Vector3 scale
    {
        get
        {
            return _scale.localScale;
        }
        set
        {
            _scale.localScale = value;
        }
    }

    public virtual Vector3 rotate
    {
        get
        {
            return _rotate.localEulerAngles;
        }
        set
        {
            _rotate.localEulerAngles = value;
        }
    }

    public virtual void OnDestroy()
    {
        _camera = null;
        _scale = null;
        _rotate = null;
    }

    public virtual void Start()
    {
        _camera = NGUITools.FindInParents<Camera>(gameObject);
    }

    public virtual void Init(LobbyData data, Transform anchor, HorizontalStage control = null)
    {
        transform.parent = anchor;
        transform.localPosition = data.pos;
        // The root scale is reset to one because the saved scale is applied to the _scale
        // transform, not the root.
        transform.localScale = Vector3.one;
        // Scale and rotation are applied only when their transforms are assigned; otherwise the
        // saved values are ignored.
        if (_scale != null)
        {
            scale = data.scale;
        }
        if (_rotate != null)
        {
            rotate = data.rotate;
        }
    }

    public virtual LobbyData MakeNewData()
    {
        var newData = new LobbyData();
        return newData;
    }

    public virtual LobbyData GetData()
    {
        // MakeNewData decides the concrete data type, so each subclass's GetData can cast the base
        // result to its own type.
        var newData = MakeNewData();
        newData.pos = transform.localPosition;
        if (_scale != null)
        {
            newData.scale = scale;
        }
        if (_rotate != null)
        {
            newData.rotate = rotate;
        }
        return newData;
    }

    public void OnButtonPressed()
    {
        if (NewStageLevelTool.instance != null)
        {
            // The right button is checked first, so it wins when both buttons go down in the same
            // frame.
            if (Input.GetMouseButtonDown(1))
            {
                OnMouseMove();
            }
            else if (Input.GetMouseButtonDown(0))
            {
                StartCoroutine(_onButtonPressed());    
            }
        }
    }

    public virtual void OnButtonUpArrow() {}
    public virtual void OnButtonDownArrow() { }
    public virtual void OnButtonLeftArrow() { }
    public virtual void OnButtonRightArrow() { }

    public virtual void OnButtonW() { }
    public virtual void OnButtonS() { }
    public virtual void OnButtonA() { }
    public virtual void OnButtonD() { }
    public virtual void OnButtonC() { }

    public virtual void OnButtonComma() { }
    public virtual void OnButtonPerid() { }

    public virtual void OnButtonBackSpace() { }

    public virtual void OnButtonDelete()
    {
		Logger.Log ("OnButtonDelete");
        if (NewLobbyControl.instance)
        {
            NewLobbyControl.instance.flyweights.Release(this.gameObject);
        }
    }
    IEnumerator _onButtonPressed()
    {
        
        // Waits one frame before each check, so keys are read only while the left button stays
        // down, and at most one handler runs per frame, in the order of this chain.
        while (Input.GetMouseButton(0))
        {
            yield return null;
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                OnButtonUpArrow();
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                OnButtonDownArrow();
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                OnButtonRightArrow();
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                OnButtonLeftArrow();
            }
            else if (Input.GetKeyDown(KeyCode.W))
            {
                OnButtonW();
            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                OnButtonS();
            }
            else if (Input.GetKeyDown(KeyCode.A))
            {
                OnButtonA();
            }
            else if (Input.GetKeyDown(KeyCode.D))
            {
                OnButtonD();
            }
            else if(Input.GetKeyDown(KeyCode.C))
            {
                OnButtonC();
            }
            else if (Input.GetKeyDown(KeyCode.Comma))
            {
                OnButtonComma();
            }
            else if (Input.GetKeyDown(KeyCode.Period))
            {
                OnButtonPerid();
            }
            else if (Input.GetKeyDown(KeyCode.Backspace))
            {
                OnButtonBackSpace();
            }
            else if (Input.GetKeyDown(KeyCode.Delete))
            {
                // Delete ends the loop at once because the object has been released; the stage is
                // still saved below.
                OnButtonDelete();
                break;
            }
            
        }
        
        if(HorizontalStageController.instance != null)
        {
            HorizontalStageController.instance.SaveStage();
        }
    }

    public virtual void OnMouseMove()
    {
        StartCoroutine(_OnMouseMove());    
    }

    IEnumerator _OnMouseMove()
    {
        // The object's screen depth is reused for the cursor, and the offset keeps the grab point
        // under the cursor instead of snapping the object's centre to it.
        var scrSpace = _camera.WorldToScreenPoint(this.transform.position);
        Vector3 offset = transform.position - _camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, scrSpace.z));
        while (Input.GetMouseButton(1))
        {
            Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, scrSpace.z);
            Vector3 curPosition = _camera.ScreenToWorldPoint(curScreenSpace) + offset;
            transform.position = curPosition;
            yield return null;
        }
        // The stage is saved once, after the right button is let go.
        if (HorizontalStageController.instance != null)
        {
            HorizontalStageController.instance.SaveStage();
        }   
        yield return null;
    }

    public virtual void OnButtonDoubleClicked()
    {
        // Releases the object and saves the stage at once, without waiting for a button release.
        if (NewLobbyControl.instance)
        {
            NewLobbyControl.instance.flyweights.Release(this.gameObject);
        }
        if (HorizontalStageController.instance != null)
        {
            HorizontalStageController.instance.SaveStage();
        }
    }
}
