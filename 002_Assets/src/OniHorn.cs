/// <summary>
/// An Armor subtype that declares no members of its own.
/// </summary>
public class OniHorn : Armor
{
}
