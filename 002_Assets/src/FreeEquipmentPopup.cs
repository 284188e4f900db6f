/*
 * Shows a free-item notice with a character sprite, an item sprite and a localized description
 * chosen by reward type. Awake wires the button to close the popup. SetInfo plays a sound, picks
 * the three values by type, falls back to the rainbow set for unlisted types, and then resizes
 * both sprites to their new images.
 */
using UnityEngine;

public class FreeEquipmentPopup : LPCommonPopup {
    [SerializeField]
    private UISprite _spriteItem;
    [SerializeField]
    private UISprite _spriteCharacter;
    [SerializeField]
    private UILabel _labelDesc;
    [SerializeField]
    private UIButton _button;

    public void OnDestory() {
        _spriteItem = null;
        _spriteCharacter = null;
        _labelDesc = null;
        _button = null;
    }

    public override void Awake()
    {
        base.Awake();
        // EventDelegate.Set replaces any handlers already on the button's onClick, leaving close
        // as the only one.
        EventDelegate.Set(_button.onClick, OnClosePopupButtonClicked);
    }

    public void SetInfo(CommonRewardType type)
    {
        Speaker.instance.Play(SoundTags.IG_FX_SHOW_FREE_EQUIP_POPUP);
        switch (type)
        {
            // The first three types have their own description keys. The five types from the
            // five-move item onward share the everyday-level key.
            case CommonRewardType.CRT_ADDMOVE_THREE:
                _spriteCharacter.spriteName = "Moon_friendsfighting";
                _spriteItem.spriteName = "move3";
                _labelDesc.text = Localization.Get("game_free_item_move");
                break;
            case CommonRewardType.CRT_MIX_BALL:
                _spriteCharacter.spriteName = "Cony_friendsfighting";
                _spriteItem.spriteName = "mixball";
                _labelDesc.text = Localization.Get("game_free_item_mixball");
                break;
            case CommonRewardType.CRT_RAINBOW_BALL:
                _spriteCharacter.spriteName = "Brown_friendsfighting";
                _spriteItem.spriteName = "rainbow";
                _labelDesc.text = Localization.Get("game_free_item_rainbow");
                break;
            case CommonRewardType.CRT_ADDMOVE_FIVE:
                _spriteCharacter.spriteName = "Moon_friendsfighting";
                _spriteItem.spriteName = "move5";
                _labelDesc.text = Localization.Get("game_free_item_everyday_level");
                break;
            case CommonRewardType.CRT_HAMMER:
                _spriteCharacter.spriteName = "Cony_friendsfighting";
                _spriteItem.spriteName = "hammer";
                _labelDesc.text = Localization.Get("game_free_item_everyday_level");
                break;
            case CommonRewardType.CRT_REFRESH:
                _spriteCharacter.spriteName = "Brown_friendsfighting";
                _spriteItem.spriteName = "refresh";
                _labelDesc.text = Localization.Get("game_free_item_everyday_level");
                break;
            case CommonRewardType.CRT_MAGICSTICK:
                _spriteCharacter.spriteName = "Moon_friendsfighting";
                _spriteItem.spriteName = "magicstick";
                _labelDesc.text = Localization.Get("game_free_item_everyday_level");
                break;
            case CommonRewardType.CRT_MAGIC_HAND:
                _spriteCharacter.spriteName = "Cony_friendsfighting";
                _spriteItem.spriteName = "magicglove";
                _labelDesc.text = Localization.Get("game_free_item_everyday_level");
                break;

            // Unlisted types show exactly what the rainbow-ball case shows.
            default:
                _spriteCharacter.spriteName = "Brown_friendsfighting";
                _spriteItem.spriteName = "rainbow";
                _labelDesc.text = Localization.Get("game_free_item_rainbow");
                break;
        }
        // Runs after the sprite names change, so each sprite takes the native size of its new
        // image.
        _spriteItem.MakePixelPerfect();
        _spriteCharacter.MakePixelPerfect();
    }

}
