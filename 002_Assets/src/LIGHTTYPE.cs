/// <summary>
/// How LPFlashTools lights its lamps.
/// </summary>
public enum LIGHTTYPE
{
    /// <summary>
    /// Values follow declaration order, so ORDERONE is 0 and SHOWHIDE is 2.
    /// </summary>
    ORDERONE,   // one lamp after another round the list
    ORDERTWO,   // two runs of lamps round the list
    SHOWHIDE,   // all lamps on, then all off
}
