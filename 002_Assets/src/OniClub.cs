/// <summary>
/// A Shild that adds no members; all its behaviour is inherited.
/// </summary>
public class OniClub : Shild
{
}
