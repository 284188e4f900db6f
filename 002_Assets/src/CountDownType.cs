/// <summary>
/// The countdowns that CountDownManager runs, one Elem for each (no code registers one yet).
/// </summary>
public enum CountDownType
{
}
