/*
 * Shows a wing sprite with a "+N" move-count label. Setting alpha gives both the same
 * transparency, and AnimWing plays the escape clip and returns its length so a caller can wait for
 * it.
 */
using UnityEngine;

public class Wing : MonoBehaviour
{
    [SerializeField]
    private PackedSprite _sprite;
    [SerializeField]
    private Animation _anim;
    [SerializeField]
    private SpriteText _moveCount;

    private float _alpha;

    public PackedSprite sprite
    {
        get { return _sprite; }
    }

    public float alpha
    {
        get { return _alpha; }
        // The same alpha goes to both the sprite and the label, so they fade together.
        set
        {
            _alpha = value;
            _sprite.color.a = alpha;
            _moveCount.color.a = alpha;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        _sprite = null;
        _anim = null;
        _moveCount = null;
    }

    public void SetCount(int count)
    {
        // The colour is reset to white before the text changes, and UpdateMesh rebuilds the label.
        // For example, a count of 3 shows "+3".
        _moveCount.Color = Color.white;
        _moveCount.text = "+" + count;
        _moveCount.UpdateMesh();
    }

    public float AnimWing()
    {
        if (_anim == null)
        {
            // With no Animation assigned, the returned wait is zero.
            return 0f;
        }
        // Stopping first makes the clip start again from the beginning.
        _anim.Stop();
        _anim.Play("EggEscape");
        return _anim["EggEscape"].length;
    }

    public void LateUpdate()
    {
        // Each frame, after updates, the color field is written back through the Color property,
        // so values written straight into color, as the alpha setter does, take effect.
        _moveCount.Color = _moveCount.color;
    }
}
