/*
 * Stores the level ranking response handed to this panel. SetPanelData passes the parameters to
 * the base class, then casts the first one to RES_GetLevelRankList and keeps it in _rankData.
 */
using System.Collections.Generic;
using UnityEngine;
using RENVIVIA;

/// <summary>
/// 关卡排行面板
/// </summary>
public class AwardRecodeListContainer : BasePanel
{

    #region UI Const

    [SerializeField]
    private UIButton _firstPlayerButton;

    public const int PageCount = 30;

    [SerializeField]
    private UIDragPanelWithPaging scrollView;

    #endregion

    private Vector3 _dragPanelPos;

    /// <summary>
    /// 关卡排行列表数据
    /// </summary>
    private RES_GetLevelRankList _rankData;
    List<RES_LevelRankListData> dataLst;
    private int currPage;
    private int maxPage = 1;
    private short beforeCurrentIndex;
    private int _pageCount = 4;
    private float _cellHeight = 122f;  // default 122
    private UIPanel _panel;
    private int _curMinPage;
    private int _curMaxPage;
    private int _dir;

    /// <summary>
    /// 保存服务器返回的排行数据
    /// </summary>
    /// <param name="params_"></param>
    public override void SetPanelData(params object[] params_)
    {
        base.SetPanelData(params_);

        // params_ must hold at least one element, and the first must be a RES_GetLevelRankList;
        // otherwise the index or the cast throws.
        RES_GetLevelRankList rankData = (RES_GetLevelRankList)params_[0];

        _rankData = rankData;
    }

}
