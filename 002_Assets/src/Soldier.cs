public class Soldier : Shild
{
}
