/*
 * Shows an egg as a prisoner sprite inside a shell. The category picks the frame index for both
 * sprites, durability picks the shell's second SetFrame argument, and the shell is hidden at zero
 * durability. SetEgg starts a fresh egg at full durability, and AnimBreak plays the prisoner's
 * "Egg" animation if an Animation component is present.
 */
using UnityEngine;

public class Egg : MonoBehaviour
{
    public enum EGG_CATEGORY
    {
        NONE = -1,
        SALLY,
        EDWARD,
        LEONARD,
        MAX
    }
    public const int MAX_EGG_DURABILITY = 3;
    [SerializeField]
    PackedSprite _prisoner;
    [SerializeField]
    PackedSprite _shell;
    [SerializeField]
    int _durability;
    int _curFrame;
    EGG_CATEGORY _category = EGG_CATEGORY.NONE;

    public EGG_CATEGORY category
    {
        get
        {
            return _category;
        }
        set
        {
            if (_category == value)
            {
                return;
            }
            _category = value;
            // The equality check runs before the clamp to 0..3, so NONE (-1) set from another
            // value is stored as 0.
            _category = (EGG_CATEGORY)Mathf.Clamp((int)_category, 0, 3);
            UpdateFrame();
        }
    }

    public int durability
    {
        get
        {
            return _durability;
        }
        set
        {
            _durability = value;
            _durability = Mathf.Clamp(_durability, 0, MAX_EGG_DURABILITY);
            UpdateFrame();
        }
    }

    private void OnDestroy()
    {
        _prisoner = null;
        _shell = null;
    }

    public void Start()
    {

    }
    public void SetEgg(EGG_CATEGORY eggCategory)
    {
        // Writes the field directly, so the category setter's clamp is not applied.
        _category = eggCategory;
        _durability = MAX_EGG_DURABILITY;
        UpdateFrame();
    }

    void UpdateFrame()
    {
        _curFrame = (int)_category;
        _prisoner.SetFrame(_curFrame, 0);

        if (_durability > 0)
        {
            if (_shell.gameObject.activeSelf == false)
                _shell.gameObject.SetActive(true);

            // Durability 3 gives shell column 2, and durability 1 gives column 0.
            _shell.SetFrame(_curFrame, Mathf.Clamp(_durability, 1, 3) - 1);
        }
        else
        {
            if (_shell.gameObject.activeSelf == true)
                _shell.gameObject.SetActive(false);
        }
    }

    public void AnimBreak()
    {
        var animation = _prisoner.GetComponent<Animation>();
        if(animation != null)
            animation.Play("Egg");
    }
}
