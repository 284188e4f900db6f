public class OniClub : Shild
{
}
