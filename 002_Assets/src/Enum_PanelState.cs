/// <summary>State of a BasePanel: Init -> Initialize, ReqData -> WaitingData, SetPanelData -> Already, Clear -> Unavailable.</summary>
public enum Enum_PanelState {
    /// <summary>
    /// Unavailable is 0, the value of a field never set.
    /// </summary>
    Unavailable,
    Initialize,
    WaitingData,
    Already,
}
