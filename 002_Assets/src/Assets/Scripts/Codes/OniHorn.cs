public class OniHorn : Armor
{
}
