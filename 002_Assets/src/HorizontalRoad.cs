/*
 * Draws one segment of an editable path as two NGUI sprites, a dot and a line, and answers
 * geometry questions about that segment. Setting category picks sprite names from prefix and the
 * category and sets how the line fills. For start and end segments it also stretches the dot
 * through AttuneToWindow. The value setter reveals the segment by fill or by alpha, and
 * GetPosition maps progress within the segment to a local point. GetNextCategory and
 * GetNextPosition decide the category and centre of a segment appended after this one. Init must
 * run first, because it links the controller that the key and mouse handlers forward to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HorizontalRoad : MonoBehaviour
{
    /// <summary>
    /// Lower four bits of a category. GetNextCategory reads the current exit from them and compares
    /// the requested direction against them.
    /// </summary>
    private const int LineDirectionMask = 0x0F;
    /// <summary>
    /// Upper four bits of a category. GetNextCategory shifts them down by four to compare them with
    /// a direction's lower bits.
    /// </summary>
    private const int SpinDirectionMask = 0xF0;

    /// <summary>
    /// Owner set by Init. It stays null until then, so every forwarding handler checks it first.
    /// </summary>
    private HorizontalRoadController _control = null;
    /// <summary>
    /// Position in the controller's road list. Each forwarded key passes it back so the controller
    /// knows which segment was edited.
    /// </summary>
    private int _index = 0;

    [SerializeField]
    private UISprite _dot = null;
    [SerializeField]
    private UISprite _line = null;
    
    /// <summary>
    /// Atlas sprite name prefix. It must be set before category, because the category setter builds
    /// the sprite names from it.
    /// </summary>
    private string _prefix = string.Empty;
    /// <summary>
    /// True only for NONE. In that case the value setter fades the line by alpha instead of filling
    /// it.
    /// </summary>
    private bool _isAlphaAnim = false;

    [SerializeField]
    private RoadCategory _category = RoadCategory.NONE;

    /// <summary>
    /// Line thickness used by the path maths. GetPosition takes half of it off the arc radius, and
    /// GetNextPosition uses it to shift corner connections.
    /// </summary>
    private float width = 60;
    /// <summary>
    /// Subtracted at each exit edge in GetNextPosition, so consecutive segments overlap by one
    /// unit.
    /// </summary>
    private int offset = 1;

    #region Properties
    public int index
    {
        get { return _index; }
        set { _index = value; }
    }

    public string prefix
    {
        get { return _prefix; }
        set { _prefix = value; }
    }

    /// <summary>
    /// The dot widget's drawn bounds as NGUI reports them. For start and end segments these include
    /// the stretch applied by AttuneToWindow.
    /// </summary>
    public Vector4 dimensions
    {
        get { return _dot.drawingDimensions; }
    }

    public RoadCategory category
    {
        get { return _category; }
        set
        {
            _category = value;

            // NONE uses plain sprite names with no suffix and skips AttuneToWindow, so the dot
            // keeps whatever position it already had.
            if (_category == RoadCategory.NONE)
            {
                _isAlphaAnim = true;

                _dot.spriteName = $"{_prefix}_dot";
                _dot.MakePixelPerfect();
                _line.spriteName = $"{_prefix}_line";
                _line.MakePixelPerfect();
                _line.fillDirection = UISprite.FillDirection.Horizontal;
                _line.invert = false;
            }
            else
            {
                _isAlphaAnim = false;

                // GetSuffix maps each reversed pair onto one shared sprite. EIWO and WIEO
                // therefore draw the same art, and only the invert flag set below tells them
                // apart.
                string suffix = GetSuffix(_category);
                _dot.spriteName = $"{_prefix}_dot_{suffix}";
                _dot.MakePixelPerfect();
                _line.spriteName = $"{_prefix}_line_{suffix}";
                _line.MakePixelPerfect();
                // This runs after MakePixelPerfect, which resizes the dot to its atlas size. The
                // order matters: the stretched width set here would otherwise be overwritten.
                AttuneToWindow();



                // Each case picks the fill axis, or the quarter-circle corner the line fills
                // around. Invert makes the reversed member of each pair fill the other way.
                switch (_category)
                {
                    case RoadCategory.EAST_OUT:
                        {
                            _line.fillDirection = UISprite.FillDirection.Horizontal;
                            _line.invert = false;
                            break;
                        }
                    case RoadCategory.WEST_IN:
                        {
                            _line.fillDirection = UISprite.FillDirection.Horizontal;
                            _line.invert = false;
                            break;
                        }
                    case RoadCategory.WIEO:
                        {
                            _line.fillDirection = UISprite.FillDirection.Horizontal;
                            _line.invert = false;
                            break;
                        }
                    // Uses the same sprite as WIEO, filled from the opposite side.
                    case RoadCategory.EIWO:
                        {
                            _line.fillDirection = UISprite.FillDirection.Horizontal;
                            _line.invert = true;
                            break;
                        }
                    case RoadCategory.SINO:
                        {
                            _line.fillDirection = UISprite.FillDirection.Vertical;
                            _line.invert = false;
                            break;
                        }
                    case RoadCategory.NISO:
                        {
                            _line.fillDirection = UISprite.FillDirection.Vertical;
                            _line.invert = true;
                            break;
                        }
                    case RoadCategory.EINO:
                        {
                            _line.fillDirection = UISprite.FillDirection.Radial90RT;
                            _line.invert = true;
                            break;
                        }
                    case RoadCategory.NIEO:
                        {
                            _line.fillDirection = UISprite.FillDirection.Radial90RT;
                            _line.invert = false;
                            break;
                        }
                    case RoadCategory.SIEO:
                        {
                            _line.fillDirection = UISprite.FillDirection.Radial90RB;
                            _line.invert = false;
                            break;
                        }
                    case RoadCategory.EISO:
                        {
                            _line.fillDirection = UISprite.FillDirection.Radial90RB;
                            _line.invert = true;
                            break;
                        }
                    case RoadCategory.NIWO:
                        {
                            _line.fillDirection = UISprite.FillDirection.Radial90LT;
                            _line.invert = false;
                            break;
                        }
                    case RoadCategory.WINO:
                        {
                            _line.fillDirection = UISprite.FillDirection.Radial90LT;
                            _line.invert = true;
                            break;
                        }
                    case RoadCategory.SIWO:
                        {
                            _line.fillDirection = UISprite.FillDirection.Radial90;
                            _line.invert = false;
                            break;
                        }
                    case RoadCategory.WISO:
                        {
                            _line.fillDirection = UISprite.FillDirection.Radial90;
                            _line.invert = true;
                            break;
                        }
                }
            }
        }
    }
    #endregion

    public Vector3 GetGlobalLocation()
    {
        return transform.position;
    }

    public Vector3 GetLocalLocation()
    {
        return transform.localPosition;
    }

    public void AttuneToWindow()
    {
        // Widens the start dot to the left. Its left edge lands at x = -307 in the parent's space,
        // and its right edge stays at the atlas sprite's right edge. With localPosition.x 100 and
        // an atlas width of 60, pivot is 130 and distance is 437. The dot centre then moves to
        // -188 relative to this segment, with width 437.
        if (_category == RoadCategory.EAST_OUT)
        {
            UISpriteData data = _dot.GetAtlasSprite();
            int pivot = (int)transform.localPosition.x + data.width / 2;
            int distance = pivot + 307;

            // distance / 2 is integer division, so an odd distance leaves the centre half a unit
            // off.
            int newPosX = pivot - distance / 2 - (int)transform.localPosition.x;
            _dot.transform.localPosition = new Vector3(newPosX, _dot.transform.localPosition.y, _dot.transform.localPosition.z);
            _dot.width = distance;
        }
        else if (_category == RoadCategory.WEST_IN)
        {
            UISpriteData data = _dot.GetAtlasSprite();
            int pivot = (int)transform.localPosition.x - data.width / 2;
            int distance = 307 - pivot;

            int newPosX = pivot + distance / 2 - (int)transform.localPosition.x;
            _dot.transform.localPosition = new Vector3(newPosX, _dot.transform.localPosition.y, _dot.transform.localPosition.z);
            _dot.width = distance;
        }
        else
        {
            // Every other category centres the dot on the segment. This includes NONE when
            // UpdateMove calls this method.
            _dot.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Works out the category of a segment attached after this one, or returns NONE when none may
    /// follow. The lower four bits of the current category must name an exit, and that exit becomes
    /// the opposite entry, so an east exit becomes a west entry. The request is refused when the
    /// entry's upper four bits, shifted down, equal the requested direction's lower four bits.
    /// Otherwise the result is the entry combined with the direction by bitwise OR.
    /// </summary>
    public RoadCategory GetNextCategory(RoadCategory direction)
    {
        RoadCategory lineDir = RoadCategory.NONE;
        // These case labels can only match when the exit values fit inside the lower four bits.
        switch ((RoadCategory)((int)_category & LineDirectionMask))
        {
            case RoadCategory.EAST_OUT:
                lineDir = RoadCategory.WEST_IN;
                break;
            case RoadCategory.WEST_OUT:
                lineDir = RoadCategory.EAST_IN;
                break;
            case RoadCategory.SOUTH_OUT:
                lineDir = RoadCategory.NORTH_IN;
                break;
            case RoadCategory.NORTH_OUT:
                lineDir = RoadCategory.SOUTH_IN;
                break;
        }

        if (lineDir == RoadCategory.NONE || (((int)lineDir & SpinDirectionMask) >> 4) == ((int)direction & LineDirectionMask))
        {
            return RoadCategory.NONE;
        }

        return lineDir | direction;
    }

    /// <summary>
    /// Maps a category to its sprite name suffix. EAST_OUT becomes START, WEST_IN becomes END, and
    /// the second member of each reversed pair borrows its partner's name. Every other category
    /// uses its own enum name. Enum.GetName returns null for a value with no name, which leaves the
    /// suffix empty in the interpolated string.
    /// </summary>
    private string GetSuffix(RoadCategory c)
    {
        string suffix = System.Enum.GetName(typeof(RoadCategory), c);

        if (suffix == "EAST_OUT")
        {
            suffix = "START";
        }
        else if (suffix == "WEST_IN")
        {
            suffix = "END";
        }
        else if (suffix == "EIWO")
        {
            suffix = "WIEO";
        }
        else if (suffix == "NISO")
        {
            suffix = "SINO";
        }
        else if (suffix == "NIEO")
        {
            suffix = "EINO";
        }
        else if (suffix == "EISO")
        {
            suffix = "SIEO";
        }
        else if (suffix == "WINO")
        {
            suffix = "NIWO";
        }
        else if (suffix == "WISO")
        {
            suffix = "SIWO";
        }

        return suffix;
    }

    /// <summary>
    /// Returns the point reached after the fraction val of this segment, in the controller's local
    /// space, measured from the centre of the dot's atlas sprite. Straight segments move along the
    /// sprite's width or height. Turning segments follow a quarter circle of radius inner around
    /// one sprite corner, and the reversed member of each pair runs it with 1 - val. NONE and any
    /// unlisted category return the centre unchanged.
    /// </summary>
    public Vector3 GetPosition(float val)
    {
        UISpriteData ds = _dot.GetAtlasSprite();
        Vector3 pos = transform.localPosition;
        float halfPI = Mathf.PI / 2f;

        // Arc radius: the sprite width less half the line thickness. With a 120-wide sprite, inner
        // is 120 - 30 = 90.
        int inner = ds.width - ((int)width / 2);

        switch (_category)
        {
            case RoadCategory.WEST_IN:
            case RoadCategory.WIEO:
            case RoadCategory.EAST_OUT:
                {
                    // Starts at the left edge and moves right. With width 120 and val 0.25, x ends
                    // at centre - 60 + 30 = centre - 30.
                    pos.x -= ds.width / 2;
                    pos.x += ds.width * val;
                    break;
                }
            case RoadCategory.EIWO:
                {
                    // The same track, walked from the right edge back to the left.
                    pos.x -= ds.width / 2;
                    pos.x += ds.width * (1 - val);
                    break;
                }
            case RoadCategory.SINO:
                {
                    // Climbs from the bottom edge upward.
                    pos.y -= ds.height / 2;
                    pos.y += ds.height * val;
                    break;
                }
            case RoadCategory.NISO:
                {
                    // Descends from the top edge downward.
                    pos.y -= ds.height / 2;
                    pos.y += ds.height * (1 - val);
                    break;
                }

            // Arc around the bottom-left corner. With a 120 by 120 sprite and inner 90, val 0
            // gives centre + (30, -60) and val 1 gives centre + (-60, 30).
            case RoadCategory.SIWO:
                {
                    pos.x -= ds.width / 2 - (inner * Mathf.Cos(val * halfPI));
                    pos.y -= ds.height / 2 - (inner * Mathf.Sin(val * halfPI));
                    break;
                }
            case RoadCategory.WISO:
                {
                    pos.x -= ds.width / 2 - (inner * Mathf.Cos((1 - val) * halfPI));
                    pos.y -= ds.height / 2 - (inner * Mathf.Sin((1 - val) * halfPI));
                    break;
                }
            // Arc around the bottom-right corner, starting inner units left of it and ending inner
            // units above it.
            case RoadCategory.SIEO:
                {
                    pos.x += ds.width / 2 - (inner * Mathf.Cos(val * halfPI));
                    pos.y -= ds.height / 2 - (inner * Mathf.Sin(val * halfPI));
                    break;
                }
            case RoadCategory.EISO:
                {
                    pos.x += ds.width / 2 - (inner * Mathf.Cos((1 - val) * halfPI));
                    pos.y -= ds.height / 2 - (inner * Mathf.Sin((1 - val) * halfPI));
                    break;
                }
            // Arc around the top-right corner, from inner units left of it to inner units below
            // it.
            case RoadCategory.NIEO:
                {
                    pos.x += ds.width / 2 - (inner * Mathf.Cos(val * halfPI));
                    pos.y += ds.height / 2 - (inner * Mathf.Sin(val * halfPI));
                    break;
                }
            case RoadCategory.EINO:
                {
                    pos.x += ds.width / 2 - (inner * Mathf.Cos((1 - val) * halfPI));
                    pos.y += ds.height / 2 - (inner * Mathf.Sin((1 - val) * halfPI));
                    break;
                }
            // Arc around the top-left corner, from inner units right of it to inner units below
            // it.
            case RoadCategory.NIWO:
                {
                    pos.x -= ds.width / 2 - (inner * Mathf.Cos(val * halfPI));
                    pos.y += ds.height / 2 - (inner * Mathf.Sin(val * halfPI));
                    break;
                }
            case RoadCategory.WINO:
                {
                    pos.x -= ds.width / 2 - (inner * Mathf.Cos((1 - val) * halfPI));
                    pos.y += ds.height / 2 - (inner * Mathf.Sin((1 - val) * halfPI));
                    break;
                }
        }

        return pos;
    }


    /// <summary>
    /// Returns the local centre for an appended segment of category next. The first switch moves
    /// from this segment's centre to its exit point, pulled back by offset or, on some turns, by
    /// the line width. The second switch moves from that point to the new segment's centre, using
    /// the next sprite's atlas size. Example: the current WIEO sprite is 120 by 60 and the next
    /// WEST_IN sprite is 80 by 60. The first switch adds (59, 30) and the second adds (40, -30), so
    /// the new centre is 99 units to the right. Its left edge then sits one unit inside this
    /// segment's right edge.
    /// </summary>
    public Vector3 GetNextPosition(RoadCategory next)
    {
        string spriteName = $"{_prefix}_dot_{GetSuffix(next)}";

        UISpriteData ds = _dot.GetAtlasSprite();
        // Size of the next segment's dot sprite, looked up by the same name that segment's
        // category setter will use.
        UISpriteData newDs = _dot.atlas.GetSprite(spriteName);
        Vector3 pos = transform.localPosition;

        switch (category)
        {
            case RoadCategory.WIEO:
            case RoadCategory.EAST_OUT:
                {
                    pos.x += ds.width / 2 - offset;
                    pos.y += ds.height / 2;
                    break;
                }
            case RoadCategory.EIWO:
                {
                    pos.x -= ds.width / 2 - offset;
                    pos.y += ds.height / 2;
                    break;
                }
            case RoadCategory.SINO:
                {
                    pos.x -= ds.width / 2;
                    pos.y += ds.height / 2 - offset;
                    break;
                }
            case RoadCategory.NISO:
                {
                    pos.x -= ds.width / 2;
                    pos.y -= ds.height / 2 - offset;
                    break;
                }
            case RoadCategory.NIEO:
                {
                    pos.x += ds.width / 2 - offset;
                    pos.y -= ds.height / 2 - width;
                    break;
                }
            case RoadCategory.EINO:
                {
                    pos.x -= ds.width / 2;
                    pos.y += ds.height / 2 - offset;
                    break;
                }
            case RoadCategory.EISO:
                {
                    pos.x -= ds.width / 2;
                    pos.y -= ds.height / 2 - offset;
                    break;
                }
            case RoadCategory.SIEO:
                {
                    pos.x += ds.width / 2 - offset;
                    pos.y += ds.height / 2;
                    break;
                }
            case RoadCategory.WINO:
                {
                    pos.x += ds.width / 2 - width;
                    pos.y += ds.height / 2 - offset;
                    break;
                }
            case RoadCategory.NIWO:
                {
                    pos.x -= ds.width / 2 - offset;
                    pos.y -= ds.height / 2 - width;
                    break;
                }
            case RoadCategory.WISO:
                {
                    pos.x += ds.width / 2 - width;
                    pos.y -= ds.height / 2 - offset;
                    break;
                }
            case RoadCategory.SIWO:
                {
                    pos.x -= ds.width / 2 - offset;
                    pos.y += ds.height / 2;
                    break;
                }
        }

        switch (next)
        {
            case RoadCategory.WEST_IN:
            case RoadCategory.WIEO:
                {
                    pos.x += newDs.width / 2;
                    pos.y -= newDs.height / 2;
                    break;
                }
            case RoadCategory.EIWO:
                {
                    pos.x -= newDs.width / 2;
                    pos.y -= newDs.height / 2;
                    break;
                }
            case RoadCategory.SINO:
                {
                    pos.x += newDs.width / 2;
                    pos.y += newDs.height / 2;
                    break;
                }
            case RoadCategory.NISO:
                {
                    pos.x += newDs.width / 2;
                    pos.y -= newDs.height / 2;
                    break;
                }
            case RoadCategory.NIEO:
                {
                    pos.x += newDs.width / 2;
                    pos.y -= newDs.height / 2;
                    break;
                }
            case RoadCategory.EINO:
                {
                    pos.x -= newDs.width / 2;
                    pos.y += newDs.height / 2 - width;
                    break;
                }
            case RoadCategory.EISO:
                {
                    pos.x -= newDs.width / 2;
                    pos.y -= newDs.height / 2;
                    break;
                }
            case RoadCategory.SIEO:
                {
                    pos.x += newDs.width / 2;
                    pos.y += newDs.height / 2;
                    break;
                }
            case RoadCategory.WINO:
                {
                    pos.x += newDs.width / 2;
                    pos.y += newDs.height / 2 - width;
                    break;
                }
            case RoadCategory.NIWO:
                {
                    pos.x -= newDs.width / 2 - width;
                    pos.y -= newDs.height / 2;
                    break;
                }
            case RoadCategory.WISO:
                {
                    pos.x += newDs.width / 2;
                    pos.y -= newDs.height / 2;
                    break;
                }
            case RoadCategory.SIWO:
                {
                    pos.x -= newDs.width / 2 - width;
                    pos.y += newDs.height / 2;
                    break;
                }
        }

        return pos;
    }

    /// <summary>
    /// Progress within this segment, from 0 to 1. The setter first toggles which sprites show, then
    /// writes fillAmount, or alpha for NONE segments.
    /// </summary>
    public float value
    {
        get { return _line.fillAmount; }
        set
        {
            // Not reached yet: only the dot is visible.
            if (value <= 0)
            {
                _line.gameObject.SetActive(false);
                _dot.gameObject.SetActive(true);
            }else  if (value >= 1)
            {
                // Fully reached: the line stays and the dot hides. The start and end segments are
                // the exception, and their stretched dot remains.
                _line.gameObject.SetActive(true);
                if (category == RoadCategory.EAST_OUT || category == RoadCategory.WEST_IN)
                {
                    _dot.gameObject.SetActive(true);
                }
                else
                {
                    _dot.gameObject.SetActive(false);
                }
            }
            else
            {
                // Partly reached: both sprites show while the line fills.
                _line.gameObject.SetActive(true);
                _dot.gameObject.SetActive(true);
            }


            if (!_isAlphaAnim)
            {
                _line.fillAmount = value;
            }
            else
            {
                _line.alpha = value;
            }
        }
    }

    public void OnDestroy()
    {
        _dot = null;
        _line = null;
    }

    #region Public Interface
    /// <summary>
    /// Sets up a pooled segment from saved data under the controller. Prefix is assigned before
    /// category because the category setter builds sprite names from it.
    /// </summary>
    public void Init(int index, RoadData data, HorizontalRoadController control)
    {
        _index = index;
        _control = control;

        this.transform.parent = control.transform;
        this.transform.localScale = Vector3.one;
        this.transform.localPosition = data.pos;

        _prefix = data.prefix;
        category = (RoadCategory)data.category;
        
        // Only NONE segments keep their saved rotation, and the rest are reset to zero.
        // GetPosition and GetNextPosition add offsets along the parent's axes, which match the
        // drawn sprites only when the segment is unrotated.
        if (category == RoadCategory.NONE)
        {
            this.transform.localEulerAngles = data.angle;
        }
        else
        {
            this.transform.localEulerAngles = Vector3.zero;
        }

        // Tells both widgets their hierarchy changed after the reparenting above.
        _dot.ParentHasChanged();
        _line.ParentHasChanged();


        // Only while the stage editing tool exists. The segment gets a widget-sized collider so it
        // takes clicks. Drag-scrolling is switched off so dragging the segment does not scroll the
        // view.
        if (NewStageLevelTool.instance != null)
        {
            BoxCollider collider = GetComponent<BoxCollider>();
            if (collider == null)
            {
                NGUITools.AddWidgetCollider(gameObject);
            }
            else
            {
                NGUITools.UpdateWidgetCollider(gameObject);
            }

            UIDragScrollView scroll = GetComponent<UIDragScrollView>();
            if (scroll != null)
            {
                scroll.enabled = false;
            }
        }
    }

    /// <summary>
    /// A snapshot in the same fields Init reads, so calling GetData and then Init rebuilds the
    /// segment where it was.
    /// </summary>
    public RoadData GetData()
    {
        return  new RoadData
                {
                    prefix = _prefix,
                    category = (int)category,
                    pos = this.transform.localPosition,
                    angle = this.transform.localEulerAngles
                };
    }

    /// <summary>
    /// Editor input. The right button starts the controller's drag of the whole path. The left
    /// button starts polling editing keys for as long as it is held.
    /// </summary>
    public void OnButtonPressed()
    {
        Logger.Log("OnButtonPressed");

        if (NewStageLevelTool.instance != null)
        {
            if (Input.GetMouseButtonDown(1) && _control != null)
            {
                _control.OnMouseMove();
            }
            else if (Input.GetMouseButtonDown(0))
            {
                StartCoroutine(_onButtonPressed());
            }
        }
    }

    /// <summary>
    /// Each arrow and letter handler forwards this segment's index to the controller. None of them
    /// does anything before Init has linked a controller.
    /// </summary>
    public void OnButtonUpArrow()
    {
        if (_control != null)
        {
            _control.OnButtonUpArrow(_index);
        }
    }

    public void OnButtonDownArrow()
    {
        if (_control != null)
        {
            _control.OnButtonDownArrow(_index);
        }
    }

    public void OnButtonLeftArrow()
    {
        if (_control != null)
        {
            _control.OnButtonLeftArrow(_index);
        }
    }

    public void OnButtonRightArrow()
    {
        if (_control != null)
        {
            _control.OnButtonRightArrow(_index);
        }
    }
    #endregion

    #region Private Interface
    public void OnButtonW()
    {
        Logger.Log("OnButtonW");
        if (_control != null)
        {
            _control.OnButtonW(_index);
        }
    }

    public void OnButtonS()
    {
        Logger.Log("OnButtonS");
        if (_control != null)
        {
            _control.OnButtonS(_index);
        }
    }

    public void OnButtonA()
    {
        Logger.Log("OnButtonA");
        if (_control != null)
        {
            _control.OnButtonA(_index);
        }
    }

    public void OnButtonD()
    {
        Logger.Log("OnButtonD");
        if (_control != null)
        {
            _control.OnButtonD(_index);
        }
    }

    public void OnButtonC()
    {
        if (_control != null)
        {
            _control.OnButtonC(_index);
        }
    }

    public void OnButtonComma()
    {
        if (_control != null)
        {
            _control.OnButtonComma(_index);
        }
    }

    public void OnButtonPerid()
    {
        if (_control != null)
        {
            _control.OnButtonPerid(_index);
        }
    }

    public void OnButtonBackSpace()
    {
        if (_control != null)
        {
            _control.OnButtonBackSpace(_index);
        }
    }

    public void OnButtonDelete()
    {
        if (_control != null)
        {
            _control.OnButtonDelete(_index);
        }
    }

    /// <summary>
    /// Runs while the left button stays down, waiting a frame before each check so the press frame
    /// itself is not read. At most one key is handled per frame, and the first match in the order
    /// below wins. Once the button is released, the stage is saved.
    /// </summary>
    private IEnumerator _onButtonPressed()
    {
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
            else if (Input.GetKeyDown(KeyCode.C))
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
                // Delete makes the controller remove this segment and every segment after it, so
                // polling stops at once. The save below still runs.
                Logger.Log("GetKeyDown(KeyCode.Delete)");
                OnButtonDelete();
                break;
            }
        }

        if (HorizontalStageController.instance != null)
        {
            HorizontalStageController.instance.SaveStage();
        }
    }
    #endregion

    public void Update()
	{
	}
}
