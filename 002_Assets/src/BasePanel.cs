using UnityEngine;

/// <summary>
/// Panel state follows Init → Initialize, ReqData → WaitingData, SetPanelData → Already, Clear →
/// Unavailable. Overrides must call base to keep this.
/// </summary>
public abstract class BasePanel : MonoBehaviour {

    // current state
    protected Enum_PanelState _currState;

    // 초기화에 필요한 파라미터
    public virtual void Init(object value) {
        CurrState = Enum_PanelState.Initialize;
    }

    // 프리 패브 로드 요청
    public virtual void ReqData() {
        CurrState = Enum_PanelState.WaitingData;
    }

    public virtual void Clear() {
        CurrState = Enum_PanelState.Unavailable;
    }

    // 프리 패브 활성화 시, 데이터 요청 및 셋팅
    public virtual void SetPanelData(params object[] params_) {
        CurrState = Enum_PanelState.Already;
    }
    public virtual Enum_PanelState CurrState {
        get {
            return _currState;
        }
        set {
            _currState = value;
        }
    }

    void OnEnable() {
    }

    void OnDisable() {
    }

    // off하기 전 핸들러 셋팅
    protected virtual void OffNetHandler() {
        // Writes the field directly, so an overridden CurrState setter is not run here.
        _currState = Enum_PanelState.Already;
    }
}
