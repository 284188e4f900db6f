/*
 * One row of the prize record list. SetInfo stores a record and fills the name, reward-way,
 * description and date labels from it.
 */
using UnityEngine;

public class TurntableAwardeRecodeItem : LPUIListItem {

    [SerializeField]
    private UILabel _nameLabel;
    [SerializeField]
    private UILabel _typeLabel;
    [SerializeField]
    private UILabel _awrrdLabel;
    [SerializeField]
    private UILabel _timeLabel;

    private RES_TurnTableMaterialRewardRecord _data;

    public void SetInfo( RES_TurnTableMaterialRewardRecord data, int index )
    {
        this._data = data;
        InitInfo();
    }

    private void InitInfo()
    {
        _nameLabel.text = _data.materialRewardRecord.getUserName();
        // Reward way 1 shows the lb_tutr_type1 text; any other value shows lb_tutr_type2.
        _typeLabel.text = _data.materialRewardRecord.getRewardWay() == 1 ? Localization.Get("lb_tutr_type1") : Localization.Get("lb_tutr_type2");
        _awrrdLabel.text = _data.materialRewardRecord.getRewardDesc();
        _timeLabel.text = _data.materialRewardRecord.getDate();
    }
    void OnDestroy()
    {
        _nameLabel = null;
        _typeLabel = null;
        _awrrdLabel = null;
        _timeLabel = null;
    }
}
