public class Stake : Armor
{
}
